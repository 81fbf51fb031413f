using UnityEngine;

/// <summary>
/// Written from its callers (Derailer's "Launch", StormAction, CoastGuardIntro): once launched, spins its object
/// around the up axis at speed degrees per second for duration seconds.
/// </summary>
public class RotateYDuration : MonoBehaviour
{
	public float speed = 720f;
	public float duration = 1f;

	private float m_time = 0f;

	public void Launch()
	{
		m_time = duration;
	}

	void Update()
	{
		if (m_time > 0)
		{
			m_time -= Time.deltaTime;
			transform.Rotate(Vector3.up * speed * Time.deltaTime, Space.World);
		}
	}
}
