using UnityEngine;

// A lift surface on a physics vehicle: each physics step it pushes the body along its up axis by the lift coefficient
// times the squared speed; a negative coefficient presses the vehicle down (PhysicsVehicleIntro uses one in the intro).
public class Wing : MonoBehaviour {
	public float liftCoefficient = 0f;
	
	void FixedUpdate() {
		if( null != rigidbody ) {
			rigidbody.AddForceAtPosition( transform.up * liftCoefficient * rigidbody.velocity.sqrMagnitude,
				transform.position );
		}
	}
}
