using UnityEngine;

/// <summary>
/// Moves its object along a track. Move(distance) advances it by the track's MoveDistance; past the end, when
/// jumpTracks is set, it goes on through the track's joint to one of the open connections (directionWeight -1, 0, 1
/// asks for the left, straight or right connection in the joint's order; 0 takes any), and it backs up onto the track
/// it came from. With nowhere to go it stops, sets endOfTrack and sends "EndOfTrack" with the track.
/// The runner starts startDistance along its track.
/// </summary>
public class Runner : MonoBehaviour
{
	[SerializeField]
	private Track m_track = null;

	private Track m_previous = null;

	private int m_index = 0;
	private float m_current = 0f;

	private float m_trackDistance = 0f;
	private float m_totalDistance = 0f;

	private bool m_endOfTrack = false;

	// sideways distance of the object from the track's line (pedestrians walk beside one another)
	public float offset = 0f;

	public float startDistance = 0f;

	public bool jumpTracks = true;

	public float directionWeight = 0f;

	public Track track
	{
		get { return m_track; }
		set
		{
			m_track = value;
			Reset();
		}
	}

	// segment of the track and the position on it (a distance on a straight segment, an angle on a curved one)
	public int index
	{
		get { return m_index; }
	}
	public float current
	{
		get { return m_current; }
	}

	// distance moved along the current track, and along every track since the start
	public float trackDistance
	{
		get { return m_trackDistance; }
	}
	public float totalDistance
	{
		get { return m_totalDistance; }
	}

	public bool endOfTrack
	{
		get { return m_endOfTrack; }
	}

	void Start()
	{
		if (m_track)
		{
			Move(startDistance);
		}
	}

	public void Reset()
	{
		m_previous = null;
		m_index = 0;
		m_current = 0f;
		m_trackDistance = 0f;
		m_totalDistance = 0f;
		m_endOfTrack = false;
	}

	// puts the runner at the start of the given track, where the joint leading onto it is
	public void JumpToJoint(Track target)
	{
		m_track = target;
		m_previous = null;
		m_index = 0;
		m_current = 0f;
		m_trackDistance = 0f;
		m_endOfTrack = false;

		if (m_track)
		{
			m_track.MoveDistance(this, 0, ref m_index, ref m_current);
		}
	}

	public void Move(float distance)
	{
		if (!m_track)
			return;

		if (distance < 0)
		{
			m_endOfTrack = false;
		}

		// a loop of tracks without length must not hold the frame
		for (int jumps = 0; jumps < 64; jumps++)
		{
			float left = m_track.MoveDistance(this, distance, ref m_index, ref m_current);

			m_trackDistance += distance - left;
			m_totalDistance += distance - left;

			if (left > 0)
			{
				Track next = (jumpTracks) ? NextTrack() : null;
				if (!next)
				{
					if (!m_endOfTrack)
					{
						m_endOfTrack = true;
						SendMessage("EndOfTrack", m_track, SendMessageOptions.DontRequireReceiver);
					}
					return;
				}

				Track previous = m_track;
				JumpToJoint(next);
				m_previous = previous;
			}
			else if (left < 0)
			{
				if (!jumpTracks || !m_previous)
					return;

				m_track = m_previous;
				m_previous = null;
				m_index = int.MaxValue;
				m_current = 0f;
				m_trackDistance = m_track.length;
			}
			else
			{
				return;
			}

			distance = left;
		}
	}

	Track NextTrack()
	{
		if (null == m_track.joint)
			return null;

		Track[] open = m_track.joint.GetConnections();
		if (open.Length == 0)
			return null;

		if (directionWeight != 0)
		{
			Track[] connections = m_track.joint.connections;
			int wanted = Mathf.RoundToInt(directionWeight) + 1;
			if (wanted >= 0 && wanted < connections.Length && System.Array.IndexOf(open, connections[wanted]) >= 0)
			{
				return connections[wanted];
			}
		}

		return open[Random.Range(0, open.Length)];
	}
}
