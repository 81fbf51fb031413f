/*
 * Builds vehicle GameObjects from prefabs in asset bundles, picking names from groups read out of
 * a vehicle text asset. On awake it sorts the unlocked vehicles into one slot per vehicle type,
 * keeping only those the loaded level allows. A group is a base name followed by its unlocked
 * custom variants. Rail cars are also recorded by train template in a separate dictionary. The
 * public Create methods draw names from these lists and pass each to Create, which loads the
 * prefab from a bundle chosen by level name. The group lists are shuffled in place as vehicles are
 * drawn, so later calls see a different order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Lorrorio.Core;

public class VehicleFactory : SingletonBehaviour<VehicleFactory>
{
	/// <summary>
	/// Source of the vehicle categories; when left unassigned, OnSingletonAwake loads it from
	/// Resources at GameData/Vehicles.
	/// </summary>
	public TextAsset asset;

	[HideInInspector]
	public GameObject[] prefabs;

	private VehiclePartController m_vehiclePartController;
	private Dictionary<string, GameObject> m_vehicles = new Dictionary<string, GameObject>(); // for _prefabs_ not for instances
	/// <summary>
	/// One slot per Vehicle.Type value, each holding the groups of the category named Generic;
	/// CreateGenericRandom draws from it.
	/// </summary>
	private List<List<List<string>>> m_shuffleListGeneric = new List<List<List<string>>>(); // for _prefabs_ not for instances
	/// <summary>
	/// The index fields are passed by ref into the CreateFromShuffleList overloads, which leave
	/// them at 0 whenever their list is non-empty.
	/// </summary>
	private int m_shuffleListGenericIndex = 0;
	/// <summary>
	/// Keyed by rail type; each value holds one name list per TrainType value, indexed by ToIndex
	/// and filled by SetRail while groups are built.
	/// </summary>
	private Dictionary<Vehicle.Type, List<List<string>>> m_shuffleListSpecials = new Dictionary<Vehicle.Type, List<List<string>>>(); // for _prefabs_ not for instances
	private int m_shuffleListSpecialsIndex = 0;
	private List<List<List<string>>> m_shuffleList = new List<List<List<string>>>(); // for _prefabs_ not for instances
	private int m_shuffleListIndex = 0;


	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();

		// IsUnlocked on this controller decides which names enter the lists built below.
		m_vehiclePartController = VehiclePartController.Instance;
		VehicleCategory[] categories = m_vehiclePartController.GetVehicleCategories();
		// One empty slot per enum value; GenerateCategories writes to fixed slots up to 8, so the
		// enum needs at least nine values.
		for (int i = 0; i < Enum.GetValues(typeof(Vehicle.Type)).Length; i++) {
			m_shuffleList.Add(new List<List<string>>());
			m_shuffleListGeneric.Add(new List<List<string>>());
		}

		if (null == asset)
			asset = Resources.Load ("GameData/Vehicles", typeof(TextAsset)) as TextAsset;
		VehicleCategory[] categoriesOfVehicles = VehicleCategory.Load(asset);
		// The Generic category always goes to the generic lists. City skips Arctic and Swamp,
		// Arctic and Swamp keep only their own category, and any other level takes every category.
		// Both the vehicles and the promotions of a kept category are added.
		for (int i = 0; i < categoriesOfVehicles.Length; i++) {
			if (categoriesOfVehicles [i].name.Equals("Generic")) {
                GenerateCategories(m_shuffleListGeneric, categoriesOfVehicles[i].vehicles);
			}else if (Application.loadedLevelName.Equals ("City")) {
				if (categoriesOfVehicles[i].name.Equals ("Arctic") || categoriesOfVehicles[i].name.Equals("Swamp")) {
					continue;
				}

				GenerateCategories (m_shuffleList, categoriesOfVehicles [i].vehicles);
				
				GenerateCategories (m_shuffleList, categoriesOfVehicles [i].promotions);
			} else if (Application.loadedLevelName.Equals ("Arctic")) {
				if (!categoriesOfVehicles[i].name.Equals ("Arctic")) {
					continue;
				}
				
				GenerateCategories (m_shuffleList, categoriesOfVehicles [i].vehicles);

				GenerateCategories (m_shuffleList, categoriesOfVehicles [i].promotions);
			} else if (Application.loadedLevelName.Equals ("Swamp")) {
				if (!categoriesOfVehicles[i].name.Equals ("Swamp")) {
					continue;
				}
				
				GenerateCategories (m_shuffleList, categoriesOfVehicles [i].vehicles);

				GenerateCategories (m_shuffleList, categoriesOfVehicles [i].promotions);
			}else{
				GenerateCategories (m_shuffleList, categoriesOfVehicles [i].vehicles);

				GenerateCategories (m_shuffleList, categoriesOfVehicles [i].promotions);
			}
		}

		// Outside Swamp and Arctic, generic groups join the matching slots of m_shuffleList. The k
		// loop appends a group once per name it holds, so a base name with two unlocked customs is
		// added three times.
		if (!Application.loadedLevelName.Equals("Swamp") && !Application.loadedLevelName.Equals("Arctic")) {
			for (int j = 0; j < m_shuffleListGeneric.Count; j++) {
				for (int i = 0; i < m_shuffleListGeneric [j].Count; i++) {
					for (int k = 0; k < m_shuffleListGeneric [j] [i].Count; k++) {
						m_shuffleList [j].Add (m_shuffleListGeneric [j] [i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null when no bundle holds the name; Create and SetRail both check for that.
	/// </summary>
	public GameObject GetPrefab (string name)
	{
		GameObject prefab = null;
		prefab = LoadPrefabFromBundle (name);
		return prefab;
	}

	/// <summary>
	/// Instantiates at the origin and renames the instance to the requested name, dropping the
	/// "(Clone)" suffix. With driver false it destroys the direct children named driver, pilot,
	/// passenger and prisoner; Destroy takes effect at the end of the frame, so they still exist
	/// when this returns.
	/// </summary>
	public GameObject Create (string _name, bool driver = true)
	{
		GameObject prefab = GetPrefab(_name);
		if (null != prefab) {
			GameObject obj = Instantiate (prefab, Vector3.zero, Quaternion.identity) as GameObject;

			if(!driver) {
				Transform t = obj.transform.FindChild ("driver");
				if(null != t) {
					Destroy(t.gameObject);
				}

				t = obj.transform.FindChild ("pilot");
				if(null != t) {
					Destroy(t.gameObject);
				}

				t = obj.transform.FindChild ("passenger");
				if(null != t) {
					Destroy(t.gameObject);
				}

				t = obj.transform.FindChild ("prisoner");
				if(null != t) {
					Destroy(t.gameObject);
				}
			}

			obj.name = _name;
			return obj;
		}
		return null;
	}

	/// <summary>
	/// Creates one randomly chosen variant from every group in the type's slot.
	/// </summary>
	public GameObject[] CreateEachUnlockedVehicleOneTime (Vehicle.Type type, bool driver = true)
	{
		return CreateEachVehicle(m_shuffleList[(int)type], driver);
	}

    /// <summary>
    /// Takes trailer names in stored order, without shuffling and without drivers; the dictionary
    /// lookup throws if nothing was registered for type.
    /// </summary>
    public GameObject[] CreateLandTrailers(int count, Vehicle.Type type, LandTrailerType trailerType)
    {
        return CreateFromShuffleList(count, ref m_shuffleListSpecialsIndex, m_shuffleListSpecials[type][trailerType.ToIndex()], false);
	}

	/// <summary>
	/// With shuffle true, each vehicle comes from names[0] after Shuffle is called on the caller's
	/// array, so names can repeat. With shuffle false it needs at least count names. Entries stay
	/// null where no prefab is found.
	/// </summary>
	public GameObject[] CreateRailTrailersGame (int count, string[] names,bool shuffle)
	{
		GameObject[] vehicles = new GameObject[count];
		for (int i = 0; i < count; i++) {
			if(shuffle){
				names.Shuffle();
				vehicles[i] = Create(names[0],false);

			}else{
				vehicles[i] = Create(names[i],false);
			}
		}
		return vehicles;
	}

	/// <summary>
	/// Picks one template slot by shuffling the template list and taking its first entry; an empty
	/// template list or an unregistered type throws.
	/// </summary>
	public GameObject[] CreateRailTrailers (int count, Vehicle.Type type, TrainType trainType)
	{
		List<int> templates = trainType.GetTemplate();
		templates.Shuffle();
		return CreateFromShuffleList(count, ref m_shuffleListSpecialsIndex, m_shuffleListSpecials[type][templates[0]], false);
	}

	/// <summary>
	/// Chooses the slot the same way as CreateRailTrailers but returns at most one vehicle, or an
	/// empty array when type has no entry.
	/// </summary>
	public GameObject[] CreateTrainEnd(Vehicle.Type type, TrainType trainType)
	{
		List<int> templates = trainType.GetTemplate();
		templates.Shuffle();
		if (m_shuffleListSpecials.ContainsKey (type)) {
			return CreateFromShuffleList(1, ref m_shuffleListSpecialsIndex, m_shuffleListSpecials[type][templates[0]], false);
		}
		return new GameObject[0];
	}

	public GameObject[] CreateTrain (int count, Vehicle.Type type, TrainType trainType, bool driver = true)
	{
		return CreateTrainFromShuffleList (count, ref m_shuffleListSpecialsIndex, m_shuffleListSpecials [type], trainType, driver);
	}

    public GameObject[] CreateRandom(Vehicle.Type type, bool driver = true)
	{
		return CreateEachVehicle(m_shuffleList[(int)type], driver);
	}
	
	public GameObject[] CreateRandom(int count, Vehicle.Type type, bool driver = true)
	{
		return CreateFromShuffleList(count, ref m_shuffleListIndex, m_shuffleList[(int)type], driver);
	}

	public GameObject[] CreateGenericRandom(int count, Vehicle.Type type, bool driver = true)
	{
		return CreateFromShuffleList(count, ref m_shuffleListGenericIndex, m_shuffleListGeneric[(int)type], driver);
	}

	/// <summary>
	/// Plaza, Arctic, Swamp and City look in the traffic bundle, Garage in the garage bundle, and
	/// any other level in the games bundle and then traffic. A name still not found is tried in the
	/// shared bundle.
	/// </summary>
	private GameObject LoadPrefabFromBundle (string name)
	{
		GameObject prefab = null;
		
		switch (Application.loadedLevelName) {
		case "Plaza":
		case "Arctic":
		case "Swamp":
		case "City":
			if(AssetBundleController.Instance.bundles["trafficvehicles.unity3d"].assetBundle.Contains(name)) { // look in traffic vehicles bundle first
				prefab = AssetBundleController.Instance.bundles["trafficvehicles.unity3d"].assetBundle.Load(name, typeof(GameObject)) as GameObject;
			} 
			break;
		case "Garage":
			if(AssetBundleController.Instance.bundles["garagevehicles.unity3d"].assetBundle.Contains(name)) {
				prefab = AssetBundleController.Instance.bundles["garagevehicles.unity3d"].assetBundle.Load(name, typeof(GameObject)) as GameObject;
			}
			break;
		default:
			if(AssetBundleController.Instance.bundles["gamesvehicles.unity3d"].assetBundle.Contains(name)) {
				prefab = AssetBundleController.Instance.bundles["gamesvehicles.unity3d"].assetBundle.Load(name, typeof(GameObject)) as GameObject;
			} else if(AssetBundleController.Instance.bundles["trafficvehicles.unity3d"].assetBundle.Contains(name)) { // This is because in Games (and most of the Minigames) you might run across things like police cars.
				prefab = AssetBundleController.Instance.bundles["trafficvehicles.unity3d"].assetBundle.Load(name, typeof(GameObject)) as GameObject;
			}
			break;
		}

		if (prefab == null) { // may not necessarily be a car
			if(AssetBundleController.Instance.bundles["sharedvehicles.unity3d"].assetBundle.Contains(name)) {
				prefab = AssetBundleController.Instance.bundles["sharedvehicles.unity3d"].assetBundle.Load(name, typeof(GameObject)) as GameObject;
			}
		}
		
		return prefab;
	}

	/// <summary>
	/// A group always starts with the base name, so it is never empty; CreateEachVehicle relies on
	/// that.
	/// </summary>
	private List<string> SetVehicles (VehicleData vehicle)
	{
		List<string> models = new List<string>();
		models.Add(vehicle.name);
		
		foreach (VehicleCustom custom in vehicle.customs) {
			if (m_vehiclePartController.IsUnlocked(custom.name)) {
				models.Add(custom.name);
			}
		}
		return models;
	}

	/// <summary>
	/// Besides building the group, registers every name in it under its train templates through
	/// SetRail.
	/// </summary>
	private List<string> SetRailVehicles (VehicleData vehicle, Vehicle.Type type)
	{
		List<string> models = SetVehicles(vehicle);

		for (int i = 0; i < models.Count; i++) {
			SetRail (models[i], type);
		}

		return models;
	}

	/// <summary>
	/// Keeps the TrainType flags of trainType whose slot in list and whose RailTrailer slot both
	/// hold names; reading the RailTrailer entry throws if none was registered. Each pass creates
	/// the first kept slot's names in order, then shuffles the kept slots. Example: count 5 with a
	/// two-name slot gives passes of 2, 2 and 1. Count drops even when Create returns null.
	/// </summary>
	private GameObject[] CreateTrainFromShuffleList (int count, ref int index, List<List<string>> list, TrainType trainType, bool driver)
	{
		if (list.Count <= 0) {
			return new GameObject[0];
		}

		List<int> templates = trainType.GetTemplate();
		templates.Shuffle ();

		List<int> templateIndexes = new List<int> ();
		foreach (TrainType type in Enum.GetValues(typeof(TrainType))) {
			if (FlagsHelper.IsSet<TrainType>(type, trainType) && list[type.ToIndex()].Count > 0 && m_shuffleListSpecials[Vehicle.Type.RailTrailer][type.ToIndex()].Count > 0) {
				templateIndexes.Add (type.ToIndex());
			}
		}

		if (templateIndexes.Count <= 0) {
			return new GameObject[0];
		}

		List<GameObject> vehicles = new List<GameObject> ();
		while (count > 0) {
			for (int j = 0; (j < list[templateIndexes[0]].Count) && count > 0; ++j) {
				if (m_shuffleListSpecials[Vehicle.Type.RailTrailer][templateIndexes[0]].Count > 0) {
					GameObject vehicle = Create(list[templateIndexes[0]][j], driver);
					if (null != vehicle) {
						vehicles.Add(vehicle);
					}
					--count;
				}
			}
			index = 0;
			templateIndexes.Shuffle ();
		}

		return vehicles.ToArray ();
	}

	/// <summary>
	/// Creates every name of each group from index on, so one group can add several vehicles; count
	/// drops per name. After each pass, including the last, index goes back to 0 and the shared
	/// list is shuffled. Example: groups [A, A1], [B] with count 3 give A, A1, B, then a reshuffle.
	/// </summary>
	private GameObject[] CreateFromShuffleList (int count, ref int index, List<List<string>> list, bool driver)
	{
		if (list.Count <= 0) {
			return new GameObject[0];
		}

		List<GameObject> vehicles = new List<GameObject> ();
		while (count > 0) {
	        // If at the end of the shuffled list, shuffle it and start over
			while (index < list.Count && count > 0) {
				for (int j = 0; (j < list[index].Count) && count > 0; --count, ++j) {
					GameObject vehicle = Create(list[index][j], driver);
					if (null != vehicle) {
						vehicles.Add(vehicle);
					}
				}
				++index;
	        }
	        index = 0;
			list.Shuffle();
		}
        
		return vehicles.ToArray ();
	}

	/// <summary>
	/// One vehicle per name. Every caller here passes doShuffle false, so the special lists keep
	/// their order and each call starts again from their first name.
	/// </summary>
	private GameObject[] CreateFromShuffleList (int count, ref int index, List<string> list, bool driver, bool doShuffle = true)
	{
		if (list.Count <= 0) {
			return new GameObject[0];
		}

		List<GameObject> vehicles = new List<GameObject> ();
		while (count > 0) {
	        // If at the end of the shuffled list, shuffle it and start over
			while (index < list.Count && count > 0) {
				GameObject vehicle = Create(list[index], driver);
				if (null != vehicle) {
					vehicles.Add(vehicle);
				}
				--count;
				++index;
	        }
	        index = 0;
			if (doShuffle) {
				list.Shuffle ();
			}
		}
        
		return vehicles.ToArray ();
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound and groups are never empty, so the
	/// index is always valid.
	/// </summary>
	private GameObject[] CreateEachVehicle (List<List<string>> list, bool driver)
	{
		if (list.Count <= 0) {
			return new GameObject[0];
		}

		List<GameObject> vehicles = new List<GameObject> ();
        
		for (int i = 0; i < list.Count; ++i) {
			int index = UnityEngine.Random.Range(0, list[i].Count);
			GameObject vehicle = Create(list[i][index], driver);
			if (null != vehicle) {
				vehicles.Add(vehicle);
			}
		}
		return vehicles.ToArray ();
	}

	/// <summary>
	/// Readers index these lists by (int)type, so each fixed slot number must match that type's
	/// integer value; unlocked vehicles of unlisted types are dropped.
	/// </summary>
	private void GenerateCategories (List<List<List<string>>> list, List<VehicleData> vehicles)
	{
		for(int i = 0; i < vehicles.Count; i++) {
			if (m_vehiclePartController.IsUnlocked (vehicles[i].name)) {
				Vehicle.Type type = Vehicle.GetTypeFromLevelName(vehicles[i].type);
				switch (type) {
				case Vehicle.Type.Land:
					list[0].Add(SetVehicles(vehicles[i]));
					break;
				case Vehicle.Type.Fly:
					list[1].Add(SetVehicles(vehicles[i]));
					break;
				case Vehicle.Type.Water:
					list[2].Add(SetVehicles(vehicles[i]));
					break;
				case Vehicle.Type.Rail:
					list[4].Add(SetRailVehicles(vehicles[i], Vehicle.Type.Rail));
					break;
				case Vehicle.Type.Snow:
					list[6].Add(SetVehicles(vehicles[i]));
					break;
				case Vehicle.Type.RailTrailer:
					list[5].Add(SetRailVehicles(vehicles[i], Vehicle.Type.RailTrailer));
					break;
				case Vehicle.Type.RailTrailerEnd:
					list[8].Add(SetRailVehicles(vehicles[i], Vehicle.Type.RailTrailerEnd));
					break;
                default:
                    break;
				}
			}
		}
	}

	/// <summary>
	/// Adds the name once to every TrainType slot whose flag the prefab's TrainsTemplate sets. It
	/// creates the slot list for railType on first use, with one entry per TrainType value. Names
	/// without a prefab or template are left out.
	/// </summary>
	private void SetRail (string name, Vehicle.Type railType)
	{
        if (String.IsNullOrEmpty(name))
        {
            return;
        }

		GameObject vehicle = GetPrefab(name) as GameObject;

		if (null != vehicle) {
			TrainsTemplate trainTemplate = vehicle.GetComponent<TrainsTemplate>();
			if (trainTemplate) {
				foreach(TrainType trainType in Enum.GetValues(typeof(TrainType))) {
					if (FlagsHelper.IsSet<TrainType>(trainType, trainTemplate.type)) {
                        if (!m_shuffleListSpecials.ContainsKey(railType))
                        {
                            m_shuffleListSpecials.Add(railType, new List<List<string>>());
                        }

						if (m_shuffleListSpecials [railType].Count == 0) {
							for (int j = 0; j < Enum.GetValues (typeof(TrainType)).Length; j++) {
								m_shuffleListSpecials [railType].Add(new List<string>());
							}
						}

                        if (!m_shuffleListSpecials[railType][trainType.ToIndex()].Contains(name))
						{
                            m_shuffleListSpecials[railType][trainType.ToIndex()].Add(name);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Land trailer counterpart of SetRail. Whenever the slot list is too short for landType's
	/// index, another full set of LandTrailerType slots is appended.
	/// </summary>
	private void SetLandTrailers (string name)
	{
        if (String.IsNullOrEmpty(name))
        {
            return;
        }

		GameObject vehicle = GetPrefab(name) as GameObject;

		LandTrailerTemplate landTrailerTemplate = vehicle.GetComponent<LandTrailerTemplate>();
		if (landTrailerTemplate) {
			foreach(LandTrailerType landType in Enum.GetValues(typeof(LandTrailerType))) {
				if (FlagsHelper.IsSet<LandTrailerType>(landType, landTrailerTemplate.type)) {
					if (false == m_shuffleListSpecials.ContainsKey(Vehicle.Type.LandTrailer)) {
						m_shuffleListSpecials.Add(Vehicle.Type.LandTrailer, new List<List<string>>());
					}

					if (m_shuffleListSpecials [Vehicle.Type.LandTrailer].Count == 0 || m_shuffleListSpecials [Vehicle.Type.LandTrailer].Count <= landType.ToIndex ()) {
						for (int j = 0; j < Enum.GetValues (typeof(LandTrailerType)).Length; j++) {
							m_shuffleListSpecials [Vehicle.Type.LandTrailer].Add(new List<string>());
						}
					}
					
                    if (!m_shuffleListSpecials[Vehicle.Type.LandTrailer][landType.ToIndex()].Contains(name))
					{
                        m_shuffleListSpecials[Vehicle.Type.LandTrailer][landType.ToIndex()].Add(name);
					}
				}
			}
		} 
	}
}
