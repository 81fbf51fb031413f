using UnityEngine;

/// <summary>
/// The confirm button of the building and item menus: it keeps the building or item chosen for its target lot
/// and, on click, sends the lot ConstructBuilding or ConstructItem; Cancel puts the lot's current one back on view.
/// </summary>
public class UIConfirmConstruction : MonoBehaviour
{
	public GameObject target;
	
	private BuildingType m_building = BuildingType.INVALID;
	private string m_item = null;
	private bool m_inputEnabled = true;
	
	public void SetBuilding(BuildingType type)
	{
		m_building = type;
		m_item = null;
	}
	
	public void SetItem(string itemName)
	{
		m_item = itemName ?? string.Empty;
	}
	
	public void SetInputEnabled(bool b)
	{
		this.gameObject.SetColor(b ? Color.white : Color.gray, null);
		m_inputEnabled = b;
		
		collider.enabled = b;
	}
	
	void OnClick()
	{
		if (!m_inputEnabled || target == null)
			return;
		
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
		
		if (m_item != null)
			target.SendMessage("ConstructItem", m_item, SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage("ConstructBuilding", m_building, SendMessageOptions.DontRequireReceiver);
	}
	
	public void Cancel()
	{
		m_item = null;
		if (target != null)
			target.SendMessage("SetActiveVisible", SendMessageOptions.DontRequireReceiver);
	}
}
