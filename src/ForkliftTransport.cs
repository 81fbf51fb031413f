/*
 * Drives a forklift through load and unload maneuvers on top of the inherited TransportCargo flow.
 * The four overridden hooks each start a coroutine by name. Each coroutine animates a fixed
 * sequence of turn, drive and lift phases, then sets the inherited m_arrived flag. OnTriggerEnter
 * also sets m_arrived and stores m_forward, which the first-step coroutines read when they start,
 * so they turn toward whatever heading the last matching trigger stored. Navigation components are
 * switched off while the transform and lift are animated directly, and switched back on when a
 * last step ends.
 */
using UnityEngine;
using System.Collections;

public class ForkliftTransport : TransportCargo
{
	/// <summary>
	/// Moved only along its local y axis by the coroutines, toward local heights 0.61 or 2.61.
	/// </summary>
	public Transform lift;
	/// <summary>
	/// Progress from 0 to 1 for the running phase, shared by all four coroutines; every phase
	/// resets it to 0 before its loop.
	/// </summary>
	private float m_time;
	private NavAgentSeek m_agent;
	private NavMeshAgent m_navMesh;
	/// <summary>
	/// Target heading for the turn phase: the negation of the matched lot's spotTransform forward,
	/// so the forklift ends up facing against that spot's forward.
	/// </summary>
	private Vector3 m_forward;
	private Vector3 m_position;

	// PUBLIC								
	public float speed = 2.5f;
	public float liftSpeed = 2f;

	protected override void Awake()
	{
		m_agent		= GetComponent<NavAgentSeek>();
		m_navMesh	= GetComponent<NavMeshAgent>();

		// Snaps to the park pose before base.Awake runs.
		if (parkTransform != null)
		{
			transform.position	= parkTransform.position;
			transform.forward	= parkTransform.forward;
		}

		// Clamping to at least 1 bounds each phase: at speed 1 a turn or drive phase takes about
		// one second, and a lift phase, which runs at speed * 2, about half a second.
		speed 		= Mathf.Max(1, speed);
		liftSpeed	= Mathf.Max(1, liftSpeed);

		base.Awake();
	}

	void OnTriggerEnter(Collider other)
	{
		CargoLot lot = other.gameObject.GetComponentInParent<CargoLot>();
		// A lot counts only when a job is set and its id matches the lot for the current state. A
		// Finish-tagged collider ends only the Load state and leaves m_forward unchanged.
		if (lot != null && m_current != null)
		{
			if (m_state == State.Unload && lot.id == m_current.unload.id)
			{
				m_forward	= -m_current.unload.spotTransform.forward;
				m_arrived	= true;
			}
			else if (m_state == State.Load && lot.id == m_current.load.id)
			{
				m_forward	= -m_current.load.spotTransform.forward;
				m_arrived	= true;
			}
		}
		else if (other.CompareTag("Finish") && m_state == State.Load)
		{
			m_arrived = true;
		}
	}

	protected override void Destination(CargoLot lot)
	{
		m_agent.SetDestination(lot.spotTransform.position);
	}

	protected override void Destination(Vector3 dest)
	{
		m_agent.SetDestination(dest);
	}

	protected override void BeginLoad()
	{
		// Started by name so it can also be stopped by name, which means the string must match the
		// method name exactly; the same holds for the other three hooks.
		StartCoroutine("LoadFirstStep");
	}

	protected override void FinishLoad()
	{
		StartCoroutine("LoadLastStep");
	}

	protected override void BeginUnload()
	{
		StartCoroutine("UnloadFirstStep");
	}

	protected override void FinishUnload()
	{
		StartCoroutine("UnloadLastStep");
	}

	/// <summary>
	/// Unload, first half: turn to m_forward, disable navigation, move the lift to local y 0.61,
	/// then drive one unit forward.
	/// </summary>
	IEnumerator UnloadFirstStep()
	{
		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Fast, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_time					= 0;
		Vector3 initForward		= transform.forward;

		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1)
		{
			// Example: speed 2.5 at 60 frames per second adds about 0.042 per frame, so the turn
			// finishes in about 24 frames. The clamp makes the final Lerp land exactly on its
			// target.
			m_time += Time.deltaTime * speed;
			m_time  = Mathf.Clamp01(m_time);

			transform.forward = Vector3.Lerp(initForward, m_forward, m_time);

			yield return 0;
		}
		
		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		// Both navigation components are disabled before the transform is moved directly, so the
		// NavMeshAgent stops positioning the transform and NavAgentSeek.Update stops issuing
		// destinations.
		m_agent.enabled		= false;
		m_navMesh.enabled	= false;

