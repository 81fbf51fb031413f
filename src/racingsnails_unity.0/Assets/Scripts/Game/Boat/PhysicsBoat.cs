/*
 * Drives a boat rigidbody from InputManager's horizontal axis and poses the visible boat model
 * from speed and steering. Each FixedUpdate, a downward raycast against the Water layer decides
 * between water and air. On water it enables Boyancy and thrusts along transform.forward. In air
 * it disables Boyancy, fixes m_jumpForward, applies reduced thrust and limits yaw with
 * StabiliseRotation. The first grounded step after a jump triggers a boost, landing audio and the
 * particles. centerOfMass, enginePower, forceMultiplier and m_jumpForward come from
 * PhysicsVehicleBase.
 */
using UnityEngine;

public class PhysicsBoat : PhysicsVehicleBase
{
	public Transform boat;
	public Transform[] engines;
	public ParticleSystem[] particles;
	public float smoothTurn = 10f;
	public float smoothSteerForce = 5f;
	/// <summary>
	/// m_turn is the visual roll input kept in -15..15; m_angle is the yaw in degrees applied to
	/// the transform this step.
	/// </summary>
	public float m_turn;
	public float m_angle;
	public float limitJumpAngle = 30f;
	private bool m_jump;
	private bool m_inputEnabled = true;
	private float m_lastTurn;
	private Boyancy m_boyancy;
	private InputManager m_input;
	private PhysicsVehicleBoost m_vehicleBoost;

	public bool InputEnable {
		get{ return m_inputEnabled; }
		set{ m_inputEnabled = value; }
	}

	public bool Jump {
		get{ return m_jump;}
	}

	public bool Turn {
		get{ return m_turn == 0 ? false : true;}
	}

	void Awake(){
		// Only when no centerOfMass is assigned is a child named CenterOfMass looked up and
		// applied to the rigidbody.
		if(centerOfMass == null){
			centerOfMass = transform.FindChild("CenterOfMass");
			rigidbody.centerOfMass = centerOfMass.localPosition;
		}
		m_boyancy = GetComponent<Boyancy>();
		m_vehicleBoost = GetComponent<PhysicsVehicleBoost>();
		m_input = GetComponent<InputManager>();

	}

