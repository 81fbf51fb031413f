/*
 * Steers the vehicle from a mouse or touch drag, measured from where the press began. The
 * horizontal offset is scaled into -1..1 by the screen-edge margin, put through a deadzone and
 * multiplied by sensitivity. The result is then blended with the road direction by assistance.
 * Releasing the button centres the steering.
 */
using UnityEngine;

[RequireComponent( typeof(PhysicsVehicleRoadController) )]
public class PhysicsVehicleVirtualJoystickInput : PhysicsVehicleComponent {
	
	void Awake() {
		m_roadController = GetComponent<PhysicsVehicleRoadController>();
	}
	
	void Update() {
		if( Input.GetMouseButtonDown(0) ) {
			// The origin x is clamped into [limit, width - limit] so a full deflection fits on
			// screen. For example, a width of 1000 and a threshold of 0.2 give a range of 200 to
			// 800.
			float limit = Screen.width * threshold;
			origin = Input.mousePosition;
			origin.x = Mathf.Clamp( origin.x, limit, Screen.width - limit );
		}
	}
	
	private PhysicsVehicleRoadController m_roadController;
	public float assistance = 0f;
	public bool dragging = false;
	
	private Vector3 origin = Vector3.zero;
	private Vector3 delta = Vector3.zero;

	public float threshold = 0.2f;
	public float deadzone = 0.2f;
	public float sensitivity = 1f;
	
	void FixedUpdate() {
		assistance = Mathf.Clamp01( assistance );
		
		Vector2 position = Vector2.zero;
		float limit = Screen.width * threshold;
		
		if( Input.GetMouseButtonDown(0) ) {
			origin = Input.mousePosition;
			origin.x = Mathf.Clamp( origin.x, limit, Screen.width - limit );
		}
		
		if( Input.GetMouseButton(0) ) {
			Vector3 point = Input.mousePosition;
			
			// For example, a 100 px drag with a limit of 200 gives 0.5; values up to deadzone then
			// become 0.
			position.x = Mathf.Clamp( (point.x - origin.x)/limit, -1, 1 );
			position.y = Mathf.Clamp( (point.y - origin.y)/limit, -1, 1 );
			
			delta = position * limit;
			delta.y = 0;
			delta = Vector3.ClampMagnitude( delta, limit );

			if( Mathf.Abs(position.x) <= deadzone ) {
				position.x = 0;
			}

			position = position * sensitivity;
			
			dragging = true;
		}
		else {
			position = Vector2.zero;
			dragging = false;
		}
		
		vehicle.steering = position.x * (1f - assistance) +
			Vector3.Dot( m_roadController.targetDirection, transform.right ) * assistance;
	}
}