		m_time 				= 0;
		Vector3 initLift 	= lift.localPosition;

		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Load, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1)
		{
			m_time += Time.deltaTime * (speed * 2.0f);
			m_time  = Mathf.Clamp01(m_time);

			lift.localPosition  = Vector3.Lerp(	initLift,
												new Vector3(initLift.x, 0.61f, initLift.z),
												m_time);
			yield return 0;
		}

		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Load, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_time				= 0;
		Vector3 initPosition= transform.position;

		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1)
		{
			m_time += Time.deltaTime * speed;
			m_time  = Mathf.Clamp01(m_time);

			// Drives one unit along the heading reached by the turn. transform.forward is read
			// every frame but does not change during this phase.
			transform.position = Vector3.Lerp(initPosition, initPosition + transform.forward * 1f, m_time);

			yield return 0;
		}

		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_arrived			= true;
	}

	/// <summary>
	/// Unload, second half: move the lift to local y 2.61, back up two units, then restore
	/// navigation and set m_arrived.
	/// </summary>
	IEnumerator UnloadLastStep()
	{
		m_time			= 0;

		Vector3 initLift= lift.localPosition;

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Unload, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1)
		{
			m_time += Time.deltaTime * (speed * 2.0f);
			m_time  = Mathf.Clamp01(m_time);

			lift.localPosition = Vector3.Lerp(	initLift,
												new Vector3(initLift.x, 2.61f, initLift.z),
												m_time);
			yield return 0;
		}

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Unload, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_time				= 0;
		Vector3 initPosition= transform.position;

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1)
		{
			m_time += Time.deltaTime * speed;
			m_time  = Mathf.Clamp01(m_time);

			// Backs up two units, twice the one-unit advance of the first step, so the forklift
			// ends one unit behind where its turn finished.
			transform.position = Vector3.Lerp(initPosition, initPosition - transform.forward * 2f, m_time);

			yield return 0;
		}

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_navMesh.enabled	= true;
		m_agent.enabled		= true;
		m_arrived			= true;

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Fast, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// Load, first half: the same turn as unloading, but the one-unit advance happens before the
	/// lift moves to 0.61 rather than after.
	/// </summary>
	IEnumerator LoadFirstStep()
	{
			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Fast, null, MessengerMode.DONT_REQUIRE_LISTENER);

		m_time					= 0;

		Vector3 initForward	= transform.forward;

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1)
		{
			m_time += Time.deltaTime * speed;
			m_time  = Mathf.Clamp01(m_time);

			transform.forward = Vector3.Lerp(initForward, m_forward, m_time);

			yield return 0;
		}
		
		m_agent.enabled		= false;
		m_navMesh.enabled	= false;

		m_time 				= 0;
		Vector3 initPosition = transform.position;

		while (m_time < 1)
		{
			m_time += Time.deltaTime * speed;
			m_time  = Mathf.Clamp01(m_time);

			transform.position = Vector3.Lerp(initPosition, initPosition + transform.forward * 1f, m_time);

			yield return 0;
		}

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_time 					= 0;
		Vector3 initLift 		= lift.localPosition;

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Load, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1)
		{
			m_time += Time.deltaTime * (speed * 2.0f);
			m_time  = Mathf.Clamp01(m_time);

			lift.localPosition  = Vector3.Lerp(	initLift,
												new Vector3(initLift.x, 0.61f, initLift.z),
												m_time);
			yield return 0;
		}

			// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Load, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_arrived				= true;
	}

	/// <summary>
	/// Load, second half: back up two units first, then move the lift to 2.61, the reverse of
	/// UnloadLastStep's order, before restoring navigation.
	/// </summary>
	IEnumerator LoadLastStep()
	{
		m_time					= 0;
		Vector3 initPosition	= transform.position;

		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, null, MessengerMode.DONT_REQUIRE_LISTENER);
		
		while (m_time < 1)
		{
			m_time += Time.deltaTime * speed;
			m_time = Mathf.Clamp01(m_time);
			
			transform.position = Vector3.Lerp(	initPosition,
												initPosition - transform.forward * 2f,
												m_time);

			yield return 0;
		}
		
		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Slow, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_time = 0;
		Vector3 initLift = lift.localPosition;
		
		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Load, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1)
		{
			m_time += Time.deltaTime * (speed * 2.0f);
			m_time = Mathf.Clamp01(m_time);
			
			lift.localPosition  = Vector3.Lerp(	initLift,
												new Vector3(initLift.x, 2.61f, initLift.z),
												m_time);
			yield return 0;
		}
		
		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Load, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		m_navMesh.enabled	= true;
		m_agent.enabled		= true;
		m_arrived			= true;

		// Sound
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Forklift_Moving_Fast, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
