/*
 * Rubber-bands the attached Movement's top speed to the distance from target. Each frame without a
 * boost, it resets maxSpeed to the value saved in Awake and lowers it as the target falls beyond
 * distance. When reverse is set, it also scales speed down by elapsed game time. Boost overrides
 * all of this with a multiplied speed for boostDuration seconds.
 */
using UnityEngine;

[RequireComponent(typeof(Movement))]
public class AdjustSpeedMovement : MonoBehaviour
{
	public Transform target;
	
	public float distance = 60.0f;
	
	public float range = 50.0f;
	
	public float boostDuration = 2.0f;

	public float boostSpeedMultiplier = 1.5f;
	
	public float decay;
	
	public float decayTime;
	
	public bool reverse = true;
	
	Movement movement;
	
	float maxSpeed;
	
	bool m_boost;
	
	float m_time;
	
	GameTimer timer;

	void Awake()
	{
		movement = GetComponent<Movement>();

		maxSpeed = movement.maxSpeed;
		
		timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
	}
	
	void Update()
	{
		if(!m_boost)
		{
			movement.maxSpeed = maxSpeed;
			
			float dist = Vector3.Distance(target.position, transform.position);
			
			if(dist > distance)
			{
				// Example: maxSpeed 20, a target 80 away and range 50 give 20 * (1 - 0.3) = 14; at
				// 150 away the result is 0.
				float speed = maxSpeed * (1.0f - (dist - range) * 0.01f);
				
				if(!reverse)
				{
					// Without reverse, any speed below 10 is raised to 10.
					movement.maxSpeed = Mathf.Clamp(speed, 10.0f, speed);
				}
				else
				{
					movement.maxSpeed = speed;
				}
			}
			
			if(timer)
			{
				// Example: decay 0.5, decayTime 60 and 30 elapsed give 1 - 0.25 = 0.75.
				float cutMult = 1.0f - (decay * (timer.elapsed / decayTime));

				if(reverse)
				{
					movement.maxSpeed *= cutMult;
				}
			}
		}
	}
	
	public void OnBoost()
	{
		// m_boost makes repeated OnBoost calls during a running boost do nothing.
		if(!m_boost)
		{
			StartCoroutine("Boost");
		}
	}
	
	System.Collections.IEnumerator Boost()
	{
		m_boost = true;
		
		m_time = 0;
		
		while(m_time < boostDuration)
		{
			m_time += Time.deltaTime;
			
			movement.maxSpeed = maxSpeed * boostSpeedMultiplier;
			
			yield return 0;
		}
		
		m_boost = false;
	}
}
