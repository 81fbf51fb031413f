/*
 * Restricts lite builds to the buildings, items and vehicles listed in an XML content asset. When
 * GameController.IsLite() is true, Awake hooks the User save, load and purge events, parses the
 * asset into m_content, and locks and unlocks vehicles. Start then launches a coroutine chosen by
 * the loaded level name. m_vehicles holds unlock flags fed by the content defaults, saved user
 * data and SetUnlockedVehicle, and it is written back into UserData.liteVehicles on save.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This is the XML shape that Load reads: a LiteVersion root with Buildings, Items and Vehicles
/// arrays whose entries carry a name attribute, and vehicles also carry an unlocked attribute.
/// </summary>
[XmlRootAttribute("LiteVersion")]
public class LiteContent{
	
	public LiteContent(){}
	
	[XmlArray("Buildings")]
	[XmlArrayItem("Building", typeof(LiteBuilding))]
	public LiteBuilding[] buildings{ get; set; }
	
	[XmlArray("Items")]
	[XmlArrayItem("Item", typeof(LiteItem))]
	public LiteItem[] items{ get; set; }
	
	[XmlArray("Vehicles")]
	[XmlArrayItem("Vehicle", typeof(LiteVehicle))]
	public LiteVehicle[] vehicles{ get; set; }
	
}

public class LiteBuilding
{
	public LiteBuilding(){}
	
	[XmlAttribute("name")]
	public string name{ get; set; }
}

public class LiteItem
{
	public LiteItem(){}

	[XmlAttribute("name")]
	public string name{ get; set; }
}
	
public class LiteVehicle
{
	public LiteVehicle(string name, bool unlocked)
	{
		this.name = name;
		this.unlocked = unlocked;
	}
	
	public LiteVehicle(){}

	[XmlAttribute("name")]
	public string name{ get; set; }
	
	[XmlAttribute("unlocked")]
	public bool unlocked{ get; set; }
}

public class LiteVersionController : SingletonBehaviour<LiteVersionController> {
	
	public TextAsset asset;
	
	public const string LITE_CITY_NAME = "City";
	public const string LITE_PLAZA_NAME = "Plaza";
	public const string LITE_GARAGE_NAME = "Garage";
	public const string LITE_ARCTIC_CITY_NAME = "Arctic";
	
	private LiteContent m_content = null;
	/// <summary>
	/// GetVehicles returns this live dictionary, so any caller that edits it changes this state.
	/// </summary>
	private Dictionary<string, bool> m_vehicles = new Dictionary<string, bool>();
	private List<BuildingType> m_buildings = new List<BuildingType>();
	private List<string> m_items = new List<string>();
	
	public Dictionary<string, bool> GetVehicles{
		get{ return this.m_vehicles; }
	}
	
	/// <summary>
	/// Initialize has to run before LiteVehicles, because LiteVehicles reads m_content.vehicles.
	/// </summary>
	protected override void OnSingletonAwake() {
		base.OnSingletonAwake();
		
		if(GameController.IsLite()){
			User.onWillSave += HandleUserWillSave;
			User.onDidLoad += HandleUserDidLoad;
			User.onPurge += HandleUserPurge;
			
			Initialize();
			LiteVehicles();
		}
	}
	
	private void Start(){
		if(GameController.IsLite()){
			// City and Arctic both run LiteCity, and any other level name starts nothing.
			if(Application.loadedLevelName == LITE_CITY_NAME){
				StartCoroutine(LiteCity());
			}
			else if(Application.loadedLevelName == LITE_ARCTIC_CITY_NAME){
				StartCoroutine(LiteCity());
			}
			else if(Application.loadedLevelName == LITE_PLAZA_NAME){
				StartCoroutine(LitePlaza());
			}
			else if(Application.loadedLevelName == LITE_GARAGE_NAME){
				StartCoroutine(LiteGarage());
			}
		}
	}
	
	/// <summary>
	/// When no asset is assigned in the inspector, this falls back to the
	/// GameData/LiteVersionContent resource and then replaces m_content with the parsed result.
	/// </summary>
	private void Initialize(){
		if(GameController.IsLite()){
			if(null == asset){
				asset = Resources.Load("GameData/LiteVersionContent", typeof(TextAsset)) as TextAsset;
			}
			
			this.m_content = this.Load(asset);
		}
	}

	protected override void OnDestroy() {
		if(GameController.IsLite()){
			User.onWillSave -= HandleUserWillSave;
			User.onDidLoad -= HandleUserDidLoad;
			User.onPurge -= HandleUserPurge;
		}
		
		base.OnDestroy();
	}

	/// <summary>
	/// Merges the saved flags into m_vehicles, overwriting the flag for a name already present and
	/// keeping any entry the save does not mention.
	/// </summary>
	private void HandleUserDidLoad (UserData data){
		foreach(LiteVehicle vehicle in data.liteVehicles){
			if(!m_vehicles.ContainsKey(vehicle.name)){
				m_vehicles.Add(vehicle.name, vehicle.unlocked);
			}else{
				m_vehicles[vehicle.name] = vehicle.unlocked;
			}
		}
	}

	/// <summary>
	/// Rebuilds the saved list with one entry per m_vehicles pair and then empties m_vehicles, so
	/// after a save the map holds nothing until flags are loaded or set again.
	/// </summary>
	private void HandleUserWillSave (UserData data){
		data.liteVehicles.Clear();
		
		foreach(KeyValuePair<string, bool> vehicle in m_vehicles){
			LiteVehicle v =  new LiteVehicle(vehicle.Key, vehicle.Value);
			data.liteVehicles.Add(v);
		}
		
		m_vehicles.Clear();
	}

	/// <summary>
	/// Only m_content is reloaded here; m_vehicles is left as it is.
	/// </summary>
	private void HandleUserPurge (UserData data){
		Initialize();
	}
	
	private IEnumerator LiteCity(){
		// Waiting one frame means objects set up during the first frame are visible to the lookups
		// below.
		yield return 0; 
		if(GameController.IsLite()){
			GameObject easyHUD = GameObject.FindGameObjectWithTag("UIRoot");
			if(easyHUD){
				Transform redeemCode = easyHUD.transform.FindChild("Camera/Anchor - Left/Buttons/Redeem Code Button");
				if(redeemCode){
					Destroy(redeemCode.gameObject);
				}
			}
			
			// Each run appends to m_buildings and m_items, and entries from earlier runs stay in
			// the lists.
			foreach(LiteBuilding building in m_content.buildings){
				m_buildings.Add(EnumExtensions.GetEnumFromString<BuildingType>(building.name));
			}
			
			foreach(LiteItem item in m_content.items){
				m_items.Add(item.name);
			}
			
			// Once the tutorial reaches ShowVehicleUnlocked or Completed, locked neighborhoods are
			// shut. In the construction or neighborhood stages, the matching tutorial building is
			// added to the allowed list, and other stages add nothing extra.
			if(SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.ShowVehicleUnlocked ||
				SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Completed){
				LockNeighborhoods();
			}
			else if(SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.None ||
				SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Construction){
				
				m_buildings.Add(SingletonBehaviour<TutorialController>.Instance.buildingTutorial);
			}else 
			if(SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Neighborhoods ||
				SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.MissionBuildings){
				
				m_buildings.Add(SingletonBehaviour<TutorialController>.Instance.buildingMissionTutorial);
			}
			
			UIBuildingMenu.SetSolo(m_buildings.ToArray());
			UIItemMenu.SetSolo(m_items.ToArray());	
		}

	}
	
	/// <summary>
	/// Does the same steps as LiteCity without the tutorial-stage handling.
	/// </summary>
	private IEnumerator LiteArctic(){
		yield return 0; 
		if(GameController.IsLite()){
			GameObject easyHUD = GameObject.FindGameObjectWithTag("UIRoot");
			if(easyHUD){
				Transform redeemCode = easyHUD.transform.FindChild("Camera/Anchor - Left/Buttons/Redeem Code Button");
				if(redeemCode){
					Destroy(redeemCode.gameObject);
				}
			}
			
			foreach(LiteBuilding building in m_content.buildings){
				m_buildings.Add(EnumExtensions.GetEnumFromString<BuildingType>(building.name));
			}
			
			foreach(LiteItem item in m_content.items){
				m_items.Add(item.name);
			}

			UIBuildingMenu.SetSolo(m_buildings.ToArray());
			UIItemMenu.SetSolo(m_items.ToArray());	
		}

	}
	
	private IEnumerator LitePlaza(){
		yield return 0;
		if(GameController.IsLite() && Application.loadedLevelName == LITE_PLAZA_NAME){
			CustomMinifig[] minifigs = GameObject.FindObjectsOfType(typeof(CustomMinifig)) as CustomMinifig[];
			
			// Picks one index whose collider stays enabled and disables every other collider. For
			// 5 minifigs pair is 1 and middle is 2 + 1 = 3; for 4 minifigs middle is 2.
			int pair = minifigs.Length % 2;
			int middle = (int)(minifigs.Length * 0.5f) + pair;
			
			for(int i = 0; i < minifigs.Length; i++){
				if(i != middle) {
					minifigs[i].collider.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs from Awake and acts only in the City level after the vehicle tutorial step. It locks
	/// every vehicle, then unlocks again each one whose flag in m_vehicles is true.
	/// </summary>
	private void LiteVehicles(){
		if(GameController.IsLite() && Application.loadedLevelName == LITE_CITY_NAME){
			if(SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.ShowVehicleUnlocked ||
				SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Completed){
				SingletonBehaviour<VehiclePartController>.Instance.LockAllVehicles();
				
				for(int i = 0; i < m_content.vehicles.Length; i++){
					// Content defaults fill in names missing from m_vehicles only while the map
					// has fewer entries than the content list; with 3 content vehicles and 3
					// entries already present, nothing is added.
					if(m_vehicles.Count < m_content.vehicles.Length && !m_vehicles.ContainsKey(m_content.vehicles[i].name)){
						m_vehicles.Add(m_content.vehicles[i].name, m_content.vehicles[i].unlocked);
					}
				}
				
				// The unlock loop walks this snapshot, so it is unaffected if m_vehicles changes
				// during UnlockVehicle calls.
				Dictionary<string, bool> copy = new Dictionary<string, bool>();
				foreach(KeyValuePair<string, bool> kvp in m_vehicles){
					copy.Add(kvp.Key, kvp.Value);
				}
				
				foreach(KeyValuePair<string, bool> kvp in copy){
					if(kvp.Value){
						SingletonBehaviour<VehiclePartController>.Instance.UnlockVehicle(kvp.Key, 0);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Seeds missing flags from the content defaults under the same count rule as LiteVehicles,
	/// without locking or unlocking anything.
	/// </summary>
	private IEnumerator LiteGarage(){
		yield return 0;
		if(GameController.IsLite() && Application.loadedLevelName == LITE_GARAGE_NAME){
			for(int i = 0; i < m_content.vehicles.Length; i++){
				if(m_vehicles.Count < m_content.vehicles.Length && !m_vehicles.ContainsKey(m_content.vehicles[i].name)){
					m_vehicles.Add(m_content.vehicles[i].name, m_content.vehicles[i].unlocked);
				}
			}
		}
	}
	
	/// <summary>
	/// For each neighborhood not yet unlocked, this shows its lock root and sends
	/// SetupBuildings(false) to its buildings and environment. It also hides the unlock button,
	/// line and cost, enables the LiteVersion sprite and deactivates the active root.
	/// </summary>
	private void LockNeighborhoods(){
		Neighborhood[] all = Neighborhood.GetAll();
		
		foreach(Neighborhood n in all){
			if(!n.unlocked){
				
				if(n.lockRoot)
					n.lockRoot.SetActive(true);
		        if(n.buildings)
		            n.buildings.BroadcastMessage("SetupBuildings", false, SendMessageOptions.DontRequireReceiver);
				if(n.environement)
		            n.environement.BroadcastMessage("SetupBuildings", false, SendMessageOptions.DontRequireReceiver);
				
				UINeighborhood uiNeighborhood =  n.gameObject.GetComponentInChildren<UINeighborhood>();
				
				if(uiNeighborhood){
					Transform btn = uiNeighborhood.transform.FindChild("UILocked/Unlockable/Animation/Button");
					Transform lw = uiNeighborhood.transform.FindChild("UILocked/Unlockable/Animation/Line");
					Transform cs = uiNeighborhood.transform.FindChild("UILocked/Unlockable/Animation/Cost");
					Transform lv = uiNeighborhood.transform.FindChild("UILocked/Unlockable/Animation/LiteVersion");
					
					if(btn)
						btn.gameObject.SetActive(false);
					if(lw)
						lw.gameObject.SetActive(false);
					if(cs)
						cs.gameObject.SetActive(false);
					if(lv)
						lv.gameObject.GetComponent<UISprite>().enabled = true;

				}
		        n.activeRoot.SetActive(false);
				}
			}
		}
	
	/// <summary>
	/// Deserializes the asset bytes with an explicit LiteVersion root and returns null when no
	/// asset is given.
	/// </summary>
	private LiteContent Load (TextAsset asset){
		if(null != asset){
			using(StreamReader reader = new StreamReader(new MemoryStream(asset.bytes))){
				XmlRootAttribute root = new XmlRootAttribute();
				root.ElementName = "LiteVersion";
				root.IsNullable = true;
				
				XmlSerializer serializer = new XmlSerializer(typeof(LiteContent), root);
				LiteContent data = (LiteContent)serializer.Deserialize(reader);
				
				return data;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Marks a vehicle unlocked, adding it when it is absent; HandleUserWillSave later carries the
	/// flag into the save.
	/// </summary>
	public void SetUnlockedVehicle(string name){
		if(m_vehicles.ContainsKey(name)){
			m_vehicles[name] = true;
		}else{
			m_vehicles.Add(name, true);
		}
	}
	
}
