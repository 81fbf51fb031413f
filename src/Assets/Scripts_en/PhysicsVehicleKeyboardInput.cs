/*
 * Turns the Horizontal and Vertical input axes into vehicle steering and throttle, each switched
 * on or off by its own flag. Steering is either smoothed toward the raw axis or ramped at a fixed
 * rate. It is then blended with the road controller's target direction by the assistance amount.
 */
using UnityEngine;

[RequireComponent( typeof(PhysicsVehicleRoadController) )]
public class PhysicsVehicleKeyboardInput : PhysicsVehicleComponent {
	public bool steering = true;
	public bool throttle = false;
	public bool reverse = true;
	
	public float assistance = 0f;
	public float smooth = 5f;
	public bool useSmoothing = false;
	public float turnSpeed = 0.5f;
	
	private PhysicsVehicleRoadController m_roadController = null;
	private float m_steering = 0f;
	
	void Awake() {
		m_roadController = base.gameObject.GetComponent<PhysicsVehicleRoadController>();
	}
	
	/// <summary>
	/// Zeroes the channels this component drives, so disabling it leaves no steering or throttle
	/// held.
	/// </summary>
	void OnDisable() {
		if( steering ) {
			vehicle.steering = 0f;
		}
		
		if( throttle ) {
			vehicle.throttle = 0f;
		}
	}
	
	void Update () {
		if( useSmoothing ) {
			m_steering = Mathf.Lerp ( m_steering, Input.GetAxisRaw("Horizontal"), smooth * Time.deltaTime );
		}
		else {
			if( Input.GetAxisRaw("Horizontal") != 0 ) {
				// Full lock is reached in turnSpeed seconds. For example, at 0.5 and 60 fps, each
				// frame adds about 0.033.
				m_steering = Mathf.Clamp( m_steering + Input.GetAxisRaw("Horizontal") * (Time.deltaTime / turnSpeed),
					-1f, 1f );
			}
			else {
				// With no input, steering returns toward 0 at the same rate, and the clamp stops
				// it from overshooting past 0.
				if( m_steering > 0f ) {
					m_steering = Mathf.Clamp( m_steering - Time.deltaTime / turnSpeed, 0, 1 );
				}
				else if( m_steering < 0f ) {
					m_steering = Mathf.Clamp( m_steering + Time.deltaTime / turnSpeed, -1, 0 );
				}
			}
		}
		
		assistance = Mathf.Clamp01( assistance );
		if( steering ) {
		vehicle.steering = m_steering * (1f - assistance) +
			Vector3.Dot( m_roadController.targetDirection, transform.right ) * assistance;
		}
		
		if( throttle ) {
			if( false == reverse ) {
				// When reverse is off and the vehicle is moving backward, only forward throttle is
				// accepted and the velocity is zeroed.
				if( Vector3.Dot( rigidbody.velocity.normalized, transform.forward ) < 0 ) {
					vehicle.throttle = Mathf.Clamp01( Input.GetAxis("Vertical") );
					rigidbody.velocity = Vector3.zero;
				}
				else {
					vehicle.throttle = Input.GetAxis("Vertical");
				}
			}
			else {
				vehicle.throttle = Input.GetAxis("Vertical");	
			}
		}
	}
}
