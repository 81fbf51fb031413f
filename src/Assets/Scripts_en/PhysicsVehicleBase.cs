using UnityEngine;

// Base of the rigidbody-driven vehicles (PhysicsVehicle, PhysicsBoat, PhysicSubmarine): the engine power and the force
// multiplier that boosts, crashes and controllers adjust, the steering that the inputs set (-1 left .. 1 right), the centre
// of mass given in the inspector, and the heading a vehicle keeps while it is in the air after a jump.
[RequireComponent( typeof(Rigidbody) )]
public class PhysicsVehicleBase : MonoBehaviour {
	public Transform centerOfMass;
	
	public float enginePower = 500f;
	public float forceMultiplier = 1f;
	public float steering = 0f;
	
	protected Vector3 m_jumpForward;
	
	public Vector3 JumpForward {
		get {
			return m_jumpForward;
		}
	}
	
	void Start() {
		if( null != centerOfMass ) {
			rigidbody.centerOfMass = centerOfMass.localPosition;
		}
	}
}
