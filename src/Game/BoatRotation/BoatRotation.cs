/*
 * Makes this boat rigidbody follow a runner and tilts a child visual (target) to show turning and
 * speed. FixedUpdate cancels spin, steers and slides the body toward the runner in the horizontal
 * plane, and builds a bank angle from how far the heading is off the runner's direction. It also
 * pitches and lifts target with speed. Awake finds target, the runner's components and the centre
 * of mass. TrackAngle and Orientation compute bank angles from track curvature and from a
 * behaviour direction.
 */
using UnityEngine;

public class BoatRotation : MonoBehaviour 
{
	public float maxAngleZaxis = 20f;
	public float smoothOrientation = 2.5f;
	public float smoothPosition = 5f;
	public float smoothResetRotation = 5f;
	public float increaseTurnEffect = 5f;
	
	public Transform target;
	public Runner runner;
	
	
	public float maxAngle = 20;
	public float smoothRotation = 1.0f;
	
	public Transform centerOfMass;
	
	private SpeedController m_speed;
	private RubberBehavior m_behavior;
	private Movement m_movement;
	
	private float m_angle;
	
	void Awake () {
		if(target == null)
		{
			Vehicle v = GetComponent<Vehicle>();
			if(v != null)
			{
				target = v.transform;	
			}
		}
		
		if(runner != null)
		{
			m_speed = runner.GetComponent<SpeedController>();
			m_behavior = runner.GetComponent<RubberBehavior>();
			m_movement = runner.GetComponent<Movement>();
		}
		
		if(centerOfMass == null)
		{
			centerOfMass = transform.FindChild("CenterOfMass");
		}
		if(centerOfMass != null)
		{
			// The rigidbody's centre of mass is taken from the child's local position.
			rigidbody.centerOfMass = centerOfMass.localPosition;
		}
	}
	
	private float lastAngle;
	
	void FixedUpdate () 
	{	
		if(target != null && runner != null)
		{
			// Zeroing angular velocity stops physics from rotating the body. Horizontal velocity
			// is replaced by the unit forward vector while the vertical part is kept.
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.velocity = new Vector3(transform.forward.x, rigidbody.velocity.y, transform.forward.z);

			Vector3 dir = (runner.transform.position - transform.position).normalized; 
			
			float a = Vector3.Angle(transform.forward, dir);
			
			// Outside a 2.5 degree dead zone, the bank grows by the flattened angle ×
			// fixedDeltaTime × increaseTurnEffect, signed by which side the runner is on. For
			// example, 30° × 0.02 × 5 adds 3° per step. Inside the dead zone the bank eases back
			// toward 0.
			if(Mathf.Abs(a) > 2.5f)
			{
				float angle = Vector3.Angle(new Vector3(transform.forward.x, 0, transform.forward.z), new Vector3(dir.x, 0, dir.z)) * Time.fixedDeltaTime;
				float d = Mathf.Sign(Vector3.Dot(transform.right, dir));
	
				m_angle += -d * angle * increaseTurnEffect;				
			}
			else 
			{
				m_angle = Mathf.Lerp(m_angle, 0, Time.fixedDeltaTime * smoothResetRotation);
			}

			// The bank is clamped to ±maxAngleZaxis, which is 20 degrees by default.
			m_angle = Mathf.Clamp(m_angle, -maxAngleZaxis, maxAngleZaxis);

			// Pitch is speed clamped to 0..10, times 10, applied as a negative rotation about x; a
			// speed of 3 gives -30°. This needs SpeedController on the runner.
			target.localRotation = Quaternion.AngleAxis(m_angle, Vector3.forward) * Quaternion.AngleAxis(-(Mathf.Clamp(m_speed.speed, 0, 10f) * 10), Vector3.right);
			
			if(m_movement.maxSpeed == 0 || !m_movement.enabled)
			{
				// When movement is stopped or disabled, pitch and roll on the body are cleared and
				// only yaw is kept.
				transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y, 0);
			}
			
			transform.forward = Vector3.Lerp(transform.forward, dir, smoothOrientation * Time.fixedDeltaTime);
			// target rises 0.7 units for each unit of speed.
			target.localPosition = Vector3.up * m_speed.speed * 0.7f;
			transform.position = Vector3.Lerp(transform.position, new Vector3(runner.transform.position.x, transform.position.y, runner.transform.position.z), smoothPosition * Time.fixedDeltaTime);
			// Both the height and the vertical velocity are floored at -0.5.
			transform.position = new Vector3(transform.position.x, Mathf.Max(-0.5f, transform.position.y), transform.position.z);
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, Mathf.Max(-0.5f, rigidbody.velocity.y), rigidbody.velocity.z);
		}
	}
	
	/// <summary>
	/// Computes a bank angle from track curvature: the angle between the directions at runner.index
	/// and the next index, times maxAngle, clamped to 0..maxAngle. It is then signed by side and
	/// eased from target's current z angle; a 0.5° bend with maxAngle 20 gives 10°.
	/// </summary>
	private float TrackAngle()
	{
		if(runner != null && target != null)
		{
			
			float angle1 = Vector3.Angle(runner.track.GetDirection(runner.index, runner.current), runner.track.GetDirection(runner.index+1, runner.current));
			float d = Mathf.Sign(Vector3.Dot(transform.right, runner.track.GetDirection(runner.index+1, runner.current)));
			
			float target_angle = maxAngle * angle1; 
			
			target_angle = Mathf.Clamp(target_angle, 0, maxAngle);
			target_angle = -d * target_angle;
		
			target_angle = Mathf.LerpAngle(target.localRotation.eulerAngles.z, target_angle, smoothRotation * Time.fixedDeltaTime);

			return target_angle;
		}
		return 0;
	}
	
	private float Orientation()
	{
		if(m_behavior != null && target != null)
		{
			// Direction cast to int, times 20 degrees, eased at 5 × fixedDeltaTime per call;
			// lastAngle keeps the result so the next call continues from it.
			float target_angle = (int)m_behavior.Direction * 20;
			float current = Mathf.Lerp(lastAngle, target_angle, 5f * Time.fixedDeltaTime);
			
			lastAngle = current;
			
			return current;
		}
		return 0;
	}
}
