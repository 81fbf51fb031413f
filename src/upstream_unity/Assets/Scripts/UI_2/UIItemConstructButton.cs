using UnityEngine;

/// <summary>
/// A button of the item menu: one prop (or, with an empty itemName, the removal of the spot's prop). A click shows
/// the prop on the target spot and hands it to the menu's confirm button; its price turns red when the user cannot pay.
/// </summary>
public class UIItemConstructButton : MonoBehaviour
{
	public GameObject target;
	public string itemName = string.Empty;
	public UISprite iconSprite;
	
	private UILabel m_label;
	
	void Awake()
	{
		m_label = GetComponentInChildren<UILabel>();
	}
	
	void OnClick()
	{
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
		
		UIConfirmConstruction confirm = UIItemMenu.GetConfirmButton();
		if (confirm)
			confirm.SetItem(itemName);
		if (target)
			target.SendMessage("SetSelectedItem", itemName, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Marks the price red when the user's studs, plus the given refund, do not cover it.
	/// </summary>
	public void UpdateVisuals(int refund)
	{
		if (m_label == null)
			m_label = GetComponentInChildren<UILabel>();
		if (m_label && !string.IsNullOrEmpty(itemName)) {
			int price = SingletonBehaviour<ItemController>.Instance.GetItemPrice(itemName);
			m_label.color = (SingletonBehaviour<User>.Instance.GetStuds() + refund < price) ? Color.red : Color.white;
		}
	}
}
