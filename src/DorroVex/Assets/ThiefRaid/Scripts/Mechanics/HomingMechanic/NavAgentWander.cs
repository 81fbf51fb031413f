/*
 * A simpler NavMeshAgent steering script. While m_move is set, each frame sums a seek force toward
 * the current home, a wander force and a separation force from other NavAgentWander objects. The
 * sum is slerped against last frame's direction and sent to the agent as position plus force.
 * HomeSwitcher replaces the home with a random entry from homes every 5 to 10 seconds by default.
 */
using UnityEngine;
using System.Collections;
public class NavAgentWander : MonoBehaviour
{
    #region FSM
	public Transform[] homes;

    #region Force Weights
	public float minHomeSwitchInterval = 5;
	public float maxHomeSwitchInterval = 10;
	public float wanderSwitchInterval = 1;
	public float seekForceWeight = 10;
	public float wanderForceWeight = 10;
	public float separationForceWeight = 10;
    #endregion

    #region Take a break
    public float maxWaiting = 10;
    public float minWaiting = 5;
    #endregion

	private Vector3 m_wanderPosition;
	private Vector3 m_lastWanderPosition;	
	private float m_wanderTime;
    
		
	private Vector3 m_lastDirection;
	private Transform m_home;
	private NavMeshAgent m_agent;
	private NavAgentWander[] m_peers;    
	#endregion
		
	private bool m_move = true;
    #region MonoBehaviour
    private void Awake()
    {
        m_agent = GetComponent<NavMeshAgent>();
        m_peers = FindObjectsOfType(typeof(NavAgentWander)) as NavAgentWander[];
        // The agent moves and turns the transform itself.
        m_agent.updatePosition = true;
        m_agent.updateRotation = true;
    }

    private void Start()
    {
        // HomeSwitcher sets m_home before its first yield, so GetSeekForce has a home from the
        // first Update. homes must hold at least one entry.
        StartCoroutine("HomeSwitcher");

        m_lastWanderPosition = m_wanderPosition = transform.position;
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_move)
        {
            Vector3 force = Vector3.zero;

            force += GetSeekForce(seekForceWeight);
            force += GetWanderForce(wanderForceWeight);
            force += GetSeparationForce(separationForceWeight);

            // Slerp by deltaTime * 5 smooths direction changes, about 8% of the new force per
            // frame at 60 fps.
            force = Vector3.Slerp(m_lastDirection, force, Time.deltaTime * 5);

            m_lastDirection = force;

            Vector3 destination = Vector3.zero;

            // The force is not normalized, so its magnitude sets how far ahead the destination
            // lies.
            destination = transform.position + force;

            m_agent.SetDestination(destination);
        }
    }
    #endregion
    #region Coroutines
    private IEnumerator HomeSwitcher()
	{
		while(true)
		{
			m_home = homes[Random.Range(0,homes.Length)];	
			yield return new WaitForSeconds(Random.Range(minHomeSwitchInterval,maxHomeSwitchInterval));
		}
	
	}

	private IEnumerator TakeABreak()
	{
		while(true)
		{
			// Each pass flips m_move, so the agent alternates between moving and pausing, each
			// state lasting between minWaiting and maxWaiting seconds.
			if(m_move)
			{
				m_move = false;
			}
			else
			{
				m_move = true;
			}

			float waiting = Random.Range(minWaiting,maxWaiting);
	
			yield return new WaitForSeconds(waiting);
		}
	}
    #endregion
    #region Behaviour Forces
	private Vector3 GetSeekForce(float weight)
	{
		float dist = ( m_home.transform.position - transform.position).magnitude;
		dist = dist > 10? 10: dist;
		// Seek strength is the distance to home capped at 10, times weight. A home 4 units away
		// with weight 10 gives 40.
		Vector3 vec = (m_home.transform.position - transform.position).normalized * (dist)*weight;
		vec.y = 0; 		
		return vec;
	}
	
	private Vector3 GetWanderForce(float weight)
	{
		
		if(m_wanderTime <= 0.0f)
		{
			m_lastWanderPosition = m_wanderPosition;
			
			//Randomize
			m_wanderPosition = transform.position + (Quaternion.AngleAxis(Random.Range(-15,15),Vector3.up)*(transform.forward * 2));
			
			m_wanderTime = wanderSwitchInterval;
		}
		
		Vector3 towards = Vector3.Lerp(m_wanderPosition,m_lastWanderPosition,m_wanderTime/wanderSwitchInterval);
		
		m_wanderTime -= Time.deltaTime;
		
		Vector3 vec = (towards-transform.position)*weight;
		vec.y = 0;		
 		return vec; 
	}
	
    private Vector3 GetSeparationForce(float weight)
    {
        Vector3 acc = Vector3.zero;
        
        foreach (NavAgentWander m_peer in m_peers)
        {
            if (null != m_peer)
            {
                float mag = (transform.position - m_peer.transform.position).magnitude;
                // This uses the same scheme as the fleeing agents, but on a scale of 2: a peer 1
                // unit away adds 2, and the self entry adds nothing.
                mag = mag == 0 ? 2 : mag;
                acc += (transform.position - m_peer.transform.position).normalized * (2 / mag);
            }
        }
        
        Vector3 vec = acc * weight;
        vec.y = 0;
        return vec;
    }
    #endregion	
}
