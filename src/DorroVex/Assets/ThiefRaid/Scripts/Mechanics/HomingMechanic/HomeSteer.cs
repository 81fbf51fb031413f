/*
 * Marker component whose transforms NavAgentFlee gathers as home points when it has none assigned.
 */
using UnityEngine;

public class HomeSteer : MonoBehaviour {

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
