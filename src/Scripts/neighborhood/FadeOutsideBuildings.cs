/*
 * On Awake, sends SetupBuildings(true) down the first child NeighborhoodBuildings hierarchy, so
 * LandmarkVisual components there take their non-grayscale materials.
 */
using UnityEngine;

public class FadeOutsideBuildings : MonoBehaviour
{
	void Awake()
	{
		NeighborhoodBuildings buildings = GetComponentInChildren<NeighborhoodBuildings>();
		if(buildings)
		{
			buildings.BroadcastMessage("SetupBuildings", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}
