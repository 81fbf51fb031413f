using UnityEngine;

/// <summary>
/// Aims the water with the on-screen joystick (FirefighterJoystickManager makes it the joystick's receiver): the stick turns it left and right, up and down.
/// </summary>
public class WaterControls : MonoBehaviour {
    public float speed = 45;

    void On_JoystickMove(MovingJoystick move) {
        transform.Rotate(-move.joystickAxis.y * speed * Time.deltaTime, move.joystickAxis.x * speed * Time.deltaTime, 0);
    }
}
