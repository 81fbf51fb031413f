/*
 * Shows the loaded scene's name on this object's UILabel in debug builds and deactivates the
 * object in other builds.
 */
using UnityEngine;

public class DebugSceneName : MonoBehaviour {
    
    UILabel label;

    void Awake()
    {
        label = gameObject.GetComponent<UILabel>();


        if (!Debug.isDebugBuild)
        {
            gameObject.SetActive(false);
        }
    }

	// Use this for initialization
	void Start () {
        label.text = Application.loadedLevelName;
	}
}
