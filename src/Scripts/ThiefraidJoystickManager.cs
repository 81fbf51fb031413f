/*
 * On wake, points this object's EasyJoystick at the scene's CharacterMovement object, which then
 * receives the joystick's input.
 */
using UnityEngine;

public class ThiefraidJoystickManager : MonoBehaviour {
	void Awake() {
		EasyJoystick joystick = GetComponent<EasyJoystick>();
		CharacterMovement controls = FindObjectOfType(typeof(CharacterMovement)) as CharacterMovement;
		joystick.receiverGameObject = controls.gameObject;
	}
}
