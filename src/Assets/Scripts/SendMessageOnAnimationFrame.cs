/*
 * On the target frame, calls callback on target through SendMessage when both are set, then
 * removes itself so it fires once.
 */
using UnityEngine;

public class SendMessageOnAnimationFrame : AnimationFrameEvent
{
    public GameObject target;
    public string callback;

    protected override void OnTargetFrame(float overflow)
    {
        if (target && !System.String.IsNullOrEmpty(callback))
        {
            target.SendMessage(callback);
        }
        Destroy(this);
    }
}
