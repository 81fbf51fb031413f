using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class CityMissionTests : IDisposable
{
	public CityMissionTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); GameController.lite = false; }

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
		n.nbVehicles = n.nbMinifigs = 0;
		n.roads = new Road[0];
		n.events = new CityEventSpawn[0];
		n.activeRoot = Child(go, "Active");
		go.AddComponent<JobDispatcher>();
		go.AddComponent<MissionSpawn>();
		Child(n.activeRoot, "Job").AddComponent<Job>().availableJobs = jobs;
		GameObject lot = Child(n.activeRoot, "Lot");
		Child(lot, "Model");
		lot.AddComponent<BoxCollider>();
		lot.AddComponent<BuildingLot>();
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
	static void MakeCityControllers(params GameObject[] eventPrefabs)
	{
		new GameObject("Neighborhoods").AddComponent<NeighborhoodController>();
		new GameObject("Jobs").AddComponent<JobController>().signPrefabs = new GameObject[0];
		GameObject events = new GameObject("CityEvents");
		events.SetActive(false);
		CityEventController cityEvents = events.AddComponent<CityEventController>();
		cityEvents.prefabsEvent = eventPrefabs;
		cityEvents.events = new[] { 1, 1, 0 };
		events.SetActive(true);
		GameObject buildings = new GameObject("Buildings");
		buildings.SetActive(false);
		BuildingController bc = buildings.AddComponent<BuildingController>();
		bc.asset = new TextAsset("<Buildings><Building name=\"School\">100</Building></Buildings>");
		bc.buildingPrefabs = new GameObject[EnumExtensions.GetLength<BuildingType>()];
		bc.buildingPrefabs[(int)BuildingType.School] = Prefab(new GameObject("School"));
		bc.constructionPrefabs = new GameObject[bc.buildingPrefabs.Length];
		bc.emptyLot = Prefab(new GameObject("EmptyLot"));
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

	// The promo screen: the code entry (NGUI input whose onSubmit calls UIPromo.OnSubmit, its shake tween), the grid
	// of promo elements, the minifig that cheers an unlock.
	static UIInputCustom MakePromoScreen(params string[] codes)
	{
		GameObject screen = new GameObject("UIPromo");
		screen.SetActive(false);
		screen.AddComponent<UIPanel>();
		UIPromo promo = screen.AddComponent<UIPromo>();
		promo.codeEntry = Child(screen, "CodeEntry");
		UIInputCustom input = promo.codeEntry.AddComponent<UIInputCustom>();
		input.label = promo.inputLabel = promo.codeEntry.AddComponent<UILabel>();
		TweenPosition shake = promo.codeEntry.AddComponent<TweenPosition>();
		shake.to = new Vector3(10, 0, 0);
		shake.style = UITweener.Style.PingPong;
		shake.duration = 0.1f;
		shake.enabled = false;
		EventDelegate.Add(input.onSubmit, promo.OnSubmit);
		promo.keyboardSprite = Child(screen, "Keyboard").AddComponent<UISprite>();
		promo.minifig = Child(screen, "Minifig");
		promo.promoGrid = Child(screen, "Grid");
		promo.promoGrid.AddComponent<UIGrid>();
		promo.promoGrid.AddComponent<SpringPanel>();
		foreach (string code in codes)
		{
			UIPromoElement element = Child(promo.promoGrid, code).AddComponent<UIPromoElement>();
			element.code = code;
			element.unlocked = Child(element.gameObject, "Unlocked");
			Child(element.unlocked, "Title").AddComponent<UILabel>();
		}
		screen.SetActive(true);
		return input;
	}

	// The reward popups of the city's UI: the mission reward (label, studs prefab, button that loads a level) and the vehicle reward.
	static RewardController MakeRewards()
	{
		GameObject stud = new GameObject("Stud");
		stud.AddComponent<UILabel>();
		GameObject missionReward = new GameObject("UIMissionReward");
		UIMissionReward ui = missionReward.AddComponent<UIMissionReward>();
		ui.label = Child(missionReward, "Label").AddComponent<UILabel>();
		ui.prefabStud = Prefab(stud);
		ui.target = Child(missionReward, "Target").transform;
		ui.buttonIcon = Child(missionReward, "Button").AddComponent<UISprite>();
		ui.buttonIcon.gameObject.AddComponent<LoadLevelOnClick>().levelName = "Garage";
		GameObject vehicleReward = new GameObject("UIVehicles");
		UIVehicles vehicles = vehicleReward.AddComponent<UIVehicles>();
		vehicles.label = Child(vehicleReward, "Label").AddComponent<UILabel>();
		vehicles.sprite = Child(vehicleReward, "Icon").AddComponent<UISprite>();
		vehicles.target = Child(vehicleReward, "Target").transform;

		GameObject go = new GameObject("Rewards");
		go.SetActive(false);
		RewardController rewards = go.AddComponent<RewardController>();
		rewards.UIMissionReward = Prefab(missionReward);
		rewards.UIVehicleReward = Prefab(vehicleReward);
		go.SetActive(true);
		return rewards;
	}

	// The city's main camera with its depth-of-field blur, off.
	static DepthOfFieldScatter MakeMainCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		DepthOfFieldScatter blur = cam.AddComponent<DepthOfFieldScatter>();
		blur.enabled = false;
		return blur;
	}

	// A neighborhood's spot for events of a type, with the road that such an event shuts.
	static CityEventSpawn MakeEventSpawn(Neighborhood n, CityEventType type, Vector3 at, Road road)
	{
		CityEventSpawn spawn = Child(n.gameObject, "EventSpawn").AddComponent<CityEventSpawn>();
		spawn.availableEvent = type;
		spawn.transform.position = at;
		spawn.shutdownRoads = new[] { road.gameObject };
		n.events = new[] { spawn };
		return spawn;
	}

	// An event prefab that shuts its road's A side and shows a race of bikes or cars.
	static GameObject MakeEventPrefab(CityEventType type)
	{
		GameObject go = new GameObject(type + "Event");
		CityEvent ev = go.AddComponent<CityEvent>();
		ev.cityEventType = type;
		ev.traffic_A = false;
		ev.pedestrians_B = false;
		GameObject race = Child(go, "Race");
		race.SetActive(false);
		SwitchRaceAnimations anims = race.AddComponent<SwitchRaceAnimations>();
		anims.bikeAnimation = Child(race, "Bike");
		anims.carAnimation = Child(race, "Car");
		race.SetActive(true);
		return Prefab(go);
	}

	// A small web server on 127.0.0.1 that answers each path with its bytes (404 for others), as a service would.
	sealed class LocalServer : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();
		public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public readonly string url;
		public int delayMs;

		public LocalServer()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			url = "http://127.0.0.1:" + port + "/";
			m_listener.Prefixes.Add(url);
			m_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = m_listener.GetContext(); } catch { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			byte[] body;
			lock (files) files.TryGetValue(context.Request.Url.AbsolutePath, out body);
			Thread.Sleep(delayMs);
			context.Response.KeepAlive = false;
			context.Response.StatusCode = body != null ? 200 : 404;
			context.Response.ContentLength64 = body != null ? body.Length : 0;
			if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		public void Dispose() { m_listener.Close(); }
	}

	// Steps the engine, in real time, until the condition holds (a download over the network) or 5 seconds pass.
	static void StepUntil(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			Engine.Step();
			Thread.Sleep(10);
		}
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
		DepthOfFieldScatter blur = null;
		LoadCity(() =>
		{
			MakeMinigameScore();
			blur = MakeMainCamera();
			blur.gameObject.AddComponent<EnableBlurMainCamera>();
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
		Assert.True(blur.enabled);
		shown.exitButton.SendMessage("OnClick");
		Engine.Step();
		Assert.False(blur.enabled);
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

	[Fact]
	public void TheLiteBuildLaunchesItsMinigamesFromItsOwnList()
	{
		GameController.lite = true;
		MinigameLauncher launcher = MakeLauncher();
		Assert.False(launcher.Launch(JobType.Racer)); // not on the lite list
		Assert.True(launcher.Launch(JobType.Police));
		Engine.Run(10);
		Assert.Equal("Chase_01_E", Application.loadedLevelName);
	}

	[Fact]
	public void ALaunchedRacerShowsTheRacingBadgeWhileItsLevelLoads()
	{
		UISprite badge = null;
		Engine.Levels["Loading"] = () =>
		{
			GameObject screen = new GameObject("UILoading");
			screen.SetActive(false);
			UILoading loading = screen.AddComponent<UILoading>();
			loading.badge = badge = Child(screen, "Badge").AddComponent<UISprite>();
			loading.gameIcon = Child(screen, "Icon").AddComponent<UITexture>();
			screen.SetActive(true);
		};
		MakeLauncher();
		GameObject sign = new GameObject("RacerSign");
		sign.AddComponent<BoxCollider>();
		LaunchMinigameOnClick launch = sign.AddComponent<LaunchMinigameOnClick>();
		launch.type = JobType.Racer;
		launch.Invoke("OnClick", 0f); // in a frame, as NGUI delivers it
		Engine.Run(10);
		Assert.Equal("badgeLoadingRacing", badge.spriteName);
		Assert.Equal("Track_03_road_Mobile", Application.loadedLevelName);
	}

	[Fact]
	public void ATypedCodeOrItsAliasUnlocksItsPromoAndAnUnknownCodeShakesTheEntry()
	{
		UIInputCustom input = MakePromoScreen("STUDS1000");
		GameObject screen = input.transform.parent.gameObject;
		screen.SetActive(true);
		Engine.Step();

		input.value = "nocode";
		input.Submit();
		Engine.Step();
		Assert.True(input.GetComponent<TweenPosition>().enabled);
		Engine.Run(20);
		Assert.False(input.GetComponent<TweenPosition>().enabled);
		Assert.Equal(Vector3.zero, input.transform.localPosition);

		input.value = "legocity";
		input.Submit();
		Engine.Run(150);
		Assert.Equal(1000, User.Instance.GetStuds());
		Assert.Equal(1000, Saved().studs);
		Assert.Equal("STUDS1000", screen.transform.Find("Grid/STUDS1000/Unlocked/Title").GetComponent<UILabel>().text);
		Assert.Equal("", input.value);
	}

	[Fact]
	public void EachKindOfPromoUnlocksWhatItNamesOnce()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		GameObject buildings = new GameObject("Buildings");
		buildings.SetActive(false);
		BuildingController bc = buildings.AddComponent<BuildingController>();
		bc.asset = new TextAsset("<Buildings><Building name=\"School\" unlocked=\"false\">100</Building></Buildings>");
		bc.buildingPrefabs = bc.constructionPrefabs = new GameObject[0];
		buildings.SetActive(true);
		int successes = 0;
		Callback<string> onSuccess = code => successes++;
		Messenger<string>.AddListener("UnlockPromoSuccess", onSuccess);
		GameObject minifigs = new GameObject("MinifigFactory");
		minifigs.SetActive(false);
		minifigs.AddComponent<MinifigFactory>().asset = Resources.Load("Minifigs") as TextAsset;
		minifigs.SetActive(true);

		foreach (string code in new[] { "school", "FIREFIGHTER", "Bicycle", "BLURCHASE", "DOUBLECHASE", "SCHOOL", "POLICEPARTS", "POLICECAR" })
			PromoController.Instance.UnlockPromo(code);
		Messenger<string>.RemoveListener("UnlockPromoSuccess", onSuccess);

		Assert.Equal(7, successes);
		Assert.Equal(2, VehiclePartController.Instance.GetVehicleCategories()[(int)VehicleType.Police].count);
		Assert.True(VehiclePartController.Instance.IsUnlocked("police_promo"));
		Assert.True(bc.IsUnlocked(BuildingType.School));
		Assert.True(User.Instance.GetMinifigUnlocked("firefighterA"));
		Assert.True(MinifigFactory.Instance.Exists("firefighterA"));
		Assert.True(ItemController.Instance.IsUnlocked("prefab_bicycle"));
		Assert.True(PromoController.Instance.IsSpecialPromoActive(PromoSpecial.MotionBlur, JobType.Police));
		Assert.False(PromoController.Instance.IsSpecialPromoActive(PromoSpecial.MotionBlur, JobType.Fire));
		// the multiplier doubles one minigame's studs, then is spent
		Assert.Equal(100, PromoController.Instance.ApplyMultiplier(JobType.Police, 50));
		Assert.False(PromoController.Instance.IsMultiplierPromoActive(JobType.Police));
	}

	[Fact]
	public void ACompletedMissionShowsItsRewardOverTheBlurredCity()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		MakeLauncher();
		DepthOfFieldScatter blur = null;
		LoadCity(() =>
		{
			MakeMinigameScore();
			MakeNeighborhood("NC01", JobType.Police);
			MakeCityControllers();
			new GameObject("Missions").AddComponent<MissionController>();
			MakeRewards();
			blur = MakeMainCamera();
		});
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Engine.Run(20);
		UIMissionReward reward = GameObject.FindObjectOfType<UIMissionReward>();
		Assert.Equal("1/1", reward.label.text);
		Assert.Equal("300", reward.target.GetComponentInChildren<UILabel>().text);
		Assert.Equal("tickIcon", reward.buttonIcon.spriteName);
		Assert.Equal(300, User.Instance.GetStuds());
		Assert.True(Saved().completed[0].rewarded);
		Assert.True(blur.enabled);

		reward.buttonIcon.SendMessage("OnClick");
		Engine.Step();
		Assert.Null(GameObject.FindObjectOfType<UIMissionReward>());
		Assert.False(blur.enabled);
		Assert.Equal("City", Application.loadedLevelName);
	}

	[Fact]
	public void AVehicleUnlockedByPartsShowsItsRewardOnCheck()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		Launch.Level("City", () =>
		{
			MakeRewards();
			MakeMainCamera();
		});
		VehiclePartController.Instance.CollectVehiclePart(VehicleType.Police, 3);
		Messenger.Broadcast("CheckRewards");
		Engine.Step();

		UIVehicles reward = GameObject.FindObjectOfType<UIVehicles>();
		Assert.Equal("3/3 [part0]", reward.label.text);
		Assert.Equal("policeChaseIcon", reward.sprite.spriteName);
		Assert.Equal("police_truck", User.Instance.garage.vehicle);
		Assert.True(Camera.main.GetComponent<DepthOfFieldScatter>().enabled);
	}

	[Fact]
	public void CityEventsAreDispatchedOnceEveryNeighborhoodHasRegistered()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		MakeLauncher();
		Road thiefRoad = null, fireRoad = null;
		LoadCity(() =>
		{
			Neighborhood open = MakeNeighborhood("NC01", JobType.Police);
			Neighborhood locked = MakeNeighborhood("NC02", JobType.Police);
			locked.unlocked = false;
			thiefRoad = new GameObject("ThiefRoad").AddComponent<Road>();
			fireRoad = new GameObject("FireRoad").AddComponent<Road>();
			MakeEventSpawn(open, CityEventType.Thief, new Vector3(5, 0, 5), thiefRoad);
			MakeEventSpawn(locked, CityEventType.Fire, new Vector3(50, 0, 50), fireRoad);
			MakeCityControllers(MakeEventPrefab(CityEventType.Thief), MakeEventPrefab(CityEventType.Fire));
		});

		CityEvent[] spawned = GameObject.FindObjectsOfType<CityEvent>();
		Assert.Single(spawned);
		Assert.Equal(CityEventType.Thief, spawned[0].cityEventType);
		Assert.Equal(new Vector3(5, 0, 5), spawned[0].transform.position);
		Assert.True(CityEventController.Instance.AreAllDispatch);
		// the event's road is shut on its A side and locked so
		Assert.False(thiefRoad.traffic_Top);
		Assert.True(thiefRoad.traffic_Bottom);
		thiefRoad.SetTrafficEnabled(true, true);
		Assert.False(thiefRoad.traffic_Top);
		Assert.True(fireRoad.traffic_Top);
		// the race on show is either the bikes or the cars
		SwitchRaceAnimations race = spawned[0].GetComponentInChildren<SwitchRaceAnimations>();
		Assert.NotEqual(race.bikeAnimation.activeSelf, race.carAnimation.activeSelf);
	}

	[Fact]
	public void TheDownloadedMovieOfTheVideoListPlaysOnItsBillboard()
	{
		using (LocalServer server = new LocalServer())
		{
			server.files["/trailer.mp4"] = new byte[] { 1, 2, 3 };
			server.files["/race.mp4"] = new byte[] { 4, 5, 6 };
			LegoAPI.Instance.BillboardVideos = "<videos><minigame><video>" + server.url + "race.mp4</video></minigame>"
				+ "<trailer><video>" + server.url + "trailer.mp4</video></trailer></videos>";
			new GameObject("MovieManager").AddComponent<MovieManager>();
			GameObject go = new GameObject("Billboard");
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			MovieBillboard billboard = go.AddComponent<MovieBillboard>();

			StepUntil(billboard.IsReady);
			Engine.Step();

			MovieTexture movie = (MovieTexture)go.renderer.material.mainTexture;
			Assert.Same(MovieManager.Instance.GetMovie(server.url + "trailer.mp4"), movie);
			Assert.Equal("trailer", movie.name);
			Assert.True(movie.isPlaying && movie.loop);
			Assert.Same(movie.audioClip, go.audio.clip);
		}
	}

	[Fact]
	public void TheTrailerLaunchesByItselfOnlyTheFirstTime()
	{
		List<string> played = new List<string>();
		Application.LogCallback onLog = (message, stack, type) => { if (message.StartsWith("PlayFullScreenMovie")) played.Add(message); };
		Application.logMessageReceived += onLog;
		Action trailer = () =>
		{
			GameObject go = new GameObject("Trailer");
			go.AddComponent<VideoPlayer>();
			go.AddComponent<LaunchVideo>().videoName = "trailer";
		};
		trailer();
		Engine.Step();
		Application.LoadLevel("City");
		Engine.Step();
		trailer();
		Engine.Step();
		Application.logMessageReceived -= onLog;
		Assert.Equal(new[] { "PlayFullScreenMovie trailer (CancelOnInput)" }, played.ToArray());
	}

	[Fact]
	public void PauseStopsTimeOrTheAudioAndTheControlChoiceIsSavedForTheJob()
	{
		GameObject pause = new GameObject("PauseMenu");
		pause.AddComponent<UICheckboxControllerTimeScale>();
		pause.AddComponent<UICheckboxControllerAudioPause>();
		pause.SendMessage("OnActivate", true);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioManager.Instance.IsPause);
		pause.SendMessage("OnActivate", false);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioManager.Instance.IsPause);
		GameObject button = new GameObject("PauseButton");
		button.AddComponent<UIControllerTimeScale>();
		button.SendMessage("OnClick");
		Assert.Equal(0f, Time.timeScale);
		GameObject.Destroy(button);
		Engine.Step();
		Assert.Equal(1f, Time.timeScale);

		new GameObject("Chase").AddComponent<ChaseGameController>();
		GameObject controls = new GameObject("Controls");
		controls.AddComponent<ControlSettings>();
		List<ControlState> shown = new List<ControlState>();
		int applied = 0;
		Callback<ControlState> onView = shown.Add;
		Callback onApply = () => applied++;
		Messenger<ControlState>.AddListener("UpdateTutorialView", onView);
		Messenger.AddListener("ApplyControlChanges", onApply);
		Engine.Step();
		controls.SendMessage("OnClick");
		string key = PlayerPrefSaveKeys.ACCELEROMETER_POLICE.ToString();
		Assert.Equal(0, PlayerPrefs.GetInt(key, -1));
		controls.SendMessage("OnClick");
		Messenger<ControlState>.RemoveListener("UpdateTutorialView", onView);
		Messenger.RemoveListener("ApplyControlChanges", onApply);
		Assert.Equal(1, PlayerPrefs.GetInt(key, -1));
		Assert.Equal(new[] { ControlState.Accelerometer, ControlState.TouchControl, ControlState.Accelerometer }, shown.ToArray());
		Assert.Equal(2, applied);
	}

	[Fact]
	public void TheHubsGridLoadsTheChosenLevelAndBackReturnsToTheHub()
	{
		Engine.Levels["HubTMP"] = () => new GameObject("Hub").AddComponent<Camera>().gameObject.AddComponent<HubTMPController>();
		Application.LoadLevel("HubTMP");
		Engine.Run(3);
		Engine.SetGUIClick("Police Chase");
		Engine.Run(3);
		Assert.Equal("Chase_01_M", Application.loadedLevelName);
		HubTMPController hub = GameObject.FindObjectOfType<HubTMPController>();
		Assert.False(hub.GetComponent<Camera>().enabled);

		Engine.SetGUIClick("Back");
		Engine.Run(3);
		Assert.Equal("HubTMP", Application.loadedLevelName);
		HubTMPController[] hubs = GameObject.FindObjectsOfType<HubTMPController>();
		Assert.Single(hubs);
		Assert.NotSame(hub, hubs[0]);
		Assert.True(hubs[0].GetComponent<Camera>().enabled);
	}

	[Fact]
	public void ASceneTransitionFadesInFromBlackAndFaderFadesOut()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		TransitionScene transition = new GameObject("Transition").AddComponent<TransitionScene>();
		Engine.Step(0.02f);
		Assert.True(cam.GetComponent<CameraFader>().fade > 0.9f);
		Engine.Run(30, 0.02f);
		Assert.InRange(cam.GetComponent<CameraFader>().fade, 0.35f, 0.45f);
		Engine.Run(40, 0.02f);
		Assert.Null(cam.GetComponent<CameraFader>());

		transition.Fader();
		Engine.Run(30, 0.02f);
		CameraFader fader = cam.GetComponent<CameraFader>();
		Assert.InRange(fader.fade, 0.55f, 0.65f);
		Engine.Run(30, 0.02f);
		Assert.Equal(1f, fader.fade);
	}

	[Fact]
	public void WithBundlesALevelLoadsOnceItsBundleIsDownloadedFromTheManifest()
	{
		using (LocalServer server = new LocalServer())
		{
			server.files["/manifest.json.txt"] = System.Text.Encoding.UTF8.GetBytes(
				"{\"version\":\"1.0.0\",\"content\":{\"chase_01_m.unity3d\":{\"name\":\"chase_01_m.unity3d\",\"url\":\"" + server.url + "chase.unity3d\"}}}");
			server.files["/chase.unity3d"] = new byte[] { 1, 2, 3, 4 };
			server.delayMs = 100;
			Boot.RegisterLevels();
			GameObject go = new GameObject("AssetBundleController");
			go.SetActive(false);
			go.AddComponent<AssetBundleController>().manifestUrl = server.url + "manifest.json.txt";
			go.SetActive(true);
			List<string> status = new List<string>();
			List<float> progress = new List<float>();
			// a button of the city, clicked during a frame as NGUI's camera would
			LoadLevelOnClick button = new GameObject("ChaseButton").AddComponent<LoadLevelOnClick>();
			button.levelName = "Chase_01_M";
			button.Invoke("OnClick", 0f);
			StepUntil(() =>
			{
				UILoading loading = GameObject.FindObjectOfType<UILoading>();
				if (loading != null && (status.Count == 0 || status[status.Count - 1] != loading.statusLabel.text)) status.Add(loading.statusLabel.text);
				UISlider slider = GameObject.FindObjectOfType<UISlider>();
				if (slider != null && (progress.Count == 0 || progress[progress.Count - 1] != slider.value)) progress.Add(slider.value);
				return Application.loadedLevelName == "Chase_01_M" && loading == null;
			});

			Assert.Equal("Chase_01_M", Application.loadedLevelName);
			Assert.Equal(BundleDownloadState.LOADED, AssetBundleController.Instance.bundles["chase_01_m.unity3d"].state);
			Assert.Contains("downloading chase_01_m.unity3d", status);
			Assert.Equal("loading chase_01_m.unity3d", status[status.Count - 1]);
			Assert.Contains(0.9f, progress);
			Assert.Equal(1f, progress[progress.Count - 1]);
		}
	}

	[Fact]
	public void AMissionsBuildingCountsOnceItStandsInItsNeighborhood()
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		MakeLauncher();
		List<string> completed = new List<string>();
		Callback<string> onComplete = completed.Add;
		Messenger<string>.AddListener("CompleteMission", onComplete);
		LoadCity(() =>
		{
			MakeMinigameScore();
			MakeNeighborhood("NC01", JobType.Police);
			MakeCityControllers();
			new GameObject("Missions").AddComponent<MissionController>();
		});
		MissionData school = MissionController.Instance.GetActiveMission("M1");
		Assert.Equal(1, school.buildings[(int)BuildingType.School]);

		// the user's saved school stands on the neighborhood's lot once the city is loaded again
		User.Instance.SetBuildingType("NC01_1", BuildingType.School);
		User.Instance.Save();
		LoadCity(() =>
		{
			MakeMinigameScore();
			MakeNeighborhood("NC01", JobType.Police);
			MakeCityControllers();
		});
		school = MissionController.Instance.GetActiveMission("M1");
		Assert.Equal(0, school.buildings[(int)BuildingType.School]);
		Assert.Empty(completed);
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Messenger<string>.RemoveListener("CompleteMission", onComplete);
		completed.Sort();
		Assert.Equal(new[] { "M1", "M2" }, completed.ToArray());
	}

	[Theory]
	[InlineData(0, 0, "0", "2")]
	[InlineData(2, 1, "0", "3")]
	[InlineData(4, 1, "2", "3")]
	[InlineData(5, 2, "2", "5")]
	public void WinsGiveTheDifficultyAndThePopupsProgressTowardTheNext(int wins, int difficulty, string scored, string required)
	{
		User.Instance.SetTutorialStage(TutorialStage.Completed);
		MinigameLauncher launcher = MakeLauncher();
		MakeMinigameScore();
		for (int i = 0; i < wins; i++)
			Messenger<JobType, bool>.Broadcast("CompleteMinigame", JobType.Police, true);
		Assert.Equal(difficulty, launcher.GetDifficultyLevel(JobType.Police));

		InitLaunchMinigame init = MakeMinigamePopup();
		init.tag = "MobileInitializer";
		init.GetCurrentJobType = JobType.Police;
		GameObject indicator = new GameObject("ProgressIndicator");
		indicator.SetActive(false);
		UILabel scoredLabel = Child(indicator, "rewardScored").AddComponent<UILabel>();
		UILabel requiredLabel = Child(indicator, "rewardRequired").AddComponent<UILabel>();
		indicator.AddComponent<UIProgressIndicatorMobile>();
		indicator.SetActive(true);
		Assert.Equal(scored, scoredLabel.text);
		Assert.Equal(required, requiredLabel.text);
	}
}
