/*
 * Scene object holding one mission's data. Completing it hands the data to MissionController and
 * destroys the object.
 */
using UnityEngine;

public class Mission : MonoBehaviour
{
	public MissionData data;
	
	public void Initialize(string neighborhoodId, MissionData data)
	{
		this.data = data;
		this.data.neighborhoodId = neighborhoodId;
	}
	
	public void CompleteMission()
	{
		SingletonBehaviour<MissionController>.Instance.CompleteMission(data);
		Destroy (this.gameObject);
	}
}
