/*
 * Tracks how far along a chain of lane markers this object has travelled. Start gathers the
 * RacerLaneProperties objects into m_lanes, or falls back to a TrackParser when there are none.
 * Each FixedUpdate, IndexSegment shifts the position with PointOnSegment and tests it against the
 * current segment and then the next one with PointIsOnTrack. It moves m_currentIndex forward by at
 * most one segment per step and stores the distance from the segment start. IndexTrack and
 * Distance expose these two values to readers.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatStandings : MonoBehaviour
{
	/// <summary>
	/// Segment i runs from marker i to marker i+1; the last marker's segment ends at the position
	/// of the last arc of its parent ArcTrack.
	/// </summary>
	private List<RacerLaneProperties> m_lanes = new List<RacerLaneProperties>();
	private RacerLaneProperties[] m_laneProperties;
	/// <summary>
	/// Measured from the current segment's start; it is negative when the point falls outside the
	/// segment's forward cone and m_jump is false.
	/// </summary>
	private float m_currentDistance;
	private int m_currentIndex;
	private TrackParser m_parser;
	private bool m_jump;

	public int IndexTrack {
		get{ return m_currentIndex; }
	}

	public float Distance {
		get{ return m_currentDistance; }
	}

	void Start ()
	{
		// The array is copied backwards into m_lanes and then released, so only the list is used
		// after Start.
		m_laneProperties = (RacerLaneProperties[])FindObjectsOfType (typeof(RacerLaneProperties));
		if (m_laneProperties.Length == 0) {
			m_parser = (TrackParser)FindObjectOfType (typeof(TrackParser));
		}
		for (int i = m_laneProperties.Length - 1; i >= 0; i--) {
			m_lanes.Add (m_laneProperties [i]);
		}
		m_laneProperties = null;

		// m_jump is set only when a Runner is present; it stops PointIsOnTrack from negating
		// distances.
		if(GetComponent<Runner>() != null){
			m_jump = true;
		}
	}

	void FixedUpdate ()
	{
		// The previous index is fed back in, so the index only moves forward, one segment per
		// physics step at most.
		m_currentIndex = IndexSegment (transform.position, m_currentIndex);
	}

	int IndexSegment (Vector3 position, int currentIndex)
	{
		Vector3 point = Vector3.zero;
		float distance = 0f;
		// With nothing to measure against, the index stays at 0.
		if (m_lanes.Count == 0 && m_parser == null) {
			return 0;
		}
		if (m_lanes.Count == 0) {
			ArcTrack arcTrack = m_parser.gameObject.GetComponentInParent<ArcTrack> ();
			// Without markers, distance is taken along one span from the parser to the far end of
			// the last arc, and the index stays 0.
			PointIsOnTrack (m_parser.transform.position, m_parser.transform.position + (arcTrack.arcs [arcTrack.arcs.Length - 1].transform.position - m_parser.transform.position) + arcTrack.arcs [arcTrack.arcs.Length - 1].transform.forward * arcTrack.arcs [arcTrack.arcs.Length - 1].length, position, out distance);
		} else {
			bool result = false;
			point = PointOnSegment (position, currentIndex);
			// The last marker has no successor, so its end comes from the ArcTrack; without an
			// ArcTrack, result stays false.
			if (m_lanes.Count - 1 == currentIndex) {
				ArcTrack arcTrack = m_lanes [currentIndex].gameObject.GetComponentInParent<ArcTrack> ();
				if (arcTrack) {
					result = PointIsOnTrack (m_lanes [currentIndex].transform.position, m_lanes [currentIndex].transform.position + (arcTrack.arcs [arcTrack.arcs.Length - 1].transform.position - m_lanes [currentIndex].transform.position), point, out distance);
				}
			} else {
				result = PointIsOnTrack (m_lanes [currentIndex].transform.position, m_lanes [currentIndex + 1].transform.position, point, out distance);
			}
		
			// When the point is off the current segment, the next one is tried, and the index
			// moves there only if the point lies on it.
			if (!result) {
				int index = currentIndex + 1;
				if (m_lanes.Count > index) {
					Vector3 point2 = PointOnSegment (position, index);
					bool result2 = false;
					if (m_lanes.Count - 1 == index) {
						ArcTrack arcTrack = m_lanes [index].gameObject.GetComponentInParent<ArcTrack> ();
						if (arcTrack) {
							result2 = PointIsOnTrack (m_lanes [index].transform.position, m_lanes [index].transform.position + (arcTrack.arcs [arcTrack.arcs.Length - 1].transform.position - m_lanes [index].transform.position), point2, out distance);
						}
					} else {
						result2 = PointIsOnTrack (m_lanes [index].transform.position, m_lanes [index + 1].transform.position, point2, out distance);
					}
					if (result2) {
						m_currentDistance = distance;
						return index;
					} else {
						// A non-negative distance from the failed next-segment test is replaced by
						// the full length of the current segment.
						if (distance >= 0) {
							distance = (m_lanes [currentIndex + 1].transform.position - m_lanes [currentIndex].transform.position).magnitude;
						}
					}
				}
			}
		}
		m_currentDistance = distance;
		return currentIndex;
	}

	/// <summary>
	/// Returns true when the cosine between A→M and A→B exceeds 0.9 (within about 25.8°) and |AM| ≤
	/// |AB|, giving distance |AM|. Example: A=(0,0,0), B=(0,0,10), M=(1,0,5) gives a cosine of
	/// about 0.98 and |AM| of about 5.10, so the result is true with 5.10. Inside the cone but past
	/// B, distance becomes |AB| and the result is false.
	/// </summary>
	bool PointIsOnTrack (Vector3 pointA, Vector3 pointB, Vector3 pointM, out float distance)
	{
		Vector3 side = pointB - pointA;
		Vector3 point = pointM - pointA;
		float dist = 0f;
		dist = point.magnitude;
		float angle = Vector3.Dot (point.normalized, side.normalized);
		if (angle <= 0.9f) {
			if (!m_jump) {
				dist *= -1f;
			} else {
				m_jump = true;
			}
		}
		if (angle > 0.9f) {
			if (side.magnitude >= point.magnitude) {
				distance = dist;
				return true;
			} else {
				dist = side.magnitude;
			}
		}
		distance = dist;
		return false;
	}

	/// <summary>
	/// Moves position toward line A→B by its perpendicular distance |AP|·sin(angle), along the
	/// horizontal normal cross(dir, up). Example: A=0, B=(0,0,10), position=(3,0,4) gives a
	/// distance of 3, normal (-1,0,0) and side +1, so the result is (0,0,4). For the last marker, B
	/// comes from its parent ArcTrack.
	/// </summary>
	Vector3 PointOnSegment (Vector3 position, int index)
	{
		if (m_lanes.Count == 0) {
			return Vector3.zero;
		}
		Vector3 pointA = m_lanes [index].transform.position;
		Vector3 pointB = Vector3.zero;
		if (m_lanes.Count - 1 == index) {
			ArcTrack arcTrack = m_lanes [index].gameObject.GetComponentInParent<ArcTrack> ();
			pointB = m_lanes [index].transform.position + (arcTrack.arcs [arcTrack.arcs.Length - 1].transform.position - m_lanes [index].transform.position);
		} else {
			pointB = m_lanes [index + 1].transform.position;
		}
		float angleOM = Vector3.Angle (position - pointA, pointB - pointA);
		float distance = (position - pointA).magnitude * Mathf.Sin (angleOM * Mathf.Deg2Rad);
		Vector3 normal = Vector3.Cross ((pointB - pointA).normalized, Vector3.up);
		float side = Mathf.Sign (-Vector3.Dot (normal, position - pointA));
		Vector3 pointP = pointA + (position - pointA) + distance * normal * side;
		return pointP;
	}
}
