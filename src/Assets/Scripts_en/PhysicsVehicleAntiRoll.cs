/*
 * Each physics step, this resists body roll. For each left/right wheel pair it compares how far
 * the suspensions are extended and pushes the two grounded wheels in opposite directions along
 * their up axes.
 */
using UnityEngine;

public class PhysicsVehicleAntiRoll : PhysicsVehicleComponent {
	
	public float coefficient = 50000f;
	
	void FixedUpdate() {
		// Wheels are read in pairs (i, i+1), so the array is walked as left-right pairs.
		for( int i = 0; i < vehicle.wheels.Length; i += 2 ) {
			WheelHit wheelHit;
			WheelCollider wheelLeft = vehicle.wheels[i].collider;
			WheelCollider wheelRight = vehicle.wheels[i+1].collider;
			
			// A value of 1 means fully extended; a wheel off the ground keeps it.
			float travelLeft = 1f;
			float travelRight = 1f;
			bool leftGround = wheelLeft.GetGroundHit( out wheelHit );
			if( leftGround ) {
				// The travel fraction is the drop from the wheel centre to the hit, minus the
				// radius, over the suspension length. For example, with a hit 0.6 below the
				// centre, a radius of 0.4 and a suspension length of 0.4, the fraction is 0.5.
				travelLeft = ( -wheelLeft.transform.InverseTransformPoint( wheelHit.point ).y
					- wheelLeft.radius ) / wheelLeft.suspensionDistance;
			}
		
			bool rightGround = wheelRight.GetGroundHit( out wheelHit );
			if( rightGround ) {
				travelRight = ( -wheelRight.transform.InverseTransformPoint( wheelHit.point ).y
					- wheelRight.radius ) / wheelRight.suspensionDistance;
			}
			
			// For example, a left travel of 0.5 and a right travel of 0.2 give 0.3 × 50000 =
			// 15000, so the left wheel is pushed down and the right wheel up.
			float amount = ( travelLeft - travelRight ) * coefficient;
			
			if( leftGround ) {
				rigidbody.AddForceAtPosition( wheelLeft.transform.up * -amount,
					wheelLeft.transform.position );
			}
			if( rightGround ) {
				rigidbody.AddForceAtPosition( wheelRight.transform.up * amount,
					wheelRight.transform.position );
			}
		}
	}
}
