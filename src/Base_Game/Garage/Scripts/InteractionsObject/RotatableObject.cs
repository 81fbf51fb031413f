/*
 * Rotates about axis from minAngle to maxAngle as position runs from 0 to 1, on top of the
 * starting rotation.
 */
using UnityEngine;

public class RotatableObject : InteractableObject
{
    public float minAngle;
    public float maxAngle = 90f;
    public Vector3 axis = Vector3.up;
    private Quaternion m_initialRotation;

    void Awake()
    {
        m_initialRotation = transform.localRotation;
    }

    protected override void Update()
    {
        // With minAngle -30 and maxAngle 60 the span is 90, and position 0.5 gives 0.5 * 90 - 30 =
        // 15 degrees.
        scale = Mathf.Sign(minAngle) != Mathf.Sign(maxAngle) ? Mathf.Abs(minAngle) + Mathf.Abs(maxAngle) : maxAngle - minAngle;
        transform.localRotation = Quaternion.AngleAxis(position * scale + minAngle, axis) * m_initialRotation;

        base.Update();
    }
}
