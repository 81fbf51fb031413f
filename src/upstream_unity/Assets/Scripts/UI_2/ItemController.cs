using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// The shop of the props that stand on the item spots of building lots (benches, bicycles...): their prices and
/// unlocks (read from an XML asset, &lt;Items&gt;&lt;Item name="..." unlocked="true"&gt;price&lt;/Item&gt;&lt;/Items&gt;),
/// their prefabs, and the items the user has placed on each lot, kept in the user's save data.
/// </summary>
public class ItemController : SingletonBehaviour<ItemController>
{
	public TextAsset asset;
	
	[HideInInspector] public GameObject[] itemPrefabs = new GameObject[0];
	
	// Cache
	private Dictionary<string, int> m_prices = new Dictionary<string, int>();
	private Dictionary<string, bool> m_unlocked = new Dictionary<string, bool>();
	private List<string> m_order = new List<string>();
	private Dictionary<string, BuildingItemLot> m_lots = new Dictionary<string, BuildingItemLot>();
	
	protected override void OnSingletonAwake ()
	{
		base.OnSingletonAwake();
		
		Load(asset);
		
		// items that the price list does not name are sold for free
		foreach (GameObject prefab in itemPrefabs) {
			if (prefab != null && !m_order.Contains(prefab.name)) {
				m_order.Add(prefab.name);
				m_prices[prefab.name] = 0;
				m_unlocked[prefab.name] = true;
			}
		}
		
		User.onWillSave += HandleUserWillSave;
		User.onDidLoad += HandleUserDidLoad;
	}
	
	protected override void OnDestroy ()
	{
		User.onWillSave -= HandleUserWillSave;
		User.onDidLoad -= HandleUserDidLoad;
		
		base.OnDestroy();
	}
	
	void HandleUserDidLoad (UserData data)
	{
		m_lots = new Dictionary<string, BuildingItemLot>();
		if (data.buildingItemLots != null) {
			foreach (BuildingItemLot lot in data.buildingItemLots) {
				if (lot != null && !string.IsNullOrEmpty(lot.lotID))
					m_lots[lot.lotID] = lot;
			}
		}
		PromoController.Instance.ApplyPropPromos();
	}
	
	void HandleUserWillSave (UserData data)
	{
		data.buildingItemLots = new List<BuildingItemLot>(m_lots.Values);
	}
	
	/************************************************************************************/
	/*
	 * LOTS
	 * 
	 */
	public List<BuildingItem> GetItemListForLot (string lotId)
	{
		BuildingItemLot lot;
		if (!string.IsNullOrEmpty(lotId) && m_lots.TryGetValue(lotId, out lot)) {
			return lot.items;
		}
		return new List<BuildingItem>();
	}
	
	public void AddItemToLot (string lotId, BuildingItem item)
	{
		if (string.IsNullOrEmpty(lotId) || item == null)
			return;
		
		BuildingItemLot lot;
		if (!m_lots.TryGetValue(lotId, out lot)) {
			lot = new BuildingItemLot(lotId);
			m_lots.Add(lotId, lot);
		}
		
		for (int i = 0; i < lot.items.Count; ++i) {
			if (lot.items[i].spotID == item.spotID) {
				lot.items[i] = item;
				return;
			}
		}
		lot.items.Add(item);
	}
	
	public void RemoveAllItemsFromLot (string lotId)
	{
		if (!string.IsNullOrEmpty(lotId) && m_lots.ContainsKey(lotId)) {
			m_lots.Remove(lotId);
		}
	}
	
	/************************************************************************************/
	/*
	 * SHOP
	 * 
	 */
	public GameObject CreateItem (string itemName)
	{
		GameObject prefab = GetPrefab(itemName);
		if (prefab == null)
			return null;
		
		GameObject item = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		item.name = itemName;
		return item;
	}
	
	public int GetItemPrice (string itemName)
	{
		int price;
		if (!string.IsNullOrEmpty(itemName) && m_prices.TryGetValue(itemName, out price)) {
			return price;
		}
		return 0;
	}
	
	public bool PurchaseItem (string itemName)
	{
		int price = GetItemPrice(itemName);
		
		if (User.Instance.HasStuds(price)) {
			User.Instance.RemoveStuds(price);
			return true;
		}
		return false;
	}
	
	public void UnlockItem (string itemName)
	{
		if (string.IsNullOrEmpty(itemName))
			return;
		
		m_unlocked[itemName] = true;
		if (!m_order.Contains(itemName))
			m_order.Add(itemName);
	}
	
	public bool IsUnlocked (string itemName)
	{
		bool unlocked;
		return !string.IsNullOrEmpty(itemName) && m_unlocked.TryGetValue(itemName, out unlocked) && unlocked;
	}
	
	public List<string> GetItemList ()
	{
		return m_order;
	}
	
	/// <summary>
	/// The unlocked items of the given categories that fit on a spot of the given size.
	/// </summary>
	public List<string> GetAvailableItemList (ItemCategory flags, int width, int depth)
	{
		List<string> items = new List<string>();
		for (int i = 0; i < m_order.Count; ++i) {
			if (!IsUnlocked(m_order[i]))
				continue;
			
			GameObject prefab = GetPrefab(m_order[i]);
			if (prefab == null)
				continue;
			
			ItemProp prop = prefab.GetComponent<ItemProp>();
			if (prop && flags.IsSet(prop.category) && prop.width <= width && prop.depth <= depth) {
				items.Add(m_order[i]);
			}
		}
		return items;
	}
	
	private GameObject GetPrefab (string itemName)
	{
		if (string.IsNullOrEmpty(itemName))
			return null;
		
		foreach (GameObject prefab in itemPrefabs) {
			if (prefab != null && prefab.name == itemName)
				return prefab;
		}
		return null;
	}
	
	// Parse XML
	private void Load (TextAsset asset)
	{
		m_prices = new Dictionary<string, int>();
		m_unlocked = new Dictionary<string, bool>();
		m_order = new List<string>();
		
		if (null == asset)
			return;
		
		XmlDocument document = new XmlDocument();
		document.LoadXml(asset.text);
		foreach (XmlNode node in document.DocumentElement.ChildNodes) {
			XmlElement element = node as XmlElement;
			if (element == null || !element.HasAttribute("name"))
				continue;
			
			string itemName = element.GetAttribute("name");
			int price = 0;
			int.TryParse(element.InnerText.Trim(), out price);
			
			m_prices[itemName] = price;
			m_unlocked[itemName] = !element.HasAttribute("unlocked") || element.GetAttribute("unlocked").ToLower() == "true";
			if (!m_order.Contains(itemName))
				m_order.Add(itemName);
		}
	}
}
