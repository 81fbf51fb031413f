/*
 * Switches the police car's driving on or off. Awake stores the engine power and rigidbody drag.
 * Controls(true) restores them and enables crash handling and keyboard input; Controls(false) sets
 * engine power to 0 and drag to 1 and disables both.
 */
using UnityEngine;

public class PoliceCarController : MonoBehaviour
{
	PhysicsVehicleCrash m_physicsVehicleCrash;
	
	PhysicsVehicleBase m_physicsVehicle;
	
	PhysicsVehicleKeyboardInput m_physicsVehicleKeyboardInput;
	
	CaptureBehaviour m_captureBehaviour;
	
	float initEnginePower;
	
	float initDrag;
	
	void Awake()
	{
		m_physicsVehicleCrash = GetComponent<PhysicsVehicleCrash>();
		
		m_physicsVehicle = GetComponent<PhysicsVehicleBase>();

		initEnginePower = m_physicsVehicle.enginePower;
		
		initDrag = rigidbody.drag;

		m_physicsVehicleKeyboardInput = GetComponent<PhysicsVehicleKeyboardInput>();
		
		m_captureBehaviour = GetComponent<CaptureBehaviour>();
	}
	
	public void Controls(bool _enable)
	{
		// Every call removes the CaptureBehaviour, so once Controls has run, capture can no longer
		// end the level as a win.
		Destroy(m_captureBehaviour);

		m_physicsVehicleCrash.enabled = _enable;

		if(_enable)
		{
			m_physicsVehicle.enginePower = initEnginePower;
		
			rigidbody.drag = initDrag;
		}
		else
		{
			m_physicsVehicle.enginePower = 0;
	
			rigidbody.drag = 1.0f;
		}
			
		m_physicsVehicleKeyboardInput.enabled = _enable;
	}
}
