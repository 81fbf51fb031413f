/*
 * On the target frame, tweens the field of view to targetFOV, then removes itself.
 */
using UnityEngine;

public class AnimateFOV : AnimationFrameEvent
{
    public float    targetFOV;
    public float    overFrames = 0;

    protected override void OnTargetFrame(float overflow)
    {
        // Frames already past the target shorten the tween: overFrames 15, overflow 3 and fps 30
        // give 0.4 s, and the length never drops below zero.
        TweenFOV.Begin(gameObject, Mathf.Max(overFrames - overflow, 0) / fps, targetFOV);
        Destroy(this);
    }
}
