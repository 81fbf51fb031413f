/*
 * Rotates the speedometer needle to the player's speed fraction, smoothing toward it each frame;
 * if no Player-tagged object exists, Update does nothing.
 */
using UnityEngine;

public class UIDragRaceSpeedMeterArrow : MonoBehaviour {
    private Movement m_movement;
    private float angle, lastAngle;
    private float speed;
    private float m_maxSpeed;
    public float smooth = 5f;

    private void Awake() {
        GameObject go = GameObject.FindGameObjectWithTag("Player");

        if (go) {
            m_movement = go.GetComponentInChildren<Movement>();
            m_maxSpeed = go.GetComponentInChildren<DragRaceBikeController>().TotalMaxSpeed;
        }
    }

    private void Update() {
        if (null == m_movement) {
            return;
        }
        
        // When maxSpeed is 0 or less, the previous fraction is kept, so the needle holds its last
        // reading.
        if (m_movement.maxSpeed > 0) {
            speed = m_movement.maxSpeed / m_maxSpeed;
        }

        // Full speed maps to -220 degrees about z, and half speed to -110.
        angle = speed * -(220);
        // With smooth 5 and a 0.02 fixed step, the needle closes 10% of the gap each frame.
        angle = Mathf.Lerp(lastAngle, angle, smooth * Time.fixedDeltaTime);

        transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        lastAngle = angle;
    }
}
