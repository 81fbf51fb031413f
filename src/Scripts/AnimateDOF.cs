/*
 * On the target frame, points the DepthOfFieldScatter on this object at target if that component
 * exists, then removes itself.
 */
using UnityEngine;

public class AnimateDOF : AnimationFrameEvent
{
    public Transform target;

    protected override void OnTargetFrame(float overflow)
    {
        DepthOfFieldScatter dof = GetComponent<DepthOfFieldScatter>();
        
        if (dof)
        {
            dof.focalTransform = target;
        }
        
        Destroy(this);
    }
}
