/*
 * Guides a vehicle while it stays in this trigger. It pulls the vehicle toward the ramp's centre
 * line, yaws it toward the ramp's heading, and strips sideways spin and velocity in ramp space.
 * Each correction is a lerp by Time.fixedDeltaTime times its smoothing factor, so it builds up
 * over several steps.
 */
using UnityEngine;

public class PhysicsVehicleRamp : MonoBehaviour 
{
    /// <summary>
    /// With fixedDeltaTime 0.02, translation and rotation cover 10% of the gap per step, angular
    /// velocity 100% (0.02 × 50 = 1) and velocity 50%.
    /// </summary>
    private float translateSmooth = 5f;
    private float rotationSmooth = 5f;
    private float angularVelocitySmooth = 50f;
    private float velocitySmooth = 25f;

	void OnTriggerStay(Collider other) 
	{
    // Colliders without a PhysicsVehicleBase are ignored.
    PhysicsVehicleBase vehicle = other.GetComponent<PhysicsVehicleBase>();
    if (vehicle)
    {
        // Only the sideways (local x) offset is kept. Subtracting it in world space moves the
        // vehicle toward the centre line without changing its progress along the ramp or its
        // height.
        Vector3 localVehiclePosition = this.transform.InverseTransformPoint(other.transform.position);
        localVehiclePosition.z = 0;
        localVehiclePosition.y = 0;
        vehicle.transform.position = 
            Vector3.Lerp(vehicle.transform.position, vehicle.transform.position - this.transform.TransformDirection(localVehiclePosition),
                         Time.fixedDeltaTime * this.translateSmooth);

        // Both forwards are flattened so that only their yaw differs; the correction rotates about
        // world up by the negated signed angle between them.
        Vector3 vehicleForward = vehicle.transform.forward;
        vehicleForward.y = 0;
        Vector3 rampForward = this.transform.forward;
        rampForward.y = 0;
        vehicle.transform.rotation = 
            Quaternion.Slerp(vehicle.transform.rotation, vehicle.transform.rotation *
                             Quaternion.AngleAxis(-MathUtil.SignedAngle(rampForward, vehicleForward, Vector3.up), Vector3.up),
                             Time.fixedDeltaTime * this.rotationSmooth);

        // local vehicle angular velocity
        Vector3 localVehicleAngularVelocity = this.transform.InverseTransformDirection(vehicle.rigidbody.angularVelocity);
        // clear y axis
        localVehicleAngularVelocity.y = 0;
        // set local vehicle angular velocity without y axis
        vehicle.rigidbody.angularVelocity =
            Vector3.Lerp(vehicle.rigidbody.angularVelocity, 
                         this.transform.TransformDirection(localVehicleAngularVelocity), 
                         Time.fixedDeltaTime * this.angularVelocitySmooth);

        // local vehicle velocity 
        Vector3 localVehicleVelocity = this.transform.InverseTransformDirection(vehicle.rigidbody.velocity);
        //clear x axis
        localVehicleVelocity.x = 0;
        //set local vehicle velocity without x axis
        vehicle.rigidbody.velocity = 
            Vector3.Lerp(vehicle.rigidbody.velocity, this.transform.TransformDirection(localVehicleVelocity), Time.fixedDeltaTime * this.velocitySmooth);
    }
	}
}
