using UnityEngine;

public class UICancelItem : MonoBehaviour {

	/// <summary>
	/// Requires a UIConfirmConstruction somewhere under this item's parent.
	/// </summary>
	void OnClick()
	{
        // First parent is the toggle that's linked to the confirm button
        transform.parent.gameObject.GetComponentInChildren<UIConfirmConstruction>().Cancel();
	}
}
