/*
 * Runs a staged, saved tutorial across the city and garage scenes. On awake it reads the saved
 * stage from User. In the city it then locks the scene down, disabling neighborhoods, job and part
 * dispatch, missions and scene transitions; otherwise it hides every object tagged "Tutorial".
 * Each stage's Begin coroutine prepares the scene: it focuses the camera, locks the lot, grants
 * studs, attaches a helper component and points the arrow. A public Complete method then goes
 * through SetStage, which saves the next stage and starts its coroutine. The arrow, avatar and
 * overlay helpers are shared by all stages.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Stage advances come through the public Complete methods. Some are named only as strings
/// (completeFunction, SetExitFunction), so renaming one silently breaks that link.
/// </summary>
public class TutorialController : SingletonBehaviour<TutorialController>
{
	/// <summary>
	/// Compared with Application.loadedLevelName. Most Begin coroutines exit at once unless their
	/// expected scene is loaded, so these must match the scene names exactly.
	/// </summary>
	public const string TUT_GARAGE_SCENE_NAME = "Garage";
	public const string TUT_CITY_SCENE_NAME = "City";

	/// <summary>
	/// The tutorial lot in this neighborhood is reused by the construction stage and the
	/// mission-building stage, and it is restored in Start for stages in between.
	/// </summary>
	public const string TUT_NEIGHBORHOOD_ID = "NA01";
	public const string TUT_BUILDINGLOT_ID = "NA01_1_TUT";
	public const string TUT_ITEMLOT_ID = "L1";
	public const BuildingType TUT_BUILDINGTYPE = BuildingType.School;
	public const string TUT_ITEMNAME = "prefab_bicycle";
	public const JobType TUT_JOBTYPE = JobType.Police;
	/// <summary>
	/// Level loaded by the LoadLevelOnClick that replaces the normal minigame launcher during the
	/// Jobs stage.
	/// </summary>
	public const string TUT_MINIGAME = "Chase_CityTutorial";

	/// <summary>
	/// This neighborhood is bought during the Neighborhoods stage and hosts the tutorial mission.
	/// The vehicle is locked during part collection and unlocked when the tutorial is skipped.
	/// </summary>
	public const string TUT_UNLOCK_NEIGHBORHOOD_ID = "NC01";
	public const string TUT_UNLOCK_VEHICLE = "prefab_60042_policeCar";

	/// <summary>
	/// Id of the mission built in TutorialMission; RemoveTutorialMission drops it by this id. The
	/// reward minifig stays locked until the mission stages grant it.
	/// </summary>
	public const string TUT_MISSION_ID = "TutorialMission";
	public const JobType TUT_MISSION_JOB = JobType.Fire;
	public const BuildingType TUT_MISSION_BUILDING = BuildingType.TvStudio;
	public const string TUT_MISSION_REWARD = "firefighterA";
	public const string TUT_MISSION_MINIGAME = "Firefighter_CityTutorial";

	public GameObject prefabBadge;
	/// <summary>
	/// May be left unassigned; both placement sites check it for null and then skip the mask.
	/// </summary>
	public GameObject prefabLotMask;

	/// <summary>
	/// Mirrors the stage saved in User and should change only through SetStage so the saved value
	/// and the running coroutine agree. Start compares it with &gt; and &lt;, so it depends on
	/// TutorialStage's declaration order.
	/// </summary>
	private TutorialStage m_stage;

	/// <summary>
	/// Found and disabled only in SetupCityForTutorial; BeginVehiclePartCollectionTutorial later
	/// dispatches the police part through it.
	/// </summary>
	private VehiclePartDispatcher m_partDispatcher;
	/// <summary>
	/// Added to the UIRoot object in SetupCityForTutorial and handed to ZoomTutorial for the zoom
	/// stage.
	/// </summary>
	private UICityTutorial m_uiTutorial;
	/// <summary>
	/// Arrow and avatar are looked up lazily with FindObjectOfType on first use and then cached.
	/// </summary>
	private UITutorialArrow m_tutorialArrow;
	private UITutorialAvatar m_tutorialAvatar;

	/// <summary>
	/// Created lazily on the main camera by HighlightObject(s) and destroyed by
	/// CompleteShowVehicleUnlockedTutorial.
	/// </summary>
	private OverlayBlocker m_overlay;

	/// <summary>
	/// These properties expose the constants through the instance, e.g.
	/// BeginVehiclePartCollectionTutorial reads unlockVehicle via Instance.
	/// </summary>
	public string unlockVehicle
	{
		get
		{
			return TutorialController.TUT_UNLOCK_VEHICLE;
		}
	}

	public string buildingIDTutorial
	{
		get
		{
			return TutorialController.TUT_BUILDINGLOT_ID;
		}
	}

	public BuildingType buildingTutorial
	{
		get
		{
			return TutorialController.TUT_BUILDINGTYPE;
		}
	}
	
	public BuildingType buildingMissionTutorial
	{
		get
		{
			return TutorialController.TUT_MISSION_BUILDING;
		}
	}
	
	public string tutoMissionID
	{
		get
		{
			return TutorialController.TUT_MISSION_ID;
		}
	}
	
	public string neighboorhoodID
	{
		get
		{
			return TutorialController.TUT_UNLOCK_NEIGHBORHOOD_ID;
		}
	}

	/// <summary>
	/// Read-only; callers move the tutorial on through the Complete methods, never by setting the
	/// stage.
	/// </summary>
	public TutorialStage stage
	{
		get
		{
			return m_stage;
		}
	}

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		// prevent attempted execution when Loading is destroyed
		if( !Exists ) { return; }

		// Loaded before anything else because every branch below and in Start depends on it.
		m_stage = User.Instance.GetTutorialStage();
		// The lockdown applies only in the city and only before ShowVehicleUnlocked. That lets the
		// final city step and a completed tutorial see the normal city, and a game closed near the
		// end doesn't rerun earlier steps.
		if (Application.loadedLevelName == TUT_CITY_SCENE_NAME && m_stage!=TutorialStage.ShowVehicleUnlocked && m_stage!=TutorialStage.Completed)
		{//stage completed : because if we close the game before the end of tutorial it is not necessary to run other tutorial
			if(m_stage==TutorialStage.VehiclePartCollection)
			{
				// Resuming at part collection relocks the reward vehicle, matching what that
				// stage's coroutine does.
				VehiclePartController.Instance.LockVehicle(TUT_UNLOCK_VEHICLE,1);
			}
			SetupCityForTutorial();
		}else{
			GameObject[] tuts =  GameObject.FindGameObjectsWithTag("Tutorial");
			for(int i=0;i<tuts.Length;i++){
				tuts[i].SetActive(false);
			}
						
			//Re-enable the mission controller for the rest of the scripts to work properly
			MissionController.Instance.enabled=true;
		}
		// Keeps the mission built by the mission stages out of the mission list once the tutorial
		// is done.
		if (m_stage == TutorialStage.Completed) {
			RemoveTutorialMission();
		}
		
		// Each listener added here is removed in OnDestroy; keep the pairs matched. The early
		// return above skips registration.
		Messenger<string>.AddListener("CreateMissionMenu", OnCreateMissionMenu);

		Messenger.AddListener("SkipTutorial", OnSkipTutorial);
	}

	protected override void OnDestroy()
	{
		Messenger<string>.RemoveListener("CreateMissionMenu", OnCreateMissionMenu);

		Messenger.RemoveListener("SkipTutorial", OnSkipTutorial);
		
		// Subscribed only in SetupCityForTutorial; removing a handler that was never added to a C#
		// event does nothing.
		User.onPurge -= HandleUserPurge;
		base.OnDestroy();
	}

	/// <summary>
	/// Runs after every Awake, so the singletons and scene objects used below are initialized.
	/// </summary>
	protected void Start()
	{
		if (Application.loadedLevelName == TUT_CITY_SCENE_NAME && m_stage!=TutorialStage.Completed && m_stage!=TutorialStage.ShowVehicleUnlocked )
		{
			ShowMissionProgressOnClick[] MissionButtons = FindObjectsOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick[];
			foreach(ShowMissionProgressOnClick mButton in MissionButtons)
			{
				mButton.gameObject.SetActive(false);
			}
			
			// Hides every neighborhood's UI and re-applies the visual unlock of those already
			// owned; BeginNeighborhoodsTutorial re-enables the one UI it needs.
			UnlockNeighborhoods();
			
			// disable btn load city in tutorial
			MovieBillboard[] lsMovieBillboard = FindObjectsOfType(typeof(MovieBillboard)) as MovieBillboard[];
			// Billboard colliders are turned off so they can't be clicked to load another city
			// during the tutorial.
			if(lsMovieBillboard!=null)
				for(int i =0; i < lsMovieBillboard.Length; i++)
					if( lsMovieBillboard[i] != null ){
						BoxCollider col = lsMovieBillboard[i].GetComponent<BoxCollider>();
						if(col != null)
							col.enabled = false;
					}
			
			// For stages strictly between Construction and MissionJobs, the school and bicycle
			// item are put back on the lot, since BeginConstructionTutorial emptied it. E.g.
			// resuming at Zooming refills it; resuming at Construction leaves the construction
			// coroutine to clear it.
			if(m_stage > TutorialStage.Construction && 
			   m_stage	< TutorialStage.MissionJobs 
			   ){
				User.Instance.SetBuildingType(TUT_BUILDINGLOT_ID, TUT_BUILDINGTYPE);
				ItemController.Instance.AddItemToLot(TUT_BUILDINGLOT_ID, new BuildingItem(TUT_ITEMLOT_ID, TUT_ITEMNAME));
				User.Instance.Save();
			}
		}

		// The showroom stage lives in the garage, so loading the city at that stage moves on to
		// the garage. BeginVehicleShowroomTutorial, started below, exits in the city.
		if (Application.loadedLevelName == TUT_CITY_SCENE_NAME && m_stage == TutorialStage.VehicleShowroom)
		{
			SceneManager.Instance.LoadLevel(TUT_GARAGE_SCENE_NAME);
		}

		// Starts the coroutine for the loaded stage; each coroutine checks the scene itself.
		ProgressTutorial();
	}
	
	/// <summary>
	/// Purging user data removes the controller along with its saved stage.
	/// </summary>
	private void HandleUserPurge (UserData data)
	{
		Destroy(gameObject);
	}

	public GameObject CreateBadge()
	{
		// Returns an unparented instance at the world origin; the caller places and destroys it.
		return Instantiate(prefabBadge, Vector3.zero, Quaternion.identity) as GameObject;
	}

	public void HideArrow()
	{
		// Resets the avatar pose and cancels a pending show, so an arrow scheduled by SetArrow
		// within its delay never reappears.
		if(m_tutorialAvatar == null)
			m_tutorialAvatar = FindObjectOfType(typeof(UITutorialAvatar)) as UITutorialAvatar;
		if(m_tutorialAvatar)
			m_tutorialAvatar.SetPose(AvatarPose.None);
		// Cancelling by name works because SetArrow starts this coroutine through the string
		// overload.
		StopCoroutine("ShowArrowAfterSeconds");
		if(m_tutorialArrow == null)
			m_tutorialArrow = FindObjectOfType(typeof(UITutorialArrow)) as UITutorialArrow;
		m_tutorialArrow.SetHidden(true);
	}
	public void SetArrow(Transform target, Vector3 offset, bool worldSpace = false)
	{
		if(m_tutorialArrow == null)
			m_tutorialArrow = FindObjectOfType(typeof(UITutorialArrow)) as UITutorialArrow;
		// A repeated call with the same target returns here, so the show delay is not restarted.
		if(m_tutorialArrow.target == target)
			return;

		StopCoroutine("ShowArrowAfterSeconds");
		m_tutorialArrow.target = target;
		m_tutorialArrow.targetIsInWorldSpace = worldSpace;
		m_tutorialArrow.offset = offset;
		// Shown after 0.16 seconds. The string form is needed so HideArrow and the next SetArrow
		// can stop it by name.
		StartCoroutine("ShowArrowAfterSeconds", 0.16f);
	}

	/// <summary>
	/// Same as the overload above, but also sets the arrow's rotation from the given Euler angles.
	/// </summary>
	public void SetArrow(Transform target, Vector3 offset, Vector3 EulerRotation, bool worldSpace = false)
	{
		if(m_tutorialArrow == null)
			m_tutorialArrow = FindObjectOfType(typeof(UITutorialArrow)) as UITutorialArrow;
		if(m_tutorialArrow.target == target)
			return;
		
		StopCoroutine("ShowArrowAfterSeconds");
		m_tutorialArrow.target = target;
		m_tutorialArrow.targetIsInWorldSpace = worldSpace;
		m_tutorialArrow.offset = offset;
		m_tutorialArrow.rotation = EulerRotation;
		StartCoroutine("ShowArrowAfterSeconds", 0.16f);
	}
	
	private IEnumerator  ShowArrowAfterSeconds (float delay)
	{
		// After the delay, the avatar switches to its Hey pose and the arrow is unhidden together.
		yield return new WaitForSeconds(delay);
		
		if(m_tutorialAvatar == null)
			m_tutorialAvatar = FindObjectOfType(typeof(UITutorialAvatar)) as UITutorialAvatar;
		if(m_tutorialAvatar)
			m_tutorialAvatar.SetPose(AvatarPose.Hey);
		m_tutorialArrow.SetHidden(false);
	}

	private void SetStage(TutorialStage stage)
	{
		m_stage = stage;
		// Saved before the next coroutine starts, so quitting during a stage resumes at that stage
		// on the next load.
		User.Instance.SetTutorialStage(m_stage);
		User.Instance.Save();
		// Starts the new stage in the current scene; coroutines for another scene exit until that
		// scene loads and Start calls this again.
		ProgressTutorial();
	}
	
	private void ProgressTutorial()
	{
		// Intro and Construction share one coroutine. Completed has no case, so nothing starts.
		switch (m_stage)
		{
		case TutorialStage.Intro:
		case TutorialStage.Construction:
			StartCoroutine(BeginConstructionTutorial());
			break;
		case TutorialStage.Zooming:
			StartCoroutine(BeginZoomTutorial());
			break;
		case TutorialStage.Jobs:
			StartCoroutine(BeginJobsTutorial());
			break;
		case TutorialStage.Neighborhoods:
			StartCoroutine(BeginNeighborhoodsTutorial());
			break;
		case TutorialStage.MissionBuildings:
			StartCoroutine(BeginMissionBuildingsTutorial());
			break;
		case TutorialStage.MissionJobs:
			StartCoroutine(BeginMissionJobsTutorial());
			break;
		case TutorialStage.MinifigShowroom:
			StartCoroutine(BeginMinifigShowroomTutorial());
			break;
		case TutorialStage.ShowCustomMinifig:
			StartCoroutine(BeginShowMinifigTutorial());
			break;
		case TutorialStage.VehiclePartCollection:
			StartCoroutine(BeginVehiclePartCollectionTutorial());
			break;
		case TutorialStage.VehicleShowroom:
			StartCoroutine(BeginVehicleShowroomTutorial());
			break;
		case TutorialStage.ShowVehicleUnlocked:
			StartCoroutine(BeginShowVehicleUnlockedTutorial());
			break;
		}
	}
	
	private void SetupCityForTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			return;
		
		Neighborhood[] allNeighborhoods = Neighborhood.GetAll();
		foreach (Neighborhood neighborhood in allNeighborhoods)
		{
			// Every neighborhood stops dispatching jobs and is disabled, showing its lock visuals
			// with the active root hidden. The stages re-enable only the pieces they use.
			neighborhood.GetComponent<JobDispatcher>().DispatchAvailable = false;
			neighborhood.enabled = false;
			
			if (neighborhood.lockRoot)
				neighborhood.lockRoot.SetActive(true);
			if (neighborhood.buildings)
				neighborhood.buildings.BroadcastMessage("SetupBuildings", false, SendMessageOptions.DontRequireReceiver);
			if (neighborhood.environement)
				neighborhood.environement.BroadcastMessage("SetupBuildings", false, SendMessageOptions.DontRequireReceiver);
			neighborhood.activeRoot.SetActive(false);
		}
		
		// Re-enabled only in the non-tutorial branch of OnSingletonAwake, so it stays off for the
		// whole tutorial in this scene.
		MissionController.Instance.enabled = false;
		
		m_partDispatcher = FindObjectOfType(typeof(VehiclePartDispatcher)) as VehiclePartDispatcher;
		if (m_partDispatcher)
			m_partDispatcher.enabled = false;
		
		m_tutorialArrow = FindObjectOfType(typeof(UITutorialArrow)) as UITutorialArrow;
		
		// Create UI.
		var uiRoot = GameObject.FindWithTag("UIRoot");
		// Requires an object tagged UIRoot; the tutorial UI component is added to it each time the
		// city is set up.
		m_uiTutorial = uiRoot.AddComponent<UICityTutorial>();
		
		if(m_stage != TutorialStage.ShowVehicleUnlocked)
		{
			// Transition launchers and the City Extensions panels are hidden so the player can't
			// leave the guided flow.
			LaunchTransitionOnClick[] launchers = FindObjectsOfType(typeof(LaunchTransitionOnClick)) as LaunchTransitionOnClick[];
			for(int i = 0; i < launchers.Length; i++)
			{
				launchers[i].gameObject.SetActive(false);
			}
			
			GameObject cityExtensions = GameObject.Find("City Extensions");
			if(cityExtensions)
			{
				UIPanel[] panels = cityExtensions.GetComponentsInChildren<UIPanel>();
				for(int i = 0; i < panels.Length; i++)
				{
					panels[i].gameObject.SetActive(false);
				}
			}
		}
		// Creates and enables the overlay with nothing highlighted.
		HighlightObject(null);
		
		// Removed in OnDestroy.
		User.onPurge += HandleUserPurge;
	}

	void OnSkipTutorial()
	{
		if(m_stage == TutorialStage.Completed)
		{
			// Tutorial is completed, but we are replaying it. If we skip,
			// just go back to the begining and reset the tutorial.
			StopAllCoroutines();
			// Replaying after completion: skipping resets to Intro and reloads the city, so the
			// tutorial begins again from construction.
			RemoveTutorialMission();

			SetStage(TutorialStage.Intro);
			SceneManager.Instance.LoadLevel(TUT_CITY_SCENE_NAME);
		}
		else
		{
			StopAllCoroutines();
			RemoveTutorialMission();

			// Skipping mid-tutorial grants what the tutorial would have: the neighborhood (bought
			// only if still locked), the vehicle and the reward minifig. It then marks the
			// tutorial Completed.
			Neighborhood neighborhood = Neighborhood.GetById( TUT_UNLOCK_NEIGHBORHOOD_ID );
			UnityEngine.Debug.Log(neighborhood);
			if(neighborhood != null && !neighborhood.unlocked)
			{
				NeighborhoodController.Instance.PurchaseNeighborhood( TUT_UNLOCK_NEIGHBORHOOD_ID );
				neighborhood.Unlock(Neighborhood.UnlockType.Visual);//don't use studs
			}

			VehiclePartController.Instance.UnlockVehicle(TUT_UNLOCK_VEHICLE, 1);

			User.Instance.SetMinifigUnlocked(TUT_MISSION_REWARD, true);

			SetStage(TutorialStage.Completed);

			SceneManager.Instance.LoadLevel(TUT_CITY_SCENE_NAME);
			
			// Logs the same analytics event as finishing normally.
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict["category"] = "Tutorial";
			dict["action"] = "Completed";
			AnalyticsManager.Instance.LogEvent(dict);
		}
	}

	private void UnlockNeighborhoods()
	{
		Neighborhood[] allNeighborhoods = Neighborhood.GetAll();
		foreach (Neighborhood neighborhood in allNeighborhoods)
		{
			// Every neighborhood's UI is disabled.
			neighborhood.SetUIEnabled(false);
			
			// Unlock visually.
			if (neighborhood.unlocked)
				neighborhood.Unlock(Neighborhood.UnlockType.Visual);
		}
	}

	private IEnumerator BeginConstructionTutorial()
	{
		if(Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			yield break;

		// The mask is placed at the lot's model container and parented to the lot so it follows
		// it.
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		if (null != prefabLotMask && lot!=null) {
			GameObject lotMask = Instantiate(prefabLotMask, lot.modelContainer.position, lot.modelContainer.rotation) as GameObject;
			lotMask.transform.parent = lot.transform;
		}
		// Each yield return 0 waits one frame between setup steps.
		yield return 0;
		
		if (lot != null)
		{
			BuildingLotTutorial buildingLotTutorial = lot.gameObject.AddComponent<BuildingLotTutorial>();
			buildingLotTutorial.itemLotId = string.Empty;
			buildingLotTutorial.requiredBuildingType = TUT_BUILDINGTYPE;
			// itemLotId is empty, so only the building is required. completeFunction names this
			// class's method as a string.
			buildingLotTutorial.completeFunction = "CompleteConstructionTutorial";
			
			lot.enabled = true;
			// Sent as a message, so a lot without a CreateEmptyLot receiver ignores it.
			lot.SendMessage("CreateEmptyLot", SendMessageOptions.DontRequireReceiver);
			
			yield return 0;
			// Uses BuildingType.School directly, as SetSolo below does. If TUT_BUILDINGTYPE
			// changes, these must change with it.
			UIBuildingMenu.GetButton(BuildingType.School).gameObject.AddComponent<UIBuildingConstructButtonTutorial>();
			
			// Remove buildings from lot for tutorial.
			UIBuildingMenu.SetConfirmButtonEnabled(false);
			// The lot is emptied so the player builds the school from scratch, even when resuming.
			User.Instance.SetBuildingType( TUT_BUILDINGLOT_ID, BuildingType.INVALID);
			ItemController.Instance.RemoveAllItemsFromLot(TUT_BUILDINGLOT_ID);
			
			// Give the player enough studs to build only one building
			if(!User.Instance.HasStuds(BuildingController.Instance.GetPrice( TUT_BUILDINGTYPE )))
			{
				// Adds the full price only when the player can't afford it. E.g. price 500 with
				// 200 owned adds 500, leaving 700.
				User.Instance.AddStuds( BuildingController.Instance.GetPrice( TUT_BUILDINGTYPE ));
			}
			User.Instance.Save();
			
			
			// Camera input is disabled while the lot is focused and the menu is narrowed to the
			// single building.
			Camera.main.SendMessage("Focus", lot.transform);
			Camera.main.BroadcastMessage("SetInputEnabled", false);
			yield return 0;
			UIBuildingMenu.SetSolo(BuildingType.School);
			UIBuildingMenu.SetCloseButtonEnabled(false);
			UIBuildingMenu.SetConfirmButtonEnabled(false);
			HighlightObject(lot.gameObject);
			// The arrow appears one second after focusing, 60 units above the lot in world space.
			yield return new WaitForSeconds(1);
			SetArrow(lot.transform, new Vector3(0,60,0), true);
		}
		
		// Locking grid shifting in both menus keeps the player on the offered entry.
		UIBuildingMenu buildingMemu = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
		if(buildingMemu)
		{
			UIGridShift gridShift = buildingMemu.GetComponentInChildren<UIGridShift>();
			if(gridShift)
				gridShift.LockShift = true;
		}
		
		UIItemMenu itemMemu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
		if(itemMemu)
		{
			UIGridShift gridShift = itemMemu.GetComponentInChildren<UIGridShift>();
			if(gridShift)
				gridShift.LockShift = true;
		}
		
		yield return 0;
	}
	
	public void CompleteConstructionTutorial()
	{
		SetStage(TutorialStage.Zooming);
	}

	private IEnumerator BeginZoomTutorial()
	{
		// This stage has no scene check; it relies on the lookups below being null-checked.
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		if( neighborhood )
		{
			BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
			if( lot )
			{
				lot.enabled = true;
				// The lot's collider is off and its items are locked so tapping the lot doesn't
				// reopen the building menus.
				lot.collider.enabled = false;
				lot.LockItems();
				yield return 0;
				
				Camera.main.SendMessage("Focus", lot.transform);
				Camera.main.BroadcastMessage("SetInputEnabled", false);
			}
		}

		// ZoomTutorial on the camera drives this stage with the tutorial UI.
		ZoomTutorial zoomTutorial = Camera.main.gameObject.AddComponent<ZoomTutorial>();
		zoomTutorial.SetUI(m_uiTutorial);
		yield return 0;
		// Zoom is reset one frame after ZoomTutorial is added.
		Camera.main.SendMessage("SetZoom", 0f);
		
	}
	
	// *see ZoomTutorial.cs
	public void CompleteZoomTutorial()
	{
		// Zooming UI is turned off before moving on to Jobs.
		m_uiTutorial.SetZoomingEnabled(false);
		SetStage(TutorialStage.Jobs);
	}
	
	private IEnumerator BeginJobsTutorial()
	{
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		if(neighborhood == null)
			yield break;
		
		// Only the tutorial neighborhood gets jobs unlocked.
		neighborhood.Unlock(Neighborhood.UnlockType.Jobs);
		
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		lot.LockItems();
		
		JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
		// Dispatch is allowed just long enough for one police job. If it fails, the stage is
		// completed at once and the tutorial moves to Neighborhoods.
		dispatcher.DispatchAvailable = true;
		if(!dispatcher.Dispatch(TUT_JOBTYPE))
		{
			CompleteJobsTutorial();
			yield break;
		}
		dispatcher.DispatchAvailable = false;

		Camera.main.BroadcastMessage("SetInputEnabled", false);
		Camera.main.BroadcastMessage("SetZoom", 0f);
		yield return new WaitForSeconds(1);
										
		// The normal minigame launcher is disabled and a LoadLevelOnClick on the same object loads
		// the tutorial minigame instead.
		LaunchMinigameOnClick launchOnClick = dispatcher.GetComponentInChildren<LaunchMinigameOnClick>();
		if(launchOnClick)
			launchOnClick.enabled = false;

		LoadLevelOnClick loadOnClick = launchOnClick.gameObject.AddComponent<LoadLevelOnClick>();
		loadOnClick.levelName = TUT_MINIGAME;
		
		Camera.main.SendMessage("Focus", loadOnClick.transform.parent);
		// Only the UI camera input comes back on; the world camera input broadcast off above stays
		// off.
		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
		SetArrow(loadOnClick.transform, new Vector3(0,70,0), true);
		yield return 0;
	}
	
	public void CompleteJobsTutorial()
	{
		SetStage(TutorialStage.Neighborhoods);
	}
	
	private IEnumerator BeginNeighborhoodsTutorial()
	{
		if(Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			yield break;

		Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		// Only this neighborhood's UI is re-enabled after UnlockNeighborhoods hid them all.
		unlockNeighborhood.SetUIEnabled(true);
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1);
		
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		lot.LockItems();
		
		UINeighborhood uiNeighborhood = unlockNeighborhood.GetComponentInChildren<UINeighborhood>();

		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
		Camera.main.SendMessage("Focus", uiNeighborhood.transform);
		// EventDelegate.Set replaces the button's onClick list, so clicking unlock runs
		// CompleteNeighborhoodsTutorial instead of the normal handler.
		EventDelegate.Set(uiNeighborhood.unlockButton.onClick, new EventDelegate.Callback(CompleteNeighborhoodsTutorial));
		// The neighborhood's price is added only if the player can't already afford it.
		if(!User.Instance.HasStuds(NeighborhoodController.Instance.GetPrice( TUT_UNLOCK_NEIGHBORHOOD_ID )))
		{
			User.Instance.AddStuds( NeighborhoodController.Instance.GetPrice( TUT_UNLOCK_NEIGHBORHOOD_ID ) );
		}
		User.Instance.Save();
		SetArrow(uiNeighborhood.transform, new Vector3(0,70,0), true);
		yield return 0;
	}
	
	private void CompleteNeighborhoodsTutorial()
	{
		HideArrow();
		Neighborhood neighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		UINeighborhood uiNeighborhood = neighborhood.GetComponentInChildren<UINeighborhood>();
		// The callback is removed again so later clicks don't rerun this completion.
		if(uiNeighborhood)
			EventDelegate.Remove(neighborhood.GetComponentInChildren<UINeighborhood>().unlockButton.onClick, new EventDelegate.Callback(CompleteNeighborhoodsTutorial));
		
		// The purchase is made here because the button's own onClick was replaced.
		NeighborhoodController.Instance.PurchaseNeighborhood( TUT_UNLOCK_NEIGHBORHOOD_ID );
		neighborhood.Unlock(Neighborhood.UnlockType.Visual);
		Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.PurchaseNeighborhood, TUT_UNLOCK_NEIGHBORHOOD_ID, MessengerMode.DONT_REQUIRE_LISTENER);

		User.Instance.Save();
		SetStage(TutorialStage.MissionBuildings);
	}

	private IEnumerator BeginMissionBuildingsTutorial()
	{
		if(Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			yield break;
		
		//Deactivate everything unnecessary

		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		// The lot is kept locked and unclickable while the player is guided to the mission.
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		lot.LockItems();

		Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		unlockNeighborhood.Unlock(Neighborhood.UnlockType.Visual);
		// Creates and dispatches the tutorial mission in the newly bought neighborhood.
		TutorialMission(TUT_UNLOCK_NEIGHBORHOOD_ID);

		Camera.main.BroadcastMessage("SetInputEnabled", false);

		yield return new WaitForSeconds(1);

		Camera.main.SendMessage("Focus", unlockNeighborhood.transform);
		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);

		ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		// The mission progress object is tinted white to stand out;
		// ContinueMissionBuildingsTutorial_1 turns it gray again.
		uiMission.gameObject.SetColor(Color.white);
		SetArrow(uiMission.transform, new Vector3(0,35,0), true);
	}

	private IEnumerator ContinueMissionBuildingsTutorial_1()
	{
		// Started by name through MissionTutorial's exit function, set in
		// WaitAndAttachMissionTutorial.
		HideArrow();
		ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		if(uiMission)
			uiMission.gameObject.SetColor(Color.gray);

		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		lot.LockItems();

		if (null != prefabLotMask) {
			GameObject lotMask = Instantiate(prefabLotMask, lot.modelContainer.position, lot.modelContainer.rotation) as GameObject;
			lotMask.transform.parent = lot.transform;
		}

		// tutorial
		BuildingLotTutorial buildingLotTutorial = lot.gameObject.AddComponent<BuildingLotTutorial>();
		// The lot now requires the mission's building plus the bicycle item on item lot L1.
		buildingLotTutorial.requiredBuildingType = TUT_MISSION_BUILDING;
		buildingLotTutorial.itemLotId = TUT_ITEMLOT_ID;
		buildingLotTutorial.itemName = TUT_ITEMNAME;
		buildingLotTutorial.completeFunction = "CompleteMissionsBuildingTutorial";

		UIBuildingMenu.SetSolo(BuildingType.TvStudio);
		UIBuildingMenu.SetCloseButtonEnabled(false);
		UIBuildingMenu.SetConfirmButtonEnabled(false);
		
		UIBuildingMenu.GetButton(BuildingType.TvStudio).gameObject.AddComponent<UIBuildingConstructButtonTutorial>();
		yield return 0;
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1);
		
		// The collider is re-enabled only after the one-second wait so the lot can be tapped once
		// the camera has moved.
		lot.collider.enabled = true;
		HighlightObject(lot.gameObject);
		Camera.main.SendMessage("Focus", lot.transform);
		// Studs needed are the building price plus the item price. E.g. 300 + 100 = 400; if the
		// player can't afford 400, the full 400 is added.
		int requiredStud = BuildingController.Instance.GetPrice( TUT_MISSION_BUILDING );
		requiredStud += ItemController.Instance.GetItemPrice( TUT_ITEMNAME );
		if(!User.Instance.HasStuds(requiredStud))
		{
			User.Instance.AddStuds( requiredStud );
		}
		
		SetArrow(lot.transform, new Vector3(0,60,0), true);
		
		// Grid shifting is locked again so both menus stay on the offered entries.
		UIBuildingMenu buildingMemu = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
		if(buildingMemu)
		{
			UIGridShift gridShift = buildingMemu.GetComponentInChildren<UIGridShift>();
			if(gridShift)
				gridShift.LockShift = true;
		}
		
		UIItemMenu itemMemu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
		if(itemMemu)
		{
			UIGridShift gridShift = itemMemu.GetComponentInChildren<UIGridShift>();
			if(gridShift)
				gridShift.LockShift = true;
		}
	}

	public void CompleteMissionsBuildingTutorial()
	{
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		// The lot gets an OnFocused message with this object before the stage advances.
		lot.SendMessage("OnFocused", gameObject);

		SetStage(TutorialStage.MissionJobs);
	}

	private IEnumerator BeginMissionJobsTutorial() {
		if(Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			yield break;
		
		HideArrow();
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		lot.LockItems();

		Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		unlockNeighborhood.Unlock(Neighborhood.UnlockType.Visual);
		// Creates the tutorial mission again for this stage.
		TutorialMission(TUT_UNLOCK_NEIGHBORHOOD_ID);
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1);

		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
		Camera.main.SendMessage("Focus", unlockNeighborhood.transform);

		ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		if(uiMission)
			uiMission.gameObject.SetColor(Color.white);

		// Same arrow placement as the mission-building stage; MissionTutorial then calls
		// ContinueMissionJobsTutorial_1.
		SetArrow(uiMission.transform, new Vector3(0,35,0), true);
	}

	private IEnumerator ContinueMissionJobsTutorial_1() {
		HideArrow();

		ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		if(uiMission)
			uiMission.gameObject.SetColor(Color.gray);
		
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		lot.LockItems();

		JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
		dispatcher.DispatchAvailable = true;
		// One fire mission is set for this neighborhood and the jobs are re-registered, so the
		// dispatch below has a fire job to send.
		dispatcher.numberMissions[TUT_MISSION_JOB.ToIndex()] = 1;
		dispatcher.RegisterJobs();
		// If dispatch fails, the stage completes at once and moves on to the minifig showroom.
		if(!dispatcher.Dispatch(TUT_MISSION_JOB)) {
			CompleteMissionJobsTutorial();
			yield break;
		}
		dispatcher.DispatchAvailable = false;
		
		ShowMissionProgressOnClick showProgress = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		// The mission progress collider is disabled so it can't reopen the mission menu during
		// this step.
		showProgress.collider.enabled = false;
		yield return 0;
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1);
		
		LaunchMinigameOnClick launchOnClick = dispatcher.GetComponentInChildren<LaunchMinigameOnClick>();
		if(launchOnClick)
			launchOnClick.enabled = false;
		
		// The launcher is swapped for a LoadLevelOnClick that loads the firefighter tutorial
		// minigame.
		LoadLevelOnClick loadOnClick = launchOnClick.gameObject.AddComponent<LoadLevelOnClick>();
		loadOnClick.levelName = TUT_MISSION_MINIGAME;
		
		Camera.main.SendMessage("Focus", loadOnClick.transform.parent);
		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
		SetArrow(loadOnClick.transform, new Vector3(0,70,0), true);
	}

	public void CompleteMissionJobsTutorial()
	{
		SetStage(TutorialStage.MinifigShowroom);
	}

	private IEnumerator BeginMinifigShowroomTutorial()
	{
		if(Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			yield break;

		// Makes sure a completed tutorial mission exists. If none is found, the mission is
		// created, fetched as the default and completed here.
		MissionData mission = MissionController.Instance.GetCompletedMission( TUT_MISSION_ID );
		if(mission == null){
			TutorialMission(TUT_MISSION_ID);
			mission = MissionController.Instance.GetDefaultMission(TUT_MISSION_ID);
			if (mission != null) {
				MissionController.Instance.CompleteMission(mission);
			}
		}
		// The reward is reset and the minifig relocked so this step can grant it.
		// CompleteMinifigShowroomTutorial sets rewarded back to true.
		if(mission != null && mission.rewarded == true) {
			mission.rewarded = false;
			if(User.Instance.GetMinifigUnlocked(mission.minifig)) {
				User.Instance.SetMinifigUnlocked(mission.minifig, false);
			}
		}

		yield return 0;
	}
	
	public void CompleteMinifigShowroomTutorial()
	{
		MissionData mission = MissionController.Instance.GetCompletedMission( TUT_MISSION_ID );
		if (mission != null && mission.rewarded == false) {
			mission.rewarded = true;
		}
		SetStage(TutorialStage.ShowCustomMinifig);
	}

	private IEnumerator BeginShowMinifigTutorial()
	{
		if(Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			yield break;

		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		// AgentTutorial on the neighborhood runs this step; OnCustomMinifig selects which message
		// it handles.
		AgentTutorial agentTutorial = neighborhood.gameObject.AddComponent<AgentTutorial>();
		if(agentTutorial)
			agentTutorial.SendMessage("OnCustomMinifig", SendMessageOptions.DontRequireReceiver);
		

		yield return 0;
	}

	public void CompleteShowMinifigTutorial()
	{
		SetStage(TutorialStage.VehiclePartCollection);
	}
	
	private IEnumerator BeginVehiclePartCollectionTutorial()
	{
		if(Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			yield break;
		
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);

		// Part collection is unlocked in both tutorial neighborhoods.
		neighborhood.Unlock(Neighborhood.UnlockType.Parts);
		
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		lot.LockItems();
		
		Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		unlockNeighborhood.Unlock(Neighborhood.UnlockType.Parts);
		
		VehiclePartController.Instance.LockVehicle(TutorialController.Instance.unlockVehicle,1);
		
		// Dispatches one police part; the first VehiclePart found gets the tutorial component and
		// the highlight.
		m_partDispatcher.Dispatch(VehicleType.Police);
		
		VehiclePart part = FindObjectOfType(typeof(VehiclePart)) as VehiclePart;
		VehiclePartTutorial partTuto =  part.gameObject.AddComponent<VehiclePartTutorial>();
		HighlightObject(partTuto.gameObject);
		
		Camera.main.SendMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1);
		
		// Camera clicking is re-enabled directly on ClickableInput so the part can be tapped.
		Camera.main.GetComponent<ClickableInput>().SetInputEnabled(true);
		Camera.main.SendMessage("Focus", partTuto.transform);
		SetArrow(partTuto.transform, new Vector3(0,30,0), true);
	}
	
	public void CompleteVehiclePartCollectionTutorial()
	{
		SetStage(TutorialStage.VehicleShowroom);
	}
	
	private IEnumerator BeginVehicleShowroomTutorial()
	{
		// Runs only in the garage; VehicleShowroomTutorial on this object drives the showroom
		// step.
		if(Application.loadedLevelName != TUT_GARAGE_SCENE_NAME)
			yield break;
		
		gameObject.AddComponent<VehicleShowroomTutorial>();
		
		yield return 0;
	}

	public void CompleteVehicleShowroomTutorial()
	{
		SetStage(TutorialStage.ShowVehicleUnlocked);
	}
	
	private IEnumerator BeginShowVehicleUnlockedTutorial()
	{
		if(Application.loadedLevelName != TUT_CITY_SCENE_NAME)
			yield break;
		
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		// Same pattern as the custom minifig step, with the OnVehicleUnlocked message.
		AgentTutorial agentTutorial = neighborhood.gameObject.AddComponent<AgentTutorial>();
		if(agentTutorial)
			agentTutorial.SendMessage("OnVehicleUnlocked", SendMessageOptions.DontRequireReceiver);
		
		
		yield return 0;
	}
	
	public void CompleteShowVehicleUnlockedTutorial()
	{
		SetStage(TutorialStage.Completed);
		
		// Destroys only the OverlayBlocker component; the camera object stays.
		Destroy(m_overlay);
		
		Dictionary<string,string> dict = new Dictionary<string, string>();
		dict["category"] = "Tutorial";
		dict["action"] = "Completed";
		AnalyticsManager.Instance.LogEvent(dict);
	}
	
	private void OnCreateMissionMenu(string id)
	{
		// The id is ignored, so every mission menu creation starts the wait.
		StartCoroutine(WaitAndAttachMissionTutorial());
	}
	
	private IEnumerator WaitAndAttachMissionTutorial()
	{
		// Waits one frame for the mission menu's UIMission to exist.
		yield return 0;
		
		UIMission ui = FindObjectOfType(typeof(UIMission)) as UIMission;
		MissionTutorial missionTutorial = ui.gameObject.AddComponent<MissionTutorial>();
		
		// In other stages the component is still added, but no tutorial is started on it.
		if(m_stage == TutorialStage.MissionBuildings){
			missionTutorial.SetExitFunction(gameObject, "ContinueMissionBuildingsTutorial_1");
			missionTutorial.StartMissionBuildingsTutorial();
		}
		else if(m_stage == TutorialStage.MissionJobs)
		{
			missionTutorial.SetExitFunction(gameObject, "ContinueMissionJobsTutorial_1");
			missionTutorial.StartMissionJobsTutorial();
		}
	}
	
	/// <summary>
	/// Builds the tutorial mission with one fire minigame and the reward minifig. Both shown
	/// callers rely on dispatch defaulting to true.
	/// </summary>
	void TutorialMission(string neighborhoodId, bool dispatch = true){
		MissionData mission = new MissionData();
		mission.id = TUT_MISSION_ID;
		mission.neighborhoodId = neighborhoodId;
		mission.minigames[TUT_MISSION_JOB.ToIndex()] = 1;
		mission.buildings[19] = 1;
		mission.minifig = TUT_MISSION_REWARD;
		
		//this minifig must be locked for the mission/tutorial
		if(User.Instance.GetMinifigUnlocked(TUT_MISSION_REWARD))
		{
			// The reward is locked so completing the mission has something to grant.
			User.Instance.SetMinifigUnlocked(TUT_MISSION_REWARD, false);
		}
		//Add Missions
		MissionController.Instance.AddMission(mission); 
		// Neighborhood buildings are refreshed only when the mission became active.
		MissionData newMission = MissionController.Instance.GetActiveMission(mission.id);
		if(newMission != null)
		{
			MissionController.Instance.UpdateBuildingsForNeighborhood();
		}
		if(dispatch)
		{
			// If dispatch fails, CreateMission is broadcast with the mission; a missing listener
			// is allowed.
			if(!MissionController.Instance.Dispatch(mission))
			{
				//dispatch mission failed
				Messenger<MissionData>.Broadcast("CreateMission", mission, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
	
	void RemoveTutorialMission(){
		MissionController.Instance.RemoveMission(TUT_MISSION_ID);
	}

	/// <summary>
	/// Clears the overlay and adds only the given object; null just clears it.
	/// </summary>
	public void HighlightObject(GameObject obj)
	{
		if(null == m_overlay)
		{
			m_overlay = Camera.main.gameObject.GetOrAddComponent<OverlayBlocker>();
		}
		
		m_overlay.enabled = true;
		m_overlay.Clear();
		if(null != obj)
			m_overlay.AddObject(obj);
	}
	
	public void HighlightObjects(GameObject[] obj)
	{
		if(null == m_overlay)
		{
			m_overlay = Camera.main.gameObject.GetOrAddComponent<OverlayBlocker>();
		}
		
		m_overlay.enabled = true;
		m_overlay.Clear();
		if (null != obj)
		foreach (var o in obj)
		{
			// Each array entry is added after the clear; a null array only clears and enables the
			// overlay.
			m_overlay.AddObject(o);
		}
	}
}
