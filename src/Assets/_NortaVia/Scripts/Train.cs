/*
 * Assembles a train from rail vehicle objects. Each vehicle is wrapped in a Wagon with two axle
 * objects carrying Movement, tied together by a Trailer. runners and movements hold two slots per
 * vehicle: rear axle at 2i and front target at 2i+1. FixedUpdate ramps speed over one second of
 * fixed time between m_speedStart and m_speedDesire, which Stop and Run set. Update copies speed
 * into every Movement. The train announces itself through Messenger and destroys itself once any
 * runner has no track.
 */
using UnityEngine;
using System.Collections;

public class Train : MonoBehaviour
{
	public Track track;
	public GameObject[] railVehicles;

	private Movement[] movements;
	private Runner[] runners;

	private float m_time = 0f;
	private float m_speed;
	private float m_speedDesire;
	private float m_speedStart;
	private bool m_stop = false;

	[HideInInspector]
	public bool stopAtStation = false;

	public float speed = 25f;
	public float delay = 1f;

	/// <summary>
	/// Shared by every Train and raised in each Awake, so the second train gets "_2" added to its
	/// name.
	/// </summary>
	public static int count = 0;

	void Awake()
	{
		count++;
		name += "_" + count.ToString();

		Messenger<Train>.Broadcast("RegisterTrain", this, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void Start()
	{
		m_speed = m_speedDesire = m_speedStart = speed;
	}

	void OnDestroy()
	{
		Messenger<Train>.Broadcast("UnRegisterTrain", this, MessengerMode.DONT_REQUIRE_LISTENER);

		DestroyTrain();
	}

	public void Stop()
	{
		if (m_stop)
			return;

		m_time = 0f;
		m_stop = true;

		// Ramps down from the current speed; m_time restarts the one-second ramp in FixedUpdate.
		m_speedStart = speed;
		m_speedDesire = 0f;
	}

	public void Run()
	{
		if (!m_stop)
			return;

		m_time = 0f;
		m_stop = false;

		m_speedStart = speed;
		// Ramps back up to m_speed, the speed recorded in Start.
		m_speedDesire = m_speed;
	}

	IEnumerator Speed(float _speed)
	{
		m_time = 0f;

		while (m_time < delay)
		{
			m_time = Mathf.Clamp01(m_time + Time.fixedDeltaTime);
			speed = Mathf.Lerp(m_speed, _speed, m_time);
			yield return 0;
		}
	}

	public void CreateWithVehicles(GameObject[] _railVehicles)
	{
		railVehicles = _railVehicles;

		runners = new Runner[railVehicles.Length * 2];
		movements = new Movement[railVehicles.Length * 2];

		float distanceBetween = 0f;

		// Starts from the last vehicle so it gets the smallest start distances. With rearExtent 2,
		// axle spacing 8 and frontExtent 3, the axle starts at 2, the target at 10, and the next
		// vehicle begins at 13.
		for (int i = railVehicles.Length - 1; i >= 0; i--)
		{
			GameObject wagon = RigObject(railVehicles[i]);
			Trailer trailer = wagon.GetComponentInChildren<Trailer>();

			int target = i * 2 + 1;
			int axle = i * 2;

			runners[axle] = trailer.axle.GetComponent<Runner>();
			runners[target] = trailer.target.GetComponent<Runner>();
			runners[axle].track = track;
			runners[target].track = track;

			distanceBetween += railVehicles[i].GetComponent<RailVehicle>().rearExtent;
			runners[axle].startDistance = distanceBetween;

			distanceBetween += Vector3.Distance(trailer.axle.position, trailer.target.position);
			runners[target].startDistance = distanceBetween;

			distanceBetween += railVehicles[i].GetComponent<RailVehicle>().frontExtent;

			movements[axle] = trailer.axle.GetComponent<Movement>();
			movements[target] = trailer.target.GetComponent<Movement>();

			movements[axle].maxSpeed = speed;
			movements[target].maxSpeed = speed;
		}
	}

	public void DestroyTrain()
	{
		for (int i = railVehicles.Length - 1; i >= 0; i--)
		{
			Destroy(railVehicles[i]);
		}

		Destroy(gameObject);
	}

	void Update()
	{
		if (null == movements)
			return;

		for (int i = 0; i < movements.Length; i++)
		{
			if (movements[i])
			{
				movements[i].maxSpeed = speed;
			}
			// Once any runner has no track, the whole train is destroyed, and OnDestroy then
			// destroys its vehicles.
			if (null == runners[i].track)
			{
				Destroy(gameObject);
			}
		}
	}

	void FixedUpdate()
	{
		m_time = Mathf.Clamp01(m_time + Time.fixedDeltaTime);
		// Clamp01 caps the ramp at one second of summed fixedDeltaTime, whatever delay holds.
		speed = Mathf.Lerp(m_speedStart, m_speedDesire, m_time);

		// True only once a stop ramp has fully reached 0; Lerp at factor 1 with an end of 0 gives
		// exactly 0.
		if (speed == 0)
		{
			stopAtStation = true;
		}
		else
		{
			stopAtStation = false;
		}
	}

	GameObject RigObject(GameObject obj)
	{
		RailVehicle railVehicle = obj.GetComponent<RailVehicle>();
		if (!railVehicle)
			return null;

		GameObject wagon = new GameObject("Wagon");
		wagon.transform.parent = transform;
		wagon.transform.position = Vector3.zero;
		wagon.transform.rotation = Quaternion.identity;

		obj.transform.parent = wagon.transform;
		obj.transform.position = Vector3.zero;
		obj.transform.rotation = Quaternion.identity;

		GameObject targetAxle = CreateAxle();
		targetAxle.transform.parent = wagon.transform;
		// Axles sit under the vehicle's front and rear axle points at height 0. The vehicle's own
		// axle transforms become their children and follow them.
		targetAxle.transform.position = new Vector3(railVehicle.frontAxle.position.x, 0, railVehicle.frontAxle.position.z);
		railVehicle.frontAxle.parent = targetAxle.transform;

		GameObject trailingAxle = CreateAxle();
		trailingAxle.transform.parent = wagon.transform;
		trailingAxle.transform.position = new Vector3(railVehicle.rearAxle.position.x, 0, railVehicle.rearAxle.position.z);
		railVehicle.rearAxle.parent = trailingAxle.transform;

		Trailer trailer = obj.AddComponent<Trailer>();
		trailer.target = targetAxle.transform;
		trailer.axle = trailingAxle.transform;
		// Stores the front axle's position in the vehicle's local space.
		trailer.offset = obj.transform.InverseTransformPoint(targetAxle.transform.position);

		return wagon;
	}

	GameObject CreateAxle()
	{
		GameObject axle = new GameObject("Axle");
		axle.AddComponent<Movement>();
		return axle;
	}
}
