/*
 * Holds a fixed world heading of angle degrees about up, whatever its parent's rotation.
 */
using UnityEngine;

public class PlatformsOrientation : MonoBehaviour 
{
	public float angle = 60;
	void Update()
	{
		transform.forward = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward;
	}
}
