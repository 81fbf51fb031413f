/*
 * At Start, if the vehicle named by vehicleName is unlocked, spawns it through VehicleFactory and
 * attaches it at this object's local origin with no rotation.
 */
using UnityEngine;

public class TrailerVehicle : MonoBehaviour {

	public string vehicleName;

	void Start() 
	{
		if (!string.IsNullOrEmpty (vehicleName)) {
			if (SingletonBehaviour<VehiclePartController>.Instance.IsUnlocked (vehicleName)) {
				GameObject go = SingletonBehaviour<VehicleFactory>.Instance.Create(vehicleName, false);
				if (go != null) {
					go.transform.parent = transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
				}
			}
		}
	}
}
