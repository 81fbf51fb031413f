using UnityEngine;

// The wheeled physics vehicle of the driving minigames (police chase, emergency call): its input components set steering
// and throttle; each physics step it pushes the rigidbody forward by the engine power times the force multiplier and the
// throttle, and turns body and velocity as the steering angle allows at its forward speed over its wheel base. The wheels
// are the front wheels then the rear ones (each pair left, right), each with the WheelCollider that the anti-roll bar
// and the skidmarks read.
public class PhysicsVehicle : PhysicsVehicleBase {
	public class Wheel {
		public WheelCollider collider;
	}
	
	private const float DEFAULT_WHEEL_BASE = 2.5f;
	
	public Transform[] frontWheels = new Transform[0];
	public Transform[] rearWheels = new Transform[0];
	
	public float maxSteeringAngle = 30f;
	public float throttle = 1f;
	
	private Wheel[] m_wheels;
	private float m_wheelBase = DEFAULT_WHEEL_BASE;
	
	public Wheel[] wheels {
		get {
			if( null == m_wheels ) {
				SetupWheels();
			}
			return m_wheels;
		}
	}
	
	void Awake() {
		SetupWheels();
	}
	
	void SetupWheels() {
		m_wheels = new Wheel[frontWheels.Length + rearWheels.Length];
		for( int i = 0; i < m_wheels.Length; i++ ) {
			Transform wheel = i < frontWheels.Length ? frontWheels[i] : rearWheels[i - frontWheels.Length];
			m_wheels[i] = new Wheel();
			m_wheels[i].collider = wheel.GetComponent<WheelCollider>();
			if( null == m_wheels[i].collider ) {
				m_wheels[i].collider = wheel.gameObject.AddComponent<WheelCollider>();
			}
		}
		
		m_wheelBase = DEFAULT_WHEEL_BASE;
		if( frontWheels.Length > 0 && rearWheels.Length > 0 ) {
			float length = AxleOffset( frontWheels ) - AxleOffset( rearWheels );
			if( length > 0f ) {
				m_wheelBase = length;
			}
		}
	}
	
	float AxleOffset( Transform[] axle ) {
		float z = 0f;
		for( int i = 0; i < axle.Length; i++ ) {
			z += transform.InverseTransformPoint( axle[i].position ).z;
		}
		return z / axle.Length;
	}
	
	void FixedUpdate() {
		if( rigidbody.isKinematic ) {
			return;
		}
		
		rigidbody.AddForce( transform.forward * rigidbody.mass * enginePower * forceMultiplier
			* Mathf.Clamp( throttle, -1f, 1f ) * Time.fixedDeltaTime );
		
		float speed = Vector3.Dot( rigidbody.velocity, transform.forward );
		float angle = Mathf.Clamp( steering, -1f, 1f ) * maxSteeringAngle;
		float turn = speed * Mathf.Tan( angle * Mathf.Deg2Rad ) / m_wheelBase * Mathf.Rad2Deg * Time.fixedDeltaTime;
		if( turn != 0f ) {
			Quaternion yaw = Quaternion.AngleAxis( turn, transform.up );
			transform.rotation = yaw * transform.rotation;
			rigidbody.velocity = yaw * rigidbody.velocity;
		}
	}
}
