/*
 * Destroys this object, or its parent when destroyParent is set, after delay. Any collision starts
 * this. A trigger starts it only when the other object is outside the Collector, Road, Obstacle,
 * Water and Enemy layers, and in that case particles are also spawned.
 */
using UnityEngine;

public class DestroyOnCollision : MonoBehaviour {
	public float delay;
	public GameObject particles;
	public bool destroyParent;
	
	bool m_isQuitting;
	
	void OnCollisionEnter(Collision collision)
	{
		if(destroyParent)
		{
			Destroy(transform.parent.gameObject, delay);
		}
		else
		{
			Destroy(gameObject, delay);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer != LayerMask.NameToLayer("Collector") && 
			other.gameObject.layer != LayerMask.NameToLayer("Road") &&
			other.gameObject.layer != LayerMask.NameToLayer("Obstacle") &&
		   other.gameObject.layer != LayerMask.NameToLayer("Water") &&
		   other.gameObject.layer != LayerMask.NameToLayer("Enemy"))
		{
			// No particles are spawned once OnApplicationQuit has set m_isQuitting.
			if(particles && !m_isQuitting)
			{
				Instantiate(particles, transform.position, transform.rotation);
			}

			if(destroyParent)
			{
				Destroy(transform.parent.gameObject, delay);
			}
			else
			{
				Destroy(gameObject, delay);
			}
		}
	}
	
	void OnApplicationQuit()
	{
		m_isQuitting = true;
	}
}
