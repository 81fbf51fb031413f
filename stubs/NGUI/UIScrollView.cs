// Replacement of NGUI's UIScrollView (outside code, not served by any registry): called members only; Press is virtual because the project overrides it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	protected bool mPressed;

	public virtual void Press(bool pressed)
	{
		if (enabled && gameObject.activeInHierarchy) mPressed = pressed;
	}
}
