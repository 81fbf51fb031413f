/*
 * On the target frame, cuts the camera to a new mount by making it a child of target at target's
 * origin. It then either aims at lookAt through a LookAtWithCorrection, adding one if none exists,
 * or drops that component and uses rotationOffset as its local rotation.
 */
using UnityEngine;

public class AnimationCameraCut : AnimationFrameEvent
{
    public Transform target;
    public Transform lookAt;
    public Vector3 rotationOffset = new Vector3(0, -90, 0);

    protected override void OnTargetFrame(float overflow)
    {
        transform.parent = target;
        transform.localPosition = Vector3.zero;
        LookAtWithCorrection l = gameObject.GetComponent<LookAtWithCorrection>();
        if (null != lookAt)
        {
            if (null == l)
            {
                l = gameObject.AddComponent<LookAtWithCorrection>();
            }
            l.target = lookAt;
        }
        else
        {
            Destroy(l);
            transform.localRotation = Quaternion.Euler(rotationOffset);
        }
        Destroy(this);
    }
}
