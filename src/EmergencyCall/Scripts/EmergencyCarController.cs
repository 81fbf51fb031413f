/*
 * Switches the emergency car's driving on or off as a unit; enabling restores the engine power and
 * drag captured in Awake.
 */
using UnityEngine;
                            
public class EmergencyCarController : MonoBehaviour {
    private SpeedDownOnTurns m_speedDownOnTurns;
    private PhysicsVehicleCrash m_physicsVehicleCrash;
    private PhysicsVehicle m_physicsVehicle;
    private PhysicsVehicleKeyboardInput m_physicsVehicleKeyboardInput;
    private float initEnginePower, initDrag;

    private void Awake() {
        m_speedDownOnTurns = GetComponent<SpeedDownOnTurns>();
        m_physicsVehicleCrash = GetComponent<PhysicsVehicleCrash>();
        m_physicsVehicle = GetComponent<PhysicsVehicle>();
        // These values are cached once so Controls(true) can bring back the originals after a
        // stop.
        initEnginePower = m_physicsVehicle.enginePower;
        initDrag = rigidbody.drag;
        m_physicsVehicleKeyboardInput = GetComponent<PhysicsVehicleKeyboardInput>();
    }

    public void Controls(bool _enable) {
        // SpeedDownOnTurns writes enginePower on every Update, so it is turned off too; otherwise
        // it could overwrite the zeroed power if it drives the same vehicle component.
        m_speedDownOnTurns.enabled = _enable;
        m_physicsVehicleCrash.enabled = _enable;
        if (_enable) {
            m_physicsVehicle.enginePower = initEnginePower;
            rigidbody.drag = initDrag;
        } else {
            m_physicsVehicle.enginePower = 0;
            // A drag of 1 adds damping, so the car slows with no engine power.
            rigidbody.drag = 1;
        }
        m_physicsVehicleKeyboardInput.enabled = _enable;
    }
}
