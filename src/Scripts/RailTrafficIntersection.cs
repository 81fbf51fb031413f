/*
 * Tracks the traffic agents now inside an intersection, and each frame marks it switchable only
 * while none is inside. PushAgent records where an agent entered and adds it. PopAgent resets the
 * agent and removes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RailTrafficIntersection : Clickable
{
	public TrafficDirection[] directions;

	public TrackJoint[] orderedJoints;

	public int directionIndex = 0;

	private List<TrafficAgent> m_agents = new List<TrafficAgent>();

	private bool m_switchable;

	void Start ()
	{

	}

	void Update ()
	{
		m_switchable = (m_agents.Count == 0) ? true : false;
	}

	protected override void OnClick ()
	{
		m_switchable = !m_switchable;
	}

	private void UpdateJoints ()
	{
		for (int i = 0; i < directions.Length; i++) {
			TrafficDirection direction = directions [i];
			for (int j = 0; j < directions[i].joints.Length; j++) {
				TrackJoint joint = direction.joints [j];
				bool[] connected = new bool[joint.connections.Length];
				for (int k = 0; k < joint.connections.Length; k++) {
					if (joint.connections [k] != null) {
						connected [k] = joint.connections [k].deadEnd;
					} else {
						connected [k] = true;
					}
				}
			}
		}
	}

	public void PushAgent (TrafficAgent agent, TrackJoint fromJoint) 
	{
		// jointIndex becomes the position of fromJoint in orderedJoints. If the joint appears more
		// than once, the last match wins; if it is absent, the index stays -1.
		agent.jointIndex = -1;
		for (int i = 0; i < orderedJoints.Length; i++) {
			if (orderedJoints[i] == fromJoint) {
				agent.jointIndex = i;
			}		
		}
		m_agents.Add (agent);
	}

	public void PopAgent (TrafficAgent agent) 
	{
		// The flags are reset even for an agent that was never pushed; only the removal is
		// skipped.
		agent.forceStop = false;
		agent.jointIndex = -1;
		if (m_agents.Contains (agent)) {
			m_agents.Remove (agent);
		}
	}
}
