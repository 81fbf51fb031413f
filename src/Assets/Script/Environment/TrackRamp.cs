/*
 * When the player enters this trigger, it spawns the stunt prefab at the sibling Track, parents
 * the vehicle to it and points the camera at it. The Jump coroutine then pins the vehicle to the
 * stunt's origin until the Runner reports the end of the track. After that it restores boost and
 * camera, broadcasts RampJump false and destroys the stunt. The collider starts disabled;
 * RampCenter switches it on and off around each jump.
 */
using UnityEngine;

public class TrackRamp : MonoBehaviour
{
	public bool boostAfterJump;

	public GameObject prefab;
	
	Track m_track;
	
	GameObject m_stunt;
	
	Runner m_runner;
	
	PhysicsVehicleBoost m_boost;
	
	CameraFollow m_camera;
	
	RampCenter m_rampCenter;
	
	bool m_onTrack;
	
	public float minSpeed = 18f;
	
	public float maxSpeed = 18f;

	void Awake()
	{
		GetComponent<MeshRenderer>().enabled = false;
		
		m_camera = Camera.main.GetComponent<CameraFollow>();

		m_track = gameObject.transform.parent.GetComponentInChildren<Track>();
		
		m_rampCenter = transform.parent.gameObject.GetComponentInChildren<RampCenter>();

		// The ramp trigger stays off until RampCenter enables it as the vehicle arrives.
		collider.enabled = false;
	}

	void OnTriggerEnter(Collider other)
	{
		// m_onTrack and m_stunt stop a second entry from starting another stunt while one is still
		// running.
		if(other.CompareTag("Player") && !m_onTrack && m_stunt == null)
		{
			m_onTrack = true;
			
			if(m_rampCenter)
			{
				m_rampCenter.StopCenter();
			}

			PhysicsVehicleBase vehicle = other.GetComponent<PhysicsVehicleBase>();
			
			if(vehicle != null)
			{
				if(prefab != null)
				{
					m_boost = other.GetComponent<PhysicsVehicleBoost>();
					
					if(m_boost != null)
					{
						// Collection boosting is off for the whole stunt and is turned back on in
						// Jump.
						m_boost.byCollection = false;
					}
					
					m_stunt = Instantiate(prefab, m_track.transform.position, Quaternion.identity) as GameObject;

					if(m_stunt != null)
					{
						Messenger<bool>.Broadcast("RampJump", true, MessengerMode.DONT_REQUIRE_LISTENER);

						Movement movement = m_stunt.GetComponent<Movement>();
						
						if(movement != null)
						{
							// Velocity magnitude is divided by 1.66 and clamped to [minSpeed,
							// maxSpeed]. With both at the default 18, a speed of 40 gives about
							// 24.1, which clamps to 18.
							movement.maxSpeed = Mathf.Clamp(vehicle.gameObject.rigidbody.velocity.magnitude / 1.66f, minSpeed, maxSpeed);
						}

						m_runner = m_stunt.GetComponent<Runner>();

						if(m_runner != null)
						{
							m_runner.track = m_track;
										
							vehicle.transform.parent = m_stunt.transform;
										
							vehicle.transform.localPosition = Vector3.zero;
										
							vehicle.transform.localRotation = Quaternion.identity;
										
							if(m_camera != null)
							{
								m_camera.target = m_stunt.transform;
							}

							StartCoroutine("Jump");
						}
					}
				}					
			}
		}
	}
	
	System.Collections.IEnumerator Jump()
	{
		// Child 0 is the vehicle parented in OnTriggerEnter; resetting its local pose every frame
		// keeps it riding the stunt object.
		while(!m_runner.endOfTrack)
		{
			m_stunt.transform.GetChild(0).localPosition = Vector3.zero;
			
			m_stunt.transform.GetChild(0).localRotation = Quaternion.identity;
			
			yield return 0;
		}
		
		if(m_boost != null)
		{
			if(boostAfterJump)
			{
				m_boost.ForceBoost();
			}
			
			m_boost.byCollection = true;
			
			// The camera returns to the vehicle only when the vehicle carries a
			// PhysicsVehicleBoost.
			if(m_camera != null)
			{
				m_camera.target = m_boost.transform;
			}
		}

		Messenger<bool>.Broadcast("RampJump", false, MessengerMode.DONT_REQUIRE_LISTENER);

		// The vehicle is detached first so Destroy does not take it down with the stunt.
		if(m_stunt.transform.childCount > 0)
		{
			m_stunt.transform.GetChild(0).parent = null;
		}

		Destroy(m_stunt);
		
		// Clearing m_onTrack lets the ramp trigger again; the destroyed m_stunt then compares
		// equal to null in Unity.
		m_onTrack = false;

		collider.enabled = false;
	}
}
