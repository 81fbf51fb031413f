using UnityEngine;

/// <summary>
/// A vehicle of the city traffic: its length along the road, the distance of its middle from its pivot, the gap it
/// keeps to the agent ahead, and the state a rail crossing gives it (forceStop, the index of the joint it came by).
/// SetTrailerAgent hitches a trailer behind it.
/// </summary>
public class TrafficAgent : MonoBehaviour
{
	public float length = 0f;
	public float offset = 0f;
	public float stopDistance = 0f;

	public bool forceStop = false;
	public int jointIndex = -1;

	public void SetTrailerAgent(GameObject trailerObject)
	{
		Trailer trailer = trailerObject.GetComponent<Trailer>();
		if (!trailer)
			return;

		// the trailer keeps the place behind the agent that it has now
		trailer.target = transform;
		trailer.offset = trailer.transform.InverseTransformPoint(transform.position);
	}
}
