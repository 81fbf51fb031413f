/*
 * Each physics step, sets steering to the angle to the target divided by maxSteeringAngle, signed
 * by AngleDirection and clamped to -1 to 1. For example, 15° with a maximum of 30 gives 0.5 in
 * size.
 */
using UnityEngine;

public class PhysicsVehicleSteerTowardsTarget : PhysicsVehicleComponent {

	public Transform target;

	// FixedUpdate is called once per physics tick
	void FixedUpdate () {
		if(!target) {
			return;
		}

		Vector3 direction = target.position - transform.position;		
		vehicle.steering = Mathf.Clamp( 
		                               Vector3.Angle(transform.forward, direction) 
		                               * MathUtil.AngleDirection (transform.forward, direction, transform.up) 
		                               / vehicle.maxSteeringAngle, 
		                               -1, 
		                               1);

	}

}
