/*
 * Runs inspector-assigned EventDelegate lists for NGUI input messages. While a handler list runs,
 * the static current points at this trigger, so delegates can read it. Any event arriving on any
 * instance while current is set is dropped, which stops events raised from inside a handler.
 * Update also runs the repeat lists every frame while pressed or hovered, using flags recorded by
 * OnPress and OnHover.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ultra simple '2D' event system meant to be used with GUI widgets.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Event Trigger Custom")]
public class UIEventTriggerCustom : MonoBehaviour
{
	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();
	public List<EventDelegate> onPressRepeat = new List<EventDelegate>();
	public List<EventDelegate> onHoverRepeat = new List<EventDelegate>();

	public static UIEventTriggerCustom current;

	/// <summary>
	/// Set only when OnPress is not dropped, so a press that arrives while another trigger is
	/// current never starts onPressRepeat.
	/// </summary>
	bool m_isPressed;
	bool m_isOver;

	void OnHover (bool isOver) {
		// This early return comes before the flag is stored, so a dropped hover leaves m_isOver
		// unchanged.
		if (current != null) return;
		current = this;
		m_isOver = isOver;
		if (isOver) EventDelegate.Execute(onHoverOver);
		else EventDelegate.Execute(onHoverOut);
		current = null;
	}

	void OnPress (bool pressed) {
		if (current != null) return;
		current = this;
		m_isPressed = pressed;
		if (pressed) EventDelegate.Execute(onPress);
		else EventDelegate.Execute(onRelease);
		current = null;
	}

	void Update()
	{
		// Runs once per frame, not per event, and does not set current. Handlers here cannot rely
		// on current and are not blocked by it.
		if(m_isPressed && onPressRepeat.Count > 0)
		{
			EventDelegate.Execute(onPressRepeat);
		}

		if(m_isOver && onHoverRepeat.Count > 0)
		{
			EventDelegate.Execute(onHoverRepeat);
		}
	}

	void OnSelect (bool selected) {
		if (current != null) return;
		current = this;
		if (selected) EventDelegate.Execute(onSelect);
		else EventDelegate.Execute(onDeselect);
		current = null;
	}

	void OnClick () {
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}

	void OnDoubleClick () {
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onDoubleClick);
		current = null;
	}

	void OnDragOver (GameObject go) {
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onDragOver);
		current = null;
	}

	void OnDragOut (GameObject go) {
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onDragOut);
		current = null;
	}
}
