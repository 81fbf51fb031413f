/*
 * Slows a PhysicSubmarine that enters or stays in this trigger to a cap of MaxSpeed times
 * speedMultiplier (0.5 gives half speed) for duration.
 */
using UnityEngine;

public class DeepSeaAlgea : MonoBehaviour
{
	private PhysicSubmarine m_physicSubmarine = null;
	
	public float speedMultiplier = 0.5f;
	public float duration = 1f;
	
	void OnTriggerEnter(Collider c)
	{
		// Only the first submarine found is cached, and any collider leaving the trigger clears
		// the cache.
		if (m_physicSubmarine == null) {
			m_physicSubmarine = c.GetComponent<PhysicSubmarine>();	
		}
		if (m_physicSubmarine != null) {
			
			m_physicSubmarine.OnSlowDown(duration, m_physicSubmarine.MaxSpeed * speedMultiplier);
			
		}
	}
	
	void OnTriggerStay(Collider c)
	{
		if (m_physicSubmarine != null) {
			m_physicSubmarine.OnSlowDown(duration, m_physicSubmarine.MaxSpeed * speedMultiplier);	
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		m_physicSubmarine = null;	
	}
}
