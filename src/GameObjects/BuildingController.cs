/*
 * Loads building prices and unlock flags from an XML text asset into a dictionary keyed by
 * BuildingType, with a lite asset used in lite builds, and builds the shop's display order. Prefab
 * arrays are indexed by the enum's integer value. On awake, prefabs whose BuildingProp group is
 * not set in buildingGroup are cleared, so they are not offered or created. Shop calls then read
 * this cache for prices, unlock state and available types, and to instantiate tagged buildings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Lorrorio.Core;

public class BuildingController : SingletonBehaviour<BuildingController>
{
	public TextAsset asset;
	
	
	public GameObject emptyLot;
    public GameObject emptyLotMobile;
	
	[HideInInspector] public GameObject[] buildingPrefabs = null;
	[HideInInspector] public GameObject[] constructionPrefabs = null;
    public BuildingGroup buildingGroup = BuildingGroup.City;
	
	// Cache
	private Dictionary<BuildingType, BuildingData> m_data = new Dictionary<BuildingType, BuildingData>();
	private List<BuildingType> m_order = new List<BuildingType>();
	
	protected override void OnSingletonAwake ()
	{
		base.OnSingletonAwake();
		
		if (GameController.IsLite()) {
			asset = (Resources.Load("GameData/BuildingsCost_lite", typeof(TextAsset)) as TextAsset);
		}

		// Load replaces m_order with the XML order, and the loop below appends any enum value the
		// XML left out. With XML listing C then A and an enum of A, B, C, the order becomes C, A,
		// B.
		m_data = Load(asset);
		
		int max = EnumExtensions.GetLength<BuildingType>();
		for (int i = 0; i < max; ++i) {
			BuildingType type = (BuildingType) i;
			
			if (!m_order.Contains(type))
				m_order.Add(type);
		}
		
		RemoveBuildings ();
		
		// Unsubscribed in OnDestroy so the event keeps no destroyed controller.
		User.onDidLoad += HandleUserDidLoad;
	}
	
	protected override void OnDestroy ()
	{
		User.onDidLoad -= HandleUserDidLoad;
		
		base.OnDestroy();
	}
	
	void HandleUserDidLoad (UserData data)
	{
		PromoController.Instance.ApplyBuildingPromos();
	}
	
	public GameObject CreateEmptyLot() {
		return GameObject.Instantiate(emptyLot, Vector3.zero, Quaternion.identity) as GameObject;
	}
	
	/************************************************************************************/
	/*
	 * SHOP
	 * 
	 */
	public string GetPrefabName(BuildingType type) {
		// Returns null for types past the array or whose prefab RemoveBuildings cleared.
		if (((int)type < buildingPrefabs.Length) && (buildingPrefabs[(int)type] != null)) {
			return buildingPrefabs[(int)type].name;
		}
		return null;
	}
	public GameObject CreateBuilding(BuildingType buildingType, BuildingCategory category)
	{
		GameObject buildingPrefab = null;
		
		// Rig picks the construction prefab and LowPoly the finished one, and any other category
		// yields null. The type's integer must lie within the chosen array.
		switch (category)
		{
		case BuildingCategory.Rig:
			buildingPrefab = constructionPrefabs[(int)buildingType];
			break;
		case BuildingCategory.LowPoly:
			buildingPrefab = buildingPrefabs[(int)buildingType];
			break;
		}
		
		if(null != buildingPrefab)
		{
			GameObject building = GameObject.Instantiate(buildingPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			// The tag records type and category on the new instance.
			BuildingTag tag = building.AddComponent<BuildingTag>();
			tag.type = buildingType;
			tag.category = category;
			
			return building;
		}
		return null;
	}
	public int GetPrice(BuildingType type)
	{
		if (m_data != null && m_data.ContainsKey(type)) {
			return m_data[type].price;
		}
		// Unknown types, or no data at all, are priced at 0.
		return 0;
	}
	public bool PurchaseBuilding(BuildingType type)
	{
		int price = this.GetPrice(type);
		
		// Studs are only removed after HasStuds passes for this price.
		if (User.Instance.HasStuds(price)) {
			
			User.Instance.RemoveStuds(price);
			
			return true;
		}
		
		return false;
	}
	
	public void UnlockBuilding(BuildingType type) {
		if (m_data != null && m_data.ContainsKey(type)) {
			m_data[type].unlocked = true;
		}
	}
	public bool IsUnlocked (BuildingType type)
	{
		if (m_data != null && m_data.ContainsKey(type)) {
			return m_data[type].unlocked;
		}
		// Types missing from the XML count as locked.
		return false;
	}
	
	public List<BuildingType> GetBuildingList ()
	{
		// Returns the cached list itself, not a copy, so changing it changes the shop order.
		return m_order;
	}
	public List<BuildingType> GetAvailableBuildingList (BuildingGroup flags)
	{
        List<BuildingType> types = new List<BuildingType>();
        for (int i = 0; i < m_order.Count; ++i) {
            // Finds the prefab whose index equals the type, then stops scanning; types past the
            // array's end are skipped.
            for (int j = 0; j < buildingPrefabs.Length; ++j) {
                if (m_order[i] == (BuildingType)j) {
                    if (buildingPrefabs[j] != null) {
                        BuildingProp prop = buildingPrefabs[j].GetComponent<BuildingProp>();
                        // A type qualifies only if its prefab has a BuildingProp, it is unlocked,
                        // and its group is set in flags.
                        if ((prop) && (IsUnlocked(m_order[i])) && flags.IsSet(prop.buildingGroup)) {
                            types.Add(m_order[i]);
                        }
                    }
                    break;
                }
            }
        }
		return types;
	}
	
	public bool IsBuildingAvailable (BuildingType type)
	{
		return this.IsUnlocked(type);
	}
	
	// Parse XML
	public Dictionary<BuildingType, BuildingData> Load(TextAsset asset)
	{
		if (null != asset) {
			// The asset's bytes are deserialized with an explicit Buildings root element.
			using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
			{
				XmlRootAttribute root = new XmlRootAttribute();
				root.ElementName = "Buildings";
				root.IsNullable = true;
				
				var serializer = new XmlSerializer(typeof(Buildings), root);
				Buildings data = serializer.Deserialize(reader) as Buildings;
				
				Dictionary<BuildingType, BuildingData> dictionary = new Dictionary<BuildingType, BuildingData>();
				m_order = new List<BuildingType>();
				
				// types
				foreach (BuildingData d in data.buildings)
				{
					BuildingType type = EnumExtensions.GetEnumFromString<BuildingType>(d.name);
					// Dictionary.Add throws if two entries resolve to the same type.
					dictionary.Add(type, d);
					m_order.Add(type);
				}
				return dictionary;
			}
		}
		// A null asset leaves m_order untouched and yields no data.
		return null;
	}
	private void RemoveBuildings ()
	{
        for (int i = 0; i < m_order.Count; ++i) {
            // Indexes prefabs by position up to m_order's count. A building that is cleared also
            // loses its construction prefab.
            if (buildingPrefabs.Length > i && buildingPrefabs[i] != null) {
                BuildingProp prop = buildingPrefabs[i].GetComponent<BuildingProp>();
                if ((prop) && (!buildingGroup.IsSet(prop.buildingGroup))) {
                    buildingPrefabs[i] = null;
                    if (constructionPrefabs.Length > i && constructionPrefabs[i] != null) {
                        constructionPrefabs[i] = null;
                    }
                }
            }
        }
    }
}
