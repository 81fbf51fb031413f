/*
 * Keeps the city's mission pool and moves each mission between three lists: available (can be
 * handed out), missions (active) and completed, with missionList holding an untouched copy of
 * every mission as loaded from XML. On awake it subscribes to the user save, load and purge events
 * and to minigame results, then fills the pool from the lite or the full missions asset. While the
 * City scene is loaded, Update tops active missions up to maxMission. Building counts and minigame
 * wins lower the remaining requirements, and a mission that reaches zero moves to completed. When
 * nothing is available, completed missions are reset from their defaults and recycled.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using System;
using Lorrorio.Core;

public class MissionController : IndestructibleSingletonBehaviour<MissionController>
{
    public TextAsset asset;
    private Neighborhood[] m_neighborhoods;
    private Dictionary<string, MissionData> missionList = new Dictionary<string, MissionData>();
	private List<MissionData> missions = new List<MissionData>();    
	private List<MissionData> available = new List<MissionData>();
    private List<MissionData> completed = new List<MissionData>();
    public int maxMission = 3;

    protected override void OnSingletonAwake ()
    {
        base.OnSingletonAwake();

        // If no singleton instance is registered after the base call, nothing is subscribed or
        // loaded.
        if (!SingletonBehaviour<MissionController>.Exists)
        {
            return;
        }
        User.onWillSave += HandleUserWillSave;
        User.onDidLoad += HandleUserDidLoad;
        User.onPurge += HandleUserPurge;

        Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);			
        // The lite build tries its own asset first; if that load gives null, the full asset is
        // used.
        if (GameController.IsLite())
        {
            asset = Resources.Load("GameData/Missions_lite", typeof(TextAsset)) as TextAsset;
        }

        if (null == asset)
        {
            asset = Resources.Load("GameData/Missions", typeof(TextAsset)) as TextAsset;
        }

        SetDefaultMissions(MissionsLoader.Load(asset));
    }

    protected override void OnDestroy()
    {
        User.onWillSave -= HandleUserWillSave;
        User.onDidLoad -= HandleUserDidLoad;
        User.onPurge -= HandleUserPurge;

        Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);

        base.OnDestroy();
    }

    private void Update()
    {
        if (Application.loadedLevelName == "City")
        {
            bool save = false;
            // The loop runs at most maxMission times per frame, and a null dispatch still uses up
            // a try. For example, with maxMission 3, ten defaults and one active mission, it stops
            // once two dispatches have taken the active count to 3.
            for (int i = 0; i < maxMission && missions.Count < Mathf.Min(maxMission, missionList.Values.Count); i++)
            {
                MissionData mission = DispatchRandom();
                if(mission != null)
                {
                    save = true;
                }
            }

            // The game saves only when at least one mission was actually handed out this frame.
            if (save)
            {
                User.Instance.Save();
            }
        }
    }

    public MissionData GetCompletedMission(string id)
    {
        foreach (MissionData d in completed)
        {
            if (d.id == id)
            {
                return d;
            }
        }
        return null;
    }

    /// <summary>
    /// Hands the live lists, not copies, to the save data.
    /// </summary>
    private void HandleUserWillSave(UserData data)
    {
        data.missions = missions;
        data.completed = completed;
    }

    private void HandleUserDidLoad(UserData data)
    {
        // Ids are collected across both lists, so a mission already seen as active is dropped from
        // completed, and any repeated id is dropped.
        HashSet<string> dispatched = new HashSet<string>();
        
        if (data.missions != null)
        {
            missions = data.missions;

            for (int i = 0; i < missions.Count; i++)
            {
                if (dispatched.Contains(missions[i].id))
                {
                    // Stepping i back keeps the next element from being skipped after the removal
                    // shifts the list.
                    missions.RemoveAt(i);
                    i--;
                }
                else
                {
                    //HACK: after v1.1, we added custom variables for mission (minifig and studs)
                    if (missionList.ContainsKey(missions[i].id))
                    {
                        // Reward fields are always taken from the loaded defaults, so saves
                        // written before these fields existed still get the current values.
                        missions[i].minifig = missionList[missions[i].id].minifig;
                        missions[i].studs = missionList[missions[i].id].studs;
                    }
                    else { }

                    missions[i].Update();
                    // A restored mission must not also stay in available, or it could be
                    // dispatched twice.
                    RemoveFromAvailable(missions[i].id);

                    dispatched.Add(missions[i].id);
                }
            }
        }
        else { }

        if (data.completed != null)
        {
            completed = data.completed;

            for (int i = 0; i < completed.Count; i++)
            {
                if (dispatched.Contains(completed[i].id))
                {
                    completed.RemoveAt(i);
                    i--;
                }
                else
                {
                    RemoveFromAvailable(completed[i].id);
                    dispatched.Add(completed[i].id);
                }
            }
        }
        else { } 
    }

    /// <summary>
    /// Removes every entry with this id, not just the first.
    /// </summary>
    private void RemoveFromAvailable(string id)
    {
        for (int k = 0; k < available.Count; k++)
        {
            if (available[k].id == id)
            {
                available.RemoveAt(k);
                k--;
            }
        }
    }

    /// <summary>
    /// Clears all progress and rebuilds the pool from the asset, as on first start.
    /// </summary>
    private void HandleUserPurge(UserData data)
    {
        missions = new List<MissionData>();
        completed = new List<MissionData>();
        available = new List<MissionData>();
        missionList = new Dictionary<string, MissionData>();

        if (asset != null)
        {
            SetDefaultMissions(MissionsLoader.Load(asset));
        }
        else { }
    }

    /// <summary>
    /// The first mission with a given id wins, and later duplicates are ignored. The clone becomes
    /// the untouched default used for resets, while the passed object itself carries progress.
    /// </summary>
    public void AddMission(MissionData data)
	{
        if (!missionList.ContainsKey(data.id))
        {
            missionList.Add(data.id, data.Clone());
            available.Add(data);
        }
	}

	public void RemoveMission(string id)
	{
		for(var i = 0; i < missions.Count; ++i)
		{
			if(missions[i].id == id)
			{
				missions.RemoveAt(i);
				break;
			}
		}

		for(var i = 0; i < completed.Count; ++i)
		{
			if(completed[i].id == id)
			{
                completed.RemoveAt(i);
				break;
			}
		}
	}

    private void SetDefaultMissions(List<MissionData> missions)
    {
        for (int i = 0; i < missions.Count; i++)
        {
            AddMission(missions[i]);
        }
    }

    /// <summary>
    /// Recomputes building requirements from the totals across all neighborhoods. Missions that
    /// become complete are collected first, because CompleteMission removes them from the list
    /// being enumerated.
    /// </summary>
    public void UpdateBuildingsForNeighborhood()
    {
        m_neighborhoods = Neighborhood.GetAll();
        //we will complete missions after updating all the progress.
        List<MissionData> m_missionToComplete = new List<MissionData>();

        //3maybe 6minigames is not available at level1As such misisons at inactive should also be updated   
        if (SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Completed ||
            SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.ShowVehicleUnlocked)
        {
            // Once the tutorial is past these stages, every active mission is updated. Otherwise
            // only the tutorial mission is updated, in the else branch.
            foreach (MissionData mData in missions)
            {
                MissionData defaultMission = GetDefaultMission(mData.id);
                if (defaultMission != null)
                {
                    foreach (BuildingType type in Enum.GetValues(typeof(BuildingType)))
                    {
                        //find how many of this type we have...
                        int nbrOfType = 0;
                        for (int k = 0; k < m_neighborhoods.Length; k++)
                        {
                            nbrOfType += m_neighborhoods[k].GetBuildingCountForType(type);
                        }
                        //default value of max prevents negative numbers
                        mData.buildings[(int)type] = Mathf.Max(defaultMission.buildings[(int)type] - nbrOfType, 0);
                    }

                    if (mData.IsComplete())
                    {
                        m_missionToComplete.Add(mData);
                    }
                }
            }
        }
        else
        {
            foreach (MissionData mData in missions)
            {
                if (SingletonBehaviour<TutorialController>.Instance.tutoMissionID == mData.id)
                {
                    MissionData defaultMission = GetDefaultMission(mData.id);
                    if (defaultMission != null)
                    {
                        foreach (BuildingType type in Enum.GetValues(typeof(BuildingType)))
                        {
                            //find how many of this type we have...
                            int nbrOfType = 0;
                            for (int k = 0; k < m_neighborhoods.Length; k++)
                            {
                                nbrOfType += m_neighborhoods[k].GetBuildingCountForType(type);
                            }
                            //default value of max prevents negative numbers
                            mData.buildings[(int)type] = Mathf.Max(defaultMission.buildings[(int)type] - nbrOfType, 0);
                        }

                        if (mData.IsComplete())
                        {
                            m_missionToComplete.Add(mData);
                        }
                    }
                }
            }
        }
        //complete missions.
        foreach (MissionData m in m_missionToComplete)
        {
            CompleteMission(m);
        }
    }

    /// <summary>
    /// Only a won minigame counts. It lowers that job type's remaining count by one, never below
    /// zero, on the missions allowed by the tutorial stage.
    /// </summary>
    private void OnCompleteMinigame(JobType type, bool win)
	{
		if(win)
		{
            List<MissionData> m_missionToComplete = new List<MissionData>();
			foreach(MissionData mData in missions)
			{
                //3maybe 6minigames is not available at level1As such misisons at inactive should also be updated   
                if (SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Completed || 
                    SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.ShowVehicleUnlocked)
                {
                    if (mData.minigames.Length > type.ToIndex())
                    {
                        mData.minigames[type.ToIndex()] = Mathf.Max(mData.minigames[type.ToIndex()] - 1, 0);
                    }
                }
                else
                {
                    if (SingletonBehaviour<TutorialController>.Instance.tutoMissionID == mData.id)
                    {
                        if (mData.minigames.Length > type.ToIndex())
                        {
                            mData.minigames[type.ToIndex()] = Mathf.Max(mData.minigames[type.ToIndex()] - 1, 0);
                        }
                    }
                }
                // Every active mission is checked for completion here, even one whose counts were
                // not touched in this call.
                if (mData.IsComplete())
                {
                    m_missionToComplete.Add(mData);
                }
            }

            //complete missions.
            foreach (MissionData m in m_missionToComplete)
            {
                CompleteMission(m);
            }
		}
	}

	/// <summary>
	/// When the pool is empty, completed missions are recycled first. The chosen mission may still
	/// be null if none has its requirements unlocked.
	/// </summary>
	public MissionData DispatchRandom()
	{
		if(available.Count <= 0)
		{
			ReturnCompletedMissions();
		}

		MissionData mission = GetRandomAvailiableMission();
        Dispatch(mission);

        return mission;
	}

    public MissionData DispatchById(string id)
    {
        if (available.Count <= 0)
        {
            ReturnCompletedMissions();
        }

        MissionData mission = GetAvailableMission(id);
        Dispatch(mission);

        return mission;
    }

	/// <summary>
	/// Returns false when a mission with the same id is already active. Otherwise it activates the
	/// mission and announces it to the UI through "CreateMission".
	/// </summary>
	public bool Dispatch(MissionData data)
	{
		if(data == null && !missions.Contains(data))
		{
			return false;
		}

		for(var i = 0; i < missions.Count; ++i)
		{
			if(missions[i].id == data.id)
			{
				return false;
			}
		}

		missions.Add(data);
		available.Remove(data);
		
		Messenger<MissionData>.Broadcast("CreateMission", data, MessengerMode.DONT_REQUIRE_LISTENER);

		return true;
	}

	/// <summary>
	/// Each completed mission gets its counts reset from the stored default and goes back into
	/// available. The completed list then empties, and the game saves.
	/// </summary>
	private void ReturnCompletedMissions()
	{
		for(var i = 0; i < completed.Count; i++)
		{
			completed[i].CopyFrom(GetDefaultMission(completed[i].id));
		}

		available.AddRange(completed);	
		completed.Clear();
        User.Instance.Save();
    }

	/// <summary>
	/// Announces only the id, which the UI uses to remove the matching icon.
	/// </summary>
	public void CompleteMission(MissionData data)
	{
		missions.Remove(data);
		completed.Add(data);
		Messenger<string>.Broadcast("CompleteMission", data.id, MessengerMode.DONT_REQUIRE_LISTENER);
        User.Instance.Save();
    }

    /// <summary>
    /// Tries the missions in shuffled order and returns the first one whose required minigames and
    /// buildings are all unlocked. It returns null if there is none.
    /// </summary>
    private MissionData GetRandomAvailiableMission()
    {
        if (available.Count == 0)
        {
            return null;
        }

        List<int> indices = new List<int>();
        for (int i = 0; i < available.Count; i++)
        {
            indices.Add(i);
        }
        
        indices.Shuffle();

        for (int i = 0; i < available.Count; i++)
        {
            bool isAvailable = true;
            MissionData mData = available[indices[i]];
            for (int j = 0; j < mData.minigames.Length && isAvailable; j++)
            {
                if (mData.minigames[j] > 0)
                {
                    // Minigame slot j is turned into the JobType value 1 << j.
                    JobType type = (JobType)(1 << j);
                    if (!NeighborhoodController.Instance.IsJobTypeAvailable(type))
                    {
                        isAvailable = false;       
                    }
                }
            }

            //make sure that the buildngs are available
            for (int j = 0; j < Enum.GetValues(typeof(BuildingType)).Length && isAvailable; j++)
            {
                if (mData.buildings[j] > 0)
                {
                    BuildingType type = (BuildingType)j;
                    if (!BuildingController.Instance.IsBuildingAvailable(type))
                    {
                        isAvailable = false;
                    }
                }
            }

            if (isAvailable)
            {
                return mData;
            }
        }

        return null;
    }

    public MissionData GetDefaultMission(string id)
    {
        if (missionList.ContainsKey(id))
        {
            return missionList[id];
        }
        return null;
    }

    public MissionData GetActiveMission(string id)
    {
        foreach (MissionData mData in missions)
        {
            if (mData.id == id)
            {
                return mData;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the live active list itself, so callers see and share later changes.
    /// </summary>
    public List<MissionData> GetActiveMissions()
    {
        return missions;
    }

    public MissionData GetAvailableMission(string id)
    {
        foreach (MissionData mData in available)
        {
            if (mData.id == id)
            {
                return mData;
            }
        }
        return null;
    }
}
