/*
 * On wake, points this object's EasyJoystick at the scene's WaterControls object, which then
 * receives the joystick's input.
 */
using UnityEngine;

public class FirefighterJoystickManager : MonoBehaviour {
    void Awake() {
        EasyJoystick joystick = GetComponent<EasyJoystick>();
        WaterControls controls = FindObjectOfType(typeof(WaterControls)) as WaterControls;
        joystick.receiverGameObject = controls.transform.gameObject;
    }
}
