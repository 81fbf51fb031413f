/*
 * Crane version of TransportCargo that tweens its parts in place: Move slides the platform along
 * local y and the loader along local x toward a target, while HookDown and HookUp lower and raise
 * the hook on local z. Each coroutine drives m_time from 0 to 1 at speed or speedHook per second,
 * broadcasts start and stop audio cues, and sets m_arrived when it finishes. Loading and unloading
 * both use the same hook down and hook up pair.
 */
using UnityEngine;
using System.Collections;

public class CraneTransport : TransportCargo
{
	public Transform platform;
	public Transform loader;
	public Transform hook;

	public float speed               = 2.5f;
	public float speedHook           = 2.5f;

	/// <summary>
	/// Shared by all three coroutines, each of which resets it to 0 when it begins.
	/// </summary>
	float m_time;

	protected override void Awake()
	{
		// Floored at 1, so a move lasts at most one second; at 2.5 it takes 0.4 s.
		speed = Mathf.Max(1.0f, speed);
		base.Awake();
	}

	protected override void Destination(CargoLot lot)
	{
		StartCoroutine("Move", lot.transform.position);
	}

	protected override void Destination(Vector3 dest)
	{
		StartCoroutine("Move", dest);
	}

	protected override void BeginUnload()
	{
		StartCoroutine("HookDown");
	}

	protected override void FinishUnload()
	{
		StartCoroutine("HookUp");
	}

	protected override void BeginLoad()
	{
		StartCoroutine("HookDown");
	}
	
	protected override void FinishLoad()
	{
		StartCoroutine("HookUp");
	}

	IEnumerator Move(Vector3 target)
	{
		// The target is converted to the crane's local space, so its x and y can be copied
		// straight into the parts' local positions.
		target = transform.InverseTransformPoint(target);

		m_time        = 0.0f;

		Vector3 initPlatform = platform.localPosition;
		Vector3 initLoader   = loader.localPosition;

		// start audio
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Moving_Left_Right, null, MessengerMode.DONT_REQUIRE_LISTENER);
		
		while (m_time < 1.0f)
		{
			m_time         = Mathf.Clamp01(m_time + Time.deltaTime * speed);

			platform.localPosition = Vector3.Lerp(initPlatform, new Vector3(initPlatform.x, target.y, initPlatform.z), m_time);
			loader.localPosition   = Vector3.Lerp(initLoader,   new Vector3(target.x,  initLoader.y, initLoader.z),   m_time);

			yield return 0;
		}

		// arrived, stop audio
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Moving_Left_Right, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		// stop
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Stop, null, MessengerMode.DONT_REQUIRE_LISTENER);
		
		m_arrived      = true;
	}

	IEnumerator HookDown()
	{
		m_time        = 0.0f;

		Vector3 initHook = hook.localPosition;

		// start audio
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Load_Unload, null, MessengerMode.DONT_REQUIRE_LISTENER);

		while (m_time < 1.0f)
		{
			m_time         = Mathf.Clamp01(m_time + Time.deltaTime * speedHook);
			
			// Lerps from wherever the hook is now to the fixed lowered depth, so a hook that
			// starts part way down still ends at -3.
			hook.localPosition = Vector3.Lerp(initHook, new Vector3(initHook.x, initHook.y, -3.0f), m_time);
			
			yield return 0;
		}

		// arrived, stop audio
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Load_Unload, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
		
		m_arrived      = true;
	}

	IEnumerator HookUp()
	{
		m_time        = 0.0f;

		Vector3 initHook = hook.localPosition;

		// start audio
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Load_Unload, null, MessengerMode.DONT_REQUIRE_LISTENER);
	
		while (m_time < 1.0f)
		{
			m_time         = Mathf.Clamp01(m_time + Time.deltaTime * speedHook);
		
			// Raises the hook to the fixed resting depth of -1.28.
			hook.localPosition = Vector3.Lerp(initHook, new Vector3(initHook.x, initHook.y, -1.28f), m_time);
		
			yield return 0;
		}

		// arrived, stop audio
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Load_Unload, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
		
		m_arrived      = true;
	}
}
