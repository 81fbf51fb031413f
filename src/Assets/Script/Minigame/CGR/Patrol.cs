using UnityEngine;
using System.Collections;

// Written for the build: goes round its waypoints; CoastGuardGameController sets it going when the intro ends (SendMessage "OnEnable").
public class Patrol : MonoBehaviour
{
	public Transform[] points;
	
	public float speed = 5.0f;
	
	void OnEnable()
	{
		StopCoroutine("Patrolling");
		StartCoroutine("Patrolling");
	}
	
	IEnumerator Patrolling()
	{
		for(int i = 0; points.Length > 0; i = (i + 1) % points.Length)
		{
			while(transform.position != points[i].position)
			{
				transform.LookAt(points[i].position);
				transform.position = Vector3.MoveTowards(transform.position, points[i].position, speed * Time.deltaTime);
				yield return 0;
			}
		}
	}
}
