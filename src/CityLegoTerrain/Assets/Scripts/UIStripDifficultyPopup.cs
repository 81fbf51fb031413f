using UnityEngine;

/// <summary>
/// On the minigame popup: while the player has not reached the higher difficulties, the popup is stripped of its
/// difficulty parts (the progress badge and the harder items), leaving the plain launch.
/// </summary>
public class UIStripDifficultyPopup : MonoBehaviour
{
	public GameObject[] difficultyParts;

	public void StripDifficultyPopup(bool canStripUI)
	{
		foreach (GameObject part in difficultyParts)
		{
			part.SetActive(!canStripUI);
		}
	}
}
