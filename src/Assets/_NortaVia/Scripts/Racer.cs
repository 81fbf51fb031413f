using UnityEngine;

/// <summary>
/// A racer on its track: the player's throttle (the vertical axis) speeds it up to maxSpeed and lets it roll to a stop;
/// its Movement runs it along the track at that speed. When the Derailer throws it off the track it stops and skids
/// until it is put back.
/// </summary>
[RequireComponent(typeof(Movement))]
public class Racer : MonoBehaviour
{
	public float maxSpeed = 40f;
	public float acceleration = 10f;
	public float deceleration = 20f;

	private Movement m_movement;
	private float m_speed;
	private float m_skid;

	public float speed { get { return m_speed; } }
	public float skid { get { return m_skid; } }

	protected virtual float throttle { get { return Mathf.Clamp01(Input.GetAxis("Vertical")); } }

	void Awake()
	{
		m_movement = GetComponent<Movement>();
		m_movement.maxSpeed = 0;
	}

	void Update()
	{
		if (m_movement.enabled)
		{
			m_speed = Mathf.MoveTowards(m_speed, maxSpeed * throttle, (throttle > 0 ? acceleration : deceleration) * Time.deltaTime);
			m_movement.maxSpeed = m_speed;
		}
	}

	void OnDerail()
	{
		m_movement.enabled = false;
		m_speed = 0;
		m_skid = 1;
	}

	void OnRerail()
	{
		m_movement.enabled = true;
		m_skid = 0;
	}
}
