/*
 * Runs two camera-focused tutorial moments on a neighborhood: one spawns the player's custom
 * minifig, the other the newly unlocked vehicle, each on the first road that carries an
 * AgentSpawnTutorial. Each handler starts a coroutine that waits a frame and spawns the agent with
 * a scaled badge child, highlighting both. It then locks camera input and focuses and zooms on the
 * agent for 10 seconds before restoring the camera. Both paths report completion to the
 * TutorialController: the vehicle path before its wait, the minifig path after it, and both at
 * once if spawning fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AgentTutorial : MonoBehaviour {
	/// <summary>
	/// Cached in Awake from the same GameObject; both spawn methods read its roads.
	/// </summary>
	private Neighborhood m_neighboorhood;

	// Use this for initialization
	void Awake () {
		m_neighboorhood = GetComponent<Neighborhood>();
	}
	
	/// <summary>
	/// Starts a coroutine so the spawn and the timed camera focus can span frames.
	/// </summary>
	void OnCustomMinifig()
	{
		StartCoroutine(CustomMinifig());
	}
	
	IEnumerator CustomMinifig()
	{
		// Waits one frame before spawning.
		yield return 0;
		
		GameObject minifig = CreateMinifigTutorial();
		
		if (minifig)
		{
			Camera.main.SendMessage("SetInputEnabled", false);
			Camera.main.SendMessage("Focus", minifig.transform);
			Camera.main.SendMessage("SetZoom", 0.9f);
			
			// The camera stays locked on the minifig for 10 seconds, then zoom and input are
			// restored.
			yield return new WaitForSeconds(10);
			
			Camera.main.SendMessage("OnUnfocus");
			Camera.main.SendMessage("SetZoom", 0f);
			Camera.main.SendMessage("SetInputEnabled", true);
		}
		
		// Runs whether or not a minifig spawned, so the tutorial still advances on failure.
		CompletedShowMinifigTutorial();
		
		yield return 0;
	}
	
	void CompletedShowMinifigTutorial()
	{
		SingletonBehaviour<TutorialController>.Instance.CompleteShowMinifigTutorial();
	}
	
	GameObject CreateMinifigTutorial()
	{
		// Falls back to a fresh data object when the user has no non-default minifig.
		CustomMinifigData minifigData = new CustomMinifigData();
		
		CustomMinifigData[] customMinifigs = SingletonBehaviour<User>.Instance.GetCustomMinifigs();
		// The loop keeps overwriting, so the last non-default entry wins: with entries default, A,
		// B it picks B.
		foreach(CustomMinifigData customMinifig in customMinifigs)
		{
			if(customMinifig.IsDefault() == false)
			{
				minifigData = customMinifig;
			}
		}
		
		List<Road> roads = new List<Road>();
		// Only the first road with an AgentSpawnTutorial is used; the break stops the search
		// there.
		foreach(Road road in m_neighboorhood.roads)
		{
			if(road.GetComponent<AgentSpawnTutorial>() != null)
			{
				// The spawn runs while pedestrians_Top is false; afterwards it is set back to true
				// regardless of its earlier value.
				road.pedestrians_Top = false;
				road.UpdatePedestrianJoints();
				roads.Add(road);
				break;
			}
		}
		
		GameObject[] spawned = SingletonBehaviour<AgentFactory>.Instance.SpawnCustomPedestrian(minifigData, roads.ToArray());
		// roads[0] relies on a tutorial road having been found above.
		roads[0].pedestrians_Top = true;
		roads[0].UpdatePedestrianJoints();
				
		if(spawned != null && spawned.Length > 0)
		{
			SkinnedMeshRenderer[] skins = spawned[0].GetComponentsInChildren<SkinnedMeshRenderer>();
			for(int i = 0; i < skins.Length; i++)
			{
				skins[i].receiveShadows = true;
				skins[i].castShadows = true;
			}
			
			GameObject badge = Instantiate(SingletonBehaviour<TutorialController>.Instance.prefabBadge) as GameObject;
			if (badge)
			{
				SingletonBehaviour<TutorialController>.Instance.HighlightObjects(new GameObject[]{spawned[0], badge});
				badge.transform.parent = spawned[0].transform;
				// Places the badge 7 units above the minifig's origin at 1% scale; its
				// DestroyAfterSeconds delay of 20 outlasts the 10-second focus.
				badge.transform.localPosition = Vector3.zero + Vector3.up * 7;
				badge.transform.localScale = Vector3.one * 0.01f;
				
				badge.AddComponent<DestroyAfterSeconds>().delay = 20.0f;
			}
			
			return spawned[0];
		}
			
		return null;
	}
	
	
	void OnVehicleUnlocked()
	{
		StartCoroutine(VehicleUnlocked());
	}
	
	IEnumerator VehicleUnlocked()
	{
		yield return 0;
		
		// These lookups happen once, before spawning, so the same objects that get disabled are
		// re-enabled after the wait.
		UIControls[] m_controls = FindObjectsOfType(typeof(UIControls)) as UIControls[];
		ShowMissionProgressOnClick[] uiNeighborhoods = FindObjectsOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick[];
		VehiclePart part = FindObjectOfType(typeof(VehiclePart)) as VehiclePart;
		
		GameObject vehicle = CreateVehicleTutorial();

		if (vehicle)
		{
			if(m_controls != null)
			{
				for(int i = 0; i < m_controls.Length; i++)
				{
					m_controls[i].SendMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
				}
			}
			if(uiNeighborhoods != null)
			{
				foreach(ShowMissionProgressOnClick nbh in uiNeighborhoods)
				{
					nbh.gameObject.SetActive(false);
				}
			}
			if(part != null)
			{
				part.gameObject.collider.enabled = false;
			}
			
			Camera.main.SendMessage("SetInputEnabled", false);
			Camera.main.SendMessage("Focus", vehicle.transform);
			Camera.main.SendMessage("SetZoom", 0.9f);
			
			// Completion is reported before the 10-second focus, unlike the minifig path, which
			// reports after it.
			CompletedShowVehcileTutorial();
			
			yield return new WaitForSeconds(10);
			
			Camera.main.SendMessage("OnUnfocus");
			Camera.main.SendMessage("SetZoom", 0f);
			Camera.main.SendMessage("SetInputEnabled", true);
			
			if(m_controls != null)
			{
				for(int i = 0; i < m_controls.Length; i++)
				{
					m_controls[i].SendMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
				}
			}
			if(uiNeighborhoods != null)
			{
				foreach(ShowMissionProgressOnClick nbh in uiNeighborhoods)
				{
					nbh.gameObject.SetActive(true);
				}
			}
			if(part != null)
			{
				part.gameObject.collider.enabled = true;
			}
		}
		
		yield return 0;
	}
		
	void CompletedShowVehcileTutorial()
	{
		SingletonBehaviour<TutorialController>.Instance.CompleteShowVehicleUnlockedTutorial();
	}
	
	GameObject CreateVehicleTutorial()
	{
		List<Road> roads = new List<Road>();
		foreach(Road road in m_neighboorhood.roads)
		{
			if(road.GetComponent<AgentSpawnTutorial>() != null)
			{
				roads.Add(road);
				break;
			}
		}
		
		// The vehicle id is the controller's unlockVehicle with "_a" appended.
		GameObject[] spawned = SingletonBehaviour<AgentFactory>.Instance.SpawnVehicle(SingletonBehaviour<TutorialController>.Instance.unlockVehicle+"_a", roads.ToArray());

		if(spawned != null && spawned.Length > 0)
		{
			GameObject badge = Instantiate(SingletonBehaviour<TutorialController>.Instance.prefabBadge) as GameObject;
			if (badge)
			{
				SingletonBehaviour<TutorialController>.Instance.HighlightObjects(new GameObject[]{spawned[0], badge});
				badge.transform.parent = spawned[0].transform;
				// The vehicle badge sits 15 units up at 1.5% scale, higher and larger than the
				// minifig's 7 units and 1%.
				badge.transform.localPosition = Vector3.zero + Vector3.up * 15;
				badge.transform.localScale = Vector3.one * 0.015f;
				
				badge.AddComponent<DestroyAfterSeconds>().delay = 20.0f;
			}
			
			return spawned[0];
		}
		
		// On a failed spawn, completion is reported here and the caller skips its focus block, so
		// each call reports it once either way.
		CompletedShowVehcileTutorial();
		
		return null;
	}
}
