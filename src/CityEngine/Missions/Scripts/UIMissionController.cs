/*
 * Places mission icons on neighborhoods and opens the mission menu when one is clicked. It tracks
 * which spawns are free (m_open) and which hold an icon (m_closed). On start it shows the already
 * active missions, then reacts to "CreateMission", "CompleteMission" and "CreateMissionMenu"
 * messages from MissionController and the icon buttons. Completing a mission frees its spawn and
 * destroys its icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMissionController : MonoBehaviour
{
    public GameObject prefabIcon;
    public GameObject prefabUI;
    //complet and non-complet icon
    private List<MissionSpawn> m_open = new List<MissionSpawn>();
    private List<MissionSpawn> m_closed = new List<MissionSpawn>();
    //mission created
    private List<MissionData> m_mission = new List<MissionData>();
    //icon that can get destroyed...
    private Dictionary<string, GameObject> m_icons = new Dictionary<string, GameObject>();

    private void Awake()
    {
        Messenger<MissionData>.AddListener("CreateMission", OnCreateMission);
        Messenger<string>.AddListener("CompleteMission", OnCompleteMission);
        Messenger<string>.AddListener("CreateMissionMenu", OnCreateMissionMenu);

        // Every spawn in the scene starts free, in random order.
        m_open.AddRange(FindObjectsOfType(typeof(MissionSpawn)) as MissionSpawn[]);
        m_open.Shuffle();        
    }

    private void Start()
    {
        SpawnActiveMissions();
    }

    private void SpawnActiveMissions()
    {
        List<MissionData> activeMissions = SingletonBehaviour<MissionController>.Instance.GetActiveMissions();
        foreach (MissionData m in activeMissions)
        {
            CreateMissionIcon(m);
        }
    }

    private void OnDestroy()
    {
        Messenger<MissionData>.RemoveListener("CreateMission", OnCreateMission);
        Messenger<string>.RemoveListener("CompleteMission", OnCompleteMission);
        Messenger<string>.RemoveListener("CreateMissionMenu", OnCreateMissionMenu);
    }

    private void OnCreateMission(MissionData data)
    {
        CreateMissionIcon(data);
    }

    /// <summary>
    /// Finds the spawn through the neighborhood id stored on the icon's button and moves it back to
    /// the free list.
    /// </summary>
    private void OnCompleteMission(string id)
    {
        m_mission.RemoveAll(m => m.id == id);
        if (m_icons.ContainsKey(id))
        {
            string neif = m_icons[id].GetComponentInChildren<ShowMissionProgressOnClick>().id;
            MissionSpawn msToEnable = null;
            foreach (MissionSpawn ms in m_closed)
            {
                if (ms.neighborhoodId == neif)
                {
                    msToEnable = ms;
                    break;
                }
                else { }
            }
            if (null != msToEnable)
            {
                m_closed.Remove(msToEnable);
                m_open.Add(msToEnable);                
            }
            else { }

            Destroy(m_icons[id]);
            m_icons.Remove(id);
        }
    }

    /// <summary>
    /// Finds the mission shown at a neighborhood. Before the tutorial is past these stages, only
    /// the tutorial mission matches.
    /// </summary>
    private MissionData GetMission(string idNeighborhood)
    {
        foreach (MissionData m in m_mission)
        {
            if (m.neighborhoodId == idNeighborhood)
            {
                if (SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Completed ||
                    SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.ShowVehicleUnlocked)
                {
                    return m;
                }
                else
                {
                    if (m.id == SingletonBehaviour<TutorialController>.Instance.tutoMissionID)
                    {
                        return m;
                    }
                }
            }
        }
        return null;
    }

    private void CreateMissionIcon(MissionData data)
    {
        if(data == null)
        {
            return;
        }
        //Get the right spawn
        MissionSpawn spawn = !string.IsNullOrEmpty(data.neighborhoodId) ? GetSpawn(data.neighborhoodId) : GetRandomSpawn(data);
        if (null == spawn)
        {
            return;
        }
        // Writes the chosen neighborhood back into the mission, so later lookups by neighborhood
        // find it.
        data.neighborhoodId = spawn.neighborhoodId;
        // Without an explicit spawn point, the icon floats 20 units above the neighborhood.
        Vector3 spawnPoint = spawn.spawnPoint ? spawn.spawnPoint.position : spawn.transform.position + new Vector3(0, 20, 0);

        //Actually creating the icons
        GameObject newIconMission = Instantiate(prefabIcon, spawnPoint, Quaternion.identity) as GameObject;        
        newIconMission.transform.parent = spawn.transform;        
        newIconMission.GetComponentInChildren<ShowMissionProgressOnClick>().id = data.neighborhoodId;

        m_open.Remove(spawn);
        m_closed.Add(spawn);
        
        m_mission.Add(data);       
        if(SingletonBehaviour<User>.Instance.GetTutorialStage() == TutorialStage.Completed || 
           SingletonBehaviour<User>.Instance.GetTutorialStage() == TutorialStage.ShowVehicleUnlocked)
        {
            m_icons.Add(data.id, newIconMission);
        }
        else
        {
            // During the tutorial, an icon already shown for this id is destroyed and replaced by
            // the new one.
            if (m_icons.ContainsKey(data.id))
            {
                Destroy(m_icons[data.id]);
                m_icons[data.id] = newIconMission;
            }
            else
            {
                m_icons.Add(data.id, newIconMission);
            }
        }
    }

    /// <summary>
    /// The id here is a neighborhood id. The popup is created first and destroyed again if no
    /// mission matches.
    /// </summary>
    private void OnCreateMissionMenu(string id)
    {
        GameObject uiMission = Instantiate(prefabUI, Vector3.zero, Quaternion.identity) as GameObject;
        MissionData data = GetMission(id);
        if (null == data)
        {
            Destroy(uiMission);
            return;
        }
        MissionData original = SingletonBehaviour<MissionController>.Instance.GetDefaultMission(data.id);

        UIMission uiMissionScript = uiMission.GetComponent<UIMission>();
        uiMissionScript.SetData(data, original);
    }

    /// <summary>
    /// Only unlocked free spawns qualify. A spawn is added once for each building type the mission
    /// needs, so a mission needing more types gives each spawn more entries before the shuffle.
    /// </summary>
    private MissionSpawn GetRandomSpawn(MissionData data)
    {
        List<MissionSpawn> availableSpawns = new List<MissionSpawn>();
        //only return random spawn from 
        for (int i = 0; i < m_open.Count; i ++ )
        {
            //If the spawn is unlocked let's check if a building we us it listed...
            if (m_open[i].IsUnlocked)
            {
                for(int j = 0; j < data.buildings.Length; j ++)
                {
                    if(data.buildings[j] > 0) //That means that at least one building of this type is being used.
                    {
                        availableSpawns.Add(m_open[i]);
                    }
                    else { }
                }
            }
        }
        if (availableSpawns.Count > 0) // If I found at least one that is open
        {
            availableSpawns.Shuffle();
            return availableSpawns[0];
        }
        else { }
        return null;
    }

    /// <summary>
    /// Free spawns are checked first. A taken spawn is returned only for the tutorial's
    /// neighborhood, so a tutorial mission can be shown there again.
    /// </summary>
    private MissionSpawn GetSpawn(string id)
    {
        //Check inside the opened and closed spawn to found the right neighborhood.
        foreach (MissionSpawn ms in m_open)
        {
            if (ms.neighborhoodId == id)
            {
                return ms;
            }
            else { }
        }

        //HACK: If the mission started in the tutorial, it is a closed Neighborhood that should be loaded.
        if (id == SingletonBehaviour<TutorialController>.Instance.neighboorhoodID)
        {
            foreach (MissionSpawn ms in m_closed)
            {
                if (ms.neighborhoodId == id)
                {
                    return ms;
                }
            }
        }
        return null;
    }
}
