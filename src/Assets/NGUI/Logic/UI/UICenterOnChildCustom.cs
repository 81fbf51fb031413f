using UnityEngine;

/// <summary>
/// NGUI's UICenterOnChild for the garage's category strip: with autoSelect on, the child the panel comes to rest on
/// is also selected, by turning its UIToggle on (which sends the toggle's onChange, e.g. CategoryIcon.CategorySelected).
/// </summary>
public class UICenterOnChildCustom : UICenterOnChild
{
	public bool autoSelect = false;

	void Awake()
	{
		onFinished += OnCentered;
	}

	void OnCentered()
	{
		if (!autoSelect || centeredObject == null)
		{
			return;
		}
		UIToggle toggle = centeredObject.GetComponent<UIToggle>();
		if (toggle != null && !toggle.value)
		{
			toggle.value = true;
		}
	}
}
