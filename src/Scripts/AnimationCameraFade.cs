/*
 * On the target frame, tells a CameraFader on this object, added if absent, to fade to targetFade
 * over overFrames / fps seconds (15 frames at 30 fps is 0.5 s). It then removes itself.
 */
using UnityEngine;

public class AnimationCameraFade : AnimationFrameEvent
{
    public float    targetFade;
    public float    overFrames = 0;

    protected override void OnTargetFrame(float overflow)
    {
        CameraFader     fader = gameObject.GetComponent<CameraFader>();
        if (null == fader)
        {
            fader = gameObject.AddComponent<CameraFader>();
        }
        fader.FadeOverDuration(targetFade, (overFrames) / fps, false);
        Destroy(this);
    }
}
