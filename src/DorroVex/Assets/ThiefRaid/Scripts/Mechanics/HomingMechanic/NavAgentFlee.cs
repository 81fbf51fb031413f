/*
 * Steers a NavMeshAgent away from the scene's Menace. Each Update sums weighted steering forces:
 * flee, home, forward, wander, separation, bridge and wall. The sum is smoothed against last
 * frame's direction, and the destination becomes either a nearby aligned bridge from CheckBridges
 * or a point 5 units along the force. That point is snapped to the navmesh before it goes to the
 * agent. The HomeSwitcher coroutine keeps choosing the home target. If the agent stands still,
 * IsStuck and then FoundAnOtherWay run for up to 5 seconds each and set m_stuck, which skips the
 * steering forces. The OnSetMovementEnabled message turns the agent and this component on or off.
 */
using UnityEngine;
using System.Collections;

public class NavAgentFlee : MonoBehaviour 
{
    #region Properties
	public Transform[] homes;
    public Menace menace;
	public float minHomeSwitchInterval = 5;
	public float maxHomeSwitchInterval = 10;
	public float wanderSwitchInterval = 1;
	
	// Weights For Each Steering Behaviour
	public float fleeForceWeight = 1;
	public float homeForceWeight = 0.5f;
	public float forwardForceWeight = 1;
	public float wanderForceWeight = 0.25f;
	public float separationForceWeight = 0.25f; 
    public float bridgeForceWeight = 0.25f;
    public float bananaForceWeight = 0.25f;
    public float wallForceWeight = 0.25f;

	private Transform m_home;
	private AbstractObstacleBridge[] m_bridges;
	/// <summary>
	/// Every NavAgentFlee in the scene, this one included; a self entry adds nothing in
	/// GetSeparationForce.
	/// </summary>
	private NavAgentFlee[] m_peers;
	private NavMeshAgent m_agent;
    #endregion
    #region FSM
	private Vector3 m_wanderPosition;
	private Vector3 m_lastWanderPosition;

	private float m_wanderTime;
	
	private Vector3 m_lastDirection;
    /// <summary>
    /// Fallback used when a new destination cannot be placed on the navmesh.
    /// </summary>
    private Vector3 m_lastDestination;

    private float m_wallHeading;
    #endregion
    #region Help Pushing Mechanic
    /// <summary>
    /// m_isStuck is true while either stuck coroutine is running. m_stuck is true only during the
    /// FoundAnOtherWay phase.
    /// </summary>
    private bool m_isStuck;    
    
    private bool m_stuck;

    /// <summary>
    /// Timer shared by IsStuck and FoundAnOtherWay, which run one after the other, never together.
    /// </summary>
    private float m_time;
    #endregion
    #region MonoBehaviour
    private void Awake()
    {
        m_agent = GetComponent<NavMeshAgent>();
        m_bridges = FindObjectsOfType(typeof(AbstractObstacleBridge)) as AbstractObstacleBridge[];
        m_peers = FindObjectsOfType(typeof(NavAgentFlee)) as NavAgentFlee[];

        // Set the home nodes
        if (homes.Length == 0)
        {
            // When no homes are assigned, every HomeSteer in the scene is used, stored in the
            // reverse of the found order.
            HomeSteer[] his = FindObjectsOfType(typeof(HomeSteer)) as HomeSteer[];
            homes = new Transform[his.Length];
            for (int i = 0; i < his.Length; i++)
            {
                homes[his.Length - 1 - i] = his[i].transform;
            }
        }

        // Set the menace
        if (null == menace)
        {
            menace = FindObjectOfType(typeof(Menace)) as Menace;
        }
    }

	private void Start ()
	{
        // StartCoroutine runs HomeSwitcher up to its first yield right away, so m_home is set
        // before the first Update when homes exist.
        StartCoroutine("HomeSwitcher");
		
		// m_wanderTime starts at zero, so the first GetWanderForce call picks a new wander point
		// at once.
		m_lastWanderPosition	= m_wanderPosition = transform.position;	
	}
	
