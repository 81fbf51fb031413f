// Replacement of NGUI's UIInput (outside code, not served by any registry): keeps its value (shown on its label) and reads no keyboard:
// the host sets value and calls Submit. A change of value runs onChange, Submit runs onSubmit, each with current set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	public void Submit()
	{
		if (!gameObject.activeInHierarchy) return;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}
}
