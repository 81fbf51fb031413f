using UnityEngine;

// A track given as a line of world points, sliced into straight segments (segment i runs from points[i] to points[i+1]);
// PhysicsVehicleRoadController finds the point nearest the car and turns it toward that segment's direction.
public class SlicedTrack : MonoBehaviour {
	
	public Vector3[] points = new Vector3[0];
	
	public int segments {
		get {
			return Mathf.Max (points.Length - 1, 0);
		}
	}
	
	// A straight segment points the same way along its length (current) and across it (offset).
	public Vector3 GetDirection (int index, float current, float offset) {
		if (segments == 0) {
			return transform.forward;
		}
		index = Mathf.Clamp (index, 0, segments - 1);
		return (points[index + 1] - points[index]).normalized;
	}
}