	// Update is called once per frame
	public void Update ()
	{	
        if(menace)
        {
            Vector3 force = Vector3.zero;
            Vector3 destination = Vector3.zero;

            if (m_stuck)
            {
                force = -transform.forward * 1;
            }
            else
            {
                force += GetFleeForce(fleeForceWeight);
                force += GetHomeForce(homeForceWeight);
                force += GetForwardForce(forwardForceWeight);
                force += GetWanderForce(wanderForceWeight);
                force += GetSeparationForce(separationForceWeight);
                force += GetBridgeForce(bridgeForceWeight);
                force += GetWallForce(wallForceWeight);

                // Smoothing by deltaTime * 12 keeps about 20% of the new force per frame at 60
                // fps, so heading changes are gradual. The smoothed, unnormalized force is kept
                // for the next frame.
                force = Vector3.Lerp(m_lastDirection, force, Time.deltaTime * 12);

                m_lastDirection = force;

                // CheckBridges compares bridge distance against this force's magnitude, so a
                // stronger force lets a farther bridge be chosen.
                if (!CheckBridges(force, out destination))
                {
                    force.Normalize();
                    destination = transform.position + force * 5;
                }
            }
            NavMeshHit hit;

            // Snaps the destination to the nearest point within 500 units on the "Default" navmesh
            // area. If none is found, the previous destination is reused.
            if (NavMesh.SamplePosition(destination, out hit, 500, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
            {
                destination = hit.position;
            }
            else
            {
                destination = m_lastDestination;
            }

            m_agent.SetDestination(destination);
            m_lastDestination = destination;
            
            
            // The m_isStuck check stops a second stuck coroutine from starting while one is
            // already running.
            if (m_agent.velocity.magnitude == 0 && !m_isStuck)
            {
                StartCoroutine("IsStuck");
            }
        }
	}
    #endregion
    #region Coroutine
    private IEnumerator IsStuck()
    {
        m_isStuck = true;
        m_time = 0.0f;
        
        // Waits up to 5 seconds; any frame with nonzero velocity clears both flags and ends the
        // check early.
        while( m_time < 5)
        {
            m_time += Time.deltaTime;

            if (m_agent.velocity.magnitude != 0)
            {
                m_stuck = false;
                m_isStuck = false;
                yield break;
            }
            yield return 0;
        }
        // After 5 still seconds, hands over to FoundAnOtherWay.
        StartCoroutine("FoundAnOtherWay");
    }
    
    private IEnumerator FoundAnOtherWay()
    {
        // m_stuck stays set for 5 seconds, during which Update skips the steering forces, and then
        // both flags clear so the check can rerun.
        m_stuck = true;
        m_time = 0f;
        while (m_time < 5)
        {
            m_time += Time.deltaTime;
            yield return 0;
        }        
        m_stuck = false;
        m_isStuck = false;
    }
    #endregion
    #region FSM Behaviour Forces ( Should Move to scriptables and Assets)
    private Vector3 GetFleeForce(float weight)
    {
        Vector3 vec = transform.forward;

        // Below a speed of 1, the flee force is plain forward at unit length and is not weighted.
        if( m_agent.velocity.magnitude > 1)
        {
            float dist = (transform.position-menace.lastThreateningPosition).magnitude;

            dist = dist > 10? 10: dist;

            // Strength is 10 minus the distance to the menace's last threatening position, capped
            // so it never goes negative. At distance 4 with weight 1 this gives 6, and at 10 or
            // more it gives 0. The vertical part is dropped.
            vec = (transform.position-menace.lastThreateningPosition).normalized * Mathf.Max(0,10 - (dist))*weight;
            vec.y = 0;        
        }


        return vec;
    }

    private Vector3 GetHomeForce(float weight)
    {
        if(m_home == null)
        {
            return Vector3.zero;
        }

        // A home behind the agent (negative dot with forward) adds no pull, so the agent does not
        // turn back toward it.
        if(Vector3.Dot(m_home.position-transform.position,transform.forward) < 0)
        {
            return Vector3.zero;
        }

        Vector3 vec = (m_home.position-transform.position).normalized*weight;
        vec.y = 0;

        return vec;
    }

    private Vector3 GetForwardForce(float weight)
    {
        // Forward push is half the agent speed times weight, capped at 1.5. Speed 3.5 with weight
        // 1 gives 1.75, which is capped to 1.5.
        Vector3 vec = transform.forward * Mathf.Min(1.5f,(m_agent.speed*0.5f)*weight);
		vec.y = 0;
		return vec;
    }
	
	private Vector3 GetWanderForce(float weight)
	{
		
		if(m_wanderTime <= 0.0f)
		{
			m_lastWanderPosition = m_wanderPosition;
			
			//Randomize
			m_wanderPosition = transform.position + (Quaternion.AngleAxis(Random.Range(-90,90),Vector3.up)*(transform.forward * 10));
			
			m_wanderTime = wanderSwitchInterval;
		}
		
		// As m_wanderTime counts down from the interval to zero, the lerp fraction runs from 1 to
		// 0. The target therefore slides from the previous wander point to the new one.
		Vector3 towards = Vector3.Lerp(m_wanderPosition,m_lastWanderPosition,m_wanderTime/wanderSwitchInterval);
		
		m_wanderTime -= Time.deltaTime;
		
		// The force is the raw offset to the target, so it grows with distance and is not
		// normalized.
		Vector3 vec = (towards-transform.position)*weight;
		vec.y = 0;		
 		return vec; 
	}
	
    private Vector3 GetSeparationForce(float weight)
    {
        Vector3 acc = Vector3.zero;
        
        foreach (NavAgentFlee m_peer in m_peers)
        {
            if (null != m_peer)
            {
                float mag = (transform.position - m_peer.transform.position).magnitude;
                // A zero distance (this agent itself) is replaced by 10 to avoid division by zero;
                // its normalized zero offset then adds nothing.
                mag = mag == 0 ? 10 : mag;
                // Each peer pushes away with strength 10/distance. A peer 2 units away adds 5, and
                // one 10 away adds 1.
                acc += (transform.position - m_peer.transform.position).normalized * (10 / mag);
            }
        }
        
        Vector3 vec = acc * weight;
        vec.y = 0;
        return vec;
    }

    private Vector3 GetBridgeForce(float weight)
    {
        float closestDist = Mathf.Infinity;
        Vector3 towards = Vector3.zero;
        foreach (ObstacleBridge bridge in m_bridges)
        {
            if (null != bridge)
            {
                // Only bridges within 2 units of the agent's height are considered.
                if (Mathf.Abs(bridge.transform.position.y - transform.position.y) < 2)
                {
                    Vector3 vec = (bridge.transform.position - transform.position).normalized;

                    // The factor is the lower of two clamped alignments: the agent's facing
                    // against the bridge's facing, and its facing against the direction to the
                    // bridge. A bridge behind the agent, or one facing away, scores 0.
                    float dot = Mathf.Min(Mathf.Clamp01(Vector3.Dot(transform.forward, bridge.transform.forward)), Mathf.Clamp01(Vector3.Dot(transform.forward, vec)));
                    // Effective distance is the real distance scaled by that alignment. A poorly
                    // aligned bridge therefore seems closer, and a zero score removes it through
                    // the dist > 0 test.
                    float dist = (bridge.transform.position - transform.position).magnitude * dot;

                    if (dist > 0 && dist < 5 && dist < closestDist)
                    {
                        closestDist = dist;
                        // The closest qualifying bridge pulls with strength 5/effective distance.
                        // An effective distance of 2 gives 2.5 before weighting.
                        towards = (bridge.transform.position - transform.position).normalized * (5 / dist);
                    }
                }
            }
        }

        Vector3 finalvec = towards * weight;
        finalvec.y = 0;
        return finalvec;
    }

    private Vector3 GetWallForce(float weight)
    {
        Vector3 force = transform.forward;        
        float REPULSE_RADIUS = 1.5f;

        NavMeshHit hit;
        // NavMesh.Raycast returns true when a navmesh edge lies within 1.5 units ahead. Without
        // such an edge, the result is just forward times weight.
        if (NavMesh.Raycast(transform.position, transform.position + transform.forward * REPULSE_RADIUS, out hit, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
        {
			// The push grows the closer the edge is: an edge hit 0.5 ahead pushes back by 1.
			float dist = REPULSE_RADIUS - Vector3.Distance(hit.position,transform.position);			
            force += -transform.forward * dist;

            // The sideways push moves away from whichever side also has an edge; if neither side
            // has one, it defaults to the right using the forward penetration.
            if (NavMesh.Raycast(transform.position, transform.position + transform.right * REPULSE_RADIUS, out hit, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
            {
				dist = REPULSE_RADIUS - Vector3.Distance(hit.position,transform.position);			
                force += -transform.right * dist;
            }
            else if (NavMesh.Raycast(transform.position, transform.position + transform.right * -REPULSE_RADIUS, out hit, 1 << NavMesh.GetNavMeshLayerFromName("Default")))
            {
				dist = REPULSE_RADIUS - Vector3.Distance(hit.position,transform.position);			
                force += transform.right * dist;
            }
            else
            {
                force += transform.right * dist;
            }


            float menaceDist = Vector3.Distance(menace.lastThreateningPosition, transform.position);

            // With the menace within 5 units, a second navmesh raycast backwards on the "Player"
            // area can add a pull toward the menace's last position. Its strength is 5 minus the
            // distance.
            if (menaceDist < 5 && NavMesh.Raycast(transform.position, transform.position + transform.forward * -menaceDist, out hit, 1 << NavMesh.GetNavMeshLayerFromName("Player")))
            {
                force += (menace.lastThreateningPosition - transform.position).normalized * (5 - menaceDist);
            }
        }

        return force * weight;
    }
    #endregion

    #region Help functions for seeking gravited bridges ( Should move to scriptables and Assets)
    private bool CheckBridges(Vector3 direction, out Vector3 destination)
    {
        foreach (ObstacleBridge bridge in m_bridges)
        {
            if (null != bridge)
            {
                Vector3 dest = (bridge.transform.position - transform.position);
                float dist = (bridge.transform.position - transform.position).magnitude;
                
                // The dot uses the unnormalized offset, so it is not a cosine: it grows with
                // distance and with force strength. The first bridge in array order that passes
                // wins.
                if (dist < 4 && dist < direction.magnitude && Vector3.Dot(dest, direction) > 0.8f)
                {
                    destination = transform.position + (bridge.transform.position - transform.position);
                    // While heading for a bridge, the agent's facing is turned toward the bridge's
                    // own forward.
                    transform.forward = Vector3.Lerp(transform.forward, bridge.transform.forward, 10*Time.deltaTime);
                    return true;
                }
            }
        }

        destination = Vector3.zero;
        return false;
    }
    #endregion
	
	#region Coroutine Methods
	private IEnumerator HomeSwitcher()
	{		
		// The loop ends only when homes is null or empty; otherwise every pass waits at least
		// once.
		while(homes != null && homes.Length > 0)
        {
            // was destroyed wait until current home dies
            if (m_home == null)
            {
                // After a wait of 5 to 10 seconds with the defaults, a missing or destroyed home
                // is replaced by a random entry.
                m_home = homes[Random.Range(0, homes.Length)];
                // Wait for it to pick a new random one
                yield return new WaitForSeconds(Random.Range(minHomeSwitchInterval, maxHomeSwitchInterval));
            }

            // Home still exist
            if (m_home != null)
            {
                // Shortest Path Queries
                float distance = Vector3.Distance(m_home.position, transform.position);

                // Starting from the current home's distance, the loop keeps only strictly nearer
                // homes. The result is the nearest home overall, with the current one kept on
                // ties.
                Transform home = m_home;

                for (int i = 0; i < homes.Length; i++)
                {
                    if (homes[i] != null && m_home != homes[i])
                    {
                        float dist = Vector3.Distance(homes[i].position, transform.position);
                        if (distance > dist)
                        {
                            distance = dist;
                            home = homes[i];
                        }
                    }
                }

                if (home != null)
                {
                    m_home = home;
                    yield return new WaitForSeconds(Random.Range(minHomeSwitchInterval, maxHomeSwitchInterval));
                }
            }
		}
	}
	#endregion

    // Messaging
    #region Messaging
    private void OnSetMovementEnabled(bool b)
    {
        // Turns the agent and this component's Update on or off together.
        m_agent.enabled = b;
        enabled = b;
    }
    #endregion
}
