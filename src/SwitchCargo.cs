/*
 * Runs one truck bay. It spawns a delivery truck through VehicleFactory, slides it in from local z
 * 20 to this transform's origin, attaches a cargo lot from CargoFactory and starts a GameTimer.
 * When the timer reaches delay seconds, or Completed is called, the truck slides back out, is
 * destroyed and is replaced. The Play, NextTrain and TimerExpire messages gate this cycle through
 * m_wait and m_timeExpired. TrainTutorial stages decide whether trucks appear, which kind appears
 * and whether the timer runs. Most flows begin with StopAllCoroutines, so a new sequence cancels
 * the running one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwitchCargo : MonoBehaviour
{
	public enum TimerState
	{
		StopTimer,
		StartTimer,
		ResetTimer
	}

	/// <summary>
	/// Indexed by CreateTruck, so every index passed in must be 0, 1 or 2.
	/// </summary>
	private string[] m_shiffleList = new string[]{
		"prefab_60052_deliveryTruck",
		"prefab_60052_deliveryTruck_a",
		"prefab_60052_deliveryTruck_b",
	};

	public LayerMask layer;

	public float delay							= 5.0f;
	public float duration						= 1.0f;
	public float delayBeforeLeaving				= 0.5f;

	private float m_time;
	private bool m_wait;
	private bool m_locked;
	private bool m_timeExpired						= false;

	// OUTLINE PRIVATE
	private UISprite m_sprite				= null;

	// PRIVATE
	private GameTimer m_timer				= null;
	private GameObject m_vehicle			= null;
	private TrainTutorial m_tuto			= null;
	private MeshRenderer m_renderer			= null;


	void Awake()
	{
		Messenger.AddListener("Play", OnPlay);
		Messenger.AddListener("NextTrain", Wait);
		Messenger.AddListener("TimerExpire", OnTimerExpire);

		m_tuto = FindObjectOfType(typeof(TrainTutorial)) as TrainTutorial;
	}

	void Start()
	{
		// Configured with start time 0 and not to start automatically; the StartTimer message at
		// the end of SwitchTruck starts it.
		m_timer = gameObject.AddComponent<GameTimer>();
		
		if (m_timer)
		{
			m_timer.startTime 			= 0;
			m_timer.startAutomatically 	= false;
		}
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("Play", OnPlay);
		Messenger.RemoveListener("NextTrain", Wait);
		Messenger.RemoveListener("TimerExpire", OnTimerExpire);
	}

	public void OnSwitch()
	{
		// Ignored between NextTrain and Play, and permanently once TimerExpire has arrived.
		if (!m_wait && !m_timeExpired)
		{
			StopAllCoroutines();
			StartCoroutine(DelayBeforeSwitching(0));
		}
	}

	public void Timer(TimerState state)
	{
		if (!m_locked && m_timer != null)
		{
			// Sends the enum name as a message, so the timer reacts only through methods named
			// StopTimer, StartTimer or ResetTimer; a missing receiver is skipped without error.
			m_timer.SendMessage(state.ToString(), SendMessageOptions.DontRequireReceiver);
		}
	}

	public void LockTimer(bool e)
	{
		m_locked = e;
	}

	public void Completed()
	{
		StopAllCoroutines();
		// Unlocks first, since otherwise Timer would drop the stop and reset messages.
		LockTimer(false);
		Timer(TimerState.StopTimer);
		Timer(TimerState.ResetTimer);

		OnSwitch();
	}

	void Wait()
	{
		m_wait = true;

		// Compares enum order: trucks are removed only past the CrossCargo stage, or when there is
		// no tutorial.
		if (m_tuto == null || m_tuto.Stage > TrainTutorial.TrainTutorialstage.CrossCargo)
		{
			DestroyVehicle(true);
		}
		
		Timer(TimerState.ResetTimer);
	}
	
	void OnPlay()
	{
		m_wait 						= false;
		m_locked 					= false;

		if (m_tuto == null || m_tuto.Stage > TrainTutorial.TrainTutorialstage.CrossCargo)
		{
			OnSwitch();
		}
	}
	
	IEnumerator DelayBeforeSwitching(int index)
	{
		if (m_vehicle != null)
		{
			// Disables the BoxCollider on the vehicle or one of its children, so it takes no
			// physics hits while waiting to leave.
			BoxCollider collider = m_vehicle.GetComponentInChildren<BoxCollider>();
			if (collider != null)
			{
				collider.enabled = false;
			}
		}

		yield return new WaitForSeconds(delayBeforeLeaving);
		
		if (m_tuto == null || m_tuto.Stage > TrainTutorial.TrainTutorialstage.CrossCargo)
		{
			StartCoroutine("SwitchTruck", index);
		}
		else
		{
			// During early tutorial stages the truck only leaves; no replacement is created.
			StartCoroutine("Destroy", false);	
		}
	}

	IEnumerator DelayBeforeSwitching(bool _switch)
	{
		if (m_vehicle != null)
		{
			BoxCollider collider = m_vehicle.GetComponentInChildren<BoxCollider>();
			if (collider != null)
			{
				collider.enabled = false;
			}
		}
		
		yield return new WaitForSeconds(delayBeforeLeaving);

		StartCoroutine("Destroy", _switch);	
	}
	
	void OnTimerExpire()
	{
		m_timeExpired					= true;
	}

	public void DestroyVehicle(bool _switch)
	{
		StopAllCoroutines();

		StartCoroutine(DelayBeforeSwitching(_switch));
	}

	IEnumerator Destroy(bool _switch)
	{
		if (m_vehicle != null)
		{
			Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Truck_Going, null, MessengerMode.DONT_REQUIRE_LISTENER);
						
			m_time					= 0;
			while (m_time < duration)
			{
				m_time += Time.fixedDeltaTime;
				// Lerping from the current position with a growing t eases the truck toward local
				// z 20. With fixedDeltaTime 0.02 and duration 1 the loop runs about 50 frames, and
				// Lerp clamps any t above 1.
				m_vehicle.transform.localPosition = Vector3.Lerp(m_vehicle.transform.localPosition, Vector3.forward * 20, m_time);
				yield return 0;
			}

			// Object.Destroy takes effect at the end of the frame, so the loop yields until the
			// destroyed vehicle compares equal to null.
			while (m_vehicle != null)
			{
				Destroy(m_vehicle, 0);
				yield return 0;
			}

			yield return 0;
		}

		if (_switch) OnSwitch();
	}

	IEnumerator SwitchTruck(int index)
	{
		if (m_vehicle != null)
		{
			Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Truck_Going, null, MessengerMode.DONT_REQUIRE_LISTENER);

			m_time					= 0;
			while (m_time < duration)
			{
				m_time += Time.fixedDeltaTime;
				m_vehicle.transform.localPosition = Vector3.Lerp(m_vehicle.transform.localPosition, Vector3.forward * 20, m_time);
				yield return 0;
			}

			while (m_vehicle != null)
			{
				Destroy(m_vehicle, 0);
				yield return 0;
			}
		}

		yield return 0;

		// Holds back the new truck until CargoController reports available cargo. If NextTrain
		// sets m_wait, the loop ends and a truck is still created.
		while (CargoController.Instance.CargoAvailable <= 0 && !m_wait)
		{
			yield return 0;
		}

		// && binds tighter than ||. With no tutorial, or at any stage other than the three listed,
		// a truck matching available trailer cargo is built; otherwise the given index is used.
		if (m_tuto == null || m_tuto.Stage != TrainTutorial.TrainTutorialstage.Initialize &&
							  m_tuto.Stage != TrainTutorial.TrainTutorialstage.UnloadCargo &&
							  m_tuto.Stage != TrainTutorial.TrainTutorialstage.CrossCargo)
		{
			CreateCargoTruck();
		}
		else
		{
			CreateTruck(index);
		}

		m_vehicle.transform.localPosition = Vector3.forward * 20;

		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Truck_Coming, null, MessengerMode.DONT_REQUIRE_LISTENER);

		m_time			= 0;
		while (m_time < duration)
		{
			m_time += Time.deltaTime;
			// Arrival eases in the same way, but advances by Time.deltaTime.
			m_vehicle.transform.localPosition = Vector3.Lerp(m_vehicle.transform.localPosition, Vector3.zero, m_time);
			yield return 0;
		}

		if (m_tuto == null || m_tuto.Stage == TrainTutorial.TrainTutorialstage.Complete)
		{
			if (m_timer && !m_wait)
			{
				Timer(TimerState.ResetTimer);
				Timer(TimerState.StartTimer);
			}
		}
	}

	void Update()
	{
		// Example: with delay 5, a truck whose timer has reached 5 seconds is sent away and
		// replaced.
		if (m_vehicle != null && m_timer.elapsed >= delay)
		{
			Timer(TimerState.StopTimer);
			Timer(TimerState.ResetTimer);

			OnSwitch();
		}
	}

	// OUTLINE PRIVATE
	void CreateCargoTruck()
	{
		List<CargoLot> list = CargoController.Instance.GetAvailableCargo(CargoTransportType.Trailer);
		
		int index = 0;

		if(list != null && list.Count > 0)
		{
			index = CargoTypeExtensions.ToIndex(list[Random.Range(0, list.Count)].type);
		}
		else
		{		
			// The int overload of Random.Range excludes the upper bound, giving 0, 1 or 2.
			index = Random.Range(0, 3);
		}

		CreateTruck(index);
	}

	void CreateTruck(int index)
	{
		m_vehicle = VehicleFactory.Instance.Create(m_shiffleList[index], true);

		MeshRenderer[] renderers = m_vehicle.GetComponentsInChildren<MeshRenderer>();
		
		// Starting from a zero-size box at the pivot keeps the pivot inside the result. Renderers
		// whose names contain shadow are left out of the collider size.
		Bounds bounds = new Bounds(m_vehicle.transform.position, Vector3.zero);
		
		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i].name.ToLower().Contains("shadow")) continue;

			Bounds b = renderers[i].bounds;
			bounds.Encapsulate(b);
		}

		BoxCollider collider = m_vehicle.GetComponent<BoxCollider>();
		if (collider)
		{
			collider.size = bounds.size;
			// Bounds are in world space while BoxCollider.center is local, so the center is
			// converted back to local space.
			collider.center = m_vehicle.transform.InverseTransformPoint(bounds.center);
		}

		GameObject lot	= CargoFactory.Instance.CreateLot();
		
		if (lot != null)
		{
			lot.transform.parent			= m_vehicle.transform;
			// Places the lot at a fixed offset behind and above the vehicle's pivot, turned 90
			// degrees about y.
			lot.transform.localPosition 	= Vector3.forward * -1.51f + Vector3.up * 1.14f;
			lot.transform.localRotation		= Quaternion.Euler(0,90,0);
		}

		CargoLot l = lot.GetComponent<CargoLot>();
		
		if (l != null)
		{
			// The lot takes its cargo type from the vehicle's CargoTemplate and is marked as truck
			// transport.
			l.type = m_vehicle.GetComponent<CargoTemplate>().type;
			l.transport = CargoTransportType.Truck;
		}
		
		m_vehicle.transform.parent			= transform;
		m_vehicle.transform.localPosition 	= Vector3.zero;
		m_vehicle.transform.localRotation 	= Quaternion.identity;
		var cargoTruckScript 				= m_vehicle.AddComponent<CargoTruck>();
		// Gives the truck's new CargoTruck component a reference back to this bay.
		cargoTruckScript.switchCargo		= this;
	}

	public void BeginTutorial(int index)
	{
		// Starts the arrival by name with the given index, skipping the collider and leave-delay
		// step of DelayBeforeSwitching.
		StartCoroutine("SwitchTruck", index);
	}
}
