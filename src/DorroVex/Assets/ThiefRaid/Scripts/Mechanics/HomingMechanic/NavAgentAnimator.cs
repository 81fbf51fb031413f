/*
 * Feeds a smoothed ratio of the NavMeshAgent's current speed to its maximum speed into the child
 * Animator's "speed" value each frame.
 */
using UnityEngine;

public class NavAgentAnimator : MonoBehaviour 
{

	private NavMeshAgent m_agent;
	private Animator m_animator;

    private float speed;

	private void Start () 
	{
		m_agent = GetComponent<NavMeshAgent>();

		if(null == m_agent)
		{
			// Falls back to an agent found on a parent object.
			m_agent = gameObject.GetComponentInParents<NavMeshAgent>();
		}
		
		m_animator = GetComponentInChildren<Animator>();
	}

    private void Update()
    {
        // Animation
        if (null != m_animator && null != m_agent)
        {
            // Eases toward velocity/max speed at a rate of 10 per second. An agent at half its top
            // speed drives the value toward 0.5.
            speed = Mathf.Lerp(speed,m_agent.velocity.magnitude / m_agent.speed,Time.deltaTime * 10);
            m_animator.SetFloat("speed", speed);
        }
    }

    protected bool AgentDone()
    {
        // The result is true only once path computation is finished and the agent is within its
        // stopping distance.
        return !m_agent.pathPending && AgentStopping();
    }

    protected bool AgentStopping()
    {
        return m_agent.remainingDistance <= m_agent.stoppingDistance;
    }
}
