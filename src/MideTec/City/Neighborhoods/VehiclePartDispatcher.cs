using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scatters collectable vehicle parts over the city: every few seconds, while enabled, it puts a part
/// (partPrefab, which holds a VehiclePart) of a vehicle category still to complete on a free spawn point of
/// the unlocked neighborhoods (AddSpawns), up to maxParts at a time. Dispatch puts one part of a given category at once.
/// </summary>
public class VehiclePartDispatcher : MonoBehaviour
{
	public GameObject partPrefab;
	public int maxParts = 3;
	public float interval = 30f;
	
	private List<VehiclePartSpawn> m_spawns = new List<VehiclePartSpawn>();
	private Dictionary<VehiclePartSpawn, GameObject> m_parts = new Dictionary<VehiclePartSpawn, GameObject>();
	private float m_timer = 0f;
	
	public void AddSpawns(VehiclePartSpawn[] spawns)
	{
		foreach (VehiclePartSpawn spawn in spawns) {
			if (spawn != null && !m_spawns.Contains(spawn))
				m_spawns.Add(spawn);
		}
	}
	
	void Update()
	{
		m_timer += Time.deltaTime;
		if (m_timer < interval)
			return;
		m_timer = 0f;
		
		if (GetPartCount() < maxParts) {
			VehicleType type = SingletonBehaviour<VehiclePartController>.Instance.GetRandomVehicleType(true);
			if ((int)type >= 0)
				Dispatch(type);
		}
	}
	
	/// <summary>
	/// Puts one part of the given vehicle category on a free spawn point; null when none is free.
	/// </summary>
	public GameObject Dispatch(VehicleType type)
	{
		List<VehiclePartSpawn> free = new List<VehiclePartSpawn>();
		foreach (VehiclePartSpawn spawn in m_spawns) {
			GameObject part;
			if (spawn != null && !(m_parts.TryGetValue(spawn, out part) && part != null))
				free.Add(spawn);
		}
		if (free.Count == 0)
			return null;
		
		VehiclePartSpawn place = free[Random.Range(0, free.Count)];
		GameObject obj = (partPrefab != null) ? Instantiate(partPrefab) as GameObject : new GameObject("VehiclePart");
		obj.transform.parent = place.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		
		VehiclePart vehiclePart = obj.GetComponentInChildren<VehiclePart>();
		if (vehiclePart == null)
			vehiclePart = obj.AddComponent<VehiclePart>();
		vehiclePart.vehicleType = type;
		
		m_parts[place] = obj;
		return obj;
	}
	
	private int GetPartCount()
	{
		int count = 0;
		foreach (GameObject part in m_parts.Values) {
			if (part != null)
				count++;
		}
		return count;
	}
}
