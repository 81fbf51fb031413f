using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CityBuildingTests : IDisposable
{
	public CityBuildingTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); GameController.lite = false; }

	// ---------------------------------------------------------------- the city scene's pieces

	static GameObject Inactive(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		go.SetActive(false);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static TextAsset Data(string name)
	{
		return Resources.Load("GameData/" + name, typeof(TextAsset)) as TextAsset;
	}

	// The main camera (still inactive), looking straight down on the origin from above.
	static GameObject MainCamera()
	{
		GameObject go = Inactive("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 100f, 0f);
		go.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		go.AddComponent<Camera>();
		return go;
	}

	// The city camera: zoom, focus, rotation, drag and keys, and the lot selection.
	static GameObject CityCamera()
	{
		GameObject go = MainCamera();
		go.AddComponent<CameraZoom>();
		go.AddComponent<TopDownFocusCamera>();
		go.AddComponent<TopDownRotateCamera>();
		go.AddComponent<TopDownWorldDragCamera>().useFixedHeight = true;
		go.AddComponent<TopDownKeyboardCamera>();
		go.AddComponent<LotInput>();
		go.SetActive(true);
		return go;
	}

	// A building prefab (low poly) or its construction rig: bricks under a root that ConstructionAnimation drops in.
	static GameObject Building(string name, bool rig, int itemSpots)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<BuildingProp>().buildingGroup = BuildingGroup.City;
		if (rig)
		{
			GameObject root = Child(go, "Bricks");
			for (int i = 0; i < 3; i++) Child(root, "Brick" + i).transform.localPosition = new Vector3(i, 0f, 0f);
			go.AddComponent<ConstructionAnimation>().root = root.transform;
		}
		else
			go.AddComponent<BuildingJob>().job = name == "School" ? JobType.Police : JobType.NONE;
		for (int i = 0; i < itemSpots; i++)
		{
			GameObject spot = Inactive("Spot" + i, go.transform);
			spot.transform.localPosition = new Vector3(6f * i, 0f, 0f);
			Child(spot, "Model");
			spot.AddComponent<BoxCollider>();
			spot.AddComponent<ItemLot>().mask = ItemCategory.Bench | ItemCategory.Tree;
			spot.SetActive(true);
		}
		return Engine.MakePrefab(go);
	}

	static GameObject Item(string name, ItemCategory category)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<ItemProp>().category = category;
		return Engine.MakePrefab(go);
	}

	static BuildingController Buildings()
	{
		GameObject go = Inactive("BuildingController");
		BuildingController controller = go.AddComponent<BuildingController>();
		controller.asset = Data("BuildingsCost");
		int count = Enum.GetValues(typeof(BuildingType)).Length;
		controller.buildingPrefabs = new GameObject[count];
		controller.constructionPrefabs = new GameObject[count];
		foreach (BuildingType type in new[] { BuildingType.School, BuildingType.Hospital })
		{
			controller.buildingPrefabs[(int)type] = Building(type.ToString(), false, 2);
			controller.constructionPrefabs[(int)type] = Building(type + "_Rig", true, 0);
		}
		controller.emptyLot = Engine.MakePrefab(new GameObject("EmptyLot"));
		go.SetActive(true);

		GameObject items = Inactive("ItemController");
		ItemController itemController = items.AddComponent<ItemController>();
		itemController.asset = Data("Items");
		itemController.itemPrefabs = new[] { Item("Bench", ItemCategory.Bench), Item("Tree", ItemCategory.Tree), Item("Fountain", ItemCategory.Decoration) };
		items.SetActive(true);
		return controller;
	}

	static BuildingLot Lot(string id, Vector3 position)
	{
		GameObject go = Inactive("BuildingLot");
		go.transform.position = position;
		Child(go, "Model");
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 8f, 0f);
		box.size = new Vector3(24f, 16f, 16f);
		BuildingLot lot = go.AddComponent<BuildingLot>();
		lot.id = id;
		go.SetActive(true);
		return lot;
	}

	static GameObject MenuIcon<T>(string name) where T : Component
	{
		GameObject icon = new GameObject(name);
		icon.AddComponent<BoxCollider>();
		icon.AddComponent<UIToggle>();
		icon.AddComponent<UIGridIndex>();
		GameObject panel = Child(icon, "Panel");
		Child(panel, "LiteVersion").AddComponent<UISprite>();
		Child(panel, "Cost").AddComponent<UILabel>();
		Child(icon, "Box").AddComponent<UISprite>();
		Child(icon, "Selected").AddComponent<UISprite>();
		icon.AddComponent<T>();
		return icon;
	}

	// A lot menu as the city's UI holds it (still inactive): its grid of buttons with the arrows that shift it, a confirm and a close button.
	static T LotMenu<T>(string name) where T : UILotMenu
	{
		GameObject go = Inactive(name);
		GameObject root = Child(go, "Animation");
		UIGridShift shift = go.AddComponent<UIGridShift>();
		shift.grid = Child(root, "Grid").AddComponent<UIGrid>();
		shift.arrowLeft = Arrow(root, "Left");
		shift.arrowRight = Arrow(root, "Right");
		GameObject confirm = Child(root, "Confirm");
		confirm.AddComponent<BoxCollider>();
		confirm.AddComponent<UIConfirmConstruction>();
		GameObject close = Child(root, "Close");
		close.AddComponent<BoxCollider>();
		close.AddComponent<UILotInputUnselect>();
		T menu = go.AddComponent<T>();
		menu.animationRoot = root.transform;
		return menu;
	}

	static UIItemMenu ItemMenu()
	{
		GameObject icon = MenuIcon<UIItemConstructButton>("ItemIcon");
		icon.GetComponent<UIItemConstructButton>().iconSprite = Child(icon, "Icon").AddComponent<UISprite>();
		UIItemMenu menu = LotMenu<UIItemMenu>("UIItemMenu");
		menu.itemIcon = Engine.MakePrefab(icon);
		menu.gameObject.SetActive(true);
		return menu;
	}

	static UIBuildingMenu BuildingMenu()
	{
		GameObject icon = MenuIcon<UIBuildingConstructButton>("BuildingIcon");
		icon.GetComponent<UIBuildingConstructButton>().sprite = Child(icon, "Icon").AddComponent<UISprite>();
		UIBuildingMenu menu = LotMenu<UIBuildingMenu>("UIBuildingMenu");
		menu.buildingGroup = BuildingGroup.City;
		menu.buildingIcon = Engine.MakePrefab(icon);
		menu.gameObject.SetActive(true);
		return menu;
	}

	static UISprite Arrow(GameObject parent, string name)
	{
		GameObject arrow = Child(parent, name);
		arrow.AddComponent<BoxCollider>();
		arrow.AddComponent<UIButton>();
		return Child(arrow, "Sprite").AddComponent<UISprite>();
	}

	// A tap on the screen point above a world point, as LotInput reads it.
	static void Click(Vector3 world)
	{
		Engine.SetMousePosition(Camera.main.WorldToScreenPoint(world));
		Engine.SetMouseButton(0, true);
		Engine.Step();
		Engine.SetMouseButton(0, false);
		Engine.Step();
	}

	// The city with its camera and controllers, and the user's school on lot NC01_1 at the origin.
	static BuildingLot SchoolLot(int studs)
	{
		CityCamera();
		Buildings();
		User.Instance.SetBuildingType("NC01_1", BuildingType.School);
		User.Instance.EarnStuds(studs);
		return Lot("NC01_1", Vector3.zero);
	}

	// ---------------------------------------------------------------- 1. buy and construct a building on a lot

	[Fact]
	public void AClickedLotBuysTheChosenBuildingRewindsTheOldOneAndSavesItsType()
	{
		BuildingLot lot = SchoolLot(1000);
		UIBuildingMenu menu = BuildingMenu();
		List<CityAudio.Audio> sounds = new List<CityAudio.Audio>();
		Callback<CityAudio.Audio, string> onAudio = (a, s) => sounds.Add(a);
		Messenger<CityAudio.Audio, string>.AddListener("Audio", onAudio);
		Engine.Run(3);
		Assert.Equal(BuildingType.School, lot.buildingType);

		Click(Vector3.zero);
		Engine.Run(60);
		Assert.True(menu.visible);

		UIBuildingMenu.GetButton(BuildingType.Hospital).SendMessage("OnClick");
		UIBuildingMenu.GetConfirmButton().SendMessage("OnClick");
		Engine.Run(300);
		Messenger<CityAudio.Audio, string>.RemoveListener("Audio", onAudio);

		Assert.Equal(400, User.Instance.GetStuds());
		Assert.Equal(BuildingType.Hospital, lot.buildingType);
		UnityEngine.Object.DestroyImmediate(User.Instance.gameObject);
		Assert.Equal(BuildingType.Hospital, User.Instance.GetBuildingType("NC01_1"));
		BuildingTag tag = lot.modelContainer.GetComponentInChildren<BuildingTag>();
		Assert.Equal(BuildingCategory.LowPoly, tag.category);
		Assert.Contains(CityAudio.Audio.RewindBrick, sounds); // the school rewound before the hospital dropped in
	}

	// ---------------------------------------------------------------- 2. place an item on a lot's spot

	[Fact]
	public void AnItemPlacedOnASpotIsPaidForAndSavedUnderItsBuildingLot()
	{
		BuildingLot lot = SchoolLot(100);
		BuildingMenu();
		UIItemMenu menu = ItemMenu();
		Engine.Run(3);
		Click(Vector3.zero);
		Engine.Run(60);

		Click(new Vector3(6f, 0f, 0f));
		Engine.Run(2);
		Assert.True(menu.visible);
		Assert.Null(UIItemMenu.GetButton("Fountain")); // locked: not offered
		UIItemMenu.GetButton("Bench").SendMessage("OnClick");
		UIItemMenu.GetConfirmButton().SendMessage("OnClick");

		Assert.Equal(50, User.Instance.GetStuds());
		BuildingItem item = ItemController.Instance.GetItemListForLot("NC01_1")[0];
		Assert.Equal("L2", item.spotID);
		Assert.Equal("Bench", item.name);
		Assert.Equal("Bench", lot.GetComponentsInChildren<ItemLot>()[1].modelContainer.GetChild(0).name);
	}

	[Fact]
	public void CancelPutsBackASpotsItemAndCloseUnselectsTheLot()
	{
		BuildingLot lot = SchoolLot(100);
		BuildingMenu();
		UIItemMenu menu = ItemMenu();
		GameObject cancel = Child(menu.animationRoot.gameObject, "Cancel");
		cancel.AddComponent<UICancelItem>();
		Engine.Run(3);
		Click(Vector3.zero);
		Engine.Run(60);
		Click(new Vector3(6f, 0f, 0f));
		Engine.Run(2);
		ItemLot spot = lot.GetComponentsInChildren<ItemLot>()[1];

		UIItemMenu.GetButton("Tree").SendMessage("OnClick");
		Assert.Equal("Tree", spot.modelContainer.GetChild(0).name);
		cancel.SendMessage("OnClick");
		Assert.Equal(0, spot.modelContainer.childCount);

		UIItemMenu.GetCloseButton().SendMessage("OnClick");
		Engine.Run(2);
		Assert.False(menu.visible);
		Assert.True(lot.collider.enabled);
		Assert.Equal(100, User.Instance.GetStuds());
	}

	// ---------------------------------------------------------------- 3. customise a building's five parts

	static GameObject Part(string name)
	{
		GameObject go = new GameObject(name);
		Child(go, name);
		return Engine.MakePrefab(go);
	}

	[Fact]
	public void AClickedBuildingFocusesTheToolCameraAndPart3RightAdvancesPartThree()
	{
		GameObject cam = MainCamera();
		cam.AddComponent<BuildingToolCamera>().layer = 1 << 0;
		cam.SetActive(true);
		GameObject toolUI = new GameObject("BuildingToolUI");
		toolUI.SetActive(false);
		GameObject hud = Inactive("UI Root");
		hud.AddComponent<UIBuidlingToolControler>().buildingToolUI = toolUI;
		hud.SetActive(true);
		GameObject tool = Inactive("BuildingCustomization");
		BuildingCustomizationController controller = tool.AddComponent<BuildingCustomizationController>();
		controller.buildingParts = new[] { Part("A"), Part("B"), Part("C") };
		tool.SetActive(true);
		GameObject building = Inactive("Building");
		building.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 10f);
		for (int i = 1; i <= 5; i++) Child(Child(building, "Part" + i + "Container"), "Part");
		building.AddComponent<BuildingTemplate>();
		building.SetActive(true);
		UIButton button = new GameObject("Part3Right").AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(controller.UpdateBuilding));
		Engine.Run(2);

		Click(building.transform.position);
		Engine.Run(200);
		Assert.True(toolUI.activeSelf);
		Assert.True(Vector3.Distance(cam.transform.position, new Vector3(0f, 1f, 10f)) < 0.1f);

		button.SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("B", building.transform.Find("Part3Container/Part").GetChild(0).name);
		Assert.Equal("A", building.transform.Find("Part2Container/Part").GetChild(0).name);
	}

	// ---------------------------------------------------------------- 4. unlock and buy a neighbourhood

	// A neighbourhood as the city holds it: its active and locked roots, its unlock UI with the cost label, a road with
	// its traffic joints, an event spawn, a vehicle part spawn and a police job spot; lots come under the active root.
	static Neighborhood District(string id, bool unlocked, params Vector3[] lots)
	{
		GameObject go = Inactive(id);
		GameObject active = Child(go, "Active");
		GameObject locked = Child(go, "Locked");
		GameObject ui = Child(locked, "UI");
		UIButton unlock = Child(ui, "Unlock").AddComponent<UIButton>();
		ui.AddComponent<UINeighborhood>().unlockButton = unlock;
		Child(ui, "Cost").AddComponent<UILabel>().gameObject.AddComponent<UINeighborhoodCost>();
		GameObject road = Child(active, "Road");
		Child(Child(road, "Traffic Joints"), "Joint_Top");
		Child(active, "EventSpawn").AddComponent<CityEventSpawn>();
		Child(active, "PartSpawn").AddComponent<VehiclePartSpawn>();
		Child(active, "JobSpot").AddComponent<Job>().availableJobs = JobType.Police;
		foreach (Vector3 position in lots) Lot(null, position).transform.parent = active.transform;
		Neighborhood district = go.AddComponent<Neighborhood>();
		go.AddComponent<JobDispatcher>();
		district.neighborhoodId = id;
		district.unlocked = unlocked;
		district.activeRoot = active;
		district.lockRoot = locked;
		district.roads = new[] { road.AddComponent<Road>() };
		district.events = active.GetComponentsInChildren<CityEventSpawn>();
		return district;
	}

	// The city's controllers that neighbourhoods call.
	static void NeighborhoodControllers()
	{
		GameObject go = Inactive("NeighborhoodController");
		go.AddComponent<NeighborhoodController>().asset = Data("NeighborhoodsCost");
		go.AddComponent<VehiclePartDispatcher>();
		go.AddComponent<CityEventController>().prefabsEvent = new GameObject[0];
		go.AddComponent<MinigameLauncher>().asset = Data("Minigames");
		GameObject sign = new GameObject("PoliceSign");
		sign.AddComponent<BoxCollider>();
		sign.AddComponent<LaunchMinigameOnClick>().type = JobType.Police;
		go.AddComponent<JobController>().signPrefabs = new[] { Engine.MakePrefab(sign) };
		go.SetActive(true);
	}

	// Neighbourhood NC02, still locked, in a city where the user has the given studs.
	static Neighborhood LockedDistrict(int studs)
	{
		Launch.Level(Boot.HubLevel);
		User.Instance.EarnStuds(studs);
		Neighborhood district = District("NC02", false);
		district.gameObject.SetActive(true);
		NeighborhoodControllers();
		Engine.Run(3);
		return district;
	}

	[Fact]
	public void ABoughtNeighborhoodCostsItsPriceAndOpensItsRoadsPartsAndJobs()
	{
		Neighborhood district = LockedDistrict(3000);
		Assert.False(district.activeRoot.activeSelf);

		district.GetComponentInChildren<UINeighborhood>().unlockButton.SendMessage("OnClick");
		Engine.Run(3);

		Assert.Equal(500, User.Instance.GetStuds());
		Assert.True(User.Instance.GetNeighborhoodUnlocked("NC02"));
		Assert.False(district.lockRoot.activeSelf);
		Assert.True(district.roads[0].traffic_Top && district.roads[0].pedestrians_Top);
		Assert.True(district.roads[0].transform.Find("Traffic Joints/Joint_Top").gameObject.activeSelf);
		GameObject part = UnityEngine.Object.FindObjectOfType<VehiclePartDispatcher>().Dispatch(VehicleType.Fire);
		Assert.Equal("PartSpawn", part.transform.parent.name);
		Assert.Equal(JobType.Police, district.transform.Find("Active/JobSpot").GetComponentInChildren<LaunchMinigameOnClick>().type);
	}

	// ---------------------------------------------------------------- 5. jobs in the city's buildings

	[Fact]
	public void ASchoolsPoliceSignOnItsLotLaunchesAChaseLevel()
	{
		Launch.Level(Boot.HubLevel);
		Buildings();
		User.Instance.SetBuildingType("NC01_1", BuildingType.School);
		Neighborhood district = District("NC01", true, Vector3.zero);
		district.transform.Find("Active/JobSpot").GetComponent<Job>().availableJobs = JobType.Fire;
		district.gameObject.SetActive(true);
		NeighborhoodControllers();
		UISprite badge = null;
		Engine.Levels["Loading"] = () =>
		{
			GameObject screen = Inactive("UILoading");
			UILoading loading = screen.AddComponent<UILoading>();
			loading.badge = badge = Child(screen, "Badge").AddComponent<UISprite>();
			loading.gameIcon = Child(screen, "Icon").AddComponent<UITexture>();
			screen.SetActive(true);
		};
		Engine.Run(5);

		BuildingLot lot = district.GetBuildingLot("NC01_1");
		LaunchMinigameOnClick sign = lot.GetComponentInChildren<LaunchMinigameOnClick>();
		Assert.Equal("Job Police", sign.name);
		sign.Invoke("OnClick", 0f); // in a frame, as NGUI delivers it
		Engine.Run(20);

		Assert.Equal("badgeLoadingChase", badge.spriteName);
		Assert.Equal("Chase_01_E", Application.loadedLevelName);
	}

	// ---------------------------------------------------------------- 6. the city camera

	// The city camera at 60 degrees over the origin, inside a 100 x 100 area; returns the point of the ground it looks at.
	static GameObject TiltedCityCamera()
	{
		GameObject go = MainCamera();
		go.transform.position = new Vector3(0f, 50f, -50f / Mathf.Tan(60f * Mathf.Deg2Rad));
		go.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
		go.AddComponent<CameraZoom>();
		go.AddComponent<TopDownFocusCamera>();
		go.AddComponent<TopDownRotateCamera>().useFixedHeight = true;
		go.AddComponent<TopDownWorldDragCamera>().useFixedHeight = true;
		go.AddComponent<TopDownKeyboardCamera>().sensitivity = 100f;
		go.SetActive(true);
		TopDownBoundingArea area = new GameObject("CameraArea").AddComponent<TopDownBoundingArea>();
		area.area = new Vector2(100f, 100f);
		area.target = go.transform;
		return go;
	}

	static Vector3 LookedAt(GameObject camera)
	{
		return MathUtil.PointOnRayAtHeight(new Ray(camera.transform.position, camera.transform.forward), 0f);
	}

	[Fact]
	public void TheCityCameraPansByDragAndKeysInsideItsAreaAndZooms()
	{
		GameObject cam = TiltedCityCamera();
		Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		Engine.SetMousePosition(centre);
		Engine.Run(2);

		Engine.SetMouseButton(0, true);
		Engine.Step();
		Engine.SetMousePosition(centre + new Vector3(100f, 0f, 0f));
		Engine.Run(60);
		Engine.SetMouseButton(0, false);
		Engine.Run(60);
		Assert.True(LookedAt(cam).x < -5f);

		Engine.SetAxis("Horizontal", 1f);
		Engine.Run(100);
		Engine.SetAxis("Horizontal", 0f);
		Assert.Equal(50f, LookedAt(cam).x, 1);

		cam.SendMessage("SetZoom", 1f);
		Engine.Run(200);
		Assert.Equal(20f, cam.GetComponent<Camera>().fieldOfView, 0);
	}

	[Fact]
	public void TheCityCameraCentresOnAFocusAndTurnsWhenAsked()
	{
		GameObject cam = TiltedCityCamera();
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(20f, 0f, 30f);
		Engine.Run(2);

		cam.SendMessage("Focus", target);
		cam.GetComponent<TopDownRotateCamera>().RotateBy(90f);
		Engine.Run(300);

		Assert.False(cam.GetComponent<TopDownKeyboardCamera>().enabled);
		Assert.True(Vector3.Distance(LookedAt(cam), target.position) < 0.5f);
		Assert.Equal(90f, cam.transform.eulerAngles.y, 0);
	}

	// ---------------------------------------------------------------- rules the jobs rest on

	[Fact]
	public void ABuildingTheUserCannotPayIsRefusedAndRemovingOneLeavesAnEmptyLot()
	{
		BuildingLot lot = SchoolLot(500);
		BuildingMenu();
		int refused = 0;
		Callback onNoStud = () => refused++;
		Messenger.AddListener("UI_NoStud", onNoStud);
		Engine.Run(3);
		Click(Vector3.zero);
		Engine.Run(60);

		UIBuildingMenu.GetButton(BuildingType.Hospital).SendMessage("OnClick");
		UIBuildingMenu.GetConfirmButton().SendMessage("OnClick");
		Engine.Run(10);
		Messenger.RemoveListener("UI_NoStud", onNoStud);
		Assert.Equal(1, refused);
		Assert.Equal(BuildingType.School, lot.buildingType);

		UIBuildingMenu.GetButton(BuildingType.INVALID).SendMessage("OnClick");
		UIBuildingMenu.GetConfirmButton().SendMessage("OnClick");
		Engine.Run(300);
		Assert.Equal(500, User.Instance.GetStuds());
		Assert.Equal(BuildingType.INVALID, User.Instance.GetBuildingType("NC01_1"));
		Assert.Equal("EmptyLot(Clone)", lot.modelContainer.GetChild(0).name);
	}

	[Fact]
	public void ANeighborhoodTheUserCannotPayShowsItsCostInRedAndStaysLocked()
	{
		Neighborhood district = LockedDistrict(1000);
		int refused = 0;
		Callback onNoStud = () => refused++;
		Messenger.AddListener("UI_NoStud", onNoStud);

		district.GetComponentInChildren<UINeighborhood>().unlockButton.SendMessage("OnClick");
		Engine.Run(3);
		Messenger.RemoveListener("UI_NoStud", onNoStud);

		UILabel cost = district.GetComponentInChildren<UINeighborhoodCost>().GetComponent<UILabel>();
		Assert.Equal("2,500$", cost.text);
		Assert.Equal(Color.red, cost.color);
		Assert.Equal(1, refused);
		Assert.Equal(1000, User.Instance.GetStuds());
		Assert.True(district.lockRoot.activeSelf);
	}

	[Fact]
	public void TheTutorialsLotIsEmptiedByItsNeighborhoodDuringTheConstructionStage()
	{
		Buildings();
		User.Instance.SetTutorialStage(TutorialStage.Construction);
		User.Instance.SetBuildingType("NA01_1_TUT", BuildingType.School);
		Neighborhood district = District("NA01", false, Vector3.zero);
		district.activeRoot.SetActive(false);

		district.gameObject.SetActive(true);

		BuildingLot lot = district.GetBuildingLot("NA01_1_TUT");
		Assert.Equal("EmptyLot(Clone)", lot.modelContainer.GetChild(0).name);
	}

	[Fact]
	public void TheLiteBuildOffersAndPricesOnlyTheBuildingsOfItsList()
	{
		GameController.lite = true;
		SchoolLot(0);
		BuildingMenu();
		Engine.Run(3);

		Assert.Equal("250$", UIBuildingMenu.GetButton(BuildingType.School).transform.Find("Panel/Cost").GetComponent<UILabel>().text);
		Assert.Null(UIBuildingMenu.GetButton(BuildingType.Hospital)); // not on the lite list: not offered
	}
}
