/*
 * SwapControls variant that requires PhysicsVehicleAccelerometerInput and PhysicsMobileSteer on
 * the same object.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleAccelerometerInput))]
[RequireComponent(typeof(PhysicsMobileSteer))]
public class SwapControlsDriveIntro : SwapControls
{

}
