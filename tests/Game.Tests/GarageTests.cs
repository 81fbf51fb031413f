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
		Assert.NotNull(Find("Platform/Target0/police_car"));

		Icon("police_truck").SendMessage("OnClick");
		Assert.Equal("0/3[part0]", Icon("police_truck").GetComponentInChildren<UILabel>().text);
		Assert.Equal(Color.gray, Icon("police_truck").GetComponentInChildren<UILabel>().color);
		Assert.Equal("police_truck", Find("Platform/Target0/police_truck").name);

		foreach (CategoryIcon category in UnityEngine.Object.FindObjectsOfType<CategoryIcon>())
			if (category.vehicleType == VehicleType.Train) category.SendMessage("OnClick");
		Assert.NotNull(Find("Platform/Target2/train_engine"));
		Assert.NotNull(Icon("train_engine"));
		Assert.Null(Icon("police_car"));

		Messenger<VehicleType>.Broadcast("SelectCategory", VehicleType.Police);
		Find("UI Garage/Arrow1").SendMessage("OnClick");
		Engine.Run(80);
		GameObject locked = Find("UI Garage/Locked");
		Assert.True(locked.activeSelf);
		Assert.Equal("500$", locked.GetComponentInChildren<UILabel>().text);

		locked.SendMessage("OnClick");
		Assert.True(VehiclePartController.Instance.IsUnlocked("police_car_a"));
		Assert.Equal(500, User.Instance.GetStuds());
		Assert.False(locked.activeSelf);
	}
}
