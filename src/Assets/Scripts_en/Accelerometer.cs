using UnityEngine;

// Tilt steering, base of the accelerometer inputs of the vehicles: each frame it sets the steering of the physics vehicle
// on its object from the device's sideways tilt (Input.acceleration.x times the sensitivity, clamped to -1..1), and
// centres it when disabled.
public class Accelerometer : MonoBehaviour {
	public float sensitivity = 2f;
	
	private PhysicsVehicleBase m_vehicle;
	
	void Awake() {
		m_vehicle = GetComponent<PhysicsVehicleBase>();
	}
	
	void OnDisable() {
		if( null != m_vehicle ) {
			m_vehicle.steering = 0f;
		}
	}
	
	void Update() {
		if( null != m_vehicle ) {
			m_vehicle.steering = Mathf.Clamp( Input.acceleration.x * sensitivity, -1f, 1f );
		}
	}
}
