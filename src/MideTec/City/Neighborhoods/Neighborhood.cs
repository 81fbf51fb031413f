/*
 * Drives one city district between its locked and unlocked states and tracks the building lots
 * inside it. Awake names every child lot and wires the unlock button, Start restores the saved
 * state a frame later, and Unlock or a successful Purchase switches roots, materials, lots, roads,
 * events, parts, jobs and agents according to UnlockType flags. Lot changes feed back through
 * HandleBuildingLotChanged to keep per-type building counts. A static cache maps neighborhood ids
 * to instances for GetById.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Neighborhood : MonoBehaviour
{
    public GameObject activeRoot;
    public GameObject lockRoot;
    public GameObject buildings;
    public GameObject environement;

    public string neighborhoodId;
    public Road[] roads;
    public CityEventSpawn[] events;
    public bool unlocked;

    private UINeighborhood m_ui;
    private bool m_spawned;
    /// <summary>
    /// Keyed by lot id, which Awake builds as neighborhoodId plus a 1-based index, with "_TUT"
    /// added for the tutorial lot.
    /// </summary>
    private Dictionary<string, BuildingLot> m_buildingLots = new Dictionary<string, BuildingLot>();
    /// <summary>
    /// One slot per BuildingType value, indexed by the enum value cast to int; all zeros until the
    /// first lot change.
    /// </summary>
    private int[] m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];

    /// <summary>
    /// Lazily filled by GetById and rebuilt whenever it is empty or holds a destroyed neighborhood.
    /// </summary>
    private static Dictionary<string, Neighborhood> s_neighborhoods = null;

    /// <summary>
    /// Bit flags, so values combine: Visual is 2|4|8 = 14 and All is 1|2|4|8|16|32 = 63.
    /// </summary>
    public enum UnlockType
    {
        Lots   = 1 << 0,
        Roads  = 1 << 1,
        Events = 1 << 2,
        Agents = 1 << 3,
        Parts  = 1 << 4,
        Jobs   = 1 << 5,
        Visual = Roads | Events | Agents,
        All    = Lots | Roads  | Events | Agents | Parts | Jobs,
    }

    public int nbMinifigs = 20;
    public int nbVehicles = 10;

    private UnlockType m_unlockType = UnlockType.All;
    public UnlockType unlockType
    {
        get { return m_unlockType; }
        set { m_unlockType = value; }
    }

    private void Awake()
    {
        m_ui = gameObject.GetComponentInChildren<UINeighborhood>();

        if (m_ui != null)
        {
            UISprite liteNote = null; 
            Transform liteTrans = m_ui.transform.FindChild("UILocked/Unlockable/LiteVersion");
            if (liteTrans != null)
            {
                liteNote = liteTrans.GetComponent<UISprite>();
            }

            // In the lite build every neighborhood except "NC01" hides its unlock button and shows
            // the lite note instead of wiring Purchase.
            if (GameController.IsLite() && "NC01".Equals(neighborhoodId) == false)
            {
                m_ui.unlockButton.gameObject.SetActive(false);
                if (liteNote != null)
                {
                    liteNote.enabled = true;
                }
            }
            else
            {
                EventDelegate.Add(m_ui.unlockButton.onClick, new EventDelegate.Callback(Purchase));
                if (liteNote != null)
                {
                    liteNote.enabled = false;
                }
            }
        }

        m_buildingLots = new Dictionary<string, BuildingLot>();
        m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];

      
        // GetComponentsInChildren skips inactive objects, so activeRoot is switched on while lots
        // are collected and restored to its earlier state afterwards.
        bool activeRootState = activeRoot.activeInHierarchy; // make this awake
        activeRoot.SetActive(true);

        TutorialStage tutorialStage = SingletonBehaviour<User>.Instance.GetTutorialStage();
        BuildingLot[] lots = gameObject.GetComponentsInChildren<BuildingLot>();
        for (int i = 0; i < lots.Length; i++)
        {
            BuildingLot lot = lots[i];

            // For example neighborhoodId "NC01" gives the third lot the id "NC01_3".
            lot.id = neighborhoodId + "_" + (i + 1);

            // The tutorial lot keeps a distinct id only while the tutorial is still running; once
            // it is Completed or at ShowVehicleUnlocked, the lot uses its plain id.
            if (SingletonBehaviour<TutorialController>.Instance.buildingIDTutorial == lot.id + "_TUT" &&
                tutorialStage != TutorialStage.Completed &&
                tutorialStage != TutorialStage.ShowVehicleUnlocked)
            {
                lot.id = lot.id + "_TUT";
                if (tutorialStage == TutorialStage.Construction)
                {
                    lot.SendMessage("CreateEmptyLot");
                }
            }

            // Dictionary.Add throws on a duplicate id.
            m_buildingLots.Add(lot.id, lot);
            // Awake subscribes each lot here and OnDestroy removes the same handler, so the two
            // must cover the same set of lots.
            lot.onChange += HandleBuildingLotChanged;      
        }

        activeRoot.SetActive(activeRootState);
    }

    private void OnDestroy()
    {
        if (m_ui != null)
        {
            EventDelegate.Remove(m_ui.unlockButton.onClick, new EventDelegate.Callback(Purchase));
        }

        foreach (BuildingLot lot in m_buildingLots.Values)
        {
            lot.onChange -= HandleBuildingLotChanged;
        }
    }

    private IEnumerator Start()
    {
        // Runs with the inspector value of unlocked, before the saved state is read, so roads
        // start with traffic and pedestrians off unless the flag was preset.
        UnlockRoads();
        yield return 0;

        // Saved progress can only turn the flag on, never clear an inspector-set true.
        unlocked = unlocked || SingletonBehaviour<User>.Instance.GetNeighborhoodUnlocked(neighborhoodId);
        // In the "City" scene the "S01" neighborhood is forced locked regardless of save data.
        if (Application.loadedLevelName == "City" && neighborhoodId == "S01")
        {
            unlocked = false;
        }

        if (unlocked)
        {
            // All & ~Agents is 63 & ~8 = 55: everything but agents, which are spawned only after
            // the event controller reports every event dispatched.
            Unlock(UnlockType.All & ~UnlockType.Agents);

            SingletonBehaviour<CityEventController>.Instance.UnRegisterNeighborhood();
            while (false == SingletonBehaviour<CityEventController>.Instance.AreAllDispatch)
            {
                yield return 0;
            }
            UnlockAgents();
        }
        else
        {
            SingletonBehaviour<CityEventController>.Instance.UnRegisterNeighborhood();
            activeRoot.SetActive(false);
            if (lockRoot)
            {
                lockRoot.SetActive(true);
            }

            if (buildings)
            {
                buildings.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
            }
            if (environement)
            {
                environement.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public BuildingLot GetBuildingLot(string id)
    {
        if (m_buildingLots.ContainsKey(id))
        {
            return m_buildingLots[id];
        }
        return null;
    }

    public void Purchase()
    {
        // The controller deducts the price only when the user can afford it; a false result leaves
        // studs unchanged and triggers the "UI_NoStud" message.
        if (SingletonBehaviour<NeighborhoodController>.Instance.PurchaseNeighborhood(neighborhoodId))
        {
            Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.PurchaseNeighborhood, neighborhoodId, MessengerMode.DONT_REQUIRE_LISTENER);

            Unlock(UnlockType.All);
            // UnlockJobs already sends DispatchJobs, so on purchase it is sent a second time.
            SendMessage("DispatchJobs", SendMessageOptions.DontRequireReceiver);

            Dictionary<string, string> args = new Dictionary<string, string>();
            args["category"] = "Neighborhoods";
            args["action"] = "Unlocked";
            args["label"] = neighborhoodId;
            SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(args);

            // Saved after Unlock so the stored unlocked flag set at its end is persisted.
            SingletonBehaviour<User>.Instance.Save();
        }
        else
        {
            Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Marks the neighborhood unlocked first, so every step below, including UnlockRoads, sees
    /// true. SetupBuildings(true) reaches each NeighborhoodBuildings child to swap in unlocked
    /// materials.
    /// </summary>
    public void Unlock(UnlockType type)
    {
        unlocked = true;
        if (lockRoot)
        {
            lockRoot.SetActive(false);
        }

        if (activeRoot)
        {
            activeRoot.SetActive(true);
        }

        if (buildings)
        {
            buildings.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
        }
        if (environement)
        {
            environement.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
        }

        // Lots are always touched: without the Lots bit they are disabled, yet each still receives
        // Init.
        SetLotsEnabled(0 != (type & UnlockType.Lots));
        if (0 != (type & UnlockType.Roads))
        {
            UnlockRoads();
        }
        if (0 != (type & UnlockType.Agents))
        {
            UnlockAgents();
        }
        if (0 != (type & UnlockType.Events))
        {
            UnlockEvents();
        }
        if (0 != (type & UnlockType.Parts))
        {
            UnlockParts();
        }
        if (0 != (type & UnlockType.Jobs))
        {
            UnlockJobs();
        }

        // Hides the unlock UI once unlocked; the user record is then updated so the state survives
        // reloads.
        SetUIEnabled(false);

        SingletonBehaviour<User>.Instance.SetNeighborhoodUnlocked(neighborhoodId, true);
    }

    private void SetLotsEnabled(bool flag)
    {
        foreach (BuildingLot lot in m_buildingLots.Values)
        {
            lot.enabled = flag;
            lot.SendMessage("Init");
        }
    }

    private void UnlockRoads()
    {
        foreach (Road road in roads)
        {
            if (road != null)
            {
                // Uses the current unlocked flag for all four directions, so the same call both
                // opens and closes roads.
                road.SetTrafficEnabled(unlocked, unlocked, unlocked, unlocked);
                road.SetPedestriansEnabled(unlocked, unlocked, unlocked, unlocked);
            }
        }
    }

    private void UnlockEvents()
    {
        if (events.Length > 0)
        {
            SingletonBehaviour<CityEventController>.Instance.AddSpawns(events);
        }
    }

    private void UnlockAgents()
    {
        // Spawning is deferred to a coroutine guarded by m_spawned; traffic dispatch is broadcast
        // each time.
        StartCoroutine("WaitAndSpawnAgents");
        BroadcastMessage("DispatchTraffic", SendMessageOptions.DontRequireReceiver);
    }

    private void UnlockParts()
    {
        VehiclePartSpawn[] parts = gameObject.GetComponentsInChildren<VehiclePartSpawn>();
        if (parts.Length > 0)
        {
            VehiclePartDispatcher partDispatch = FindObjectOfType(typeof(VehiclePartDispatcher)) as VehiclePartDispatcher;
            if (partDispatch)
            {
                partDispatch.AddSpawns(parts);
            }
        }
    }

    private void UnlockJobs()
    {
        // Expects a JobDispatcher on the same object.
        gameObject.GetComponent<JobDispatcher>().RegisterJobs();
        SendMessage("DispatchJobs", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Recounts every lot from scratch rather than adjusting by the changed lot; lots still under
    /// Construction are not counted.
    /// </summary>
    public void HandleBuildingLotChanged(BuildingLot lot)
    {
        m_buildingCounts = new int[System.Enum.GetValues(typeof(BuildingType)).Length];
        foreach (BuildingLot l in m_buildingLots.Values)
        {
            if (l.buildingType != BuildingType.Construction)
            {
                m_buildingCounts[(int)l.buildingType]++;
            }
        }
    }

    public int GetBuildingCountForType(BuildingType type)
    {
        return m_buildingCounts[(int)type];
    }

    /// <summary>
    /// The m_spawned guard makes the vehicle and pedestrian spawn happen at most once per instance
    /// even though UnlockAgents can run from both Start and Unlock. The yield moves the spawn to a
    /// later frame.
    /// </summary>
    IEnumerator WaitAndSpawnAgents()
    {
        if (m_spawned)
        {
            yield break;
        }
        m_spawned = true;

        yield return 2;

        SingletonBehaviour<AgentFactory>.Instance.SpawnUnlockedVehicles(nbVehicles, Vehicle.Type.Land, roads);
        SingletonBehaviour<AgentFactory>.Instance.SpawnPedestrians(nbMinifigs, roads);
    }

    public void SetUIEnabled(bool b)
    {
        if (null != m_ui)
        {
            m_ui.gameObject.SetActive(b);
        }
    }

    /// <summary>
    /// Rebuilds the cache when it is null, empty or contains an entry that Unity reports as
    /// destroyed (== null); duplicate neighborhood ids make Add throw during the rebuild.
    /// </summary>
    public static Neighborhood GetById(string id)
    {
        if (s_neighborhoods == null || System.Linq.Enumerable.Any(s_neighborhoods.Values, n => n == null) || s_neighborhoods.Count == 0) // destroyed object contained within dictionary
        {
            s_neighborhoods = new Dictionary<string, Neighborhood>();
            Object[] allN = FindObjectsOfType(typeof(Neighborhood));
            foreach (Object none in allN)
            {
                Neighborhood n = none as Neighborhood;
                s_neighborhoods.Add(n.neighborhoodId, n);
            }
        }
        
        if (s_neighborhoods.ContainsKey(id))
        {
            return s_neighborhoods[id];
        }
        return null;
    }


    public static Neighborhood[] GetAll()
    {
        return FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
    }

    /// <summary>
    /// In the editor, marks each assigned road with a translucent red 6 x 0.1 x 6 slab raised 0.5
    /// units.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (roads != null)
        {
            Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
            for (int i = 0; i < roads.Length; i++)
            {
                if (null != roads[i])
                {
                    Gizmos.DrawCube(roads[i].transform.position + new Vector3(0f, 0.5f, 0f), new Vector3(6f, 0.1f, 6f));
                }
            }
        }
    }
}
