/*
 * Loads the level named in levelName on click and ignores empty names.
 */
using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour {

	public string levelName;
	
	void OnClick() {
		if (!string.IsNullOrEmpty(levelName)) {
			SceneManager.Instance.LoadLevel(levelName, string.Empty, true, false);
		}
	}
}
