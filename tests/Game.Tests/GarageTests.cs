using System;
using UnityEngine;
using Xunit;

public class GarageTests : IDisposable
{
	public GarageTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	// The level, with the bundles SceneManager loads before it.
	static void Load(string level, Action build, params string[] bundles)
	{
		AssetBundleController controller = AssetBundleController.Instance;
		foreach (string bundle in bundles)
			controller.StartCoroutine(controller.LoadBundle(bundle));
		Engine.Levels[level] = build;
		Application.LoadLevel(level);
		Engine.Step();
	}

	static GameObject CategoryPrefab()
	{
		GameObject icon = new GameObject("CategoryIcon");
		icon.AddComponent<UICategoryIcon>().categoryIcon = Child(icon, "Icon").AddComponent<UISprite>();
		UIToggle toggle = icon.AddComponent<UIToggle>();
		toggle.eventReceiver = icon;
		toggle.functionName = "CategorySelected";
		icon.AddComponent<CategoryIcon>();
		icon.AddComponent<UIPanel>();
		icon.AddComponent<BoxCollider>();
		return Engine.MakePrefab(icon);
	}

	static GameObject VehiclePrefab()
	{
		GameObject icon = new GameObject("VehicleIcon");
		UIVehicleIcon script = icon.AddComponent<UIVehicleIcon>();
		script.position = Child(icon, "Position");
		script.UIProgress = Child(icon, "Progress");
		Child(script.UIProgress, "Label").AddComponent<UILabel>();
		icon.AddComponent<UIGridIndex>();
		UIToggle toggle = icon.AddComponent<UIToggle>();
		toggle.eventReceiver = icon;
		toggle.functionName = "VehicleSelected";
		icon.AddComponent<VehicleIcon>();
		icon.AddComponent<UIPanel>();
		icon.AddComponent<UIDragScrollView>();
		icon.AddComponent<BoxCollider>();
		return Engine.MakePrefab(icon);
	}

