/*
 * On each physics step, passes each enabled Euler axis of this object's rotation through
 * MathUtil.ClampAngle with limits of minus and plus clamp on that axis, then writes the rotation
 * back.
 */
using UnityEngine;

public class ClampRotation : MonoBehaviour {

    public bool clampX = false;
    public bool clampY = false;
    public bool clampZ = false;

    public Vector3 clamp = new Vector3(0,0,5);

    void FixedUpdate()
    {
        Vector3 euler = transform.rotation.eulerAngles;
        if (clampX)
        {
            // Euler angles come back in the range 0 to 360, so values above 180 are shifted down;
            // for example, 350 becomes -10, which puts the value around zero to match the
            // symmetric limits.
            euler.x = MathUtil.ClampAngle((euler.x > 180 ? euler.x - 360 : euler.x), -clamp.x, clamp.x);
        }
        if (clampY)
        {
            euler.y = MathUtil.ClampAngle((euler.y > 180 ? euler.y - 360 : euler.y), -clamp.y, clamp.y);
        }
        if (clampZ)
        {
            euler.z = MathUtil.ClampAngle((euler.z > 180 ? euler.z - 360 : euler.z), -clamp.z, clamp.z);
        }
        transform.rotation = Quaternion.Euler(euler);
    }
}
