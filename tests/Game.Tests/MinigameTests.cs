using System;
using System.Collections.Generic;
using System.Reflection;
using Minigame.FireHelicopter;
using UnityEngine;
using Xunit;

public class MinigameTests : IDisposable
{
	// The listeners a test adds, taken off again at its end as the project's own listeners do in OnDestroy.
	readonly List<Action> m_removals = new List<Action>();

	public MinigameTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); m_removals.ForEach(r => r()); }

	void Listen(string name, Callback callback) { Messenger.AddListener(name, callback); m_removals.Add(() => Messenger.RemoveListener(name, callback)); }
	void Listen<T>(string name, Callback<T> callback) { Messenger<T>.AddListener(name, callback); m_removals.Add(() => Messenger<T>.RemoveListener(name, callback)); }
	void Listen<T, U>(string name, Callback<T, U> callback) { Messenger<T, U>.AddListener(name, callback); m_removals.Add(() => Messenger<T, U>.RemoveListener(name, callback)); }

	// ---------------------------------------------------------------- scene helpers

	internal static void Set(object target, string field, object value)
	{
		Type t = target.GetType();
		FieldInfo f = null;
		while (f == null && t != null) { f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); t = t.BaseType; }
		f.SetValue(target, value);
	}

	internal static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Prefab<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.AddComponent<T>();
		return Engine.MakePrefab(go);
	}

	// The minigame HUD: the timer's label, the countdown and the results popups (win menu with the score and the studs).
	class Hud
	{
		public UILabel timer, countdown, score, studs;
		public GameObject win, lose;
	}

	static Hud BuildHud()
	{
		Hud hud = new Hud();
		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		root.tag = "UIRoot";
		hud.timer = Child(root, "Timer").AddComponent<UILabel>();
		hud.timer.gameObject.AddComponent<UITimer>();
		hud.countdown = Child(root, "Countdown").AddComponent<UILabel>();
		hud.countdown.gameObject.AddComponent<UICountdown>();
		UIPopupController popups = root.AddComponent<UIPopupController>();
		popups.blur = Child(root, "Blur");
		popups.pauseButton = Child(root, "Pause");
		popups.pauseMenu = Child(root, "PauseMenu");
		hud.win = popups.resultsWinMenu = Child(root, "Win");
		hud.lose = popups.resultsLoseMenu = Child(root, "Lose");
		hud.score = Child(hud.win, "Score").AddComponent<UILabel>();
		hud.score.gameObject.AddComponent<UIScoring>();
		hud.studs = Child(hud.win, "Studs").AddComponent<UILabel>();
		hud.studs.gameObject.AddComponent<UIStudCounter>();
		hud.win.SetActive(false);
		hud.lose.SetActive(false);
		root.SetActive(true);
		return hud;
	}

	// What every minigame scene holds besides its controller: the timer (counting down from time, or up when time is 0), the scoring and the stud counter.
	internal static GameObject BuildGame(float time)
	{
		GameObject game = new GameObject("Game");
		game.SetActive(false);
		GameTimer timer = game.AddComponent<GameTimer>();
		timer.countDown = time > 0;
		timer.startTime = time;
		timer.startAutomatically = false;
		game.AddComponent<Scoring>();
		game.AddComponent<StudCounter>();
		return game;
	}

	List<string> Record(params string[] events)
	{
		List<string> heard = new List<string>();
		foreach (string e in events)
		{
			string name = e;
			Listen(name, () => heard.Add(name));
		}
		Listen<JobType, bool>("CompleteMinigame", (job, win) => heard.Add("CompleteMinigame " + job + " " + win));
		return heard;
	}

	// The fire helicopter's scene: the helicopter (player), its input, the refill zone, the indicators and the light.
	static GameObject BuildFireHelicopter(float time)
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("Directional Light (Realtime Values)").AddComponent<Light>();
		new GameObject("Input").AddComponent<InputManager>();

		GameObject heli = new GameObject("Helicopter");
		heli.SetActive(false);
		heli.tag = "Player";
		Minigame.FireHelicopter.Movement movement = heli.AddComponent<Minigame.FireHelicopter.Movement>();
		Set(movement, "m_model", Child(heli, "Model").transform);
		heli.AddComponent<WaterTank>();
		heli.AddComponent<WaterInput>();
		heli.SetActive(true);

		GameObject indicators = new GameObject("Indicators");
		indicators.SetActive(false);
		IndicatorController ic = indicators.AddComponent<IndicatorController>();
		Set(ic, "m_fireIndicatorPrefab", Prefab<OffScreenIndicator>("FireIndicator"));
		Set(ic, "m_waterIndicatorPrefab", Prefab<OffScreenIndicator>("WaterIndicator"));
		indicators.SetActive(true);

		GameObject refill = new GameObject("RefillZone");
		refill.transform.position = new Vector3(0, 0, 500);
		refill.AddComponent<WaterRefillZone>();

		GameObject game = BuildGame(time);
		game.AddComponent<FireHelicopterMinigameController>();
		game.SetActive(true);
		return game;
	}

	// ---------------------------------------------------------------- 1. the life cycle and its HUD

	[Fact]
	public void AMinigameWonGoesFromIntroToTheWinPopupWithItsScoreAndStuds()
	{
		List<string> heard = Record("CompleteIntro", "CompleteOutro");
		BuildFireHelicopter(60f);
		Hud hud = BuildHud();

		Engine.Run(5, 0.25f);
		Assert.Equal(new[] { "CompleteIntro" }, heard);
		Engine.Run(40, 0.25f);
		Assert.Equal("10.0", hud.timer.text);

		Messenger<bool>.Broadcast("CompleteLevel", true);
		Engine.Step(0.25f);

		Assert.Equal(new[] { "CompleteIntro", "CompleteOutro", "CompleteMinigame FireHelicopter True" }, heard);
		Assert.True(hud.win.activeSelf);
		Assert.False(hud.lose.activeSelf);
		Assert.Equal("12,500", hud.score.text);
		Assert.Equal("50$", hud.studs.text);
		Assert.Equal(50, SingletonBehaviour<User>.Instance.GetUntrackStuds());
	}

	[Fact]
	public void WhenATimedMinigameRunsOutOfTimeItIsLostWithTheLosePopup()
	{
		List<string> heard = Record("CompleteIntro", "CompleteOutro");
		List<UIAudio.Audio> jingles = new List<UIAudio.Audio>();
		Listen<UIAudio.Audio>("UI_Audio", jingles.Add);
		BuildFireHelicopter(5f);
		Hud hud = BuildHud();

		Engine.Run(30, 0.25f);

		Assert.Equal(new[] { "CompleteIntro", "CompleteMinigame FireHelicopter False" }, heard);
		Assert.Equal(new[] { UIAudio.Audio.FailureJingle }, jingles);
		Assert.True(hud.lose.activeSelf);
		Assert.False(hud.win.activeSelf);
		Assert.Equal(0, SingletonBehaviour<User>.Instance.GetUntrackStuds());
	}

	// ---------------------------------------------------------------- 2. cinematics and animation-frame events

	// A cinematic (intro or outro): its camera and animation, and the frame event that broadcasts its end at the clip's last frame.
	static GameObject Cinematic(GameObject parent, string name, string end)
	{
		GameObject go = Child(parent, name);
		go.SetActive(false);
		Child(go, "Camera").AddComponent<Camera>().gameObject.AddComponent<AudioListener>();
		go.AddComponent<Animation>().clip = new AnimationClip { name = name, length = 4f };
		BroadcastOnAnimationFrame frameEvent = go.AddComponent<BroadcastOnAnimationFrame>();
		frameEvent.callback = end;
		frameEvent.frame = 120;
		return go;
	}

	[Fact]
	public void TheIntroHidesTheCameraAndUIUntilItsLastFrameAndASkipEndsIt()
	{
		List<string> heard = Record("BeginIntro", "CompleteIntro", "BeginOutro", "CompleteOutro");
		GameObject cinematics = new GameObject("Cinematics");
		cinematics.SetActive(false);
		DefaultCinematicController controller = cinematics.AddComponent<DefaultCinematicController>();
		controller.m_intro = Cinematic(cinematics, "Intro", "CompleteIntro");
		controller.m_outro = Cinematic(cinematics, "Outro", "CompleteOutro");
		GameObject game = BuildFireHelicopter(60f);
		Hud hud = BuildHud();
		GameObject camera = Camera.main.gameObject;
		cinematics.SetActive(true);

		Engine.Run(8, 0.25f);
		Assert.Equal(new[] { "BeginIntro" }, heard);
		Assert.False(camera.activeSelf);
		Assert.False(hud.timer.gameObject.activeInHierarchy);
		Engine.Run(11, 0.25f);
		Assert.Equal(new[] { "BeginIntro", "CompleteIntro" }, heard);
		Assert.True(camera.activeSelf);
		Assert.True(hud.timer.gameObject.activeInHierarchy);
		Assert.False(controller.m_intro.activeSelf);

		Messenger<bool>.Broadcast("CompleteLevel", true);
		Engine.Run(4, 0.25f);
		Assert.Equal("BeginOutro", heard[heard.Count - 1]);
		Assert.True(controller.m_outro.activeSelf);
		Assert.False(hud.win.activeSelf);
		Messenger.Broadcast("SkipCinematic");
		Engine.Step(0.25f);
		Assert.Equal(new[] { "BeginIntro", "CompleteIntro", "BeginOutro", "CompleteOutro", "CompleteMinigame FireHelicopter True" }, heard);
		Assert.True(hud.win.activeSelf);
		Assert.False(camera.activeSelf);
	}

	[Fact]
	public void TheRacersMobileCinematicHidesTheCameraAndShowsSkipUntilTheIntroIsSkipped()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		GameObject cinematics = new GameObject("Cinematics");
		GameObject skip = Child(cinematics, "Skip");
		skip.AddComponent<UIRoot>();
		cinematics.AddComponent<RacerCinematicControllerMobile>();
		Engine.Step();
		Assert.False(camera.activeSelf);
		Assert.True(skip.activeSelf);

		Messenger.Broadcast("SkipCinematic");
		Assert.True(camera.activeSelf);
		Assert.False(skip.activeSelf);
	}

	[Fact]
	public void TheMobileCinematicEndsTheIntroByItselfAndFrameEventsFireAtTheirFrame()
	{
		List<string> heard = Record("BeginIntro", "CompleteIntro");
		BuildFireHelicopter(60f);
		GameObject camera = Camera.main.gameObject;
		new GameObject("Cinematics").AddComponent<DefaultCinematicControllerMobile>();
		Engine.Step(0.25f);
		Assert.False(camera.activeSelf);
		Engine.Step(0.25f);
		Assert.Equal(new[] { "BeginIntro", "CompleteIntro" }, heard);
		Assert.True(camera.activeSelf);

		GameObject shot = new GameObject("Shot");
		shot.SetActive(false);
		shot.AddComponent<Animation>().clip = new AnimationClip { name = "Dive", length = 4f };
		UnderwaterEffect underwater = shot.AddComponent<UnderwaterEffect>();
		shot.AddComponent<CinematicUnderwaterEffect>().frame = 60;
		SendMessageOnAnimationFrame send = shot.AddComponent<SendMessageOnAnimationFrame>();
		send.frame = 30;
		send.target = GameObject.FindWithTag("Player");
		send.callback = "Fill";
		WaterTank tank = send.target.GetComponent<WaterTank>();
		shot.SetActive(true);
		Assert.False(underwater.enabled);

		Engine.Run(4, 0.25f);
		Assert.False(tank.IsFull());
		Engine.Run(4, 0.25f);
		Assert.True(tank.IsFull());
		Assert.False(underwater.enabled);
		Engine.Run(4, 0.25f);
		Assert.True(underwater.enabled);
	}

	[Fact]
	public void TheSceneTransitionHidesItsShotsAndOutlivesTheLevelItTakesTheGameTo()
	{
		GameObject go = new GameObject("SceneTransition");
		go.SetActive(false);
		SceneTransition transition = go.AddComponent<SceneTransition>();
		transition.transitionIn = Child(go, "In");
		transition.transitionOut = Child(go, "Out");
		go.SetActive(true);
		Assert.False(transition.transitionIn.activeSelf);
		Assert.False(transition.transitionOut.activeSelf);

		Application.LoadLevel("Chase_01_M");
		Engine.Step(0.25f);
		Assert.Equal("Chase_01_M", Application.loadedLevelName);
		Assert.True(UnityEngine.Object.FindObjectOfType(typeof(SceneTransition)) == transition);
	}

	// ---------------------------------------------------------------- 3. fire helicopter

	static GameObject FirePrefab(int studs)
	{
		GameObject fire = new GameObject("Fire");
		Fire component = fire.AddComponent<Fire>();
		Set(component, "m_smokePrefab", Engine.MakePrefab(new GameObject("Smoke")));
		Set(component, "m_outPrefab", Engine.MakePrefab(new GameObject("FireOut")));
		Set(component, "m_studValue", studs);
		Child(fire, "Glow").AddComponent<Light>().intensity = 2f;
		GameObject flames = Child(fire, "Flames");
		flames.AddComponent<ParticleSystem>().emissionRate = 40f;
		flames.AddComponent<ScaleParticleSystem>();
		return Engine.MakePrefab(fire);
	}

	[Fact]
	public void TheHelicopterFillsItsTankAndPutsOutEveryFireForScoreAndStuds()
	{
		List<string> heard = Record("CompleteIntro", "CompleteOutro");
		GameObject game = BuildFireHelicopter(60f);
		Hud hud = BuildHud();
		GameObject heli = GameObject.FindWithTag("Player");
		heli.AddComponent<BoxCollider>();
		heli.AddComponent<OnReleaseWaterChangeSpeed>();
		GameObject water = Child(heli, "Water");
		ParticleSystem spray = water.AddComponent<ParticleSystem>();
		spray.enableEmission = false;
		water.AddComponent<OnParticleCollisionDealDamageToFire>();
		Set(heli.AddComponent<OnReleaseWaterEmitParticles>(), "m_particles", new[] { spray });
		Set(heli.GetComponent<WaterInput>(), "m_drain", 10f);

		GameObject fires = new GameObject("Fires");
		fires.SetActive(false);
		FireController fireController = fires.AddComponent<FireController>();
		Set(fireController, "m_firePrefab", new[] { FirePrefab(3) });
		Set(fireController, "m_numFiresToSpawn", new[] { 2 });
		GameObject stud = new GameObject("Stud") { tag = "Stud" };
		stud.AddComponent<Collectable>();
		Set(fireController, "m_studPrefab", Engine.MakePrefab(stud));
		Child(fires, "Spawn1").transform.position = new Vector3(10, 0, 10);
		Child(fires, "Spawn2").transform.position = new Vector3(-10, 0, 10);
		fires.SetActive(true);

		Engine.Run(5, 0.25f);
		Assert.Equal(2, fireController.TotalSpawnedFires);

		// Fly toward the refill zone and fill up there.
		Engine.SetAxis("Vertical", 1f);
		Engine.Run(4, 0.25f);
		Engine.SetAxis("Vertical", 0f);
		Assert.True(heli.transform.position.z > 10f);
		GameObject.Find("RefillZone").SendMessage("OnTriggerEnter", heli.GetComponent<Collider>());
		Engine.Run(4, 0.25f);
		Assert.True(heli.GetComponent<WaterTank>().IsFull());

		// Hold the release key over each fire: the spray hits the fire while it flows.
		foreach (Fire fire in fires.GetComponentsInChildren<Fire>())
		{
			Engine.SetKey(KeyCode.Space, true);
			for (int i = 0; i < 40 && fire; i++)
			{
				Engine.Step(0.1f);
				if (spray.enableEmission) water.SendMessage("OnParticleCollision", fire.gameObject);
			}
			Engine.SetKey(KeyCode.Space, false);
			Engine.Step(0.1f);
		}
		Engine.Run(20, 0.1f);

		Assert.Equal(2, fireController.TotalExtinguishedFires);
		Assert.Equal(new[] { "CompleteIntro", "CompleteOutro", "CompleteMinigame FireHelicopter True" }, heard);
		// 53.8 s left: 100 x 53.8 / 2 + 53,800 ms x 0.2; 53 studs for the time and 3 for each fire.
		Assert.Equal(13450, game.GetComponent<Scoring>().score);
		Assert.Equal(59, game.GetComponent<StudCounter>().studs);
		Assert.Equal("13,450", hud.score.text);
		Assert.Equal(game.GetComponent<StudCounter>().studs, SingletonBehaviour<User>.Instance.GetUntrackStuds());
	}

	// ---------------------------------------------------------------- 4. firefighter

	[Fact]
	public void TheFiremanAimsTheHoseAtTheMouseAndPutsOutTheBuildingsFires()
	{
		Engine.SetScreenSize(800, 600);
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 2, -10);
		new GameObject("Factory").AddComponent<FireBuildingFactory>().firePrefab = FirePrefab(3);

		GameObject building = new GameObject("Building");
		building.SetActive(false);
		building.transform.position = new Vector3(0, 0, 20);
		building.AddComponent<BoxCollider>().size = new Vector3(10, 12, 2);
		building.GetComponent<BoxCollider>().center = new Vector3(0, 6, 0);
		building.AddComponent<FireBuilding>().height = 3;
		building.SetActive(true);
		Fire[] fires = building.GetComponentsInChildren<Fire>();
		Assert.Equal(6, fires.Length);
		Assert.Equal(7.5f, fires[5].transform.position.y, 3);

		GameObject fireman = new GameObject("Fireman");
		fireman.SetActive(false);
		Animator animator = fireman.AddComponent<Animator>();
		fireman.AddComponent<FirefighterAnimator>();
		GameObject hose = Child(fireman, "Hose");
		hose.transform.localPosition = new Vector3(0, 1, 0);
		hose.AddComponent<HoseSimple>();
		hose.AddComponent<AngleToMouse>().mask = -1;
		GameObject water = Child(hose, "Water");
		ParticleSystem spray = water.AddComponent<ParticleSystem>();
		water.AddComponent<OnParticleCollisionDealDamageToFire>();
		fireman.SetActive(true);

		Engine.SetMousePosition(new Vector3(400, 400, 0));
		Engine.Run(50, 0.1f);
		Assert.True(animator.GetBool("Hose"));
		Assert.False(spray.enableEmission);
		Assert.InRange(hose.transform.localEulerAngles.x, 340f, 342f);

		Engine.SetMouseButton(0, true);
		for (int i = 0; i < 200 && building.GetComponentsInChildren<Fire>().Length > 0; i++)
		{
			Engine.Step(0.1f);
			Assert.True(spray.enableEmission);
			foreach (Fire fire in building.GetComponentsInChildren<Fire>())
				water.SendMessage("OnParticleCollision", fire.gameObject);
		}
		Engine.Step(0.1f);
		Assert.Empty(building.GetComponentsInChildren<Fire>());
	}

	// ---------------------------------------------------------------- 5. drag race

	static T Bike<T>(string tag, ArcTrack strip, float offset) where T : DragRaceBikeController
	{
		GameObject root = new GameObject(tag) { tag = tag };
		root.SetActive(false);
		GameObject bike = Child(root, "Runner");
		Runner runner = bike.AddComponent<Runner>();
		runner.track = strip;
		runner.offset = offset;
		T controller = bike.AddComponent<T>();
		GameObject model = Child(bike, "Model");
		model.SetActive(false);
		Wheelie wheelie = model.AddComponent<Wheelie>();
		wheelie.flame_A = Child(model, "FlameA");
		wheelie.flame_B = Child(model, "FlameB");
		wheelie.particles = model.AddComponent<ParticleSystem>();
		model.SetActive(true);
		root.SetActive(true);
		return controller;
	}

	// The drag race's scene: the arc track, the player's and the opponent's bikes, the game and the HUD.
	static Hud BuildDragRace(out DragRaceBikeController player, out GameObject game)
	{
		ArcTrack strip = new GameObject("Strip").AddComponent<ArcTrack>();
		strip.AddArc(0, 400);
		player = Bike<DragRaceBikeController>("Player", strip, -2);
		Bike<DragRaceBikeOpponentController>("Enemy", strip, 2);
		game = BuildGame(0f);
		game.AddComponent<DragRaceGameController>();
		game.SetActive(true);
		return BuildHud();
	}

	// The studs laid ahead of the player after a shift (the first shift's).
	static Transform StudsAhead()
	{
		GameObject go = new GameObject("StudsAhead");
		go.SetActive(false);
		Transform container = Child(go, "Container").transform;
		GameObject stud = new GameObject("Stud") { tag = "Stud" };
		stud.AddComponent<Collectable>();
		stud.AddComponent<CollectionScore>();
		go.AddComponent<DragRaceStudsCollector>().studPrefab = Engine.MakePrefab(stud);
		go.SetActive(true);
		return container;
	}

	[Fact]
	public void TheDragRaceCountsDownAndAPlayerWhoShiftsOnTheGreenLightWins()
	{
		List<string> heard = Record("CompleteCountdown", "CompleteOutro");
		List<bool> shifts = new List<bool>();
		Listen<bool, int>("ShiftingComplete", (perfect, index) => shifts.Add(perfect));
		DragRaceBikeController player;
		GameObject game;
		Hud hud = BuildDragRace(out player, out game);
		UISprite green = new GameObject("Light").AddComponent<UISprite>();
		green.gameObject.AddComponent<UIDragRaceLight>().index = 2;
		UILabel gear = new GameObject("Gear").AddComponent<UILabel>();
		gear.gameObject.AddComponent<GearNumberDisplay>();
		Transform studs = StudsAhead();
		UIButtonShiftMessage button = new GameObject("ShiftButton").AddComponent<UIButtonShiftMessage>();
		button.target = player.gameObject;
		button.functionName = "Shift";

		List<string> countdown = new List<string>();
		for (int i = 0; i < 30; i++)
		{
			Engine.Step(0.2f);
			if (hud.countdown.enabled && !countdown.Contains(hud.countdown.text)) countdown.Add(hud.countdown.text);
		}
		Assert.Equal(new[] { "3", "2", "1" }, countdown);
		Assert.Equal(new[] { "CompleteCountdown" }, heard);
		Assert.Equal("1/4", gear.text);

		for (int i = 0; i < 600 && !heard.Contains("CompleteOutro"); i++)
		{
			Engine.Step(0.1f);
			if (green.spriteName == "gearLightGreen") button.SendMessage("OnClick");
		}

		Assert.Equal(new[] { true, true, true }, shifts);
		Assert.Equal(10, studs.childCount);
		Assert.True(studs.gameObject.activeSelf);
		Assert.Equal("4/4", gear.text);
		Assert.Equal(new[] { "CompleteCountdown", "CompleteOutro", "CompleteMinigame DragRace True" }, heard);
		// 14.1 s: (45,000 - 14,100 ms) x 11; 45 whole seconds of the 60 s base time left x 2 studs and 40 for the win.
		Assert.Equal(14.1f, game.GetComponent<GameTimer>().elapsed, 3);
		Assert.Equal("339,900", hud.score.text);
		Assert.Equal(130, game.GetComponent<StudCounter>().studs);
	}

	[Fact]
	public void ABikeThatNeverShiftsShiftsLateOnTheRedLightAndLosesTheRace()
	{
		List<string> heard = Record("CompleteOutro");
		List<bool> shifts = new List<bool>();
		Listen<bool, int>("ShiftingComplete", (perfect, index) => shifts.Add(perfect));
		List<string> lights = new List<string>();
		DragRaceBikeController player;
		GameObject game;
		Hud hud = BuildDragRace(out player, out game);
		UISprite green = new GameObject("Light").AddComponent<UISprite>();
		green.gameObject.AddComponent<UIDragRaceLight>().index = 2;
		Transform studs = StudsAhead();

		for (int i = 0; i < 800 && !hud.lose.activeSelf; i++)
		{
			Engine.Step(0.1f);
			if (green.spriteName != null && (lights.Count == 0 || lights[lights.Count - 1] != green.spriteName)) lights.Add(green.spriteName);
		}

		Assert.Equal(new[] { false, false, false }, shifts);
		Assert.Equal(5, studs.childCount);
		Assert.Equal(new[] { "gearLightGreen", "gearLightRed", "gearLightOff" }, lights.GetRange(0, 3));
		Assert.Equal(4, player.CurrentGear);
		Assert.True(hud.lose.activeSelf);
		Assert.Equal(new[] { "CompleteMinigame DragRace False" }, heard);
	}

	// ---------------------------------------------------------------- 6. emergency call

	// A driving minigame's car as its scene holds it (the rigidbody vehicle, its keyboard input and its crash handling), and the main camera.
	static GameObject Car()
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		GameObject car = new GameObject("Car") { tag = "Player" };
		car.SetActive(false);
		car.AddComponent<BoxCollider>();
		car.AddComponent<PhysicsVehicle>();
		car.AddComponent<PhysicsVehicleKeyboardInput>().throttle = true;
		car.AddComponent<PhysicsVehicleCrash>();
		return car;
	}

	[Fact]
	public void TheEmergencyCarReachesTheEmergencyInTimeForScoreAndStuds()
	{
		List<string> heard = Record("CompleteIntro", "CompleteOutro");
		GameObject car = Car();
		car.AddComponent<SpeedDownOnTurns>();
		car.AddComponent<EmergencyCarController>();
		car.SetActive(true);
		GameObject emergency = new GameObject("Emergency");
		emergency.AddComponent<BoxCollider>().isTrigger = true;
		emergency.AddComponent<CompleteLevelOnTriggerEnter>();
		GameObject game = BuildGame(60f);
		game.GetComponent<GameTimer>().startAutomatically = true;
		game.AddComponent<EmergencyGameController>();
		game.SetActive(true);
		Hud hud = BuildHud();

		Engine.SetAxis("Vertical", 1f);
		Engine.Run(80, 0.25f);
		Assert.True(car.rigidbody.velocity.z > 10f);
		emergency.SendMessage("OnTriggerEnter", car.collider);
		Engine.Step(0.25f);

		Assert.Equal(new[] { "CompleteIntro", "CompleteOutro", "CompleteMinigame Emergency True" }, heard);
		// 20 s on the way: (60,000 - 20,000 ms) x 11; (60 - 20) x 2 studs.
		Assert.Equal("440,000", hud.score.text);
		Assert.Equal(80, game.GetComponent<StudCounter>().studs);
		Assert.Equal(0f, car.GetComponent<PhysicsVehicle>().enginePower);
		Assert.False(car.GetComponent<PhysicsVehicleKeyboardInput>().enabled);
	}

	// ---------------------------------------------------------------- 7. police chase

	// The police chase's scene: the police car that captures, the crook on its road, the game and the HUD.
	static Hud BuildChase(out GameObject police, out GameObject crook, out GameObject game)
	{
		police = Car();
		police.AddComponent<CaptureBehaviour>();
		police.AddComponent<PoliceCarController>();
		police.SetActive(true);

		ArcTrack road = new GameObject("Road").AddComponent<ArcTrack>();
		road.AddArc(0, 2000);
		crook = new GameObject("Crook") { tag = "Enemy" };
		crook.SetActive(false);
		crook.AddComponent<BoxCollider>();
		crook.AddComponent<Runner>().track = road;
		crook.GetComponent<Runner>().startDistance = 100;
		crook.AddComponent<Movement>().maxSpeed = 20;
		AdjustSpeedMovement adjust = crook.AddComponent<AdjustSpeedMovement>();
		adjust.target = police.transform;
		adjust.decay = 0.2f;
		adjust.decayTime = 60f;
		crook.AddComponent<TrackBot>();

		game = BuildGame(90f);
		game.GetComponent<GameTimer>().startAutomatically = true;
		game.AddComponent<ChaseGameController>();
		game.SetActive(true);
		crook.SetActive(true);
		return BuildHud();
	}

	[Fact]
	public void ThePoliceCatchTheCrookBeforeTheTimeEndsForScoreAndStuds()
	{
		List<string> heard = Record("CompleteIntro", "CompleteOutro");
		GameObject police, crook, game;
		Hud hud = BuildChase(out police, out crook, out game);

		Engine.Run(40, 0.25f);
		// 10 s in, the crook has kept ahead, slowing down the further it got from the police.
		Assert.InRange(crook.transform.position.z, 140f, 150f);
		Assert.True(crook.GetComponent<Movement>().maxSpeed < 20f);

		police.transform.position = crook.transform.position - new Vector3(0, 0, 2);
		police.SendMessage("OnTriggerEnter", crook.collider);
		Engine.Step(0.25f);

		Assert.Equal(new[] { "CompleteIntro", "CompleteOutro", "CompleteMinigame Police True" }, heard);
		// 80 s left: 1,000 x 80 / 2 + 80,000 ms x 4; 80 studs.
		Assert.Equal("360,000", hud.score.text);
		Assert.Equal(80, game.GetComponent<StudCounter>().studs);
		Assert.Null(police.GetComponent<CaptureBehaviour>());
		Assert.Equal(0f, police.GetComponent<PhysicsVehicle>().enginePower);
	}

	// ---------------------------------------------------------------- 8. racer

	static T Racer<T>(string tag, ArcTrack track, float offset) where T : Racer
	{
		GameObject go = new GameObject(tag) { tag = tag };
		go.SetActive(false);
		go.AddComponent<BoxCollider>();
		Runner runner = go.AddComponent<Runner>();
		runner.track = track;
		runner.offset = offset;
		go.AddComponent<Derailer>();
		T racer = go.AddComponent<T>();
		go.SetActive(true);
		return racer;
	}

	[Fact]
	public void TheRacersSpeedUpAndOneBumpedOffTheTrackIsPutBackBehind()
	{
		List<RacerAudio.Audio> audio = new List<RacerAudio.Audio>();
		Listen<RacerAudio.Audio, string>("Audio", (a, id) => audio.Add(a));
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		ArcTrack track = new GameObject("Track").AddComponent<ArcTrack>();
		track.AddArc(0, 1000);
		Racer player = Racer<Racer>("Player", track, -2);
		RacerBot bot = Racer<RacerBot>("Enemy", track, 2);

		Engine.SetAxis("Vertical", 1f);
		Engine.Run(25, 0.25f);
		Assert.Equal(40f, player.speed);
		Assert.Equal(40f, bot.speed);
		Engine.SetAxis("Vertical", 0f);
		Engine.Run(4, 0.25f);
		Assert.Equal(20f, player.speed);

		// The player touches the bot: the bot is thrown off, skids, and is put back 10 behind once its reset time is up.
		float before = bot.GetComponent<Runner>().trackDistance;
		bot.SendMessage("OnTriggerEnter", player.collider);
		Engine.Step(0.25f);
		Assert.Equal(0f, bot.speed);
		Assert.Equal(1f, bot.skid);
		Engine.Run(50, 0.02f);
		Assert.Equal(before - 10f, bot.GetComponent<Runner>().trackDistance, 3);
		Assert.Equal(0f, bot.skid);
		Engine.Run(4, 0.25f);
		Assert.True(bot.speed > 0f);
		Assert.Equal(new[] { RacerAudio.Audio.OpponentSkidmark, RacerAudio.Audio.Skidmark }, audio);
	}

	[Fact]
	public void AnActiveMultiplierPromoMultipliesTheStudsOnTheWinPopup()
	{
		SingletonBehaviour<PromoController>.Instance.UnlockPromo("DOUBLECHASE");
		GameObject police, crook, game;
		Hud hud = BuildChase(out police, out crook, out game);
		UILabel multiplier = Child(hud.win, "Multiplier").AddComponent<UILabel>();
		multiplier.gameObject.AddComponent<UIMultiplier>();
		UIPopupButtonGroup buttons = Child(hud.win, "Buttons").AddComponent<UIPopupButtonGroup>();
		buttons.buttons = new[] { Child(buttons.gameObject, "City"), Child(buttons.gameObject, "Restart") };

		Engine.Run(40, 0.25f);
		police.SendMessage("OnTriggerEnter", crook.collider);
		Engine.Step(0.25f);
		Assert.Equal("X 2", multiplier.text);
		Assert.False(buttons.buttons[0].activeSelf);
		Assert.Equal(80, game.GetComponent<StudCounter>().studs);

		Engine.Run(20, 0.25f);
		Assert.Equal(160, game.GetComponent<StudCounter>().studs);
		Assert.Equal("160$", hud.studs.text);
		Assert.Equal(160, User.Instance.GetStuds()); // the 80 won, and as many again
		Assert.False(multiplier.gameObject.activeSelf);
		Assert.True(buttons.buttons[0].activeSelf && buttons.buttons[1].activeSelf);
		Assert.False(SingletonBehaviour<PromoController>.Instance.IsMultiplierPromoActive(JobType.Police));
	}
}
