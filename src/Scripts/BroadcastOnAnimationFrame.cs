/*
 * On the target frame, broadcasts the callback name through Messenger with no listener required,
 * unless the name is empty, then removes itself.
 */
using UnityEngine;

public class BroadcastOnAnimationFrame : AnimationFrameEvent
{
    public string callback;

    protected override void OnTargetFrame(float overflow)
    {
        if (!System.String.IsNullOrEmpty(callback))
        {
            Messenger.Broadcast(callback, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        Destroy(this);
    }
}
