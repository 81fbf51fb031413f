/*
 * Accelerometer subclass with no members; adding it also requires PhysicsVehicle and
 * PhysicsVehicleRoadController.
 */
using UnityEngine;

[RequireComponent( typeof(PhysicsVehicle) )]
[RequireComponent( typeof(PhysicsVehicleRoadController) )]
public class PhysicsVehicleAccelerometerInput : Accelerometer { }
