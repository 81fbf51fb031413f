/*
 * Shows rescued/required from a RescueCounter in this object's UILabel every frame. When none is
 * assigned, it falls back to the first RescueCounter found in the scene.
 */
using UnityEngine;

public class UIRescueCounter : MonoBehaviour {

    public RescueCounter rescueCounter;        //The counter component

    UILabel label;
    
    void Awake () {
        label = GetComponent<UILabel>();
        if(null == rescueCounter) {
            rescueCounter = FindObjectOfType(typeof(RescueCounter)) as RescueCounter;
        }
    }
    
    void Update () {
        if(rescueCounter) {
            label.text = rescueCounter.rescued + "/" + rescueCounter.required;
        }
    }
}
