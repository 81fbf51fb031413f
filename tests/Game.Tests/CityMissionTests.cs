using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CityMissionTests : IDisposable
{
	public CityMissionTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	// A prefab: an asset out of the scene that Instantiate copies.
	static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// An unlocked neighborhood of the city whose job spot offers the given jobs.
	static Neighborhood MakeNeighborhood(string id, JobType jobs)
	{
		GameObject go = new GameObject(id);
		go.SetActive(false);
		Neighborhood n = go.AddComponent<Neighborhood>();
		n.neighborhoodId = id;
		n.unlocked = true;
		n.roads = new Road[0];
		n.events = new CityEventSpawn[0];
		n.activeRoot = Child(go, "Active");
		go.AddComponent<JobDispatcher>();
		go.AddComponent<MissionSpawn>();
		Child(n.activeRoot, "Job").AddComponent<Job>().availableJobs = jobs;
		go.SetActive(true);
		return n;
	}

	// The mission popup prefab: tab prefab (CheckMark, icon with label and sprite), progress label, studs prefab, exit button.
	static UIMission MakeMissionPopupPrefab()
	{
		GameObject tab = new GameObject("Tab");
		Child(tab, "Back");
		GameObject icon = Child(tab, "Icon");
		icon.AddComponent<UILabel>();
		icon.AddComponent<UISprite>();
		Child(tab, "CheckMark");
		GameObject stud = new GameObject("Stud");
		stud.AddComponent<UILabel>();

		GameObject ui = new GameObject("UIMission");
		UIMission mission = ui.AddComponent<UIMission>();
		mission.prefab = Prefab(tab);
		mission.prefabStud = Prefab(stud);
		mission.targetTab = Child(ui, "Tabs");
		mission.progressMission = Child(ui, "Progress").AddComponent<UILabel>();
		mission.target3DModel = Child(ui, "Model").transform;
		Child(ui, "Exit").AddComponent<DestroyTargetOnClick>().target = ui;
		Prefab(ui);
		return mission;
	}

	// The minigame launcher of the boot scene, its minigames list linked in the inspector.
	static MinigameLauncher MakeLauncher()
	{
		GameObject go = new GameObject("MinigameLauncher");
		go.SetActive(false);
		MinigameLauncher launcher = go.AddComponent<MinigameLauncher>();
		launcher.asset = Resources.Load("GameData/Minigames", typeof(TextAsset)) as TextAsset;
		go.SetActive(true);
		return launcher;
	}

	// What a minigame scene holds for the launcher to read when the game ends.
	static void MakeMinigameScore()
	{
		GameObject go = new GameObject("Minigame");
		go.AddComponent<Scoring>();
		go.AddComponent<StudCounter>();
	}

	// The city's controllers as the scene holds them, with the inspector links the jobs read.
	static void MakeCityControllers()
	{
		new GameObject("Neighborhoods").AddComponent<NeighborhoodController>();
		GameObject events = new GameObject("CityEvents");
		events.SetActive(false);
		events.AddComponent<CityEventController>().prefabsEvent = new GameObject[0];
		events.SetActive(true);
		GameObject buildings = new GameObject("Buildings");
		buildings.SetActive(false);
		BuildingController bc = buildings.AddComponent<BuildingController>();
		bc.asset = new TextAsset("<Buildings><Building name=\"School\">100</Building></Buildings>");
		bc.buildingPrefabs = new GameObject[0];
		bc.constructionPrefabs = new GameObject[0];
		buildings.SetActive(true);
	}

	// The user's data as User.Load reads it back from PlayerPrefs.
	static UserData Saved()
	{
		UserEncapsulateData saved = Lego.Serializer.DeserializeStringToObject<UserEncapsulateData>(PlayerPrefs.GetString(User.DEFAULT_ID));
		return Lego.Serializer.DeserializeStringToObject<UserData>(Lego.Serializer.Decompress(saved.Data));
	}

	// A component on the object at the path under root, the path's objects made as needed.
	static T At<T>(GameObject root, string path) where T : Component
	{
		Transform t = root.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = t.Find(name);
			t = next != null ? next : Child(t.gameObject, name).transform;
		}
		if (path == "") t = root.transform;
		T c = t.GetComponent<T>();
		return c != null ? c : t.gameObject.AddComponent<T>();
	}

	// The minigame popup of the city's UI: three difficulty items and the progress badge.
	static InitLaunchMinigame MakeMinigamePopup()
	{
		GameObject popup = new GameObject("MiniGamePopup");
		for (int i = 0; i < 3; i++)
		{
			At<BoxCollider>(popup, "GridRoot/item" + i);
			At<LaunchMinigameOnClick>(popup, "GridRoot/item" + i);
			At<DifficultyBadgeHandler>(popup, "GridRoot/item" + i + "/Animation");
			foreach (string sprite in new[] { "icon", "iconBG", "btnHolder" })
				At<UISprite>(popup, "GridRoot/item" + i + "/Animation/" + sprite);
		}
		foreach (string sprite in new[] { "icon", "iconHolder", "badgeHolder" })
			At<UISprite>(popup, "DifficultyProgressBadge/" + sprite);
		At<UIStripDifficultyPopup>(popup, "").difficultyParts = new[] { popup.transform.Find("DifficultyProgressBadge").gameObject };
		popup.SetActive(false);

		GameObject init = new GameObject("Initializer");
		init.SetActive(false);
		InitLaunchMinigame launch = init.AddComponent<InitLaunchMinigame>();
		launch.miniGamePopup = popup;
		launch.blur = new GameObject("Blur");
		launch.blur.SetActive(false);
		init.SetActive(true);
		return launch;
	}

	static void LoadCity(Action build)
	{
		Engine.Levels["City"] = build;
		Application.LoadLevel("City");
		Engine.Run(10);
	}

	[Fact]
	public void MissionsAreDispatchedProgressOnWinsAndShowTheirProgress()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		List<string> completed = new List<string>();
		UIMission popup = MakeMissionPopupPrefab();
		MakeLauncher();
		LoadCity(() =>
		{
			MakeMinigameScore();
			MakeNeighborhood("NC01", JobType.Police | JobType.Racer);
			MakeCityControllers();
			new GameObject("Missions").AddComponent<MissionController>();
			UIMissionController ui = new GameObject("UIMissions").AddComponent<UIMissionController>();
			GameObject icon = new GameObject("MissionIcon");
			icon.AddComponent<ShowMissionProgressOnClick>();
			ui.prefabIcon = Prefab(icon);
			ui.prefabUI = popup.gameObject;
		});
		Callback<string> onComplete = completed.Add;
		Messenger<string>.AddListener("CompleteMission", onComplete);

		// three of the four: M4 needs a fire job that no neighborhood offers
		List<string> active = MissionController.Instance.GetActiveMissions().ConvertAll(m => m.id);
		active.Sort();
		Assert.Equal(new[] { "M1", "M2", "M3" }, active.ToArray());

		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Messenger<string>.RemoveListener("CompleteMission", onComplete);
		Assert.Equal(new[] { "M2" }, completed.ToArray());
		Assert.Equal("M2", MissionController.Instance.GetCompletedMission("M2").id);
		Assert.Equal("M2", Saved().completed[0].id);

		GameObject.FindObjectOfType<ShowMissionProgressOnClick>().SendMessage("OnClick");
		Engine.Step();
		UIMission shown = GameObject.FindObjectOfType<UIMission>();
		Assert.Equal("1/2", shown.progressMission.text);
	}

	[Fact]
	public void WinsUnlockDifficultiesAndAClickLaunchesALevelOfThatDifficulty()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		MakeLauncher();
		LoadCity(() => MakeMinigameScore());
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, false);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Assert.Equal(2, Saved().wins[JobType.Police.ToIndex()]);

		InitLaunchMinigame init = MakeMinigamePopup();
		GameObject button = new GameObject("PoliceJob");
		button.SetActive(false);
		ShowMiniGamePopup show = button.AddComponent<ShowMiniGamePopup>();
		show.type = JobType.Police;
		show.badge = button.AddComponent<UISprite>();
		button.SetActive(true);
		button.SendMessage("OnClick");

		// two wins reach the easy goal: easy and medium open, hard locked; the beginner's popup is stripped
		GameObject popup = init.miniGamePopup;
		Assert.True(popup.activeSelf && init.blur.activeSelf);
		Assert.True(popup.transform.Find("GridRoot/item1").collider.enabled);
		Assert.False(popup.transform.Find("GridRoot/item2").collider.enabled);
		Assert.Equal(1f, popup.transform.Find("GridRoot/item1/Animation/icon").GetComponent<UISprite>().alpha);
		Assert.True(popup.transform.Find("GridRoot/item2/Animation/icon").GetComponent<UISprite>().alpha < 1f);
		Assert.False(popup.transform.Find("DifficultyProgressBadge").gameObject.activeSelf);
		Assert.Equal("policeChaseIcon", popup.transform.Find("GridRoot/item0/Animation/icon").GetComponent<UISprite>().spriteName);

		popup.transform.Find("GridRoot/item1").SendMessage("OnClick");
		Engine.Run(10);
		Assert.Contains(Application.loadedLevelName, new[] { "Chase_01_M", "Chase_02_M" });
		Assert.Equal(1, User.Instance.GetCurrentDifficutly());
		Assert.Equal(Application.loadedLevelName, User.Instance.GetCurrentLevel());
	}
}
