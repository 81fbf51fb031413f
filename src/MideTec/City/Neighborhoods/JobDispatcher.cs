using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Puts the minigame jobs of a neighborhood on view: a job sign (JobController.CreateSign, which holds a LaunchMinigameOnClick)
/// on a free Job spot of its children that offers the job's type, or on a building lot whose building offers one
/// (GlobalDispatch). The neighborhood sends "DispatchJobs" once its jobs are unlocked; numberMissions caps the
/// markers of each type (index JobType.ToIndex()).
/// </summary>
public class JobDispatcher : MonoBehaviour
{
	public int defaultNumberMissions = 1;
	
	[HideInInspector] public int[] numberMissions = new int[Enum.GetValues(typeof(JobType)).Length];
	
	private bool m_dispatchAvailable = true;
	private List<Job> m_jobs = new List<Job>();
	private Dictionary<Job, GameObject> m_spotMarkers = new Dictionary<Job, GameObject>();
	private Dictionary<BuildingLot, GameObject> m_lotMarkers = new Dictionary<BuildingLot, GameObject>();
	private Dictionary<BuildingLot, JobType> m_lotJobs = new Dictionary<BuildingLot, JobType>();
	
	public bool DispatchAvailable
	{
		get { return m_dispatchAvailable; }
		set { m_dispatchAvailable = value; }
	}
	
	private void Awake()
	{
		for (int i = 0; i < numberMissions.Length; ++i) {
			numberMissions[i] = defaultNumberMissions;
		}
	}
	
	/// <summary>
	/// Collects the job spots of the neighborhood.
	/// </summary>
	public void RegisterJobs()
	{
		m_jobs = new List<Job>(GetComponentsInChildren<Job>(true));
		for (int i = 0; i < m_jobs.Count; ++i) {
			if (string.IsNullOrEmpty(m_jobs[i].id))
				m_jobs[i].id = name + "_J" + (i + 1);
		}
	}
	
	/// <summary>
	/// The number of places (job spots and building lots) that offer the given job.
	/// </summary>
	public int GetCountForType(JobType type)
	{
		int count = 0;
		foreach (Job job in m_jobs) {
			if (job != null && (job.availableJobs & type) == type)
				count++;
		}
		foreach (KeyValuePair<BuildingLot, JobType> pair in m_lotJobs) {
			if (pair.Key != null && pair.Value == type)
				count++;
		}
		return count;
	}
	
	private void DispatchJobs()
	{
		if (!m_dispatchAvailable)
			return;
		
		foreach (JobType type in Enum.GetValues(typeof(JobType))) {
			if ((int)type <= 0)
				continue;
			int wanted = numberMissions[type.ToIndex()] - GetMarkerCount(type);
			for (int i = 0; i < wanted; ++i) {
				if (!Dispatch(type))
					break;
			}
		}
	}
	
	/// <summary>
	/// Puts one marker of the given job on a free spot that offers it; false when dispatching is off or no spot is free.
	/// </summary>
	public bool Dispatch(JobType type)
	{
		if (!m_dispatchAvailable || (int)type <= 0)
			return false;
		
		List<Job> free = new List<Job>();
		foreach (Job job in m_jobs) {
			if (job != null && (job.availableJobs & type) == type && !IsMarked(job))
				free.Add(job);
		}
		if (free.Count > 0) {
			Job spot = free[UnityEngine.Random.Range(0, free.Count)];
			m_spotMarkers[spot] = CreateMarker(type, spot.transform);
			return true;
		}
		
		foreach (KeyValuePair<BuildingLot, JobType> pair in m_lotJobs) {
			if (pair.Key != null && pair.Value == type && !IsMarked(pair.Key)) {
				m_lotMarkers[pair.Key] = CreateMarker(type, pair.Key.transform);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Offers the job of a building on its lot, through the dispatcher of the lot's neighborhood.
	/// </summary>
	public static bool GlobalDispatch(JobType type, BuildingLot lot)
	{
		if (lot == null)
			return false;
		
		JobDispatcher dispatcher = lot.gameObject.GetComponentInParents<JobDispatcher>();
		if (dispatcher == null)
			return false;
		
		dispatcher.m_lotJobs[lot] = type;
		if (dispatcher.m_dispatchAvailable && !dispatcher.IsMarked(lot) && dispatcher.GetMarkerCount(type) < dispatcher.numberMissions[type.ToIndex()]) {
			dispatcher.m_lotMarkers[lot] = dispatcher.CreateMarker(type, lot.transform);
		}
		return true;
	}
	
	/// <summary>
	/// Withdraws the job of a building lot and its marker.
	/// </summary>
	public static void GlobalRemove(BuildingLot lot)
	{
		if (lot == null)
			return;
		
		JobDispatcher dispatcher = lot.gameObject.GetComponentInParents<JobDispatcher>();
		if (dispatcher == null)
			return;
		
		dispatcher.m_lotJobs.Remove(lot);
		GameObject marker;
		if (dispatcher.m_lotMarkers.TryGetValue(lot, out marker)) {
			if (marker != null)
				Destroy(marker);
			dispatcher.m_lotMarkers.Remove(lot);
		}
	}
	
	private bool IsMarked(Job job)
	{
		GameObject marker;
		return m_spotMarkers.TryGetValue(job, out marker) && marker != null;
	}
	
	private bool IsMarked(BuildingLot lot)
	{
		GameObject marker;
		return m_lotMarkers.TryGetValue(lot, out marker) && marker != null;
	}
	
	private int GetMarkerCount(JobType type)
	{
		int count = 0;
		foreach (GameObject marker in m_spotMarkers.Values)
			count += IsMarkerOfType(marker, type) ? 1 : 0;
		foreach (GameObject marker in m_lotMarkers.Values)
			count += IsMarkerOfType(marker, type) ? 1 : 0;
		return count;
	}
	
	private static bool IsMarkerOfType(GameObject marker, JobType type)
	{
		if (marker == null)
			return false;
		LaunchMinigameOnClick launcher = marker.GetComponentInChildren<LaunchMinigameOnClick>();
		return launcher != null && launcher.type == type;
	}
	
	private GameObject CreateMarker(JobType type, Transform place)
	{
		int difficulty = SingletonBehaviour<MinigameLauncher>.Instance.GetDifficultyLevel(type);
		GameObject marker = SingletonBehaviour<JobController>.Instance.CreateSign(type, difficulty) ?? new GameObject("Job");
		marker.name = "Job " + type;
		marker.transform.parent = place;
		marker.transform.localPosition = Vector3.zero;
		marker.transform.localRotation = Quaternion.identity;
		
		LaunchMinigameOnClick launcher = marker.GetComponentInChildren<LaunchMinigameOnClick>();
		if (launcher == null) {
			launcher = marker.AddComponent<LaunchMinigameOnClick>();
			launcher.difficulty = difficulty;
		}
		launcher.type = type;
		return marker;
	}
}
