/*
 * Spawns fly, water or rail traffic for one vehicle type. Awake collects the scene roads of that
 * type, for rail only those whose TrainsTemplate shares a TrainType value with trainType. Dispatch
 * then runs either from Start or when a "TrafficSpawner" message carries the matching type. It
 * asks AgentFactory for placeholder vehicles, fills pools of integer speeds from rangeSpeed, and
 * rebuilds each placeholder, all at once or one per delay seconds, into a baseVehicle copy for fly
 * and water or a Train of engine, trailers and end car. Every created vehicle draws from the speed
 * pools, and fly and water vehicles also advance the left and right offsets.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorrorio.Core;

/// <summary>
/// A float range; DispatchVehicles truncates both ends to int and takes every integer from min up
/// to but not including max, so min 3.5 and max 6 yield 3, 4 and 5.
/// </summary>
[System.Serializable]
public class MinMax
{
	public float min;
	public float max;
}

public class TrafficSpawner : MonoBehaviour
{
	public Vehicle.Type type;
	public TrainType trainType = TrainType.Freigth_A;
	public float delay;
	public GameObject baseVehicle;

	public bool useLightProbes = true;
	public bool dispatchOnStart = true;

	public MinMax[] rangeSpeed;
	public int minTrailers = 1;
	public int maxTrailers = 3;
	public float separateOffset = 1.0f;

	private GameObject[] m_vehicles;

	private List<Road> m_roads = new List<Road>();
	/// <summary>
	/// One pool of unused integer speeds per rangeSpeed entry; a created vehicle takes a shuffled
	/// speed from pool 0 and removes it, so speeds don't repeat until the pool is empty, after
	/// which the prefab speed is kept.
	/// </summary>
	private List<List<int>> m_speedAvailable = new List<List<int>>();

	/// <summary>
	/// Running outward lane offsets for the two sides, advanced by SetupVehicle.
	/// </summary>
	private float m_offsetLeft;
	private float m_offsetRight;

	void Awake()
	{
		if (!dispatchOnStart)
		{
			// dispatchOnStart must keep its value from Awake to OnDestroy so the listener removed
			// there matches the one added here.
			Messenger<Vehicle.Type>.AddListener("TrafficSpawner", OnDispatch);
		}

		Road[] roads = FindObjectsOfType(typeof(Road)) as Road[];
		foreach (Road item in roads)
		{
			if (item.type == type)
			{
				if (type == Vehicle.Type.Rail)
				{
					TrainsTemplate template = item.gameObject.GetComponent<TrainsTemplate>();
					if (template)
					{
						foreach (TrainType i in System.Enum.GetValues(typeof(TrainType)))
						{
							// For each TrainType value that IsSet reports for both template.type
							// and trainType the road is added once, so a road sharing several
							// values appears several times.
							if (i.IsSet(template.type) && i.IsSet(trainType))
								m_roads.Add(item);
						}
					}
				}
				else
				{
					m_roads.Add(item);
				}
			}
		}
	}

	private void Start()
	{
		if (dispatchOnStart)
		{
			DispatchVehicles();
		}
	}

	void OnDestroy()
	{
		if (!dispatchOnStart)
		{
			Messenger<Vehicle.Type>.RemoveListener("TrafficSpawner", OnDispatch);
		}
	}

	void OnDispatch(Vehicle.Type _type)
	{
		if (_type == type)
		{
			DispatchVehicles();
		}
	}

	void DispatchVehicles()
	{
		if (m_roads.Count > 0)
		{
			switch (type)
			{
				case Vehicle.Type.Fly:
					m_vehicles = AgentFactory.Instance.SpawnEachUnlockedVehiclesOneTime(type, m_roads.ToArray());
					break;
				case Vehicle.Type.Water:
					m_vehicles = AgentFactory.Instance.SpawnEachUnlockedVehiclesOneTime(type, m_roads.ToArray());
					break;
				case Vehicle.Type.Rail:
					m_vehicles = AgentFactory.Instance.SpawnTrain(1, type, trainType, m_roads.ToArray());
					break;
			}

			// Setup avaiable speed
			for (int i = 0; i < rangeSpeed.Length; i++)
			{
				// Pools are appended on every dispatch, so after a repeat dispatch index 0 still
				// refers to the first dispatch's pool.
				m_speedAvailable.Add(new List<int>());
				for (int v = (int)rangeSpeed[i].min; v < (int)rangeSpeed[i].max; v++)
				{
					if (!m_speedAvailable[i].Contains(v))
						m_speedAvailable[i].Add(v);
				}
			}

			// With no delay every vehicle is built at once; otherwise placeholders are hidden and
			// the coroutine builds one, then waits delay seconds before the next.
			if (delay <= 0)
			{
				foreach (GameObject vehicle in m_vehicles)
				{
					CreateVehicle(vehicle);

				}
			}
			else
			{
				foreach (GameObject vehicle in m_vehicles)
				{
					if (vehicle != null)
						vehicle.SetActive(false);
				}
				StartCoroutine(SpawnerWithDelay());
			}
		}
	}

	System.Collections.IEnumerator SpawnerWithDelay()
	{
		foreach (GameObject vehicle in m_vehicles)
		{
			if (vehicle != null)
				CreateVehicle(vehicle);

			yield return new WaitForSeconds(delay);
		}

		yield return 0;
	}

	void CreateVehicle(GameObject vehicle)
	{
		switch (type)
		{
			case Vehicle.Type.Fly:
				CreateFlyTraffic(vehicle);
				break;
			case Vehicle.Type.Water:
				CreateWaterTraffic(vehicle);
				break;
			case Vehicle.Type.Rail:
				CreateRailTraffic(vehicle);
				break;
		}
	}

	void CreateFlyTraffic(GameObject vehicle)
	{
		GameObject obj = Instantiate(baseVehicle) as GameObject;
		if (obj)
		{
			Runner runner = obj.GetComponentInChildren<Runner>();
			runner.track = vehicle.GetComponent<Runner>().track;

			// The model must be the placeholder's first child, and baseVehicle must have a child
			// named "Model".
			GameObject model = vehicle.transform.GetChild(0).gameObject;
			model.transform.parent = obj.transform.FindChild("Model").transform;
			model.transform.position = Vector3.zero;

			#region Pinpon
			AirplaneRotation aRot = obj.GetComponentInChildren<AirplaneRotation>();
			if (aRot)
			{
				aRot.track = vehicle.GetComponent<Runner>().track;
				// In the Completed or ShowVehicleUnlocked tutorial stages the aircraft is put on
				// the "3D GUI" layer.
				if (TutorialController.Instance.stage == TutorialStage.Completed ||
					TutorialController.Instance.stage == TutorialStage.ShowVehicleUnlocked)
				{
					obj.SetLayerRecursively(LayerMask.NameToLayer("3D GUI"));
				}
			}
			#endregion

			// The placeholder is destroyed only after its model has been moved out.
			Destroy(vehicle);

			if (aRot)
				aRot.BroadcastMessage("SetRotateEnabled", true, SendMessageOptions.DontRequireReceiver);

			SetupVehicle(obj, runner);
		}
	}

	void CreateWaterTraffic(GameObject vehicle)
	{
		GameObject obj = Instantiate(baseVehicle) as GameObject;
		if (obj)
		{
			Runner runner = obj.GetComponentInChildren<Runner>();
			runner.track = vehicle.GetComponent<Runner>().track;

			GameObject model = vehicle.transform.GetChild(0).gameObject;
			model.transform.parent = obj.transform.FindChild("Model").transform;
			model.transform.position = Vector3.zero;

			Destroy(vehicle);

			SetupVehicle(obj, runner);
		}
	}

	void CreateRailTraffic(GameObject vehicle)
	{
		if (vehicle == null)
			return;

		Track track = vehicle.GetComponent<Runner>().track;
		GameObject model = vehicle.transform.GetChild(0).gameObject;
		// The engine model is detached to the scene root before its placeholder is destroyed, and
		// becomes the first car of the train.
		model.transform.parent = null;
		model.transform.position = Vector3.zero;
		Destroy(vehicle);

		GameObject train = new GameObject("Train");
		Train trainTrain = train.AddComponent<Train>();
		trainTrain.track = track;
		// Only the last iteration acts, where (Length - 1) - i is 0, so the speed always comes
		// from pool 0; for three ranges, i 2 reads index 0. An empty pool leaves the Train's speed
		// unset.
		for (int i = 0; i < rangeSpeed.Length; i++)
		{
			if (i == rangeSpeed.Length - 1)
			{
				m_speedAvailable[(rangeSpeed.Length - 1) - i].Shuffle();
				if (m_speedAvailable[(rangeSpeed.Length - 1) - i].Count > 0)
				{
					trainTrain.speed = m_speedAvailable[(rangeSpeed.Length - 1) - i][0];
					m_speedAvailable[(rangeSpeed.Length - 1) - i].RemoveAt(0);
					break;
				}
			}
		}

		TrainsTemplate template = model.GetComponent<TrainsTemplate>();
		// Random.Range with int arguments excludes the upper bound: minTrailers 1 and maxTrailers
		// 3 give Range(1, 3), so 1 or 2 trailers.
		int numberOfTrailer = Random.Range(Mathf.Clamp(minTrailers, 1, maxTrailers + 1), maxTrailers);
		List<GameObject> trains = new List<GameObject>();

		trains.Add(model);

		// Trailers and the end car are requested with the engine's TrainsTemplate type, so the
		// model must carry a TrainsTemplate; cars are passed on in the order engine, trailers, end
		// car.
		GameObject[] middle = AgentFactory.Instance.SpawnRailTrailer(numberOfTrailer, Vehicle.Type.RailTrailer, template.type, m_roads.ToArray());
		if (middle != null)
		{
			for (int i = 0; i < middle.Length; i++)
			{
				GameObject modelTrain = middle[i].transform.GetChild(0).gameObject;
				if (modelTrain)
				{
					modelTrain.transform.parent = null;
				}
				Destroy(middle[i]);

				trains.Add(modelTrain);
			}
		}


		GameObject[] end = AgentFactory.Instance.SpawnTrainEnd(Vehicle.Type.RailTrailerEnd, template.type, m_roads.ToArray());
		if (end != null)
		{
			for (int i = 0; i < end.Length; i++)
			{
				GameObject modelTrain = end[i].transform.GetChild(0).gameObject;
				if (modelTrain)
				{
					modelTrain.transform.parent = null;
				}
				Destroy(end[i]);

				trains.Add(modelTrain);
			}
		}

		trainTrain.CreateWithVehicles(trains.ToArray());
	}

	void SetupVehicle(GameObject obj, Runner runner)
	{
		MeshRenderer[] renderer = obj.GetComponentsInChildren<MeshRenderer>();
		Bounds bounds = new Bounds(obj.transform.position, Vector3.zero);
		for (int i = 0; i < renderer.Length; i++)
		{
			if (renderer[i].name.ToLower().Contains("shadow")) continue;

			Bounds rendererBounds = renderer[i].bounds;

			bounds.Encapsulate(rendererBounds);
		}

		// The Movement component must sit on the runner's own object.
		Movement move = runner.gameObject.GetComponent<Movement>();
		for (int i = 0; i < rangeSpeed.Length; i++)
		{
			if (i == rangeSpeed.Length - 1)
			{
				m_speedAvailable[(rangeSpeed.Length - 1) - i].Shuffle();
				if (m_speedAvailable[(rangeSpeed.Length - 1) - i].Count > 0)
				{
					move.maxSpeed = m_speedAvailable[(rangeSpeed.Length - 1) - i][0];
					m_speedAvailable[(rangeSpeed.Length - 1) - i].RemoveAt(0);
					break;
				}
			}
		}


		if (separateOffset != 0.0f)
		{
			// Each vehicle goes to the side with the smaller absolute offset, ties going left, and
			// pushes that side outward by its width plus separateOffset. Example with width 2 and
			// separateOffset 1: the first gives left -3, the second right 3, the third left -6.
			int dir = (Mathf.Abs(m_offsetLeft) > Mathf.Abs(m_offsetRight)) ? 1 : -1;
			float result = bounds.size.x * dir + separateOffset * dir;

			if (dir > 0)
				m_offsetRight += result;
			else
				m_offsetLeft += result;

			runner.offset = (dir > 0) ? m_offsetRight : m_offsetLeft;
			runner.startDistance = 0.0f;
		}
		else
		{
			// With no side separation, vehicles are spread along the track instead: each adds its
			// length times a random 5 to 10 to m_offsetRight and starts at that running distance.
			m_offsetRight += bounds.size.z * Random.Range(5.0f, 10.0f);
			runner.startDistance = m_offsetRight;
			runner.offset = 0.0f;
		}
	}
}
