using UnityEngine;

/// <summary>
/// Drags its object behind a target: each frame the object turns from its axle (or its own pivot) toward the
/// target and moves so that its local point offset lies on the target. Train hitches wagons to two runners this
/// way, TrafficAgent hitches trailers to vehicles.
/// </summary>
public class Trailer : MonoBehaviour
{
	public Transform target;
	public Transform axle;

	// the hitch, in the object's local space
	public Vector3 offset = Vector3.zero;

	void LateUpdate()
	{
		if (!target)
			return;

		Vector3 pivot = (axle) ? axle.position : transform.position;
		Vector3 direction = target.position - pivot;
		if (direction.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(direction);
		}

		transform.position += target.position - transform.TransformPoint(offset);
	}
}
