/*
 * On the target frame, destroys the assigned component if one is set, then removes this script
 * itself.
 */
using UnityEngine;

public class DestroyComponentOnAnimationFrame : AnimationFrameEvent
{
    public Component component;

    protected override void OnTargetFrame(float overflow)
    {
        if (null != component)
        {
            Destroy(component);
        }
        Destroy(this);
    }
}
