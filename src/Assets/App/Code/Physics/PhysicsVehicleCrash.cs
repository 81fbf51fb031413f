/*
 * Detects when the vehicle is stuck or has crashed into a wall, and puts it back on the road. If
 * speed drops below speedMin, the OnCollision coroutine starts; if speed stays low for
 * delayResetSpeed seconds, it sets m_reset and starts NextCheck. A Wall-tagged hit at a steep
 * enough angle spawns debris and holds the vehicle still for delay seconds before setting m_reset;
 * a Reset message sets it at once. FixedUpdate handles m_reset: it finds the road below and turns
 * and moves the vehicle onto it. It also briefly makes the body kinematic, removes obstacles at
 * the destination and starts a camera transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P31RestKit.MiniJSON;

public class PhysicsVehicleCrash : PhysicsVehicleComponent {
	public GameObject[] prefabs;

	/// <summary>
	/// Stays set until FixedUpdate finds a road with a DirectionalRoad under the vehicle, so
	/// placement is retried every physics step until then.
	/// </summary>
	private bool m_reset;
	
	private bool crashed;
	/// <summary>
	/// True while OnCollision is timing a slow period, which stops FixedUpdate from starting a
	/// second timer.
	/// </summary>
	private bool mayCrashed;
	public bool truck;
	
	public float crashThreshold = 0.7f;
	
	public float force = 100f;
	
	public float delay = 2f;
	public float delayResetSpeed = 2f;

	/// <summary>
	/// Cleared after a stuck reset and set again by NextCheck, so two stuck resets cannot happen
	/// within delayResetSpeed seconds of each other.
	/// </summary>
	private bool m_nextCheck = true;

	public float speedMin = 5;
	
	// Use this for initialization
	void Awake () {
		// Turns off all collisions between the Player and TransparentFX layers for the whole
		// scene, not only for this vehicle.
		Physics.IgnoreLayerCollision (LayerMask.NameToLayer ("Player"), LayerMask.NameToLayer ("TransparentFX"));
	}

	/// <summary>
	/// Drops a pending stuck timer and any pending reset, so the component restarts clean when it
	/// is enabled again.
	/// </summary>
	void OnDisable() {
		StopCoroutine ("OnCollision");
		m_reset =false;
		mayCrashed = false;
	}
	void FixedUpdate() {
		if (m_reset) {
			// Boost and slow effects are cleared on every step while a reset is pending, even
			// before a road is found.
			SendMessage ("StopBoost", SendMessageOptions.DontRequireReceiver);
			SendMessage ("PurgeSlowEffects", SendMessageOptions.DontRequireReceiver);
			int mask = 1 << LayerMask.NameToLayer ("Road");
			RaycastHit hit;
			if (Physics.Raycast (new Ray (transform.position + new Vector3 (0, 1, 0), Vector3.down), out hit, float.PositiveInfinity, mask)) {
				DirectionalRoad road = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
				if (null != road && m_reset) {
					// The body is kinematic for 0.1 s, so the teleport below is not carried on by
					// leftover velocity.
					StartCoroutine(ResetRigidBody());
					transform.forward = road.GetResetDirection();	
					Vector3 destination = Vector3.zero;
					RaycastHit sideHit;
					// Get closest road to
					if (Physics.Raycast (new Ray (road.GetPosition() + new Vector3 (0, 1, 0), Vector3.up), out sideHit, 5f, mask)) {
						// Get surface normal
						transform.rotation = Quaternion.LookRotation(Vector3.Cross( sideHit.normal, transform.right));
						// The vehicle is lined up with the normal of the surface found within 5
						// units above the road position, and raised above the hit point: 1.5 units
						// for trucks, 1 unit otherwise.
						if (truck) {
							destination = sideHit.point + new Vector3(0, 1.5f, 0);
						} else {
							destination = sideHit.point + new Vector3(0, 1f, 0);
						}
					} else {
						// With no surface above, it is placed half a unit above the road position.
						destination = road.GetPosition() + new Vector3(0, 0.5f, 0);
					}
				
				
					// Remove sidewalks if it's on it
					if (Physics.Raycast (new Ray (destination + new Vector3 (0, 1, 0), Vector3.down), out sideHit, 2f, 1 << LayerMask.NameToLayer ("Obstacle"))) {
						Destroy(sideHit.collider.gameObject );
					}
				
					transform.position = destination;
					// Make camera look towards the vehicle
					OnCrashCamera ();
					// Restores the drive force that OnCollisionWalls set to 0.
					vehicle.forceMultiplier = 1f;
					// Zeroes all input axes, so input held during the crash does not move the
					// vehicle right after placement.
					Input.ResetInputAxes();
					m_reset = false;
					crashed = false;
					mayCrashed = false;
				}
			}
		} else {
			// Stuck detection only runs when no timer is active and no wall crash is in progress.
			if(!mayCrashed && !crashed)	{
				if(gameObject.rigidbody.velocity.magnitude < speedMin) {
					if(m_nextCheck) {
						mayCrashed = true;
						// Started by name so the string-based StopCoroutine calls here and in
						// OnDisable can cancel it.
						StopCoroutine("OnCollision");	
						StartCoroutine("OnCollision");
					}
				}
			}
		}
	}

	IEnumerator ResetRigidBody() {

		// Velocity is only written while the body is non-kinematic.
		if (!gameObject.rigidbody.isKinematic) {
			gameObject.rigidbody.velocity = Vector3.zero;
		}
		gameObject.rigidbody.useGravity = false;
		gameObject.rigidbody.isKinematic = true;

		yield return new WaitForSeconds(0.1f);

		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.useGravity = true;
	}

	void OnCollisionStay (Collision collision) {
		if (collision.collider.CompareTag ("Wall")) {
			if(collision.contacts.Length > 0) {
				// Detect which side it's crashed
				Vector3 surfaceWall = Vector3.Cross (collision.contacts [0].normal, Vector3.up);
				float dot = Vector3.Dot (surfaceWall,  transform.right);
				// Crash through the wall!
				if (dot > crashThreshold && !crashed) {
					// Uses the default receiver option, so an error is logged if no component
					// handles OnCreateParticles.
					SendMessage("OnCreateParticles", collision.contacts[0].point);
					crashed = true;
					// StopAllCoroutines also cancels NextCheck, so m_nextCheck is set again by
					// hand.
					StopAllCoroutines ();
					m_nextCheck = true;
					StartCoroutine(OnCollisionWalls(collision.contacts[0].point));
				} else {
					Messenger<AudioPoliceEmergnecy,string>.Broadcast("Audio", AudioPoliceEmergnecy.HittingSidewalk, null, MessengerMode.DONT_REQUIRE_LISTENER);
				}
			}	
		} else {
			// For contacts that are neither Wall nor Road, obstacles are removed when the road
			// below is more than 1 unit from the pivot.
			if(!collision.collider.CompareTag("Road")) {
				RaycastHit hit;
				if (Physics.Raycast (new Ray (transform.position + new Vector3 (0, 1, 0), Vector3.down), out hit, 4, 1 << LayerMask.NameToLayer ("Road"))) {
					// It's under the wheels..
					if(Vector3.Distance( hit.point, transform.position) > 1f &&  collision.contacts.Length > 0) {
						// Removes the first Obstacle within 4 units in the direction of the
						// contact.
						if (Physics.Raycast (new Ray (transform.position, (collision.contacts[0].point - transform.position).normalized), out hit, 4, 1 << LayerMask.NameToLayer ("Obstacle"))) {
							Destroy(hit.collider.gameObject);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Watches speed for up to delayResetSpeed seconds and stops early, clearing the stuck state,
	/// if speed recovers or a crash starts. With the defaults of speedMin 5 and delayResetSpeed 2,
	/// staying under 5 units per second for 2 s sets m_reset.
	/// </summary>
	IEnumerator OnCollision() {
		float time = 0f;
		while(delayResetSpeed > time) {
			time += Time.deltaTime;
			if(gameObject.rigidbody.velocity.magnitude >= speedMin || crashed) {
				StopCoroutine("NextCheck");									// Reset timer
				mayCrashed = false;
				m_nextCheck = true;
				StopCoroutine("OnCollision");
			}
			yield return 0;
		}
		
		if(gameObject.rigidbody.velocity.magnitude < speedMin) {
			m_reset = true;
			m_nextCheck = false;
			StartCoroutine("NextCheck");
		} 
		mayCrashed = false;
	}
	
	IEnumerator NextCheck() {
		yield return new WaitForSeconds(delayResetSpeed);	// Wait before next reset
		
		m_nextCheck = true;
	}

	/// <summary>
	/// Spawns 15 debris objects pushed upward, cuts the drive force, and zeroes both velocities
	/// every frame for delay seconds before asking for a reset.
	/// </summary>
	IEnumerator OnCollisionWalls( Vector3 point ) {
		float time = 0f;

		if (prefabs != null && prefabs.Length > 0) {
			for (int i = 0; i < 15; i++) {
				int index = Random.Range(0, prefabs.Length);
				GameObject obj = Instantiate(prefabs[index], point, Quaternion.identity ) as GameObject;
				// Each prefab needs a Rigidbody, or this line throws.
				obj.rigidbody.AddForce(Vector3.up * force);	
			}
		}
		vehicle.forceMultiplier = 0f;
		while (delay > time) {
			time += Time.deltaTime;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			yield return 0;
		}

		m_reset = true;
	}

	/// <summary>
	/// Handles the Reset message that the direction stabiliser and road controller send.
	/// </summary>
	void Reset() {
		m_reset = true;
	}

	/// <summary>
	/// Turns on the camera transition and clears it again one second later in OnFollowCamera.
	/// </summary>
	void OnCrashCamera () {
		Invoke("OnFollowCamera", 1f);
		if (Camera.main) {
			CameraFollow cameraFollow = Camera.main.GetComponent<CameraFollow>();
			if (cameraFollow != null) {
				cameraFollow.transition = true;
			}
		}
	}

	void OnFollowCamera () {
		if (Camera.main) {
			Camera.main.GetComponent<CameraFollow>().transition = false;
		}
	}
}
