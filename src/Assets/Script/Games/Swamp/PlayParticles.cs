/*
 * A coroutine started in Start checks the rigidbody every interval seconds. Whenever the speed
 * exceeds 15 and the boat is not jumping, it plays every listed particle system. Awake replaces
 * any boat set in the inspector with the PhysicsBoat on this same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayParticles : MonoBehaviour {
	
	public ParticleSystem[] particles;
	public PhysicsBoat boat;
	public float interval = 1;

	void Awake()
	{
		boat = GetComponent<PhysicsBoat>();
	}

	// Use this for initialization
	void Start () {
		StartCoroutine("Play");
	}
	
	private IEnumerator Play(){
		while(true){
			
			if(rigidbody.velocity.magnitude > 15 && !boat.Jump){
				
				for(int i = 0; i < particles.Length; i++){
					particles[i].Play();
				}
			
			}
		
			yield return new WaitForSeconds(interval);
			
		}
	}
}
