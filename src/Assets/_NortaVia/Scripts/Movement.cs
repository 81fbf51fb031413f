using UnityEngine;

/// <summary>
/// Drives the Runner on its object along its track at maxSpeed (units per second) while enabled.
/// Other behaviours (AdjustSpeedMovement, TrackRamp, Train...) steer it by changing maxSpeed.
/// </summary>
[RequireComponent(typeof(Runner))]
public class Movement : MonoBehaviour
{
	public float maxSpeed = 10.0f;

	private Runner m_runner;

	void Awake()
	{
		m_runner = GetComponent<Runner>();
	}

	void Update()
	{
		if (m_runner != null && !m_runner.endOfTrack)
			m_runner.Move(maxSpeed * Time.deltaTime);
	}
}
