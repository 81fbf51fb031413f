/*
 * Drops a set of physics objects one at a time, in random order, after a player enters the
 * trigger. OnEnable copies prefabs into m_list and makes them ignore each other's collisions. Fall
 * then waits a random time up to maxDelay before releasing a random remaining item, until the list
 * is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stalactite : MonoBehaviour
{
	public GameObject[] prefabs;

	public float maxDelay = 1.0f;

	List<GameObject> m_list = new List<GameObject>();

	void OnEnable()
	{
		renderer.enabled = false;
		
		for(int i = 0; i < prefabs.Length; i++)
		{
			m_list.Add(prefabs[i]);
		}
		
		prefabs = null;
		
		for(int i = 0; i < m_list.Count; i++)
		{
			for(int j = 0; j < m_list.Count; j++)
			{
				if(m_list[i] != m_list[j])
				{
					Physics.IgnoreCollision(m_list[i].collider, m_list[j].collider);
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			// Once every item has fallen, further entries start nothing.
			if(m_list.Count > 0)
			{
				StartCoroutine("Fall");
			}
		}
	}
	
	IEnumerator Fall()
	{
		while(m_list.Count > 0)
		{
			float delay = Random.Range(0.0f, maxDelay);
			
			yield return new WaitForSeconds(delay);
			
			int index = Random.Range(0, m_list.Count);
			
			// Turning gravity on and kinematic off hands the chosen item to physics. Removing it
			// from the list means it is released only once.
			m_list[index].rigidbody.useGravity = true;
			
			m_list[index].rigidbody.isKinematic = false;
			
			m_list.RemoveAt(index);
		}
	}
}
