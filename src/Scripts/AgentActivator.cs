using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the traffic agents (vehicles and pedestrians) that AgentFactory has put into the world.
/// </summary>
public class AgentActivator : MonoBehaviour
{
	private List<GameObject> m_agents = new List<GameObject>();

	public void RegisterAgent(GameObject agent)
	{
		m_agents.RemoveAll(a => !a);

		if (agent && !m_agents.Contains(agent))
		{
			m_agents.Add(agent);
		}
	}
}
