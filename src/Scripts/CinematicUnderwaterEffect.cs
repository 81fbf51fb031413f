/*
 * Keeps this object's UnderwaterEffect off from Awake until the target frame, then sets its
 * enabled state to enable. When destroy is set and enable is false, the component is removed.
 */
using UnityEngine;

public class CinematicUnderwaterEffect : AnimationFrameEvent
{
	public bool destroy;
	public bool enable = true;
	void Awake()
	{
		GetComponent<UnderwaterEffect>().enabled = false;
	}

    protected override void OnTargetFrame(float overflow)
    {
        UnderwaterEffect underwaterEffect = GetComponent<UnderwaterEffect>();
        underwaterEffect.enabled = enable;
        Destroy (this);
		if (destroy && !enable)
			Destroy(underwaterEffect);
    }
}
