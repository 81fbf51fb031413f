/*
 * Once sharkTimer seconds have passed since Start, moves the shark back and forth between x 3 and
 * x 7.
 */
using UnityEngine;

public class DeepSeaMicroSharkBehaviour : MonoBehaviour 
{
	public enum SharkState
	{
		Absent,
		Present
	}
	
	private SharkState shark;
	public float sharkSpeed = 0.05f;
	public float sharkPresence = 2.5f;
	private float timer;
	public int sharkTimer = 5;
	public int sharkInterval = 4;
	
	int pointStart = -8;
	int pointA = 3;
	int pointB = 7;
	int limit1 = -5;
	int limit2 = 9;
	
	
	
	// Use this for initialization
	void Start () 
	{
		timer = Time.time + sharkTimer;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once the timer has passed, this branch runs every frame, so the state is set again and
		// the message prints each frame.
		if(Time.time >= timer)
		{
			print("Shark attack!");
			shark = SharkState.Present; 
		}
		
		if(shark == SharkState.Present)
		{
			
		
			// The shark keeps moving while it hasn't reached the turn point in its current
			// direction and reverses once past it. Steps are per frame and not scaled by time.
			if(((sharkSpeed > 0f) && (transform.position.x < pointB)) || ((sharkSpeed < 0f) && (transform.position.x > pointA)))
			{
				transform.Translate(sharkSpeed,0,0);
			} else if (((sharkSpeed < 0f) && (transform.position.x < pointA)) || ((sharkSpeed > 0f) && (transform.position.x > pointB)))
			{
				sharkSpeed *= -1f;
			}
		}	
	}
	
}
