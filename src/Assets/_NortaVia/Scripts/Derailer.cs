/*
 * Knocks a Player- or Enemy-tagged racer off its track when another racer enters its trigger, then
 * puts it back. Derail saves the rigidbody's kinematic and gravity flags, plays a skid sound,
 * turns off camera following for the player, and sends OnDerail and Launch. A coroutine then
 * slides the object toward a point ahead of it. When the timer ends it moves the Runner by
 * m_setBack, restores the flags and sends OnRerail. m_derailed blocks a second derail until then,
 * and the last trigger contact decides the sign of m_setBack.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Derailer : MonoBehaviour
{
	public float resetTime = 1f;
	public float setBack = 10f;
	/// <summary>
	/// Distance passed to Runner.Move on rerail, negated there; equals setBack unless a hit lands
	/// while already derailed.
	/// </summary>
	private float m_setBack = 10f;

	private bool m_kinematic;
	private bool m_gravity;
	private bool m_derailed = false;
	public bool derailed { get { return m_derailed; } }

	private RotateYDuration spin;
	private CameraFollow follow;

	private float m_time;
	private Vector3 m_direction;

	void Awake()
	{
		if (null == follow && gameObject.CompareTag("Player"))
		{
			follow = Camera.main.GetComponent<CameraFollow>();
		}

		m_setBack = setBack;
	}

	void Derail(Vector3 force)
	{
		if (m_derailed)
			return;

		if (gameObject.CompareTag("Player"))
		{
			Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.PlayerSkidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		else
		{
			Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.OpponentSkidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}

		if (follow)
		{
			follow.enabled = false;
		}

		// Saved before OnDerail and Launch go out, so the rerail step can restore what the body
		// had before.
		m_kinematic = rigidbody.isKinematic;
		m_gravity = rigidbody.useGravity;

		SendMessage("OnDerail", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("Launch", SendMessageOptions.DontRequireReceiver);

		m_derailed = true;

		// Target point 10 units from the current position along the force direction;
		// OnTriggerEnter passes transform.forward, so the object slides ahead.
		m_direction = (force.normalized * 10) + transform.position;

		StartCoroutine(RerailAfterSeconds(resetTime));
	}

	IEnumerator RerailAfterSeconds(float time)
	{
		m_time = 0;

		// Each frame adds fixedDeltaTime, so resetTime 1 with a 0.02 step gives 50 frames, and the
		// lerp factor grows toward 1.
		while (m_time < time)
		{
			m_time += Time.fixedDeltaTime;

			transform.position = Vector3.Lerp(transform.position, m_direction, m_time);

			yield return 0;
		}

		// With setBack 10, m_setBack is 10 and the runner moves back 10 units; after a second hit
		// it is -10, so it moves forward.
		GetComponent<Runner>().Move(-m_setBack);

		rigidbody.isKinematic = m_kinematic;
		rigidbody.useGravity = m_gravity;

		SendMessage("OnRerail", SendMessageOptions.DontRequireReceiver);

		m_derailed = false;

		if (follow)
		{
			follow.enabled = true;
		}

		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.Skidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" || other.tag == "Enemy")
		{
			if (m_derailed)
			{
				// A hit while already derailed flips the rerail move to forward; Derail itself
				// returns early.
				m_setBack = -setBack;
			}

			Derail(transform.forward * 10f);
		}
		else
		{
			m_setBack = setBack;
		}
	}
}
