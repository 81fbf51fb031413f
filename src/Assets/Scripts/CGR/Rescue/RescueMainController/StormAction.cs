/*
 * A storm trigger that catches a rigidbody tagged Player. It plays the tornado sound and tells the
 * player it was hit and will lose control. A coroutine then spins the player, switches the main
 * camera from follow to focus mode and drags the player away from the storm at a fixed height.
 * Once the delay runs out it restores the camera and tells the player it regains control. Entering
 * again stops the running sequence and starts it over.
 */
using UnityEngine;
using System.Collections;
using AudioEnum = CGRAudio.AudioEnum;

public class StormAction : MonoBehaviour {
    float time;
    
    public float delay = 2f;
    public float distance = 50f;
    public float smooth = 5f;
     
    void OnTriggerEnter (Collider other) {
        if (other.rigidbody && other.tag == "Player" ) {
            Messenger<AudioEnum,string>.Broadcast("Audio", AudioEnum.TornadoHit, null, MessengerMode.DONT_REQUIRE_LISTENER);
            other.SendMessage("OnHitStorm", gameObject, SendMessageOptions.DontRequireReceiver);
            other.SendMessage("OnWillLoseControl", SendMessageOptions.DontRequireReceiver);
            
            StopAllCoroutines();
            StartCoroutine (OnSpin (other.gameObject));
        }
    }
    
    IEnumerator OnSpin (GameObject obj) {
        time = 0;
        CameraChange(true);
        Spin (obj);
        
        Vector3 direction = (transform.position - obj.transform.position).normalized;
        // The target is captured once, so the drag aims at the entry point moved distance units
        // directly away from the storm's centre.
        Vector3 target = obj.transform.position;
        while (delay > time) {
            time += Time.fixedDeltaTime;
            obj.transform.position = Vector3.Lerp(obj.transform.position, target - (direction * distance), smooth * Time.deltaTime);
            // The height is forced to 15 after each step.
            obj.transform.position = new Vector3(obj.transform.position.x, 15.0f, obj.transform.position.z);
            yield return 0;
        }
        
        CameraChange(false);
        obj.SendMessage("OnWillGainControl");
    }
    
    void CameraChange (bool result) {
        if (result) {
            Camera.main.GetComponent<CameraFollow>().enabled = false;
            Camera.main.GetComponent<ThirdCameraFocus>().enabled = true;
        }
        else {
            Camera.main.GetComponent<ThirdCameraFocus>().enabled = false;
            Camera.main.GetComponent<CameraFollow>().enabled = true;
        }
    }
    
    void Spin (GameObject obj) {
        RotateYDuration spin = obj.GetComponent<RotateYDuration>();
        spin.Launch();
    }
}
