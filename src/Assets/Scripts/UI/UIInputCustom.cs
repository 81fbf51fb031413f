using UnityEngine;

/// <summary>
/// The promo screen's code entry: NGUI's input, whose current (the input being submitted) is seen as this type,
/// and which empties itself on the "Clear" message once a code is accepted.
/// </summary>
public class UIInputCustom : UIInput
{
	public static new UIInputCustom current
	{
		get { return UIInput.current as UIInputCustom; }
	}

	void Clear()
	{
		value = string.Empty;
	}
}
