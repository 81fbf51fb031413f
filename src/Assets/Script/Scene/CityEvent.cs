/*
 * Tags an event prefab with its CityEventType and the traffic and pedestrian flags for the roads
 * it closes.
 */
using UnityEngine;


public class CityEvent : MonoBehaviour {

    public CityEventType cityEventType;

	public bool traffic_A = true;
	public bool traffic_B = true;
	
	public bool pedestrians_A = true;
	public bool pedestrians_B = true;

}
