/*
 * Fades a grab-pass alpha on a child mesh's material once the animation reaches its frame. Start
 * builds the easing function from easeType, and OnTargetFrame starts the Fade coroutine a single
 * time. The coroutine writes _GrabpassAlpha every frame for the given duration. Destroying the
 * component broadcasts "AnimationFader" so that listeners can count finished faders.
 */
using UnityEngine;
using System.Collections;

using Lorrorio.Core;

public class AnimationCameraFader : AnimationFrameEvent
{
    public float 				fade;
    public float 				targetFade;
    public float                overFrames = 0;
	public Interpolate.EaseType	easeType;
	public Interpolate.Function	ease;
	
	/// <summary>
	/// The base class calls OnTargetFrame again on every LateUpdate after the frame is reached, and
	/// this flag keeps the fade from restarting.
	/// </summary>
	private bool 				oneTime;
	
	private MeshRenderer 		m_meshRenderer;
	
	void Awake()
	{
		m_meshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
	}
	
	protected override void Start()
	{
		base.Start();
		ease = Interpolate.Ease(easeType);
	}
	
	protected override void OnTargetFrame(float overflow)
	{
		if (!oneTime)
		{
			FadeOverDuration(targetFade, (overFrames) / fps, true);
			oneTime = true;
		}
	}	
	
	public void FadeOverDuration(float toFade, float duration, bool cleanup = true)
	{
		StartCoroutine(Fade(fade, toFade, duration, cleanup));
	}
	
	IEnumerator Fade( float fromFade, float toFade, float duration, bool cleanup )
	{
		float time = 0;
		time = 0;
			
		// A zero duration skips the loop entirely, so only fade is updated.
		while (time < duration)
		{
            if (fade > 0)
            {
                m_meshRenderer.material.SetFloat("_GrabpassAlpha", 1 - ease(toFade, fromFade, time, duration));
            }
            else
            {
                m_meshRenderer.material.SetFloat("_GrabpassAlpha", ease(fromFade, toFade, time, duration));
            }
			
			time += Time.deltaTime;
			yield return 0;
		}
		
		fade = toFade;
		
		if (cleanup)
		Destroy(this);
	}	
	
	void OnDestroy()
    {
		Messenger.Broadcast("AnimationFader", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
