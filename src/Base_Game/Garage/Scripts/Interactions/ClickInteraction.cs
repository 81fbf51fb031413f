/*
 * Animates an interactable's position between 0 and 1 on click, opening or closing depending on
 * the way it last moved.
 */
using UnityEngine;
using System.Collections;
using Lorrorio.Core;

public class ClickInteraction : ObjectInteraction
{
	public Interpolate.EaseType easeType;
	private Interpolate.Function m_ease;
	public float duration = 1.0f;

	void Awake()
	{
		m_ease = Interpolate.Ease(easeType);
	}

    public void OnClick()
    {
        // Cancel comes first so that Open and Close never run together. A lastDirection of 1 means
        // the target was last moving toward 1, so the click reverses it.
        Cancel();
        if (target.lastDirection == 1)
        {
			StartCoroutine(Close());
        }
        else
        {
            StartCoroutine(Open());
        }
    }

	public void Cancel()
	{
		StopAllCoroutines();
	}

	private IEnumerator Open()
	{
		// Resumes from the current position: with duration 1 and position 0.4 the clock starts at
		// 0.4 and runs up to duration.
		float time = duration * target.position;
        while (time < duration)
        {
            time = Mathf.Clamp(time + Time.deltaTime, 0, duration);
            target.position = m_ease(0, 1, time, duration);
			target.position = Mathf.Clamp01(target.position);
			yield return 0;
        }
    }

    private IEnumerator Close()
    {		
		// Runs the same clock from the current position down to 0.
		float time = duration * target.position;
        while (time > 0)
        {
            time = Mathf.Clamp(time - Time.deltaTime, 0, duration);
            target.position = m_ease(0, 1, time, duration);
			target.position = Mathf.Clamp01(target.position);
			yield return 0;
        }
    }
}
