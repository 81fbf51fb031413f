/*
 * Walks the track graph breadth-first from root, on the frame after Start. Each ordinary track is
 * visited by resetting the Runner, putting it on that track and moving it one unit past the
 * track's length. Intersections are only marked visited, and the tracks connected to their exits
 * are queued. m_visited persists between calls, so a later TraverseRoot skips tracks already
 * visited.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Runner))]
public class BreadthFirstMove : MonoBehaviour
{
	private HashSet<Track> m_visited = new HashSet<Track>();

	private Runner m_runner;
	public Track root;

	void Awake()
	{
		m_runner = GetComponent<Runner>();
	}

	void Start()
	{
		StartCoroutine(LateStart());
	}

	IEnumerator LateStart()
	{
		yield return 0;
		TraverseRoot(root);
	}

	public void TraverseRoot(Track root)
	{
		if (!root)
			return;

		Queue<Track> tracksQueue = new Queue<Track>();
		tracksQueue.Enqueue(root);

		while (tracksQueue.Count > 0)
		{
			Track currentTrack = tracksQueue.Dequeue();

			// A track can be queued more than once before it is visited; this check drops the
			// repeats.
			if (!m_visited.Contains(currentTrack))
			{
				if (currentTrack is Intersection)
				{
					m_visited.Add(currentTrack);

					foreach (TrackJoint trackTransition in ((Intersection)currentTrack).exits)
					{
						if (null != trackTransition)
						{
							foreach (Track trackTarget in trackTransition.connections)
							{
								if (null != trackTarget && !m_visited.Contains(trackTarget))
								{
									tracksQueue.Enqueue(trackTarget);
								}
							}
						}
					}
				}
				else
				{
					Visit(currentTrack);

					if (null != currentTrack.joint)
					{
						foreach (Track nextTrack in currentTrack.joint.GetConnections())
						{
							if (null != nextTrack && !m_visited.Contains(nextTrack))
							{
								tracksQueue.Enqueue(nextTrack);
							}
						}
					}
				}
			}
		}
	}

	public void Visit(Track track)
	{
		// take each track and move the tracker to the next track
		m_runner.Reset();
		m_runner.track = track;
		m_runner.jumpTracks = false;
		// Asking for one unit more than the track's length makes the move reach past its end.
		m_runner.Move(track.length + 1);
		m_visited.Add(track);
	}
}
