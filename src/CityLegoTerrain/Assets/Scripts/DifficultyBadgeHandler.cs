using UnityEngine;

/// <summary>
/// The badge of one difficulty in the minigame popup (GridRoot/itemN/Animation): shown full when the difficulty is
/// unlocked by wins, faded when it is still locked.
/// </summary>
public class DifficultyBadgeHandler : MonoBehaviour
{
	public float lockedAlpha = 0.4f;

	public void EnableDifficulty(bool enable)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = enable ? 1f : lockedAlpha;
		}
	}
}
