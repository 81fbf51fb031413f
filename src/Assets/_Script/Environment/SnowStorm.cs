/*
 * Drives an advancing storm. The storm stays still until CompleteIntro plus delay seconds enables
 * its Movement. It then measures the player's distance along the storm's forward axis every frame
 * and scales particle emission, the projector shadow and TurnLight broadcasts with how close the
 * player is. Progress turns that distance into a closeness value that StormMeter reads. The level
 * is lost once the player falls behind the storm.
 */
using UnityEngine;

public class SnowStorm : MonoBehaviour
{
	public Transform player;
	
	public ParticleSystem emetter;
	
	public Projector projector;
	
	Movement m_movement;
	
	bool m_turnLight;
	
	float m_distance;
	
	public float Progress
	{
		get
		{
			// Example: with a max of 100, a distance of 25 gives 1 - 0.25 = 0.75; distances of 100
			// or more give 0.
			return 1.0f - Mathf.Clamp01(m_distance / maxDistanceFromStorm);
		}
	}
	
	public float maxDistanceFromStorm = 100.0f;
	
	public float delay = 2.0f;
	
	public float maxParticles = 5000.0f;
	
	public float minParticles = 500.0f;
	
	public float shadowIntensity = 30.0f;
	
	public float shadowDistance = 50.0f;

	void Awake()
	{
		m_movement = GetComponent<Movement>();
		
		if(null == projector)
		{
			projector = FindObjectOfType(typeof(Projector)) as Projector;
		}
		
		m_distance = maxDistanceFromStorm;
		
		StopStorm();
		
		Messenger.AddListener("CompleteIntro", StartStorm);
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", StartStorm);
	}
	
	void StartStorm()
	{
		Invoke("MoveStorm", delay);
	}
	
	void MoveStorm()
	{
		if(m_movement != null)
		{
			m_movement.enabled = true;
		}
	}
	
	void StopStorm()
	{
		if(m_movement != null)
		{
			m_movement.enabled = false;
		}
	}

	void Update()
	{
		Vector3 position = transform.InverseTransformPoint(player.position);
		
		// Keeping only the local z projects the player onto the storm's forward axis, so
		// m_distance ignores sideways and vertical offset and is never negative.
		position = new Vector3(0.0f, 0.0f, position.z);
		
		m_distance = Vector3.Distance(transform.TransformPoint(position), transform.position);
		
		if(m_movement.enabled)
		{
			Vector3 forward = player.position - transform.position;
			
			forward.y = 0.0f;
			
			float dot = Vector3.Dot(forward.normalized, transform.forward);

			if(emetter)
			{
				if(m_distance <= maxDistanceFromStorm)
				{
					// Example: Progress 0.75 gives emission clamp(3750, 500, 5000) = 3750 and
					// maxParticles 500 + 3750 = 4250.
					emetter.emissionRate = Mathf.Clamp(maxParticles * Progress, minParticles, maxParticles);

					emetter.maxParticles = (int) (minParticles + maxParticles * Progress);
				}
				else
				{
					emetter.emissionRate = emetter.maxParticles = (int) minParticles;
				}
			}

			// When the player is ahead of the storm and farther than shadowDistance, the lights go
			// off and no shadow is projected.
			if(m_distance > shadowDistance && dot >= 0.0f)
			{
				if(m_turnLight)
				{
					Messenger<bool>.Broadcast("TurnLight", false, MessengerMode.DONT_REQUIRE_LISTENER);
					
					m_turnLight = false;
				}

				if(projector)
				{
		   			projector.farClipPlane = 0.0f;
				}
			}
			else
			{
				if(projector)
				{
					// Shadow depth grows as the player gets closer: a distance of 25 out of 50
					// gives 0.5 * 30 = 15.
					float dist = (1.0f - m_distance / shadowDistance);
				   			
					projector.farClipPlane = dist * shadowIntensity;
				}
				
				// m_turnLight makes each TurnLight broadcast fire once per change rather than
				// every frame.
				if(!m_turnLight)
				{
					Messenger<bool>.Broadcast("TurnLight", true, MessengerMode.DONT_REQUIRE_LISTENER);
					
					m_turnLight = true;
				}
				
				// m_distance is never negative, so only the dot test decides here. A player behind
				// the storm's forward direction loses the level and the storm stops.
				if(dot < -0.1f && m_distance >= 0.0f)
				{
					Messenger<bool>.Broadcast("CompleteLevel", false, MessengerMode.DONT_REQUIRE_LISTENER);
					
					m_distance = 0.0f;
					
					StopStorm();
				}
			}
		}
	}
}
