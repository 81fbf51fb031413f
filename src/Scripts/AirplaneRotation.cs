using UnityEngine;

/// <summary>
/// Written from its caller (TrafficSpawner): banks a traffic airplane into the turns of the track its Runner flies,
/// once "SetRotateEnabled" turns it on.
/// </summary>
public class AirplaneRotation : MonoBehaviour
{
	public Track track;

	public float maxRoll = 30f;
	public float rollSmooth = 2f;

	private bool m_rotate = false;
	private Runner m_runner;
	private Vector3 m_lastDirection = Vector3.zero;
	private float m_roll = 0f;

	void Awake()
	{
		m_runner = GetComponentInParent<Runner>();
	}

	void SetRotateEnabled(bool enabled)
	{
		m_rotate = enabled;
	}

	void LateUpdate()
	{
		if (!m_rotate || !track || !m_runner || Time.deltaTime <= 0)
			return;

		Vector3 direction = track.GetDirection(m_runner.index, m_runner.current, m_runner.offset);
		if (m_lastDirection != Vector3.zero)
		{
			float turn = MathUtil.SignedAngle(m_lastDirection, direction, Vector3.up) / Time.deltaTime;
			m_roll = Mathf.Lerp(m_roll, Mathf.Clamp(-turn, -maxRoll, maxRoll), rollSmooth * Time.deltaTime);
		}
		m_lastDirection = direction;

		transform.localRotation = Quaternion.Euler(0, 0, m_roll);
	}
}
