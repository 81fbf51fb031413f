/*
 * Spawn point for one CityEventType, listing the road objects that are locked when an event is
 * placed here.
 */
using UnityEngine;

public class CityEventSpawn : MonoBehaviour {

    public CityEventType availableEvent;
    public GameObject[] shutdownRoads;
	
}
