/*
 * Marks a neighborhood as a place where a mission icon can appear, and exposes its id, lock state
 * and optional spawn point. It also keeps a per-job-type counter array indexed by the job type's
 * index.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Neighborhood))]
public class MissionSpawn : MonoBehaviour
{
    private Neighborhood neighborhood;
    /// <summary>
    /// Both this property and IsUnlocked read the Neighborhood found in Awake, so they cannot be
    /// used before Awake runs.
    /// </summary>
    public string neighborhoodId { get { return neighborhood.neighborhoodId; } }
	private int[] buildingType = new int[Enum.GetValues(typeof(JobType)).Length];
    public Transform spawnPoint;

    public bool IsUnlocked { get { return neighborhood.unlocked; } }

    void Awake()
	{
		neighborhood = gameObject.GetComponent<Neighborhood>();
	}	

	void AddBuilding(JobType type)
	{
		buildingType[type.ToIndex()]++;
	}

	void RemoveBuilding(JobType type)
	{
		buildingType[type.ToIndex()]--;
    }

	public int GetNumberBuildings(int index)
	{
		return buildingType[index];
    }
}