	static UISprite ShiftArrow(GameObject parent, string name)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		button.AddComponent<UIButton>();
		return Child(button, "Sprite").AddComponent<UISprite>();
	}

	// The garage scene: the turntable of three platforms, the showroom and its menu.
	static void BuildGarage()
	{
		GameObject platform = new GameObject("Platform");
		platform.SetActive(false);
		GarageCirclePlatform circle = platform.AddComponent<GarageCirclePlatform>();
		circle.targets = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject target = Child(platform, "Target" + i);
			target.AddComponent<DragObject>();
			target.AddComponent<PlatformsOrientation>();
			circle.targets[i] = target.transform;
		}
		platform.SetActive(true);
		new GameObject("Garage").AddComponent<Garage>();

		GameObject root = new GameObject("UI Garage");
		root.SetActive(false);
		UIGarage garage = root.AddComponent<UIGarage>();
		GameObject categories = Child(Child(root, "CategoriesPanel"), "Categories");
		categories.transform.parent.gameObject.AddComponent<SpringPanel>();
		garage.gridCategories = categories.AddComponent<UIGrid>();
		garage.gridCategories.cellWidth = 100;
		garage.gridVehicules = Child(root, "Vehicles").AddComponent<UIGrid>();
		UIGridShift shift = Child(root, "Shift").AddComponent<UIGridShift>();
		shift.grid = garage.gridVehicules;
		shift.arrowLeft = ShiftArrow(shift.gameObject, "Left");
		shift.arrowRight = ShiftArrow(shift.gameObject, "Right");
		garage.prefabsCategory = CategoryPrefab();
		garage.prefabVehicule = VehiclePrefab();
		garage.UILocked = Child(root, "Locked");
		garage.UILocked.AddComponent<UIDecals>().label = Child(garage.UILocked, "Price").AddComponent<UILabel>();
		for (int i = 0; i < 3; i++)
			Child(root, "Badge" + i).AddComponent<UICustom>().type = (UICustom.Custom)i;
		foreach (int val in new[] { 1, -1 })
		{
			GameObject arrow = Child(root, "Arrow" + val);
			arrow.AddComponent<BoxCollider>();
			UIArrowGarage script = arrow.AddComponent<UIArrowGarage>();
			script.platform = platform;
			script.val = val;
			script.angle = 120f * val;
		}
		root.SetActive(true);
	}

	static GameObject Find(string path) { return GameObject.Find(path); }

	static VehicleIcon Icon(string vehicle)
	{
		foreach (VehicleIcon icon in UnityEngine.Object.FindObjectsOfType<VehicleIcon>())
			if (icon.vehicle == vehicle) return icon;
		return null;
	}

	[Fact]
	public void BrowsingTheGarageTurnsTheChosenVehicleAndBuysItsDecal()
	{
		User.Instance.AddStuds(1000);
		Load("Garage", BuildGarage, "garagevehicles.unity3d");
		Engine.Run(3);
		Assert.NotNull(Find("Platform/Target0/prefab_60042_policeCar"));

		Icon("police_truck").SendMessage("OnClick");
		Assert.Equal("0/3[part0]", Icon("police_truck").GetComponentInChildren<UILabel>().text);
		Assert.Equal(Color.gray, Icon("police_truck").GetComponentInChildren<UILabel>().color);
		Assert.Equal("police_truck", Find("Platform/Target0/police_truck").name);

		foreach (CategoryIcon category in UnityEngine.Object.FindObjectsOfType<CategoryIcon>())
			if (category.vehicleType == VehicleType.Train) category.SendMessage("OnClick");
		Assert.NotNull(Find("Platform/Target2/train_engine"));
		Assert.NotNull(Icon("train_engine"));
		Assert.Null(Icon("prefab_60042_policeCar"));

		Messenger<VehicleType>.Broadcast("SelectCategory", VehicleType.Police);
		Find("UI Garage/Arrow1").SendMessage("OnClick");
		Engine.Run(80);
		GameObject locked = Find("UI Garage/Locked");
		Assert.True(locked.activeSelf);
		Assert.Equal("500$", locked.GetComponentInChildren<UILabel>().text);

		locked.SendMessage("OnClick");
		Assert.True(VehiclePartController.Instance.IsUnlocked("prefab_60042_policeCar_a"));
		Assert.Equal(500, User.Instance.GetStuds());
		Assert.False(locked.activeSelf);
	}

	[Fact]
	public void AVehiclesLadderOpensOnAClickTowardItsSideAndItsDoorFollowsADrag()
	{
		MainCamera();
		GameObject truck = new GameObject("Truck");
		GameObject ladder = Child(truck, "Ladder");
		ladder.SetActive(false);
		EaseBetweenAngle ease = ladder.AddComponent<EaseBetweenAngle>();
		RotateLadder rotate = ladder.AddComponent<RotateLadder>();
		ClickInteraction click = Child(ladder, "Handle").AddComponent<ClickInteraction>();
		click.target = ease;
		ladder.SetActive(true);

		GameObject door = Child(truck, "Door");
		RotatableObject hinge = door.AddComponent<RotatableObject>();
		door.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.1f);
		DragInteraction drag = door.AddComponent<DragInteraction>();
		drag.target = hinge;
		drag.sensitivity = 10f;
		Engine.Step();

		rotate.Direction(new Vector3(-5, 0, 0));
		click.SendMessage("OnClick");
		Engine.Run(60);
		Assert.Equal(90f, ease.CurrentAngle, 3);
		Assert.Equal(270f, ladder.transform.localEulerAngles.y, 1);

		click.SendMessage("OnClick");
		Engine.Run(60);
		Assert.Equal(0f, ease.CurrentAngle, 3);

		Engine.SetMousePosition(new Vector3(400, 300, 0));
		Engine.SetMouseButton(0, true);
		Engine.Step();
		Engine.SetMousePosition(new Vector3(400, 500, 0));
		Engine.Run(2);
		Engine.SetMouseButton(0, false);
		Engine.Step();
		Assert.InRange(hinge.position, 0.1f, 1f);
		Assert.Equal(hinge.position * 90f, door.transform.localEulerAngles.y, 2);
	}

	static GameObject MainCamera()
	{
		Engine.SetScreenSize(800, 600);
		GameObject eye = new GameObject("Camera");
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		eye.transform.position = new Vector3(0, 0, -10);
		return eye;
	}

	[Fact]
	public void ClickedPartsCountTowardTheCurrentVehicleUntilItUnlocksWithItsReward()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		VehiclePartController controller = VehiclePartController.Instance;
		Load("City_Mobile", () =>
		{
			MainCamera().AddComponent<ClickableInput>();
			GameObject panel = new GameObject("Popup");
			panel.SetActive(false);
			panel.AddComponent<UIPopupVehiclePart>().target = Child(panel, "Panel").transform;
			Child(panel, "Label").AddComponent<UILabel>();
			panel.SetActive(true);
			for (int i = 0; i < 3; i++)
			{
				GameObject part = new GameObject("Part" + i);
				part.AddComponent<BoxCollider>();
				part.AddComponent<VehiclePart>().vehicleType = VehicleType.Police;
			}
		});
		GameObject popup = Find("Popup");

		Engine.SetMousePosition(new Vector3(400, 300, 0));
		for (int i = 0; i < 3; i++)
		{
			Engine.SetMouseButton(0, true);
			Engine.Step();
			Engine.SetMouseButton(0, false);
			Engine.Step();
			if (i == 1) Assert.Equal("2/3[part0]", popup.GetComponentInChildren<UILabel>().text);
		}

		VehicleCategory police = controller.GetVehicleCategories()[(int)VehicleType.Police];
		Assert.True(police.vehicles[1].unlocked);
		Assert.True(police.vehicles[1].reward);
		Assert.Equal("police_helicopter", police.GetCurrent().name);
		Assert.Equal(0, police.count);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<VehiclePart>());
	}

	[Fact]
	public void UnlockingAllVehiclesReachesThePromotionsAndLockingAllLocksThem()
	{
		VehiclePartController controller = VehiclePartController.Instance;
		VehicleCategory police = controller.GetVehicleCategories()[(int)VehicleType.Police];
		Assert.False(controller.IsUnlocked("police_promo"));

		controller.UnlockedAllVehicles();
		Assert.True(controller.IsUnlocked("police_promo"));
		Assert.True(controller.IsUnlocked("prefab_60042_policeCar_b"));
		Assert.Equal("police_promo", police.GetCombinedVehicleList()[3].name);

		controller.LockAllVehicles();
		Assert.False(controller.IsUnlocked("police_promo"));
		Assert.Equal(3, police.GetCombinedVehicleList().Count);
	}

	static string[] Names(GameObject[] vehicles)
	{
		string[] names = new string[vehicles.Length];
		for (int i = 0; i < names.Length; i++) names[i] = vehicles[i].name;
		Array.Sort(names);
		return names;
	}

	[Fact]
	public void TheFactoryBuildsVehiclesByNameAndTrafficPerTypeForTheScene()
	{
		GameObject police = Resources.Load("prefab_60042_policeCar", typeof(GameObject)) as GameObject;
		Child(police, "driver");
		Engine.MakePrefab(police);
		foreach (string name in new[] { "train_engine", "prefab_60052_cargoWagonContainer" })
			(Resources.Load(name, typeof(GameObject)) as GameObject).AddComponent<TrainsTemplate>().type = TrainType.Freigth_A;

		Load("City", () => new GameObject("Wagon").AddComponent<TrailerVehicle>().vehicleName = "prefab_60052_cargoWagonContainer",
			"trafficvehicles.unity3d", "sharedvehicles.unity3d");
		VehicleFactory factory = VehicleFactory.Instance;
		GameObject withDriver = factory.Create("prefab_60042_policeCar");
		GameObject withoutDriver = factory.Create("prefab_60042_policeCar", false);
		Engine.Step();
		Assert.NotNull(withDriver.transform.FindChild("driver"));
		Assert.Null(withoutDriver.transform.FindChild("driver"));
		Assert.NotNull(Find("Wagon/prefab_60052_cargoWagonContainer"));
		Assert.Equal(new[] { "car_generic", "demolition_crane", "fire_truck", "great_truck", "prefab_60042_policeCar" },
			Names(factory.CreateEachUnlockedVehicleOneTime(Vehicle.Type.Land)));
		Assert.Empty(factory.CreateEachUnlockedVehicleOneTime(Vehicle.Type.Snow));
		Assert.Equal(new[] { "train_engine" }, Names(factory.CreateTrain(1, Vehicle.Type.Rail, TrainType.Freigth_A)));
		Assert.Equal(3, factory.CreateRailTrailers(3, Vehicle.Type.RailTrailer, TrainType.Freigth_A).Length);

		Load("Arctic", () =>
		{
			GameObject spot = new GameObject("Spot");
			spot.SetActive(false);
			spot.AddComponent<BoxCollider>();
			spot.AddComponent<SpawnRandomVehicle>().type = Vehicle.Type.Snow;
			spot.SetActive(true);
		}, "trafficvehicles.unity3d", "sharedvehicles.unity3d");
		Assert.NotNull(Find("Spot/arctic_snowmobile"));
		Assert.Empty(VehicleFactory.Instance.CreateEachUnlockedVehicleOneTime(Vehicle.Type.Land));
	}
}
