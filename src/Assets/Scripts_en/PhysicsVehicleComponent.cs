/*
 * Base class for vehicle add-ons; it looks up the PhysicsVehicle on the same object on first use
 * and caches it.
 */
using UnityEngine;

[RequireComponent( typeof(PhysicsVehicleBase) )]
public abstract class PhysicsVehicleComponent : MonoBehaviour {
	private PhysicsVehicle m_physicsVehicle; 
	public PhysicsVehicle vehicle {
		get {
			if( null == m_physicsVehicle ) {
				m_physicsVehicle = base.gameObject.GetComponent<PhysicsVehicle>();
			}
			return m_physicsVehicle;
		}
	}
}
