/*
 * DispatchTraffic broadcasts this object's vehicle type on the TrafficSpawner channel without
 * requiring a listener.
 */
using UnityEngine;

public class LandmarkTraffic : MonoBehaviour
{
	public Vehicle.Type type;
	
	void DispatchTraffic()
	{
		Messenger<Vehicle.Type>.Broadcast("TrafficSpawner", type, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
