using UnityEngine;

/// <summary>
/// Base of the mobile control schemes a minigame scene holds (SwapControlsDriveIntro); the cinematics find it with FindObjectOfType.
/// </summary>
public class SwapControls : MonoBehaviour
{

}
