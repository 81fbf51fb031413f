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
		GameObject decal = Child(Resources.Load("prefab_60042_policeCar", typeof(GameObject)) as GameObject, "Decal");
		decal.SetActive(false);
		decal.AddComponent<MeshFilter>().sharedMesh = new Mesh { uv = new[] { Vector2.zero } };
		decal.AddComponent<DecalController>();
		Engine.MakePrefab(decal.transform.parent.gameObject);
		decal.SetActive(true);
		User.Instance.AddStuds(1000);
		Launch.Level("Garage", BuildGarage);
		Engine.Run(3);
		Assert.Equal(new Vector2(0.25f, 0), Find("Platform/Target1/prefab_60042_policeCar/Decal").GetComponent<MeshFilter>().mesh.uv[0]);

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

	[Fact]
	public void ASavedCategoryKeepsItsUnlocksAndAPartCountBelowTheCostOfItsCurrentVehicle()
	{
		VehicleCategory police = VehiclePartController.Instance.GetVehicleCategories()[(int)VehicleType.Police];
		VehicleCategory saved = VehicleCategory.Load(Resources.Load("GameData/Vehicles") as TextAsset)[(int)VehicleType.Police];
		saved.vehicles[2].unlocked = true;
		saved.current = "police_truck";
		saved.count = 10;

		police.CopyFrom(saved);
		Assert.True(police.vehicles[2].unlocked);
		Assert.Equal("police_truck", police.GetCurrentName());
		Assert.Equal(2, police.count);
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
		Launch.Level("City_Mobile", () =>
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

		Launch.Level("City", () => new GameObject("Wagon").AddComponent<TrailerVehicle>().vehicleName = "prefab_60052_cargoWagonContainer");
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

		Launch.Level("Arctic", () =>
		{
			GameObject spot = new GameObject("Spot");
			spot.SetActive(false);
			spot.AddComponent<BoxCollider>();
			spot.AddComponent<SpawnRandomVehicle>().type = Vehicle.Type.Snow;
			spot.SetActive(true);
		});
		Assert.NotNull(Find("Spot/arctic_snowmobile"));
		Assert.Empty(VehicleFactory.Instance.CreateEachUnlockedVehicleOneTime(Vehicle.Type.Land));
	}

	// What the characters bundle holds beside art: each accessory's MinifigAccessory.
	static void Accessories()
	{
		string[] names = { "prefab_wigMan02ReddishBrown", "prefab_policeCap", "prefab_walkieTalkie", "prefab_wigWoman01CoolYellow" };
		AccessoryType[] types = { AccessoryType.Head, AccessoryType.Head, AccessoryType.RightHand, AccessoryType.Head };
		for (int i = 0; i < names.Length; i++)
			(Resources.Load(names[i], typeof(GameObject)) as GameObject).AddComponent<MinifigAccessory>().type = types[i];
	}

	static GameObject MinifigPrefab(string name)
	{
		GameObject minifig = new GameObject(name);
		minifig.AddComponent<Animator>();
		Child(Child(minifig, "Spine"), "Head");
		Child(minifig, "RightHand");
		Child(minifig, "Mesh").AddComponent<SkinnedMeshRenderer>();
		return Engine.MakePrefab(minifig);
	}

	static MinifigFactory Factory(GameObject minifig, GameObject customizable)
	{
		GameObject go = new GameObject("MinifigFactory");
		go.SetActive(false);
		MinifigFactory factory = go.AddComponent<MinifigFactory>();
		factory.asset = Resources.Load("Minifigs") as TextAsset;
		factory.minifig = minifig;
		factory.minifigCustomizable = customizable;
		go.SetActive(true);
		return factory;
	}

	static string Outfit(GameObject minifig)
	{
		return minifig.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name;
	}

	[Fact]
	public void TheFarmPlacesTheUnlockedMinifigsOutfittedFromTheCatalogue()
	{
		Accessories();
		User.Instance.lastMinifigUnlocked = "police_officer";
		Launch.Level("City", () =>
		{
			Factory(MinifigPrefab("Minifig"), null);
			GameObject farm = new GameObject("Farm");
			farm.SetActive(false);
			MinifigFarmSpawner spawner = farm.AddComponent<MinifigFarmSpawner>();
			spawner.prefab = new GameObject("Spot");
			spawner.badgePrefab = Engine.MakePrefab(new GameObject("Badge"));
			farm.SetActive(true);
		});
		Engine.Step();

		System.Collections.Generic.List<string> farm = new System.Collections.Generic.List<string>();
		foreach (Animator minifig in UnityEngine.Object.FindObjectsOfType<Animator>())
			if (minifig.transform.parent != null) farm.Add(Outfit(minifig.gameObject));
		farm.Sort();
		Assert.Equal(new[] { "arctic_explorer_mat", "beach_girl_mat", "police_officer_mat", "surfer_mat" }, farm.ToArray());
		Assert.Equal("", User.Instance.lastMinifigUnlocked);

		MinifigFactory factory = MinifigFactory.Instance;
		GameObject officer = factory.Create("police_officer");
		Assert.Equal("police_officer_mat", Outfit(officer));
		Assert.NotNull(officer.transform.Find("Spine/Head/prefab_policeCap(Clone)"));
		Assert.NotNull(officer.transform.Find("RightHand/prefab_walkieTalkie(Clone)"));
		Assert.DoesNotContain("arctic_explorer_mat", Array.ConvertAll(factory.CreateRandom(6), Outfit));
		Assert.Equal(2, factory.GetCustomizationMaterialCount(MinifigGender.Male, MinifigPart.Legs));

		GameObject face = Child(officer, "Face");
		face.SetActive(false);
		face.AddComponent<MeshFilter>().sharedMesh = new Mesh { uv = new[] { Vector2.zero } };
		face.AddComponent<MinifigFace>();
		Animation talk = face.AddComponent<Animation>();
		talk.clip = new AnimationClip { name = "Talk", length = 1f };
		face.AddComponent<AnimateMinifigFace>().expression = MinifigFacialExpression.Pilot_Smile;
		face.SetActive(true);
		talk.Play();
		Engine.Run(2);
		Assert.Equal(new Vector2(0.625f, -0.25f), face.GetComponent<MeshFilter>().mesh.uv[0]);
	}

	// The showroom: the camera that focuses on a picked minifig, one customisable minifig and the panel with its confirm buttons.
	static void BuildShowroom()
	{
		Factory(MinifigPrefab("Minifig"), null);
		GameObject eye = MainCamera();
		eye.transform.position = new Vector3(0, 1, -10);
		eye.AddComponent<KeyboardCamera>();
		eye.AddComponent<FocusCamera>().enabled = false;
		eye.AddComponent<CamMinifigController>();
		eye.AddComponent<InputCustomisation>().layer = 1 << LayerMask.NameToLayer("Customization");

		GameObject row = new GameObject("Minifigs");
		GameObject minifig = Child(row, "Custom");
		minifig.SetActive(false);
		minifig.transform.position = new Vector3(3, 0, 0);
		minifig.layer = LayerMask.NameToLayer("Customization");
		minifig.AddComponent<Animator>();
		minifig.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		Child(minifig, "Head");
		CustomMinifig custom = minifig.AddComponent<CustomMinifig>();
		custom.head = new[] { Child(minifig, "HeadMesh").AddComponent<SkinnedMeshRenderer>() };
		custom.body = new[] { Child(minifig, "BodyMesh").AddComponent<SkinnedMeshRenderer>() };
		custom.legs = new[] { Child(minifig, "LegsMesh").AddComponent<SkinnedMeshRenderer>() };
		minifig.SetActive(true);
		row.AddComponent<CustomMinifigController>();

		GameObject panel = new GameObject("UI Customization");
		panel.AddComponent<UICustomMinifig>();
		UIConfirm confirm = Child(panel, "Confirm").AddComponent<UIConfirm>();
		confirm.valid = Child(confirm.gameObject, "Valid");
		confirm.cancel = Child(confirm.gameObject, "Cancel");
	}

	static string Legs(GameObject minifig) { return minifig.transform.Find("LegsMesh").GetComponent<SkinnedMeshRenderer>().sharedMaterial.name; }

	[Fact]
	public void APickedMinifigKeepsItsNewLookOnConfirmAndGetsItBackOnCancel()
	{
		Accessories();
		Launch.Level("Plaza", BuildShowroom);
		Engine.Step();
		GameObject minifig = Find("Minifigs/Custom");
		GameObject panel = Find("UI Customization"), confirm = Find("UI Customization/Confirm");
		Assert.Equal("surfer_mat", Legs(minifig));

		Engine.SetMousePosition(Camera.main.WorldToScreenPoint(minifig.transform.position));
		Engine.SetMouseButton(0, true);
		Engine.Step();
		Engine.SetMouseButton(0, false);
		Engine.Run(30);
		Assert.True(Vector3.Angle(Camera.main.transform.forward, minifig.transform.position - Camera.main.transform.position) < 5f);

		panel.SendMessage("NextLegs");
		panel.SendMessage("NextHeadAccessory");
		confirm.SendMessage("Valid");
		CustomMinifigData saved = User.Instance.GetCustomMinifigs()[0];
		Assert.Equal("beach_girl_mat", saved.parts[(int)MinifigPart.Legs]);
		Assert.Equal("prefab_policeCap", saved.accessories[(int)AccessoryType.Head]);
		Assert.False(Camera.main.GetComponent<FocusCamera>().enabled);

		panel.SendMessage("NextLegs");
		Assert.Equal("surfer_mat", Legs(minifig));
		confirm.SendMessage("Cancel");
		Assert.Equal("beach_girl_mat", Legs(minifig));
	}

	[Fact]
	public void EachGendersDefaultLookComesFromTheCatalogueAndMakesNoCustomPedestrian()
	{
		Accessories();
		Launch.Level("City", () => Factory(MinifigPrefab("Minifig"), null));

		CustomMinifigData female = new CustomMinifigData(MinifigGender.Female);
		Assert.Equal(new[] { "beach_girl_mat", "beach_girl_mat", "beach_girl_mat" }, female.parts);
		Assert.Empty(MinifigFactory.Instance.CreateCustom(new[] { female, new CustomMinifigData(MinifigGender.Male) }));
	}
}
