// Replacement of NGUI's UIEventTrigger (outside code, not served by any registry): called members only; runs its lists on the touch messages it receives.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();

	void OnHover(bool isOver)
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(isOver ? onHoverOver : onHoverOut);
		current = null;
	}
}
