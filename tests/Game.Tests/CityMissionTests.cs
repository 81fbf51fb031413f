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
}
