/*
 * Positions the race camera. While the player runner has index 0 and hasn't reached the end of the
 * track, the camera sits beside and above the player and leans along z toward whichever bike
 * leads. Otherwise it eases each step toward a fixed finish pose.
 */
using UnityEngine;

public class DragRaceCamera : MonoBehaviour {
    public Transform player, opponent;
    private Movement m_movement;
    private Runner m_runner;
    public float maxZOffset = 5f;
    public float minXOffset = 6f;
    public float maxXOffset = 12f;
    public float yOffset = 4f;
    public float distanceFactor = 2f;
    private Vector3 m_finalPosition = new Vector3(9.1f, 6f, 1201.66f);
    private Vector3 m_finalRotation = new Vector3(11.5f, -74.45f, 0);
    private float m_smoothPos = 3f, m_smoothRot = 3f;

    private void Awake() {
        m_movement = player.gameObject.GetComponent<Movement>();
        m_runner = player.gameObject.GetComponent<Runner>();
    }

    private void FixedUpdate() {
        if (m_runner.index == 0 && !m_runner.endOfTrack) {
            float locationDiff = (player.position - opponent.position).z;
            Vector3 newPosition = player.position;

            // Sideways distance grows with the Movement's maxSpeed and is then clamped to 6..12;
            // for example, 40 gives 6 + 4 = 10.
            float xOffset = minXOffset + (m_movement.maxSpeed / 10f);

            newPosition.x += Mathf.Clamp(xOffset, minXOffset, maxXOffset);
            newPosition.y += yOffset;
            // A lead of 14 units with distanceFactor 2 gives 7, which is clamped to 5.
            newPosition.z += Mathf.Clamp(locationDiff / distanceFactor, -maxZOffset, maxZOffset);

            transform.LookAt(player);
            transform.position = newPosition;
        } else {
            // Lerping by deltaTime × 3 each step closes a fixed fraction of the remaining gap,
            // giving an ease-out toward the finish pose.
            transform.position = Vector3.Lerp(transform.position, m_finalPosition, Time.deltaTime * m_smoothPos);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(m_finalRotation), Time.deltaTime * m_smoothRot);
        }
    }
}
