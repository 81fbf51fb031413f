/*
 * When target enters this trigger, the runner's Movement.maxSpeed is set to speed every frame for
 * duration seconds. The value is left at speed afterwards. Entering again starts another
 * coroutine, which resets the shared timer to 0.
 */
using UnityEngine;
using System.Collections;

public class SwampRubberModifier : MonoBehaviour {
	
	public GameObject target;
	public GameObject runner;
	
	public float duration;
	public float speed;
	
	private float m_time;
	
	private Movement m_mov;
	
	
	void Awake()
	{
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == target){
			
			m_mov = runner.GetComponent<Movement>();
			
			StartCoroutine("Boost");
		}
	}
	
	IEnumerator Boost()
	{
		m_time = 0;
		while(m_time < duration){
			
			m_time += Time.deltaTime;
			
			
			m_mov.maxSpeed = speed;
			
			yield return 0;
		}
	}
}
