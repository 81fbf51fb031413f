/*
 * Switches between two objects. Swap(true) shows secondObj and hides firstObj, Swap(false) does
 * the reverse, and Hide turns both off. Awake only activates firstObj and leaves secondObj as it
 * was set in the scene.
 */
using UnityEngine;

public class UISwap : MonoBehaviour {

    public GameObject firstObj;
    public GameObject secondObj;

    // Use this for initialization
    void Awake () {
        firstObj.SetActive(true);
    }

    public void Swap(bool result) {
        if (result == true) {
            firstObj.SetActive(false);
            secondObj.SetActive(true);
        }
        else {
            secondObj.SetActive(false);
            firstObj.SetActive(true);
        }
    }

    public void Hide () {
        firstObj.SetActive(false);
        secondObj.SetActive(false);
    }
}
