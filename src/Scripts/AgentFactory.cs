/*
 * Spawns traffic vehicles and pedestrians onto Track components found under Road objects in the
 * scene. The public Spawn methods get models from VehicleFactory or MinifigFactory, fall back to
 * the roads cached at awake when given none, and route through SpawnVehicles. SpawnVehicles places
 * Land and Snow vehicles on street tracks, but for fly, water, rail and trailer types only wraps
 * each model and assigns it a track. Each model is parented under a fresh copy of baseVehicle or
 * pedestrian and registered with the AgentActivator when one exists. Land vehicles and pedestrians
 * are then moved onto a randomly chosen track by AddAgentToWorld, and if spawnVehicleAtStart is
 * set a one-frame-delayed coroutine spawns the starting vehicles, pedestrians and the user's
 * custom minifigs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AgentFactory : SingletonBehaviour<AgentFactory>
{
	public GameObject baseVehicle;
	public GameObject pedestrian;

	public bool spawnVehicleAtStart = true;

	/// <summary>
	/// Copied into each placed agent's Runner.offset by AddAgentToWorld, so it applies to land
	/// vehicles and pedestrians alike.
	/// </summary>
	public float offset;
	/// <summary>
	/// Written to PedestrianAnimator.minOffset, and pedestrianMaxOffset to maxOffset, only when
	/// customPedestrianOffset is true.
	/// </summary>
	public float pedestrianMinOffset = 1.4f;
	public float pedestrianMaxOffset = 0.4f;

	/// <summary>
	/// Used only by the start-up spawn, together with startingVehicles.
	/// </summary>
	public Vehicle.Type startVehicleType = Vehicle.Type.Land;
	public bool spawnCustomMinifigs = true;
	public bool customPedestrianOffset;

	public int startingVehicles;
	public int startingPedestrians;

	/// <summary>
	/// Every Road found at awake; each Spawn method uses these when its roads argument is null or
	/// empty, so roads created later are only used if passed in explicitly.
	/// </summary>
	private Road[] m_roads;

	/// <summary>
	/// Null when the scene has no AgentActivator, in which case spawned agents are simply not
	/// registered.
	/// </summary>
	private AgentActivator m_agentActivator;

	/// <summary>
	/// Land vehicles get this value on every mesh renderer either way; pedestrians only get it when
	/// true, otherwise their renderers keep the prefab setting.
	/// </summary>
	public bool useLightProbes = true;

	protected override void OnSingletonAwake()
	{
		m_agentActivator = FindObjectOfType(typeof(AgentActivator)) as AgentActivator;
		m_roads = FindObjectsOfType(typeof(Road)) as Road[];

		base.OnSingletonAwake();
	}

	private void Start()
	{
		if (spawnVehicleAtStart)
			StartCoroutine(LateStart());
	}

	System.Collections.IEnumerator LateStart()
	{
		// Resumes on the next frame, so spawning happens after the objects loaded with the scene
		// have run Start.
		yield return 0;

		SpawnUnlockedVehicles(startingVehicles, startVehicleType);
		SpawnPedestrians(startingPedestrians);

		if (spawnCustomMinifigs)
		{
			// Null when no pedestrian track exists; otherwise the minifigs are named
			// custom_minifig_0, custom_minifig_1 and so on in spawn order.
			GameObject[] objects = SpawnCustomPedestrians();
			if (objects != null)
				for (int i = 0; i < objects.Length; i++)
					objects[i].name = "custom_minifig_" + i;
		}
	}

	/// <summary>
	/// Always placed as a Land vehicle, whatever the named model is.
	/// </summary>
	public GameObject[] SpawnVehicle(string name, Road[] roads = null)
	{
		if (roads == null || roads.Length <= 0)
			roads = m_roads;

		return SpawnVehicles(new GameObject[] { VehicleFactory.Instance.Create(name) }, roads, Vehicle.Type.Land);
	}

	/// <summary>
	/// Same body as SpawnUnlockedVehicles: a random set of count models of the given type.
	/// </summary>
	public GameObject[] SpawnVehicles(int count, Vehicle.Type type, Road[] roads = null)
	{
		if (roads == null || roads.Length <= 0)
			roads = m_roads;

		return SpawnVehicles(VehicleFactory.Instance.CreateRandom(count, type), roads, type);
	}

	public GameObject[] SpawnEachUnlockedVehiclesOneTime(Vehicle.Type type, Road[] roads = null)
	{
		if (roads == null || roads.Length <= 0)
			roads = m_roads;

		return SpawnVehicles(VehicleFactory.Instance.CreateEachUnlockedVehicleOneTime(type), roads, type);
	}

	public GameObject[] SpawnRailTrailerGame(int count, string[] names, Vehicle.Type type, Road[] roads = null, bool shuffle = false)
	{
		if (roads == null || roads.Length <= 0)
			roads = m_roads;

		return SpawnVehicles(VehicleFactory.Instance.CreateRailTrailersGame(count, names, shuffle), roads, type);
	}

	public GameObject[] SpawnRailTrailer(int count, Vehicle.Type type, TrainType trainType, Road[] roads = null)
	{
		if (roads == null || roads.Length <= 0)
			roads = m_roads;

		return SpawnVehicles(VehicleFactory.Instance.CreateRailTrailers(count, type, trainType), roads, type);
	}

	public GameObject[] SpawnTrainEnd(Vehicle.Type type, TrainType trainType, Road[] roads = null)
	{
		if (roads == null || roads.Length <= 0)
			roads = m_roads;

		return SpawnVehicles(VehicleFactory.Instance.CreateTrainEnd(type, trainType), roads, type);
	}

	public GameObject[] SpawnTrain(int count, Vehicle.Type type, TrainType trainType, Road[] roads = null)
	{
		if (roads == null || roads.Length <= 0)
			roads = m_roads;

		return SpawnVehicles(VehicleFactory.Instance.CreateTrain(count, type, trainType), roads, type);
	}

	public GameObject[] SpawnUnlockedVehicles(int count, Vehicle.Type type, Road[] roads = null)
	{
		if (roads == null || roads.Length <= 0)
			roads = m_roads;

		return SpawnVehicles(VehicleFactory.Instance.CreateRandom(count, type), roads, type);
	}

    public GameObject[] SpawnGenericVehicles(int count, Road[] roads = null)
    {
        if (roads == null || roads.Length <= 0)
            roads = m_roads;

        return SpawnVehicles(VehicleFactory.Instance.CreateGenericRandom(count, Vehicle.Type.Land), roads, Vehicle.Type.Land);
    }


	/// <summary>
	/// Land and Snow filter roads by type inside SpawnLandVehicles; Fly, Water and Rail are
	/// filtered here first; the three trailer types use the roads exactly as given; any other type
	/// returns null. Each branch can also return null when it finds no usable track.
	/// </summary>
	public GameObject[] SpawnVehicles(GameObject[] vehicle, Road[] roads, Vehicle.Type type = Vehicle.Type.Land)
	{
		switch (type)
		{
			case Vehicle.Type.Land:
				return SpawnLandVehicles(vehicle, roads, type);
			case Vehicle.Type.Snow:
				return SpawnLandVehicles(vehicle, roads, type);
			case Vehicle.Type.Fly:
				return SpawnOtherVehicles(vehicle, RoadsOfType(roads, type));
			case Vehicle.Type.Water:
				return SpawnOtherVehicles(vehicle, RoadsOfType(roads, type));
			case Vehicle.Type.Rail:
				return SpawnOtherVehicles(vehicle, RoadsOfType(roads, type));
			case Vehicle.Type.RailTrailer:
				return SpawnOtherVehicles(vehicle, roads);
			case Vehicle.Type.RailTrailerEnd:
				return SpawnOtherVehicles(vehicle, roads);
			case Vehicle.Type.LandTrailer:
				return SpawnOtherVehicles(vehicle, roads);
			default:
				return null;
		}
	}

	GameObject[] SpawnLandVehicles(GameObject[] vehicle, Road[] roads, Vehicle.Type type)
	{
		// Candidate tracks come from roads of the requested type that have no TrafficIntersection
		// child and have both traffic_Left and traffic_Right set. Among their child tracks, only
		// those that are not dead ends, carry a TrafficStreet and have a grandparent name without
		// "Pedestrian" are kept.
		List<Track> tracks = new List<Track>();
		for (int i = 0; i < roads.Length; i++)
		{
			if (roads[i] != null &&
				roads[i].type == type)
			{
				Track[] array = roads[i].gameObject.GetComponentsInChildren<Track>();

				if (null == roads[i].GetComponentInChildren<TrafficIntersection>() &&
					roads[i].traffic_Left && roads[i].traffic_Right)
				{
					foreach (var item in array)
					{
						// Reads the grandparent of every child track, so each Track under such a
						// road must sit at least two levels below the road.
						bool isPedestrian = item.transform.parent.parent.name.Contains("Pedestrian");
						bool isStreet = item.gameObject.GetComponent<TrafficStreet>();
						if (!isPedestrian)
							if (isStreet && !item.deadEnd)
							tracks.Add(item);
					}
				}
			}
		}

		// With no candidate track the models are left untouched and null is returned; null entries
		// in vehicle are skipped, so the result can be shorter than the input.
		if (tracks.Count > 0)
		{
			List<GameObject> list = new List<GameObject>();

			for (int i = 0; i < vehicle.Length; i++)
			{
				if (vehicle[i])
				{
					GameObject obj = Instantiate(baseVehicle) as GameObject;
					if (obj)
					{
						// The model gets identity local rotation and unit scale, while its
						// position is set to the world origin.
						vehicle[i].transform.parent = obj.transform;
						vehicle[i].transform.position = Vector3.zero;
						vehicle[i].transform.localRotation = Quaternion.identity;
						vehicle[i].transform.localScale = Vector3.one;

						TrafficAgent agent = obj.GetComponent<TrafficAgent>();
						BoxCollider collider = obj.GetComponent<BoxCollider>();

						MeshRenderer[] renderer = obj.GetComponentsInChildren<MeshRenderer>();
						// Bounds start as a zero-size box at the root position, so the root point
						// is always inside; renderers whose name contains "shadow" are left out.
						// Example: non-shadow renderers spanning z from -2 to 3 around a root at z
						// 0 give length 5, offset 0.5 and stopDistance 3.75.
						Bounds boundsTotal = new Bounds(obj.transform.position, Vector3.zero);
						for (int j = 0; j < renderer.Length; j++)
						{
							renderer[j].useLightProbes = useLightProbes;
							if (renderer[j].name.ToLower().Contains("shadow")) continue;

							Bounds bounds = renderer[j].bounds;
							boundsTotal.Encapsulate(bounds);
						}

						agent.length = boundsTotal.size.z;
						agent.offset = Mathf.Abs(boundsTotal.center.z - agent.transform.position.z);
						agent.stopDistance = agent.length * 0.75f;

						// With a trailer and a box collider, the trailer is attached and the
						// root's rigidbody and collider are destroyed; Destroy takes effect at the
						// end of the frame, so the Rigidbody lookup below still finds the body and
						// sets its mass.
						Trailer trailer = vehicle[i].GetComponentInChildren<Trailer>();
						if (trailer != null && collider != null)
						{
							agent.SetTrailerAgent(trailer.gameObject);
							Destroy(obj.GetComponent<Rigidbody>());
							Destroy(obj.GetComponent<BoxCollider>());
						}
						else if (collider)
						{
							MeshRenderer[] rendererAll = obj.GetComponentsInChildren<MeshRenderer>();
							Bounds boundsTotalAll = new Bounds(obj.transform.position, Vector3.zero);
							for (int j = 0; j < rendererAll.Length; j++)
							{
								rendererAll[j].useLightProbes = useLightProbes;
								if (rendererAll[j].name.ToLower().Contains("shadow")) continue;

								Bounds bounds = rendererAll[j].bounds;
								boundsTotalAll.Encapsulate(bounds);
							}

							// The collider takes the size of the bounds measured above, and their
							// centre converted into the root's local space.
							collider.size = boundsTotal.size;
							collider.center = obj.transform.InverseTransformPoint(boundsTotal.center);
						}

						Rigidbody body = obj.GetComponent<Rigidbody>();
						if (body)
						{
							// Mass is the product of the three half-extents times 300, clamped to
							// 1000..2000. Example: extents 1, 1, 2.5 give 750, raised to 1000;
							// extents 1.5, 1.5, 3 give 2025, lowered to 2000.
							body.mass = Mathf.Clamp(boundsTotal.extents.x *
								                    boundsTotal.extents.y *
								                    boundsTotal.extents.z * 300.0f, 1000.0f, 2000.0f);
						}

						if (m_agentActivator != null)
							m_agentActivator.RegisterAgent(obj);

						// The agent is placed on a track before the trailer below is detached from
						// it.
						AddAgentToWorld(obj, tracks);

						GenericCarAudio audio = obj.GetComponent<GenericCarAudio>();
						if (null != audio)
						{
							// A bounds length above 10 selects GenericCarAudio.VehicleType.Car,
							// anything else Truck.
							audio.type = (boundsTotal.size.z > 10) ? GenericCarAudio.VehicleType.Car : GenericCarAudio.VehicleType.Truck;
						}

						// Without a box collider the trailer is attached here instead and moved to
						// the scene root, so it is no longer a child of the vehicle.
						if (trailer != null && collider == null)
						{
							agent.SetTrailerAgent(trailer.gameObject);
							trailer.gameObject.transform.parent = null;
						}

						list.Add(obj);
					}
				}
			}

			return list.ToArray();
		}

		return null;
	}

	/// <summary>
	/// Skips null entries; an empty result makes SpawnOtherVehicles return null.
	/// </summary>
	private Road[] RoadsOfType(Road[] roads, Vehicle.Type type)
	{
		List<Road> result = new List<Road>();
		for (int i = 0; i < roads.Length; i++)
			if (roads[i] != null && roads[i].type == type)
				result.Add(roads[i]);
		return result.ToArray();
	}

	GameObject[] SpawnOtherVehicles(GameObject[] vehicle, Road[] roads)
	{
		// Tracks are read from the Road objects themselves, not their children, and every entry in
		// roads must be non-null.
		List<Track> tracks = new List<Track>();
		foreach (Road item in roads)
		{
			Track[] array = item.gameObject.GetComponents<Track>();

			foreach (var item2 in array)
			{
				tracks.Add(item2);
			}
		}

		if (tracks.Count > 0)
		{
			List<GameObject> list = new List<GameObject>();

			// Here models are neither null-checked nor repositioned, and AddAgentToWorld is not
			// called; each wrapper only gets a Runner track. TrafficSpawner later reads that track
			// and the wrapper's child model, then destroys the wrapper.
			for (int i = 0; i < vehicle.Length; i++)
			{
				GameObject obj = Instantiate(baseVehicle) as GameObject;
				if (obj)
				{
					vehicle[i].transform.parent = obj.transform;

					ListExtensions.Shuffle<Track>(tracks);
					// The loop ends on its first pass, so this assigns tracks[0] of the freshly
					// shuffled list.
					for (int j = 0; j < tracks.Count; j++)
					{
						obj.GetComponent<Runner>().track = tracks[j];
						break;
					}

					list.Add(obj);
				}
			}

			return list.ToArray();
		}

		return null;
	}

	public GameObject[] SpawnCustomPedestrian(CustomMinifigData minifigData, Road[] roads)
	{
		return SpawnPedestrians(new GameObject[] { MinifigFactory.Instance.CreateCustom(minifigData) }, roads);
	}

	public GameObject[] SpawnCustomPedestrians()
	{
		return SpawnPedestrians(MinifigFactory.Instance.CreateCustom(User.Instance.GetCustomMinifigs()), m_roads);
	}

	public GameObject[] SpawnPedestrians(int count)
	{
		return SpawnPedestrians(count, m_roads);
	}

	public GameObject[] SpawnPedestrians(int count, Road[] roads)
	{
		return SpawnPedestrians(MinifigFactory.Instance.CreateRandom(count), roads);
	}

	public GameObject[] SpawnPedestrians(GameObject[] models, Road[] roads)
	{
		List<Track> tracks = new List<Track>();
		// Pedestrian tracks come from Land or Snow roads with no TrafficIntersection child; unlike
		// vehicles, the traffic_Left and traffic_Right flags are not required. Only non-dead-end
		// tracks whose grandparent name contains "Pedestrian" are kept.
		for (int i = 0; i < roads.Length; i++)
		{
			if (roads[i] != null)
			{
				if (roads[i].type == Vehicle.Type.Land || roads[i].type == Vehicle.Type.Snow)
				{
					if (null == roads[i].gameObject.GetComponentInChildren<TrafficIntersection>())
					{
						Track[] array = roads[i].gameObject.GetComponentsInChildren<Track>();

						foreach (var item in array)
						{
							bool isPedestrian = item.transform.parent.parent.name.Contains("Pedestrian");
							if (isPedestrian && !item.deadEnd)
								tracks.Add(item);
						}
					}
				}
			}
		}

		if (tracks.Count > 0)
		{
			return SpawnPedestrians(models, tracks);
		}

		return null;
	}

	GameObject[] SpawnPedestrians(GameObject[] models, List<Track> tracks)
	{
		// The result matches models one for one, and every model must be non-null.
		GameObject[] objects = new GameObject[models.Length];

		for (int i = 0; i < models.Length; i++)
		{
			GameObject obj = Instantiate(pedestrian) as GameObject;
			models[i].transform.parent = obj.transform;
			models[i].transform.position = Vector3.zero;
			models[i].transform.rotation = Quaternion.identity;

			if (useLightProbes)
			{
				SkinnedMeshRenderer[] skin = models[i].GetComponentsInChildren<SkinnedMeshRenderer>();
				for (int j = 0; j < skin.Length; j++)
					skin[j].useLightProbes = useLightProbes;

				MeshRenderer[] mesh = models[i].GetComponentsInChildren<MeshRenderer>();
				for (int j = 0; j < mesh.Length; j++)
					mesh[j].useLightProbes = useLightProbes;
			}

			// Animator offsets are overridden only when customPedestrianOffset is set; otherwise
			// the prefab values stay.
			if (customPedestrianOffset)
			{
				PedestrianAnimator animator = obj.GetComponent<PedestrianAnimator>();
				if (animator != null)
				{
					animator.maxOffset = pedestrianMaxOffset;
					animator.minOffset = pedestrianMinOffset;
				}
			}

			if (m_agentActivator != null)
				m_agentActivator.RegisterAgent(obj);

			AddAgentToWorld(obj, tracks);

			objects[i] = obj;
		}

		return objects;
	}

	/// Add agent to the world
	void AddAgentToWorld(GameObject obj, List<Track> tracks)
	{
		// Both prefabs must carry a Runner and a TrafficAgent; for pedestrians agent.length is
		// whatever the prefab holds, since only land vehicles compute it.
		Runner runner = obj.GetComponent<Runner>();
		TrafficAgent agent = obj.GetComponent<TrafficAgent>();

		runner.offset = offset;

		// Shuffles the caller's list in place, so each spawned agent sees a new random order of
		// the same shared list.
		ListExtensions.Shuffle<Track>(tracks);
		bool placed = false;
		for (int i = 0; i < tracks.Count; i++)
		{
			TrafficStreet street = tracks[i].gameObject.GetComponent<TrafficStreet>();
			// Takes the first shuffled track whose street is longer than the agent; tracks without
			// a TrafficStreet are passed over.
			if (street != null && street.GetDistance() > agent.length)
			{
				runner.JumpToJoint(tracks[i]);
				// startDistance is applied once and then cleared, so a later placement of the same
				// runner starts at the joint.
				runner.Move(runner.startDistance);
                runner.startDistance = 0.0f;
				placed = true;
				break;
			}

			runner.track = tracks[i];
		}

		// When no street fits, the agent goes onto tracks[0] of the shuffled list; callers only
		// get here with at least one track.
		if (!placed)
		{
			runner.JumpToJoint(tracks[0]);
			runner.Move(runner.startDistance);
            runner.startDistance = 0.0f;
		}
	}
}
