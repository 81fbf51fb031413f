// Replacement of NGUI's UICamera (outside code, not served by any registry): called members only.
// It processes no input: the host (a test or example) sends the touch messages and sets hoveredObject, as NGUI's event system would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;

	public static bool IsHighlighted(GameObject go) { return hoveredObject != null && hoveredObject == go; }
}
