/*
 * Feeds a NavMeshAgent a destination every frame, starting once SetDestination is called and
 * ending when Stop is set true. The requested point is snapped to the nearest Default-layer
 * navmesh position within one unit. When no position is found, the previous snapped point is
 * reused.
 */
using UnityEngine;

public class NavAgentSeek : MonoBehaviour
{
	private Vector3 m_lastDirection;
	private Vector3 m_lastDestination;
	private NavMeshAgent 	m_agent;
	private NavMeshAgent[] 	m_peers;
	private bool m_stop = true;

	// PUBLIC
	public Vector3 m_destination;
	public float sleeForceWeight		 = 1.0f;
	public float separationForceWeight	 = 0.25f;

	public bool Stop {
		set { 
			m_stop = value;
		}
	}

	void Start () 
	{
		m_destination = transform.forward;

		m_agent 	= GetComponent<NavMeshAgent>();
		m_peers		= FindObjectsOfType(typeof(NavMeshAgent)) as NavMeshAgent[];
	}

	void Update () 
	{
		if (!m_stop)
		{
			Vector3 force 		= Vector3.zero;
			
			force  += GetSeekForce(sleeForceWeight);

			Vector3 destination = Vector3.zero;

			NavMeshHit hit;
			if (NavMesh.SamplePosition(m_destination, out hit, 1.0f, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
			{
				destination = hit.position;
			}
			else
			{
				// Until a sample succeeds this is Vector3.zero, the field's default.
				destination = m_lastDestination;
			}

			m_agent.SetDestination(destination);

			m_lastDestination = destination;
		}
	}

	Vector3 GetSeekForce(float weight)
	{
		Vector3 force = (m_destination - transform.position) * weight;
		force.y = 0;

		return force; 
	}

	Vector3 GetSeparationForce(float weight)
	{
		Vector3 force = Vector3.zero;
		
		foreach (NavMeshAgent peer in m_peers)
		{
			if (null != peer)
			{
				float magnitude = (transform.position - peer.transform.position).magnitude;
				// m_peers includes this object's own agent. A zero distance is replaced by 10 to
				// avoid dividing by zero, and the zero vector normalizes to zero, so that agent
				// adds nothing. A peer 2 units away adds a push of 5.
				magnitude		= magnitude == 0 ? 10 : magnitude;
				
				force 		   += (transform.position - peer.transform.position).normalized * (10.0f / magnitude);
			}
		}

		Vector3 calc_force = force * weight;
		calc_force.y = 0;

		return calc_force;
	}

	public void SetDestination(Vector3 dest)
	{
		m_stop								= false;
		m_destination 						= dest;
	}
}
