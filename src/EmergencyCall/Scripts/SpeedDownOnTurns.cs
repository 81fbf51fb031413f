/*
 * Cuts engine power while steering hard: every frame, the vehicle's power is set either to the
 * value read in Awake or to that value times percent.
 */
using UnityEngine;

/// <summary>
/// Speed Down On Turns
/// </summary>
[RequireComponent (typeof(PhysicsVehicleBase))]
public class SpeedDownOnTurns : MonoBehaviour {
    private PhysicsVehicleBase m_physicsVehicle;
    
    private float m_enginePower;
    public float steering = 0.8f;
    public float percent = 0.8f;
    
    private void Awake() {
        m_physicsVehicle = GetComponent<PhysicsVehicleBase>();
        m_enginePower = m_physicsVehicle.enginePower;
        
        steering = Mathf.Clamp01(steering);        
    }
    
    private void Update() {        
        // The local variable shadows the field, and this.steering is the threshold; with power 100
        // and |steering| 0.9 > 0.8, the power becomes 80.
        float steering = Mathf.Abs(m_physicsVehicle.steering);
        
        if (steering > this.steering) {
            m_physicsVehicle.enginePower = m_enginePower * percent;
        } else {
            // Power set on the vehicle by other code is overwritten here every frame while this
            // component is enabled.
            m_physicsVehicle.enginePower = m_enginePower;
        }   
    }
}
