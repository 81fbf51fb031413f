/*
 * Keeps a rigidbody vehicle lined up with the road it is on. Side contacts in collisions turn it
 * along the wall. Each frame, a downward raycast to the Road layer clamps its heading to the road
 * and sends "Reset" when it faces back against the road. Flags set by the "RampJump" and "Jump"
 * messages decide whether the jump heading is clamped. Awake registers those handlers and
 * OnDestroy removes them.
 */
using UnityEngine;

public class PhysicDirectionStabilizer : MonoBehaviour {

	public bool reverse;

	public bool grounded;

	public bool limitTurnAngle;
	public float limitedAngle = 30f;

	private bool m_rampJump;

	private bool m_jump;

	private PhysicsVehicleBase m_physicsVehicleBase;

	// Use this for initialization
	void Awake () {
		m_physicsVehicleBase = GetComponent<PhysicsVehicleBase> ();
		rigidbody.maxAngularVelocity = 5f;
		Messenger<bool>.AddListener ("RampJump", OnRampJump);
		Messenger<bool>.AddListener ("Jump", OnJump);
	}


	void OnDestroy() {
		Messenger<bool>.RemoveListener ("RampJump", OnRampJump);
		Messenger<bool>.RemoveListener ("Jump", OnJump);
	}

	void OnCollisionEnter(Collision collision) {
		CollisionSmooth (collision);
	}
	void OnCollisionStay(Collision collision) {
		CollisionSmooth (collision);

	}

	void CollisionSmooth(Collision collision) {
		if (collision.contacts.Length > 0) {
			for(int i = 0; i < collision.contacts.Length; i++) {
				float dot = Vector3.Dot (collision.contacts [i].normal, Vector3.up);
				// Only steep contacts pass this test. A wall normal (1,0,0) gives a dot of 0 and
				// is handled, while flat ground (0,1,0) gives 1 and is skipped.
				if (dot < 0.9 && dot > -0.9) {
					// This is the road, we should take the direction of the road
					int mask = 1 << LayerMask.NameToLayer ("Road");
					RaycastHit hit;
					// The cross product with up gives a horizontal vector along the wall. For
					// normal (1,0,0) it is (0,0,1).
					Vector3 surfaceNormal = Vector3.Cross (collision.contacts [i].normal, Vector3.up);
					if (Physics.Raycast (new Ray (transform.position + new Vector3 (0, 1, 0), Vector3.down), out hit, Mathf.Infinity, mask)) {
						DirectionalRoad road = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
						// Make sure the surface normals are the same as the roads normals
						if(road != null && Vector3.Dot(road.GetResetDirection(), surfaceNormal) < 0f) {
							surfaceNormal *= -1f;
						}
						
						// Clearing the spin keeps the rigidbody from turning against the lerp
						// below. At 60 fps the factor 10 * deltaTime is about 0.17 of the way per
						// call.
						rigidbody.angularVelocity = Vector3.zero;
						transform.forward = Vector3.Lerp(transform.forward, surfaceNormal, 10f * Time.deltaTime);

					}
					// On water this removes vertical speed and zeroes pitch, keeping yaw and roll.
					if(grounded) {
						mask = 1 << LayerMask.NameToLayer ("Water");
						surfaceNormal = Vector3.Cross (collision.contacts [i].normal, Vector3.up);
						if(Physics.Raycast (new Ray (transform.position + new Vector3 (0, 1, 0), Vector3.down), out hit, Mathf.Infinity, mask)) {
							rigidbody.angularVelocity = Vector3.zero;
							rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0f, rigidbody.velocity.z);
							transform.rotation = Quaternion.Euler( new Vector3(0f, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
						}
					}
				}
			}
		}
	}
	// Update is called once per frame
	void Update () {

		if (!m_rampJump) {
			if (m_jump && m_physicsVehicleBase != null) {
				StabiliseRotation(m_physicsVehicleBase.JumpForward);
			}
		}

		if (!reverse || limitTurnAngle)	{
			int mask = 1 << LayerMask.NameToLayer ("Road");
			RaycastHit hit;
			// The ray starts one unit above the pivot so it still hits a road surface level with
			// the vehicle's origin.
			if(Physics.Raycast( new Ray(transform.position + new Vector3(0, 1, 0), Vector3.down), out hit, Mathf.Infinity, mask)) {
				DirectionalRoad road = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
				if(road != null) {
					
					if(limitTurnAngle) {
						StabiliseRotation(road.GetDirection());
					}
					
					if(!reverse) {
						// Check if the vehicle is oppesite forward direction
						// We want to calculate if the vehicle isn't facing the same direction
						if( Vector3.Dot(road.GetResetDirection(), transform.forward) < -0.5f) {
							// We want to reset it!!
							SendMessage("Reset", SendMessageOptions.DontRequireReceiver);	
						}
					}
				}
			}
		}
	}

	void OnRampJump (bool e) {
		m_rampJump = e;	
	}

	void OnJump (bool e) {
		m_jump = e;	
	}


	/// <summary>
	/// The heading is only changed when it is outside the cone. With a limit of 30 and a heading 50
	/// degrees off, the target is forward rotated 30 degrees toward the vehicle's own side, and the
	/// vehicle is lerped toward it.
	/// </summary>
	void StabiliseRotation(Vector3 forward) {
		float angle = Vector3.Angle(forward, transform.forward);

		Vector3 side = Vector3.Cross (forward, Vector3.up);
		float sign = Mathf.Sign (Vector3.Dot (side, transform.forward));

		if (angle > limitedAngle) {
			Vector3 newControl = Quaternion.Euler (0, -sign * limitedAngle, 0) * forward;	
			transform.forward = Vector3.Lerp (transform.forward, newControl, Time.deltaTime * 10f);
		}
		
	}
}
