using UnityEngine;

/// <summary>
/// Fades the camera's view to black and back: fade 0 shows the scene, 1 is black. FadeOverDuration moves the fade
/// linearly to a target; with destroyWhenDone the fader removes itself once there.
/// </summary>
public class CameraFader : MonoBehaviour
{
	public float fade = 0f;

	private float m_from;
	private float m_to;
	private float m_duration;
	private float m_time;
	private bool m_fading;
	private bool m_destroyWhenDone;

	public void FadeOverDuration(float target, float duration, bool destroyWhenDone)
	{
		m_from = fade;
		m_to = target;
		m_duration = duration;
		m_time = 0f;
		m_fading = true;
		m_destroyWhenDone = destroyWhenDone;
		if (duration <= 0f)
		{
			Finish();
		}
	}

	void Update()
	{
		if (!m_fading)
		{
			return;
		}
		m_time += Time.deltaTime;
		if (m_time >= m_duration)
		{
			Finish();
		}
		else
		{
			fade = Mathf.Lerp(m_from, m_to, m_time / m_duration);
		}
	}

	void Finish()
	{
		fade = m_to;
		m_fading = false;
		if (m_destroyWhenDone)
		{
			Destroy(this);
		}
	}
}
