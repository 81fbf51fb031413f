using UnityEngine;

/// <summary>
/// An item spot of a building ("L1", "L2"...): a lot inside the building lot on which the user places a prop.
/// Selecting it opens the item menu; the confirm button sends it ConstructItem, which buys the prop, places it
/// and saves it in ItemController under the building lot's id.
/// </summary>
public class ItemLot : Lot
{
	public ItemCategory mask;
	public int width = 1;
	public int depth = 1;
	
	private string m_itemActive = string.Empty;
	private string m_itemVisible = string.Empty;
	private bool m_hidden = false;
	
	public bool empty
	{
		get { return string.IsNullOrEmpty(m_itemActive); }
	}
	
	public string itemName
	{
		get { return m_itemActive; }
	}
	
	/// <summary>
	/// Places the item that the save holds for this spot ("Empty" or "" for none).
	/// </summary>
	public void Init(string itemName)
	{
		m_itemActive = (itemName == BuildingItem.EMPTY) ? string.Empty : (itemName ?? string.Empty);
		SetVisibleItem(m_itemActive);
	}
	
	public void SetItemHidden(bool hidden)
	{
		m_hidden = hidden;
		Renderer marker = GetComponent<Renderer>();
		if (marker)
			marker.enabled = !hidden;
	}
	
	public override void OnSelectLot()
	{
		base.OnSelectLot();
		m_selected = true;
		collider.enabled = false;
		
		UIItemMenu.SetTarget(gameObject);
		UIItemMenu.Show();
	}
	
	public override void OnUnselectLot(bool swap)
	{
		base.OnUnselectLot(swap);
		m_selected = false;
		collider.enabled = true;
		
		SetVisibleItem(m_itemActive);
		if (swap)
			UIItemMenu.Hide();
	}
	
	public void SetSelectedItem(string itemName)
	{
		SetVisibleItem(itemName);
	}
	
	public void SetActiveVisible()
	{
		SetVisibleItem(m_itemActive);
	}
	
	private void ConstructItem(string itemName)
	{
		itemName = (itemName == BuildingItem.EMPTY) ? string.Empty : (itemName ?? string.Empty);
		if (itemName == m_itemActive)
			return;
		
		if (!string.IsNullOrEmpty(itemName) && !SingletonBehaviour<ItemController>.Instance.PurchaseItem(itemName)) {
			SetVisibleItem(m_itemActive);
			Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
			return;
		}
		
		m_itemActive = itemName;
		SetVisibleItem(m_itemActive);
		
		if (parent != null)
			SingletonBehaviour<ItemController>.Instance.AddItemToLot(parent.id, new BuildingItem(id, m_itemActive));
		SingletonBehaviour<User>.Instance.Save();
		
		SendMessage("OnCompleteConstruction", m_itemActive, SendMessageOptions.DontRequireReceiver);
	}
	
	private void SetVisibleItem(string itemName)
	{
		if (m_modelContainer == null)
			return;
		if (itemName == m_itemVisible && m_modelContainer.childCount > 0)
			return;
		
		m_modelContainer.DestroyAllChildrenImmediate();
		m_itemVisible = itemName;
		
		GameObject item = SingletonBehaviour<ItemController>.Instance.CreateItem(itemName);
		if (item != null) {
			item.transform.parent = m_modelContainer;
			item.transform.localPosition = Vector3.zero;
			item.transform.localRotation = Quaternion.identity;
		}
		
		SetItemHidden(m_hidden && string.IsNullOrEmpty(itemName));
	}
}
