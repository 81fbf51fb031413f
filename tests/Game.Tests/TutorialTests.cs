using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests : IDisposable
{
	public TutorialTests() { Engine.Reset(); s_saved.Clear(); }
	public void Dispose() { Engine.Reset(); }

	// ---------------------------------------------------------------- the city tutorial's scenes

	static GameObject Node(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Button(string name, GameObject parent, GameObject target, string function)
	{
		GameObject go = Node(name, parent);
		go.AddComponent<BoxCollider>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}

	const string Vehicles = "<Vehicles><Category name=\"Police\"><Vehicles><Vehicle name=\"prefab_60042_policeCar\" cost=\"1\"><Customs><Custom name=\"prefab_60042_policeCar_a\" /></Customs></Vehicle></Vehicles></Category>"
		+ "<Category name=\"Fire\"><Vehicles><Vehicle name=\"prefab_60002_fireTruck\" cost=\"3\" /></Vehicles></Category></Vehicles>";

	// What the city scene holds for the tutorial: the camera, the UI root, the tutorial's neighborhood with its lot,
	// job spot, part spot and tutorial road, the neighborhood to unlock, the mission marker and the controllers.
	static void BuildCity()
	{
		// the singletons that outlive the level stand at the root; the rest under one root, all awake together
		List<GameObject> roots = new List<GameObject>();
		Func<string, GameObject> Root = name => { GameObject go = Node(name, null); go.SetActive(false); roots.Add(go); return go; };
		GameObject scene = Root("City Scene");

		Node("Events", scene).AddComponent<CityEventController>().prefabsEvent = new GameObject[0];
		Root("Missions").AddComponent<MissionController>().asset = new TextAsset("<Missions />");
		Root("Minigames").AddComponent<MinigameLauncher>().asset = new TextAsset("<Categories />");
		Root("Vehicle Parts").AddComponent<VehiclePartController>().asset = new TextAsset(Vehicles);
		GameObject vehicles = Node("Vehicles", scene);
		vehicles.AddComponent<VehicleFactory>().asset = new TextAsset(Vehicles);
		ItemController items = vehicles.AddComponent<ItemController>();
		items.asset = new TextAsset("<Items><Item name=\"prefab_bicycle\">10</Item></Items>");
		List<GameObject> props = new List<GameObject>();
		foreach (string name in new[] { TutorialController.TUT_ITEMNAME, "bench", "tree", "lamp", "bin", "flowers" })
		{
			GameObject prop = new GameObject(name);
			prop.AddComponent<MeshRenderer>();
			props.Add(Engine.MakePrefab(prop));
		}
		items.itemPrefabs = props.ToArray(); // more than a page of icons: the menu keeps them scrollable
		MinifigFactory minifigs = Node("Minifigs", scene).AddComponent<MinifigFactory>();
		minifigs.asset = new TextAsset("<Minifigs><Minifig name=\"citizenA\"><Material>citizenA</Material></Minifig></Minifigs>");
		GameObject custom = new GameObject("Custom Minifig");
		custom.SetActive(false);
		CustomMinifig customMinifig = custom.AddComponent<CustomMinifig>();
		customMinifig.head = customMinifig.body = customMinifig.legs = new SkinnedMeshRenderer[0];
		custom.SetActive(true);
		minifigs.minifigCustomizable = Engine.MakePrefab(custom);
		Node("Agents", scene).AddComponent<AgentFactory>();
		JobController jobs = Node("Jobs", scene).AddComponent<JobController>();
		jobs.signPrefabs = new GameObject[Enum.GetValues(typeof(JobType)).Length];
		foreach (JobType type in new[] { JobType.Police, JobType.Fire })
		{
			GameObject sign = new GameObject(type + " Sign");
			sign.AddComponent<BoxCollider>();
			sign.AddComponent<LaunchMinigameOnClick>().type = type;
			jobs.signPrefabs[type.ToIndex()] = Engine.MakePrefab(sign);
		}
		BuildingController buildings = Node("Buildings", scene).AddComponent<BuildingController>();
		buildings.asset = new TextAsset("<Buildings><Building name=\"School\">100</Building><Building name=\"TvStudio\">200</Building></Buildings>");
		buildings.emptyLot = Engine.MakePrefab(new GameObject("EmptyLot"));
		buildings.buildingPrefabs = new GameObject[(int)BuildingType.INVALID + 1];
		buildings.constructionPrefabs = new GameObject[(int)BuildingType.INVALID + 1];
		foreach (BuildingType type in new[] { BuildingType.School, BuildingType.TvStudio })
		{
			GameObject prefab = new GameObject(type.ToString());
			prefab.AddComponent<BuildingProp>().buildingGroup = BuildingGroup.City;
			GameObject spot = Node("Spot", prefab); // an item spot, L1
			spot.AddComponent<BoxCollider>();
			spot.AddComponent<ItemLot>();
			Node("Model", spot);
			buildings.buildingPrefabs[(int)type] = Engine.MakePrefab(prefab);
			buildings.constructionPrefabs[(int)type] = Engine.MakePrefab(new GameObject(type + "_rig"));
		}

		GameObject camera = Node("Main Camera", scene);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().fieldOfView = 60f;
		camera.AddComponent<CameraZoom>();
		camera.AddComponent<TopDownFocusCamera>();
		camera.AddComponent<ClickableInput>();
		camera.AddComponent<UICameraEnableDisable>();
		camera.AddComponent<LotInput>();
		camera.AddComponent<TopDownRotateCamera>();
		camera.transform.position = new Vector3(0f, 60f, -60f);
		camera.transform.LookAt(Vector3.zero);

		GameObject ui = Node("UI Root", scene);
		ui.tag = "UIRoot";
		GameObject uiCamera = Node("Camera (2)", ui);
		uiCamera.AddComponent<Camera>();
		Node("Buttons", Node("Anchor - Left", uiCamera));
		GameObject controls = Node("Camera Controls", Node("Anchor - Bottom Right", uiCamera));
		Button("Movement", controls, camera, "Pan");
		GameObject zooming = Node("Zooming", controls);
		Button("Zoom In", zooming, camera, "ZoomIn");
		Button("Zoom Out", zooming, camera, "ZoomOut");
		GameObject arrow = Node("Arrow", uiCamera);
		arrow.AddComponent<UITutorialArrow>();
		Node("Sprite", arrow).AddComponent<UISprite>();
		GameObject skip = Node("Skip Tutorial", uiCamera);
		UISkipTutorial skipButton = skip.AddComponent<UISkipTutorial>();
		skipButton.skipTutorial = Node("Skip", skip);
		skipButton.playTutorial = Node("Play", skip);
		GameObject avatar = Node("Avatar", uiCamera);
		avatar.AddComponent<UISprite>();
		avatar.AddComponent<UITutorialAvatar>();

		BuildMenu<UIBuildingMenu, UIBuildingConstructButton>(ui);
		BuildMenu<UIItemMenu, UIItemConstructButton>(ui);
		foreach (Transform t in ui.GetComponentsInChildren<Transform>(true))
			t.gameObject.layer = 5; // UI: out of the world taps

		GameObject tutorialHood = Node("NA01", scene);
		Neighborhood hood = tutorialHood.AddComponent<Neighborhood>();
		hood.neighborhoodId = TutorialController.TUT_NEIGHBORHOOD_ID;
		hood.unlocked = true;
		hood.activeRoot = Node("Active", tutorialHood);
		GameObject lot = Node("Lot", hood.activeRoot);
		lot.AddComponent<BoxCollider>();
		lot.AddComponent<BuildingLot>();
		Node("Model", lot);
		tutorialHood.AddComponent<JobDispatcher>();
		GameObject job = Node("Job", tutorialHood);
		job.transform.position = new Vector3(-20f, 0f, 0f);
		job.AddComponent<Job>().availableJobs = JobType.Police | JobType.Fire;
		GameObject part = Node("Part", tutorialHood);
		part.transform.position = new Vector3(20f, 0f, 0f);
		part.AddComponent<VehiclePartSpawn>();
		GameObject road = Node("Road", tutorialHood);
		road.AddComponent<Road>();
		road.AddComponent<AgentSpawnTutorial>();
		hood.roads = new Road[] { road.GetComponent<Road>() };
		hood.events = new CityEventSpawn[0];

		GameObject unlockHood = Node("NC01", scene);
		Neighborhood hood2 = unlockHood.AddComponent<Neighborhood>();
		hood2.neighborhoodId = TutorialController.TUT_UNLOCK_NEIGHBORHOOD_ID;
		hood2.activeRoot = Node("Active", unlockHood);
		hood2.roads = new Road[0];
		hood2.events = new CityEventSpawn[0];
		unlockHood.AddComponent<JobDispatcher>();
		GameObject unlockButton = Node("Unlock", Node("UINeighborhood", unlockHood));
		unlockButton.AddComponent<BoxCollider>();
		unlockButton.transform.parent.gameObject.AddComponent<UINeighborhood>().unlockButton = unlockButton.AddComponent<UIButton>();

		unlockHood.transform.position = new Vector3(40f, 0f, 40f);

		unlockHood.AddComponent<MissionSpawn>();
		BuildMissionUI(Node("Mission UI", scene));

		GameObject piece = new GameObject("Vehicle Part");
		piece.AddComponent<BoxCollider>().size = Vector3.one * 4f;
		piece.AddComponent<VehiclePart>();
		Node("Parts", scene).AddComponent<VehiclePartDispatcher>().partPrefab = Engine.MakePrefab(piece);
		Node("Tutorial", scene).AddComponent<TutorialController>().prefabBadge = Engine.MakePrefab(new GameObject("Badge"));

		roots.Remove(scene);
		roots.Add(scene);
		foreach (GameObject go in roots)
			go.SetActive(true);
	}

	// A lot menu (building or item): a grid of buttons made from the icon prefab, its close and confirm buttons.
	static void BuildMenu<TMenu, TButton>(GameObject ui) where TMenu : UILotMenu where TButton : Component
	{
		GameObject icon = new GameObject("Icon");
		icon.AddComponent<BoxCollider>();
		icon.AddComponent<UIToggle>();
		icon.AddComponent<UIGridIndex>();
		icon.AddComponent<UIDragScrollView>();
		UISprite iconSprite = Node("Sprite", icon).AddComponent<UISprite>();
		Component button = icon.AddComponent<TButton>();
		if (button is UIBuildingConstructButton) ((UIBuildingConstructButton)button).sprite = iconSprite;
		if (button is UIItemConstructButton) ((UIItemConstructButton)button).iconSprite = iconSprite;
		GameObject panel = Node("Panel", icon);
		Node("LiteVersion", panel).AddComponent<UISprite>();
		Node("Cost", panel).AddComponent<UILabel>();
		Node("Box", icon).AddComponent<UISprite>();
		Node("Selected", icon).AddComponent<UISprite>();

		GameObject menu = Node(typeof(TMenu).Name, ui);
		menu.SetActive(false);
		TMenu lotMenu = menu.AddComponent<TMenu>();
		if (lotMenu is UIBuildingMenu) { ((UIBuildingMenu)(object)lotMenu).buildingGroup = BuildingGroup.City; ((UIBuildingMenu)(object)lotMenu).buildingIcon = Engine.MakePrefab(icon); }
		if (lotMenu is UIItemMenu) ((UIItemMenu)(object)lotMenu).itemIcon = Engine.MakePrefab(icon);
		lotMenu.animationRoot = Node("Root", menu).transform;
		GameObject grid = Node("Grid", lotMenu.animationRoot.gameObject);
		UIGridShift shift = (lotMenu is UIItemMenu ? menu : grid).AddComponent<UIGridShift>();
		shift.grid = grid.AddComponent<UIGrid>();
		foreach (string side in new[] { "Left", "Right" })
		{
			GameObject arrow = Node("Arrow " + side, menu);
			arrow.AddComponent<BoxCollider>();
			arrow.AddComponent<UIButton>();
			UISprite sprite = Node("Sprite", arrow).AddComponent<UISprite>();
			if (side == "Left") shift.arrowLeft = sprite; else shift.arrowRight = sprite;
		}
		Node("Close", menu).AddComponent<BoxCollider>().gameObject.AddComponent<UILotInputUnselect>();
		Node("Confirm", menu).AddComponent<BoxCollider>().gameObject.AddComponent<UIConfirmConstruction>();
		menu.SetActive(true);
	}

	// The mission signs and the mission sheet they open (its tabs, studs reward and exit button).
	static void BuildMissionUI(GameObject root)
	{
		GameObject icon = new GameObject("Mission Icon");
		icon.AddComponent<BoxCollider>();
		icon.AddComponent<ShowMissionProgressOnClick>();

		GameObject tab = new GameObject("Tab");
		Node("CheckMark", tab);
		GameObject content = Node("Content", tab);
		content.AddComponent<UILabel>();
		content.AddComponent<UISprite>();
		GameObject studs = new GameObject("Studs");
		studs.AddComponent<UILabel>();

		GameObject sheet = new GameObject("UIMission");
		UIMission uiMission = sheet.AddComponent<UIMission>();
		uiMission.prefab = Engine.MakePrefab(tab);
		uiMission.prefabStud = Engine.MakePrefab(studs);
		uiMission.targetTab = Node("Tabs", sheet);
		uiMission.progressMission = Node("Progress", sheet).AddComponent<UILabel>();
		uiMission.target3DModel = Node("Model", sheet).transform;
		GameObject exit = Node("Exit", sheet);
		exit.AddComponent<BoxCollider>();
		exit.AddComponent<DestroyTargetOnClick>().target = sheet;
		foreach (Transform t in sheet.GetComponentsInChildren<Transform>(true))
			t.gameObject.layer = 5;

		UIMissionController controller = root.AddComponent<UIMissionController>();
		controller.prefabIcon = Engine.MakePrefab(icon);
		controller.prefabUI = Engine.MakePrefab(sheet);
	}

	// A level the tutorial passes through: its arrow and the button back to the city (inactive until built).
	static GameObject TutorialLevel(string name)
	{
		GameObject scene = Node(name, null);
		scene.SetActive(false);
		GameObject uiCamera = Node("UI Camera", scene);
		uiCamera.AddComponent<Camera>();
		GameObject arrow = Node("Arrow", uiCamera);
		arrow.AddComponent<UITutorialArrow>();
		Node("Sprite", arrow).AddComponent<UISprite>();
		GameObject city = Node("City Button", scene);
		city.AddComponent<BoxCollider>();
		city.AddComponent<LoadLevelOnClick>().levelName = TutorialController.TUT_CITY_SCENE_NAME;
		return scene;
	}

	// The garage: the icon of the police car (a toggle).
	static void BuildGarage()
	{
		GameObject scene = TutorialLevel("Garage Scene");
		GameObject icon = Node("Police Car", scene);
		icon.AddComponent<BoxCollider>();
		VehicleIcon vehicleIcon = icon.AddComponent<VehicleIcon>();
		vehicleIcon.vehicle = TutorialController.TUT_UNLOCK_VEHICLE;
		EventDelegate.Add(icon.AddComponent<UIToggle>().onChange, vehicleIcon.VehicleSelected);
		Node("Tutorial", scene).AddComponent<TutorialController>();
		scene.SetActive(true);
	}

	static string Outfit(string name)
	{
		return "<Minifig name=\"" + name + "\"><Material>" + name + "_mat</Material><Customization><Head gender=\"M\">" + name
			+ "_head</Head><Body gender=\"M\">" + name + "_body</Body><Legs gender=\"M\">" + name + "_legs</Legs></Customization><Accessories /><Unlocked>true</Unlocked></Minifig>";
	}

	// The minifig showroom: two customisable minifigs, the camera that picks one, the customisation panel (tagged
	// "UI") with a Prev and Next button per part, each sending the middle minifig its change, and the confirm buttons.
	static void BuildPlaza()
	{
		GameObject scene = TutorialLevel("Plaza Scene");
		scene.tag = "UIRoot";
		GameObject factory = Node("Minifigs", scene);
		factory.AddComponent<MinifigFactory>().asset = new TextAsset("<Minifigs>" + Outfit("surfer") + Outfit("pilot") + "</Minifigs>");
		GameObject eye = Node("Camera", scene);
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		eye.transform.position = new Vector3(0f, 1f, -10f);
		eye.AddComponent<KeyboardCamera>();
		eye.AddComponent<InputCustomisation>().layer = 1 << LayerMask.NameToLayer("Customization");
		GameObject row = Node("Row", scene);
		row.AddComponent<CustomMinifigController>();
		GameObject[] minifigs = new GameObject[2];
		for (int i = 0; i < minifigs.Length; i++)
		{
			minifigs[i] = Node("Minifig " + i, row);
			minifigs[i].transform.position = new Vector3(3f * i, 0f, 0f);
			minifigs[i].layer = LayerMask.NameToLayer("Customization");
			minifigs[i].AddComponent<Animator>();
			minifigs[i].AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			CustomMinifig custom = minifigs[i].AddComponent<CustomMinifig>();
			custom.head = new[] { Node("Head", minifigs[i]).AddComponent<SkinnedMeshRenderer>() };
			custom.body = new[] { Node("Body", minifigs[i]).AddComponent<SkinnedMeshRenderer>() };
			custom.legs = new[] { Node("Legs", minifigs[i]).AddComponent<SkinnedMeshRenderer>() };
		}

		GameObject panel = Node("UI Customization", scene);
		panel.tag = "UI";
		panel.AddComponent<UICustomMinifig>();
		string[] parts = { "HeadAccessory", "Head", "Body", "Legs" };
		for (int i = 0; i < parts.Length; i++)
		{
			GameObject part = Node(parts[i], panel);
			part.AddComponent<UICustomButton>().minifigParts = (UICustomButton.MinifigParts)i;
			foreach (string way in new[] { "Prev", "Next" })
			{
				GameObject button = Button(way, part, panel, way + parts[i]);
				button.AddComponent<UIButton>();
			}
		}
		UIConfirm confirm = Node("Confirm", scene).AddComponent<UIConfirm>();
		confirm.valid = Button("Valid", confirm.gameObject, confirm.gameObject, "Valid");
		confirm.cancel = Button("Cancel", confirm.gameObject, confirm.gameObject, "Cancel");
		Node("Tutorial", scene).AddComponent<ShowroomTutorial>();
		scene.SetActive(true);
	}

	// A minigame's results popups (and pause menu).
	static UIPopupController Popups(GameObject ui)
	{
		UIPopupController popups = ui.AddComponent<UIPopupController>();
		popups.pauseMenu = Node("Pause", ui);
		popups.pauseButton = Node("Pause Button", ui);
		popups.blur = Node("Blur", ui);
		popups.resultsWinMenu = Node("Win", ui);
		popups.resultsLoseMenu = Node("Lose", ui);
		return popups;
	}

	// A minigame level of the tutorial: its results popups (City and Restart buttons) and the tutorial piece it holds.
	static void BuildMinigame<TTutorial>() where TTutorial : Component
	{
		GameObject ui = Node("UI", null);
		ui.SetActive(false);
		UIPopupController popups = Popups(ui);
		UIPopupButtonGroup group = Node("Buttons", popups.resultsWinMenu).AddComponent<UIPopupButtonGroup>();
		GameObject city = Node("City", group.gameObject);
		city.AddComponent<LoadLevelOnClick>().levelName = "City";
		group.buttons = new GameObject[] { city, Node("Restart", group.gameObject) };
		popups.resultsWinMenu.SetActive(false);
		Node("Score", ui).AddComponent<Scoring>().gameObject.AddComponent<StudCounter>();
		Node("Tutorial", ui).AddComponent<TTutorial>();
		ui.SetActive(true);
	}

	// What the minigame's controller does on a win: it tells the listeners and shows the results.
	static void Win(JobType job)
	{
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", job, true);
		UIPopupController.ShowResults(true);
		Run(1);
	}

	static List<TutorialStage> s_saved = new List<TutorialStage>();

	// Plays frames, noting each tutorial stage the save holds.
	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step(0.05f);
			if (PlayerPrefs.HasKey(User.DEFAULT_ID) && (s_saved.Count == 0 || s_saved[s_saved.Count - 1] != SavedStage()))
				s_saved.Add(SavedStage());
		}
	}

	// A click, as NGUI gives it: only to a widget whose collider is on.
	static void Click(GameObject go)
	{
		if (go.collider == null || go.collider.enabled)
			go.SendMessage("OnClick");
		Run(1);
	}

	// A tap on a world object, where the main camera sees it.
	static void Tap(GameObject go)
	{
		Tap(go.transform.position);
	}

	static void Tap(Vector3 position)
	{
		Engine.SetMousePosition(Camera.main.WorldToScreenPoint(position));
		Engine.SetMouseButton(0, true);
		Run(1);
		Engine.SetMouseButton(0, false);
		Run(1);
	}

	// What the save holds.
	static UserData Saved()
	{
		UserEncapsulateData data = Lego.Serializer.DeserializeStringToObject<UserEncapsulateData>(PlayerPrefs.GetString(User.DEFAULT_ID));
		return Lego.Serializer.DeserializeStringToObject<UserData>(Lego.Serializer.Decompress(data.Data));
	}

	static TutorialStage SavedStage()
	{
		return Saved().tutorialStage;
	}

	// The player's part in each stage, as the tutorial's arrow shows it.
	static void Play(TutorialStage stage)
	{
		switch (stage)
		{
		case TutorialStage.Intro: // tap the lot, pick the school, confirm, close the menu
			Tap(GameObject.Find("Lot"));
			Run(60);
			Click(UIBuildingMenu.GetButton(BuildingType.School).gameObject);
			Click(UIBuildingMenu.GetConfirmButton().gameObject);
			Run(100);
			Click(UIBuildingMenu.GetCloseButton().gameObject);
			break;
		case TutorialStage.Zooming: // zoom in, then out, with the camera buttons
			for (int i = 0; i < 10; i++)
				Click(GameObject.Find(i < 5 ? "Zoom In" : "Zoom Out"));
			break;
		case TutorialStage.Jobs: // the police marker loads the tutorial chase; a win, back to the city
		case TutorialStage.MissionJobs: // the mission sign, the sheet's exit; the fire marker loads the tutorial firefighting
			if (stage == TutorialStage.MissionJobs)
			{
				Click(UnityEngine.Object.FindObjectOfType<ShowMissionProgressOnClick>().gameObject);
				Run(100);
				Click(GameObject.Find("Exit"));
				Run(60);
			}
			Click(UnityEngine.Object.FindObjectOfType<LoadLevelOnClick>().gameObject);
			Run(100);
			Win(stage == TutorialStage.Jobs ? JobType.Police : JobType.Fire);
			Click(UnityEngine.Object.FindObjectOfType<LoadLevelOnClick>().gameObject);
			break;
		case TutorialStage.Neighborhoods: // the unlock button of NC01
			Click(GameObject.Find("Unlock"));
			break;
		case TutorialStage.MissionBuildings: // the mission sign, the sheet's exit, the TV studio on the lot, a tap off the lot
			Click(UnityEngine.Object.FindObjectOfType<ShowMissionProgressOnClick>().gameObject);
			Run(60);
			Click(GameObject.Find("Exit"));
			Run(60);
			Tap(GameObject.Find("Lot"));
			Run(60);
			Click(UIBuildingMenu.GetButton(BuildingType.TvStudio).gameObject);
			Click(UIBuildingMenu.GetConfirmButton().gameObject);
			Run(100);
			Tap(new Vector3(0f, 0f, -30f));
			break;
		case TutorialStage.MinifigShowroom: // the showroom: a minifig picked, made over and kept; back to the city
			SceneManager.Instance.LoadLevel("Plaza");
			Run(100);
			MakeOver();
			Click(UnityEngine.Object.FindObjectOfType<LoadLevelOnClick>().gameObject);
			break;
		case TutorialStage.VehiclePartCollection: // a tap on the part
			Tap(UnityEngine.Object.FindObjectOfType<VehiclePartTutorial>().gameObject);
			break;
		case TutorialStage.VehicleShowroom: // the next start of the city sends the player to the garage: the police car, back to the city
			SceneManager.Instance.LoadLevel("City");
			Run(200);
			Click(GameObject.Find("Police Car"));
			Click(GameObject.Find("City Button"));
			break;
		}
		Run(300); // the stage's waits and the next level
	}

	// The showroom tutorial's part for the player: a tap on the minifig it points at, the button it points at for
	// each part, then the valid button.
	static void MakeOver()
	{
		Tap(GameObject.Find("Row/Minifig 1"));
		Run(30);
		foreach (string part in new[] { "HeadAccessory", "Head", "Body", "Legs" })
			Click(GameObject.Find("UI Customization/" + part + "/Prev"));
		Click(GameObject.Find("Confirm/Valid"));
		Run(40);
	}

	static void StartCity()
	{
		Boot.RegisterLevels();
		Engine.Levels["Garage"] = BuildGarage;
		Engine.Levels["Plaza"] = BuildPlaza;
		Engine.Levels[TutorialController.TUT_MINIGAME] = BuildMinigame<JobsTutorial>;
		Engine.Levels[TutorialController.TUT_MISSION_MINIGAME] = BuildMinigame<MissionJobsTutorial>;
		Launch.Level("City", BuildCity);
		Run(60);
	}

	[Theory]
	[InlineData(TutorialStage.Intro)] // a fresh save
	[InlineData(TutorialStage.MissionBuildings)] // the save the game wrote there, in a new session
	public void TheCityTutorialPlaysEachStageInOrderToCompletedSavingEach(TutorialStage from)
	{
		StartCity();
		for (TutorialStage stage = TutorialStage.Intro; stage < from; stage++)
			if (stage != TutorialStage.Construction) Play(stage);
		if (from != TutorialStage.Intro)
		{
			string save = PlayerPrefs.GetString(User.DEFAULT_ID);
			Engine.Reset();
			s_saved.Clear();
			PlayerPrefs.SetString(User.DEFAULT_ID, save);
			StartCity();
		}

		List<TutorialStage> expected = new List<TutorialStage>();
		for (TutorialStage stage = from; stage <= TutorialStage.Completed; stage++)
		{
			if (stage == TutorialStage.Construction)
				continue; // the construction is played at Intro
			expected.Add(stage);
			Play(stage);
		}

		Assert.Equal(expected, s_saved);
		Assert.Equal("City", Application.loadedLevelName);
		Assert.True(VehiclePartController.Instance.IsUnlocked(TutorialController.TUT_UNLOCK_VEHICLE));
	}

	[Fact]
	public void SkippingTheTutorialUnlocksItsRewardsAndReloadsTheCityCompleted()
	{
		StartCity();
		Play(TutorialStage.Intro);
		GameObject firstCity = GameObject.Find("City Scene");

		Click(GameObject.Find("Skip Tutorial"));
		Run(100);

		Assert.True(firstCity == null);
		Assert.Equal("City", Application.loadedLevelName);
		Assert.Equal(TutorialStage.Completed, SavedStage());
		Assert.True(User.Instance.GetNeighborhoodUnlocked(TutorialController.TUT_UNLOCK_NEIGHBORHOOD_ID));
		Assert.True(VehiclePartController.Instance.IsUnlocked(TutorialController.TUT_UNLOCK_VEHICLE));
		Assert.True(User.Instance.GetMinifigUnlocked(TutorialController.TUT_MISSION_REWARD));
		UISkipTutorial skip = UnityEngine.Object.FindObjectOfType<UISkipTutorial>();
		Assert.False(skip.skipTutorial.activeSelf);
		Assert.True(skip.playTutorial.activeSelf);
	}

	[Fact]
	public void TheShowroomTutorialLeadsAMakeOverOfTheMiddleMinifigThenBackToTheCity()
	{
		User.Instance.SetTutorialStage(TutorialStage.MinifigShowroom);
		Launch.Level("Plaza", BuildPlaza);
		Run(5);
		UITutorialArrow arrow = UnityEngine.Object.FindObjectOfType<UITutorialArrow>();
		Assert.Equal("Minifig 1", arrow.target.name);
		Assert.False(GameObject.Find("City Button").collider.enabled);

		MakeOver();

		Assert.Equal(TutorialPlazaStage.Completed, UnityEngine.Object.FindObjectOfType<ShowroomTutorial>().stage);
		Assert.Equal(TutorialStage.ShowCustomMinifig, SavedStage());
		CustomMinifigData kept = User.Instance.GetCustomMinifigs()[1];
		Assert.Equal(new[] { "pilot_mat", "pilot_mat", "pilot_mat" }, kept.parts);
		Assert.True(GameObject.Find("City Button").collider.enabled);
		Assert.Equal("City Button", arrow.target.name);
	}

	// ---------------------------------------------------------------- the minigame tutorials

	// The tutorial chase: its timer, score and studs, the countdown label, the police car, the results popups,
	// and the police tutorial with its popups (each up for maxDuration seconds).
	static PoliceChaseTutorial BuildChase(params float[] durations)
	{
		GameObject scene = Node("Chase Scene", null);
		scene.SetActive(false);
		Popups(Node("UI", scene));
		Node("Timer", scene).AddComponent<GameTimer>();
		Node("Score", scene).AddComponent<Scoring>().gameObject.AddComponent<StudCounter>();
		Node("Countdown", scene).AddComponent<UILabel>().gameObject.AddComponent<UICountdown>();
		GameObject car = Node("Police Car", scene);
		car.AddComponent<Rigidbody>();
		car.AddComponent<PhysicsVehicle>();
		car.AddComponent<PhysicsVehicleCrash>();
		car.AddComponent<PhysicsVehicleKeyboardInput>();
		car.AddComponent<PoliceCarController>();
		Node("Game", scene).AddComponent<ChaseGameController>();

		GameObject tutorialRoot = Node("Tutorial", scene);
		PoliceChaseTutorial tutorial = tutorialRoot.AddComponent<PoliceChaseTutorial>();
		tutorial.job = JobType.Police;
		tutorial.popups = new TutorialPopup[durations.Length];
		for (int i = 0; i < durations.Length; i++)
		{
			tutorial.popups[i] = Node("Popup " + i, tutorialRoot).AddComponent<TutorialPopup>();
			tutorial.popups[i].attachObjects = new GameObject[0];
			tutorial.popups[i].minDuration = 0f;
			tutorial.popups[i].maxDuration = durations[i];
		}
		scene.SetActive(true);
		return tutorial;
	}

	[Fact]
	public void TheChaseTutorialShowsItsPopupsInTurnAfterTheCountdownAndAWinMarksItDone()
	{
		PoliceChaseTutorial tutorial = BuildChase(1f, 2f);
		TutorialPopup first = tutorial.popups[0], second = tutorial.popups[1];
		Run(30); // the intro, as the drive intro camera ends it
		Messenger<float>.Broadcast("StartCountdown", 3f);
		Run(50);
		Assert.False(first.gameObject.activeSelf);

		Run(15); // the countdown is over: the first popup, for its second
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		Run(40);
		Assert.True(first == null);
		Assert.True(second.gameObject.activeSelf);
		Run(60);
		Assert.True(second == null);

		Messenger<bool>.Broadcast("CompleteLevel", true); // the thief is caught
		Run(2);
		Assert.True(User.Instance.GetMinigameTutorialCompleted(JobType.Police));
		Assert.True(Saved().minigameTutorial[JobType.Police.ToIndex()]);
	}

	[Fact]
	public void AChaseTutorialSavedAsDoneIsNotShownInTheNextGame()
	{
		UserData data = new UserData();
		data.minigameTutorial[JobType.Police.ToIndex()] = true;
		PlayerPrefs.SetString(User.DEFAULT_ID, Lego.Serializer.SerializeObjectToString(new UserEncapsulateData(Lego.Serializer.Compress(Lego.Serializer.SerializeObjectToString(data)))));
		PoliceChaseTutorial tutorial = BuildChase(1f);
		tutorial.gameObject.AddComponent<DestroyTutorial>().job = JobType.Police;
		Run(1);
		Assert.True(tutorial == null);
	}

	// A minigame's tutorial of the given kind with popups of a second each; the airplane's also has its two lane
	// popups and the track piece (on the left lane) whose lanes choose between them.
	static TutorialSequence BuildTutorial(Type kind, int count)
	{
		GameObject root = Node("Tutorial", null);
		root.SetActive(false);
		TutorialSequence tutorial = (TutorialSequence)root.AddComponent(kind);
		List<TutorialPopup> popups = new List<TutorialPopup>();
		for (int i = 0; i < count + (kind == typeof(AirplaneTutorial) ? 2 : 0); i++)
		{
			TutorialPopup popup = Node("Popup " + i, root).AddComponent<TutorialPopup>();
			popup.attachObjects = new GameObject[0];
			popup.minDuration = 0f;
			popup.maxDuration = 1f;
			popups.Add(popup);
		}
		tutorial.popups = popups.GetRange(0, count).ToArray();
		if (tutorial is AirplaneTutorial)
		{
			((AirplaneTutorial)tutorial).popupsLanes = popups.GetRange(count, 2).ToArray();
			popups[count].gameObject.SetActive(false);
			popups[count + 1].gameObject.SetActive(false);
			Node("Track", null).AddComponent<TutorialObject>().gameObject.AddComponent<TrackLane>().lanes = TrackLane.Lane.Left;
		}
		root.SetActive(true);
		return tutorial;
	}

	[Theory]
	[InlineData(typeof(PoliceChaseTutorial), "CompleteCountdown")]
	[InlineData(typeof(TutorialSequenceTutorialAfterCountdown), "CompleteCountdown")]
	[InlineData(typeof(CoastGuardTutorial), "CompleteIntro")]
	[InlineData(typeof(AirplaneTutorial), "CompleteIntro")]
	public void APopupThatLeavesTheTurnToTheSequenceEndsAfterItsLength(Type kind, string start)
	{
		TutorialSequence tutorial = BuildTutorial(kind, 4);
		tutorial.popups[0].autoNext = false;
		tutorial.popups[1].autoNext = false;
		TutorialPopup second = tutorial.popups[1], third = tutorial.popups[2];
		Run(1);
		Messenger.Broadcast(start);
		Run(35); // the first popup's second and the sequence's delay
		Assert.True(second.gameObject.activeSelf);
		Run(20); // the second one is still up for its second
		Assert.False(third.gameObject.activeSelf);
		Run(20);
		Assert.True(third.gameObject.activeSelf);
	}

	[Fact]
	public void AStepByStepPopupWaitsForTheNextStepWhateverItsLength()
	{
		TutorialSequence tutorial = BuildTutorial(typeof(TutorialStepByStep), 2);
		TutorialPopup first = tutorial.popups[0], second = tutorial.popups[1];
		first.useStepByStep = true;
		Run(1);
		Messenger.Broadcast("CompleteIntro");
		Run(100);
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);

		Messenger.Broadcast("NextStepTutorial"); // the step is done
		Run(20);
		Assert.True(first == null);
		Assert.True(second.gameObject.activeSelf);
	}

	// The train game's tutorial and its popups' UI root.
	static void BuildTrainTutorial()
	{
		GameObject ui = Node("UI Root", null);
		ui.AddComponent<UIRoot>();
		Node("Train Tutorial Popups", ui).AddComponent<UITrainTutorial>().popups = new GameObject[0];
		GameObject tutorial = Node("Train Tutorial", null);
		tutorial.SetActive(false);
		tutorial.AddComponent<TrainTutorial>().job = JobType.Train;
		tutorial.SetActive(true);
	}

	[Fact]
	public void AWonTrainTutorialIsSavedAndSkippedTheNextTime()
	{
		Engine.Levels["Train"] = BuildTrainTutorial;
		Application.LoadLevel("Train");
		Run(1);
		UnityEngine.Object.FindObjectOfType<TrainTutorial>().CompleteTutorial(); // as the game's controller does on a win
		Assert.True(Saved().minigameTutorial[JobType.Train.ToIndex()]);

		Application.LoadLevel("Train");
		Run(1);
		TrainTutorial again = UnityEngine.Object.FindObjectOfType<TrainTutorial>();
		Assert.Equal(TrainTutorial.TrainTutorialstage.Complete, again.Stage);
		again.OnBeginTutorial(); // the end of the intro
		Run(2);
		Assert.Null(UnityEngine.Object.FindObjectOfType<UIRoot>());
	}
}