    void FixedUpdate ()
	{
		if (m_inputEnabled && m_input != null) {
			// While input is held, the turn grows by input·dt·smoothTurn; otherwise it eases back
			// toward 0.
			if (Mathf.Abs (m_input.GetHorizontalInput ()) > 0) {
				m_turn += m_input.GetHorizontalInput () * Time.fixedDeltaTime * smoothTurn;
			} else {
				m_turn = Mathf.Lerp (m_turn, 0, Time.fixedDeltaTime * smoothSteerForce);
			}
			m_turn = Mathf.Clamp (m_turn, -15f, 15f);
			// For example, input 1 with a 0.02 s step gives 1.4° of yaw.
			m_angle = m_input.GetHorizontalInput () * Time.fixedDeltaTime * 70f;
		} else {
			m_turn = 0f;
			m_angle = 0f;
		}
		
		// Roll is -m_turn·2° (up to ±30°); pitch grows with speed and reaches 15° at 35 units/s.
		boat.localRotation = Quaternion.AngleAxis (-m_turn * 20f * 0.1f, Vector3.forward) * Quaternion.AngleAxis (-Mathf.Clamp (rigidbody.velocity.magnitude / 35f * 15f, 0, 15), Vector3.right);
		// The model rises from 0.4 to 1 as speed goes from 14 to 35.
		boat.localPosition = Vector3.up * Mathf.Clamp (rigidbody.velocity.magnitude / 35f, 0.4f, 1f);
		
		for (int i = 0; i < engines.Length; i++) {
			// m_angle is already in degrees, so times Rad2Deg any step above about 0.26° hits the
			// ±15 clamp.
			engines [i].localRotation = Quaternion.Euler (engines [i].localRotation.eulerAngles.x, Mathf.Clamp (-m_angle * Mathf.Rad2Deg, -15, 15), engines [i].localRotation.eulerAngles.z);
		}
		
		transform.forward = Quaternion.AngleAxis (m_angle, Vector3.up) * transform.forward;
		
		transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, -0.5f, 2.5f), transform.position.z);
		int layerMask = 1 << LayerMask.NameToLayer ("Water");
		RaycastHit hit;
		// The ray starts 1 unit above the boat so it still hits the surface when the hull dips
		// below it.
		if (Physics.Raycast (new Ray (transform.position + new Vector3 (0, 1, 0), Vector3.down), out hit, Mathf.Infinity, layerMask)) {
			if (Vector3.Distance (transform.position, hit.point) < 2f) {
				if (m_boyancy != null && !m_boyancy.enabled) {
					// When buoyancy is re-enabled, vertical speed is limited to between -0.5 and
					// 0.
					if (!rigidbody.isKinematic) {
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, Mathf.Clamp (rigidbody.velocity.y, -0.5f, 0), rigidbody.velocity.z);
					}
					m_boyancy.enabled = true;
				}
				// m_jump still being set here means this is the landing step.
				if (m_jump) {
					if (m_vehicleBoost != null) {
						m_vehicleBoost.ForceBoost ();
						m_vehicleBoost.byCollection = true;
					}
					Messenger<SwampPoliceAudio.AudioSwampPolice,string>.Broadcast ("Audio",SwampPoliceAudio.AudioSwampPolice.Landing, null,MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger<SwampPoliceAudio.AudioSwampPolice,string>.Broadcast ("Audio",SwampPoliceAudio.AudioSwampPolice.Turns, null,MessengerMode.DONT_REQUIRE_LISTENER);
					for (int i = 0; i < particles.Length; i++) {
						particles [i].Play ();
					}
				}
				m_jump = false;
                
				rigidbody.AddForce (transform.forward * rigidbody.mass * enginePower * forceMultiplier * Time.fixedDeltaTime);
				
				if (!rigidbody.isKinematic) {
					// Bends the velocity direction toward forward while keeping its speed.
					rigidbody.velocity = Vector3.Lerp (rigidbody.velocity.normalized, transform.forward, Time.fixedDeltaTime * 1f) * rigidbody.velocity.magnitude;
				}
			} else {
				// Only the first airborne step sets up the jump.
				if (!m_jump) {

					for (int i = 0; i < particles.Length; i++) {
						particles [i].Stop ();
					}
					if (m_vehicleBoost != null) {
						m_vehicleBoost.byCollection = false;
					}
					Messenger<SwampPoliceAudio.AudioSwampPolice,string>.Broadcast ("Audio",SwampPoliceAudio.AudioSwampPolice.Jump, null,MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger<SwampPoliceAudio.AudioSwampPolice,string>.Broadcast ("Audio",SwampPoliceAudio.AudioSwampPolice.Turns, "Stop",MessengerMode.DONT_REQUIRE_LISTENER);
					if (m_boyancy != null && m_boyancy.enabled) {
						m_boyancy.enabled = false;
					}
					// angleY is the pitch of forward against the horizontal; above 15°, the jump
					// direction is tilted 15° about world right and the velocity is redirected
					// along it.
					float angleY = Vector3.Angle (transform.forward, new Vector3 (transform.forward.x, 0f, transform.forward.z));
					if (angleY > 15f) {
						m_jumpForward = Quaternion.AngleAxis (15f, Vector3.right) * transform.forward;
						rigidbody.velocity = m_jumpForward * rigidbody.velocity.magnitude;
					} else {
						m_jumpForward = transform.forward;
					}
					m_jump = true;
				}
				StabiliseRotation (m_jumpForward);
				// Airborne thrust is a fifth of water thrust and follows the stored jump
				// direction.
				rigidbody.AddForce (m_jumpForward.normalized * rigidbody.mass * enginePower * forceMultiplier * 0.2f * Time.fixedDeltaTime);
			}
		}
		m_lastTurn = m_turn;
	}
	
	/// <summary>
	/// When the heading is more than limitJumpAngle away from forward, it eases toward the limit on
	/// the same side at 5·dt per step. For example, with a limit of 30 a heading 50° off is lerped
	/// toward 30° off.
	/// </summary>
	void StabiliseRotation (Vector3 forward)
	{
		float angle = Vector3.Angle (forward, transform.forward);
		Vector3 normal = Vector3.Cross (forward, Vector3.up);
		float side = Mathf.Sign (Vector3.Dot (normal, transform.forward));
		if (angle > limitJumpAngle) {
			Vector3 limitForward = Quaternion.AngleAxis (-side * limitJumpAngle, Vector3.up) * forward;
			transform.forward = Vector3.Lerp (transform.forward, limitForward, Time.fixedDeltaTime * 5f);
		}
	}


}
