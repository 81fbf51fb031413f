/*
 * On load, points the sibling LoadLevelOnClick at "Arctic", "Swamp" or "City", depending on
 * whether the previous or current level name contains Arctic or Swamp; it leaves the level
 * unchanged when no previous level is recorded.
 */
using UnityEngine;

[RequireComponent (typeof(LoadLevelOnClick))]
public class ChangeDestination : MonoBehaviour
{
	
	// Awake is called when the script instance is being loaded.
	void Awake ()
	{
		LoadLevelOnClick loadLevelOnClick = GetComponent<LoadLevelOnClick>();
		if(loadLevelOnClick)
		{
			if(!string.IsNullOrEmpty(SceneManager.Instance.previousLevel))
			{
				// Arctic is checked before Swamp, so a name containing both picks Arctic.
				if(SceneManager.Instance.previousLevel.Contains("Arctic") || Application.loadedLevelName.Contains("Arctic"))
				{
					loadLevelOnClick.levelName = "Arctic";
				}
				else if(SceneManager.Instance.previousLevel.Contains("Swamp") || Application.loadedLevelName.Contains("Swamp"))
				{
					loadLevelOnClick.levelName = "Swamp";
				}
				else
				{
					loadLevelOnClick.levelName = "City";
				}
			}	
		}
	}
}
