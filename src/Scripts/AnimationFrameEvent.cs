/*
 * Base class for components that act when a legacy Animation reaches a given frame. Start uses the
 * Animation on this object, or else one found in the parents. Once that animation has been seen
 * playing, LateUpdate calls OnTargetFrame on every frame where clip time times fps has reached
 * frame, or where playback has stopped. Subclasses must therefore remove themselves or guard
 * against repeated calls.
 */
using UnityEngine;

public abstract class AnimationFrameEvent : MonoBehaviour
{
    public float fps = 30;

    Animation m_animation;
    public int frame=0;

    bool m_started = false;

    abstract protected void OnTargetFrame(float overflow);

    protected virtual void  Start()
    {
        if (null == animation)
        {
            m_animation = GameObjectExtensions.GetComponentInParents<Animation>(gameObject);
        }
        else
        {
            m_animation = animation;
        }
    }

    protected virtual void LateUpdate()
    {
        if (null != m_animation)
        {
            if (m_animation.isPlaying)
            {
                m_started = true;
            }
            if (m_started)
            {
                if (m_animation[m_animation.clip.name].time * fps >= frame || !m_animation.isPlaying)
                {
                    // Overflow counts frames past the target: at 1.6 s with fps 30 and frame 45 it
                    // is 3. If playback stopped earlier, the clip length takes the place of the
                    // time.
                    float overflow = m_animation[m_animation.clip.name].time * fps - frame;
                    if( overflow < 0 )
                        overflow = m_animation[m_animation.clip.name].length * fps - frame;

                    OnTargetFrame(overflow);
                }
            }
        }
    }
    protected virtual void OnFaceFrame(float overflow)
    {
    }
}
