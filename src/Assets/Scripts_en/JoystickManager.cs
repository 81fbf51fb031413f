/*
 * At start, routes this object's EasyJoystick to the scene's InputManager object; if either one is
 * absent, nothing is changed.
 */
using UnityEngine;

public class JoystickManager : MonoBehaviour {
    void Start () {
        InputManager nav = FindObjectOfType(typeof(InputManager)) as InputManager;
        if( null != nav ) {
            EasyJoystick joystick = GetComponent<EasyJoystick>();
            if( null != joystick ) {
                joystick.receiverGameObject = nav.gameObject;
            }
        }
    }
}
