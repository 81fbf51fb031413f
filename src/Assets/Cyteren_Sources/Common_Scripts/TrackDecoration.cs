using UnityEngine;

/// <summary>
/// Written from its receiver (AvoidanceScore): puts its prefab on the track above it, distance along it and offset
/// to its side, and sends "OnTrackInstantiate" with itself to the new object.
/// </summary>
public class TrackDecoration : MonoBehaviour
{
	public GameObject prefab;

	public float distance = 0f;

	public float offset = 0f;

	void Start()
	{
		Track track = GetComponentInParent<Track>();
		if(prefab == null || track == null)
			return;

		int index = 0;
		while(index < track.segments - 1 && track.GetDistance(index + 1, 0) <= distance)
			index++;

		float start = track.GetDistance(index, 0);
		float end = track.GetDistance(index, track.GetMax(index));
		float current = (end > start) ? track.GetMax(index) * Mathf.Clamp01((distance - start) / (end - start)) : 0;

		GameObject decoration = Instantiate(prefab, track.GetPoint(index, current, offset), Quaternion.LookRotation(track.GetDirection(index, current, offset))) as GameObject;
		decoration.transform.parent = transform;
		decoration.SendMessage("OnTrackInstantiate", this, SendMessageOptions.DontRequireReceiver);
	}
}
