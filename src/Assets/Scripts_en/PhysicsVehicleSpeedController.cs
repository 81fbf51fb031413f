using UnityEngine;
using System.Collections;

/// <summary>
/// Applies the "OnSpeedEvent" messages (boosts) to its physics vehicle: the vehicle's force multiplier takes the
/// event's factor for the event's duration, then returns to 1. A new event replaces the running one;
/// "PurgeSpeedEffects" (a stopped boost) ends it at once.
/// </summary>
public class PhysicsVehicleSpeedController : PhysicsVehicleComponent {

    void OnSpeedEvent(SpeedEvent speedEvent) {
        if (null == speedEvent || null == vehicle)
            return;

        StopCoroutine("ApplySpeedEvent");
        StartCoroutine("ApplySpeedEvent", speedEvent);
    }

    void PurgeSpeedEffects() {
        StopCoroutine("ApplySpeedEvent");
        if (null != vehicle)
            vehicle.forceMultiplier = 1f;
    }

    IEnumerator ApplySpeedEvent(SpeedEvent speedEvent) {
        vehicle.forceMultiplier = speedEvent.multiplier;
        yield return new WaitForSeconds(speedEvent.duration);
        vehicle.forceMultiplier = 1f;
    }
}
