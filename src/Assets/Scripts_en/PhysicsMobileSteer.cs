/*
 * Vehicle component with no members; adding it also brings in a PhysicsVehicleRoadController.
 */
using UnityEngine;

[RequireComponent( typeof(PhysicsVehicleRoadController) )]
public class PhysicsMobileSteer : PhysicsVehicleComponent {
}
