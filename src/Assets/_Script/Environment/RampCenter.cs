/*
 * Straightens the player's vehicle as it reaches a ramp. Entering the trigger hides obj, enables
 * the sibling TrackRamp's collider and starts Center. Each pass, Center turns the vehicle toward
 * this object's forward, slides it onto the Track's local z = 0 plane, and removes spin and
 * sideways velocity. TrackRamp ends centering through StopCenter, and the RampJump false broadcast
 * re-arms the ramp.
 */
using System.Collections;
using UnityEngine;

public class RampCenter : MonoBehaviour
{
	public GameObject obj;
	
	Track m_track;
	
	TrackRamp m_trackRamp;
	
	PhysicsVehicleBase m_vehicle;
	
	bool m_onRamp;
	
	float m_time;

	void Awake()
	{
		GetComponent<MeshRenderer>().enabled = false;
		
		Messenger<bool>.AddListener("RampJump", OnReset);

		m_track = gameObject.transform.parent.GetComponentInChildren<Track>();
		
		m_trackRamp = gameObject.transform.parent.GetComponentInChildren<TrackRamp>();
	}
	
	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("RampJump", OnReset);
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && !m_onRamp)
		{
			m_onRamp = true;
			
			// When time is stopped, m_onRamp is still set but no centering starts.
			if(Time.timeScale > 0)
			{
				m_vehicle = other.GetComponent<PhysicsVehicleBase>();
				
				if(m_vehicle != null)
				{
					if(obj != null)
					{
						obj.SetActive(false);
					}
						
					if(m_trackRamp != null)
					{
						m_trackRamp.collider.enabled = true;
					}
						
					StartCoroutine("Center");
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Exiting stops centering only on ramps without a Track; otherwise TrackRamp's StopCenter
		// call ends it.
		if(m_track == null)
		{
			StopCenter();
		}
	}
	
	public void StopCenter()
	{
		StopAllCoroutines();
		
		m_vehicle = null;
	}
	
	IEnumerator Center()
	{
		m_time = 0;
		
		while(m_vehicle != null)
		{
			// m_time grows by Time.fixedDeltaTime each pass, and Slerp and Lerp clamp their weight
			// at 1. After 50 passes with a 0.02 step, each pass snaps fully into place.
			m_time += Time.fixedDeltaTime;
			
			Vector3 vehicleForward = m_vehicle.transform.forward;
			
			Vector3 rampForward = transform.forward;
			
			// Flattening both vectors makes the correction a pure turn about the up axis.
			vehicleForward.y = rampForward.y = 0;
			
			m_vehicle.transform.rotation = Quaternion.Slerp(m_vehicle.transform.rotation, m_vehicle.transform.rotation * Quaternion.AngleAxis(-MathUtil.SignedAngle(rampForward, vehicleForward, Vector3.up), Vector3.up), m_time);
			
			if(m_track != null)
			{
   				Vector3 localPosition = m_track.transform.InverseTransformPoint(m_vehicle.transform.position);
				
				// Zeroing the local z places the vehicle on the Track's local z = 0 plane and
				// keeps its other coordinates.
				localPosition.z = 0;
				
				m_vehicle.transform.position = Vector3.Lerp(m_vehicle.transform.position, m_track.transform.TransformPoint(localPosition), m_time);
			}
			
   			m_vehicle.rigidbody.angularVelocity = Vector3.zero;
				
			Vector3 localVelocity = transform.InverseTransformDirection(m_vehicle.rigidbody.velocity);
 				
			// This removes sideways velocity in the ramp's frame and keeps forward and vertical
			// speed.
			localVelocity.x = 0;
 				
 			m_vehicle.rigidbody.velocity = Vector3.Lerp(m_vehicle.rigidbody.velocity, transform.TransformDirection(localVelocity), m_time);
				
			yield return 0;
		}
	}
	
	void OnReset(bool e)
	{
		// Only the end-of-stunt broadcast (false) re-arms the ramp; the true broadcast at the
		// start of the stunt is ignored.
		if(!e)
		{
			m_onRamp = false;

			if(obj != null)
			{
				obj.SetActive(true);
			}

			if(m_trackRamp != null)
			{
				m_trackRamp.collider.enabled = false;
			}
		}
	}
}
