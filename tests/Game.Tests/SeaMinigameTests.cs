using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static MinigameTests;

// The sea and space minigames: space, swamp, coast guard rescue, diver rescue, treasure hunter.
public class SeaMinigameTests : IDisposable
{
	readonly List<Action> m_removals = new List<Action>();
	readonly List<string> m_heard = new List<string>();

	public SeaMinigameTests()
	{
		Engine.Reset();
		Callback<JobType, bool> complete = (job, win) => m_heard.Add(job + " " + win);
		Messenger<JobType, bool>.AddListener("CompleteMinigame", complete);
		m_removals.Add(() => Messenger<JobType, bool>.RemoveListener("CompleteMinigame", complete));
	}

	public void Dispose() { Engine.Reset(); m_removals.ForEach(r => r()); }

	// A prefab: a root and, when given, a child holding the component (as the space parts are built).
	static GameObject Prefab<T>(string name, bool onChild = false) where T : Component
	{
		GameObject go = new GameObject(name);
		(onChild ? Child(go, "Model") : go).AddComponent<T>();
		return Engine.MakePrefab(go);
	}

	// What a minigame scene holds besides its controller: the timer, the scoring and the stud counter; the controller's Awake runs on activation.
	static GameObject BuildGame<T>(float time, Action<GameObject> before = null) where T : MinigameController
	{
		GameObject game = MinigameTests.BuildGame(time);
		if (before != null)
			before(game);
		game.AddComponent<T>();
		game.SetActive(true);
		return game;
	}

	static Collider Player(Vector3 position)
	{
		GameObject player = new GameObject("Player") { tag = "Player" };
		player.transform.position = position;
		player.AddComponent<Rigidbody>();
		return player.AddComponent<BoxCollider>();
	}

	static void Press(KeyCode key)
	{
		Engine.SetKey(key, true);
		Engine.Step(0.25f);
		Engine.SetKey(key, false);
	}

	static int Score() { return (UnityEngine.Object.FindObjectOfType(typeof(Scoring)) as Scoring).score; }
	static int Studs() { return (UnityEngine.Object.FindObjectOfType(typeof(StudCounter)) as StudCounter).studs; }

	// ---------------------------------------------------------------- 1. space

	[Fact]
	public void SpaceCollectingEveryPartBeforeTheAirRunsOutWinsWithTheAirLeft()
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -30);
		new GameObject("Input").AddComponent<InputManager>();
		Collider player = Player(Vector3.zero);
		SpacePartsSpawner parts = new GameObject("Parts").AddComponent<SpacePartsSpawner>();
		parts.partsList = new[] { Prefab<SpacePart>("Wing", true), Prefab<SpacePart>("Engine", true) };
		foreach (GameObject part in parts.partsList)
			part.transform.Find("Model").gameObject.AddComponent<Rigidbody>(); // the part floats on its own body
		StudsDispatcher studs = new GameObject("Studs").AddComponent<StudsDispatcher>();
		studs.prefab = Prefab<Rigidbody>("Stud");
		studs.numStuds = 4;
		AsteroidSpawner asteroids = new GameObject("Asteroids").AddComponent<AsteroidSpawner>();
		asteroids.asteroidsList = new[] { Prefab<Rigidbody>("Asteroid") };
		new GameObject("AirUI").AddComponent<AirMeterUI>().bar = new GameObject("Bar").AddComponent<UISprite>();
		BuildGame<SpaceGameController>(0, g => g.AddComponent<SpacePartController>().numParts = 3);
		new GameObject("Air").AddComponent<AirMeter>().airTime = 60;
		new GameObject("Audio").AddComponent<SpaceAudio>();
		UILabel label = new GameObject("PartsLabel").AddComponent<UILabel>();
		label.gameObject.AddComponent<SpacePartsUI>();
		List<string> errors = new List<string>();
		Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Exception) errors.Add(message); };
		Application.logMessageReceived += onLog;
		m_removals.Add(() => Application.logMessageReceived -= onLog);

		Engine.Run(4, 0.25f);
		Assert.Equal(0, asteroids.transform.childCount);
		Engine.Run(41, 0.25f);
		Assert.Equal(6, asteroids.transform.childCount);
		Assert.Equal(4, studs.transform.childCount);
		foreach (SpacePart part in parts.GetComponentsInChildren<SpacePart>())
			part.SendMessage("OnTriggerEnter", player);
		Engine.Step(0.25f);

		Assert.Equal(new[] { "SPACE True" }, m_heard);
		Assert.Equal("3/3", label.text);
		Assert.Equal(3 * 100 + 5, Score());
		Assert.Equal(175, Studs());
		Assert.Empty(errors);
	}

	// ---------------------------------------------------------------- 2. swamp police boat

	[Fact]
	public void SwampThePoliceBoatSteersAfterTheIntroAndCatchingTheCrookWinsWithTheTimeLeft()
	{
		GameObject police = new GameObject("PoliceBoat") { tag = "Player" };
		police.SetActive(false);
		police.AddComponent<Rigidbody>();
		Child(police, "CenterOfMass");
		police.AddComponent<InputManager>();
		PhysicsBoat boat = police.AddComponent<PhysicsBoat>();
		boat.boat = Child(police, "Model").transform;
		boat.engines = new Transform[0];
		boat.particles = new ParticleSystem[0];
		police.AddComponent<CaptureBehaviour>();
		police.SetActive(true);
		GameObject crook = Child(new GameObject("CrookBoat"), "Crook");
		crook.tag = "Enemy";
		crook.AddComponent<Movement>();
		crook.AddComponent<RunnerAIBoat>().boat = crook.transform.parent;
		Collider crookCollider = crook.AddComponent<BoxCollider>();
		GameObject alligator = new GameObject("Alligator");
		alligator.transform.position = new Vector3(0, 0, 100);
		alligator.AddComponent<AlligatorDive>();
		BuildGame<SwampGameController>(60);
		Engine.SetAxis("Horizontal", 1f);

		Engine.Run(3, 0.25f);
		Assert.Equal(0f, boat.m_turn);
		Engine.Run(6, 0.25f);
		Assert.True(boat.m_turn > 0f);
		crook.transform.position = new Vector3(0, 0, 90);
		Engine.Run(8, 0.25f);
		Assert.True(alligator.transform.position.y < -0.5f);
		police.SendMessage("OnTriggerEnter", crookCollider);
		Engine.Step(0.25f);

		Assert.Equal(new[] { "Swamp True" }, m_heard);
		Assert.False(boat.InputEnable);
		Assert.Equal(1000 + 57 * 4000, Score());
		Assert.Equal(57, Studs());
	}

	[Fact]
	public void SwampTheCrookCrossingABridgeSetsItsBoatGoingAcrossAndBack()
	{
		new GameObject("PoliceBoat") { tag = "Player" };
		GameObject crook = new GameObject("Crook") { tag = "Enemy" };
		Child(crook, "Model").AddComponent<Animator>();
		Collider crookCollider = crook.AddComponent<BoxCollider>();
		GameObject obstacle = new GameObject("Bridge");
		obstacle.SetActive(false);
		ObstacleBridge bridge = obstacle.AddComponent<ObstacleBridge>();
		bridge.destination = new GameObject("FarSide") { transform = { position = new Vector3(0, 0, 20) } }.transform;
		BoatBridge boat = Child(obstacle, "Boat").AddComponent<BoatBridge>();
		boat.start = obstacle.transform;
		boat.destination = bridge.destination;
		boat.gameObject.AddComponent<MeshRenderer>();
		obstacle.SetActive(true);
		Engine.Step(0.25f);

		obstacle.SendMessage("OnTriggerStay", crookCollider);
		Engine.Run(3, 0.25f);
		Assert.Equal(bridge.destination.position, boat.transform.position);
		Engine.Run(5, 0.25f);
		Assert.Equal(obstacle.transform.position, boat.transform.position);
	}

	// ---------------------------------------------------------------- 3. coast guard rescue

	class Rescue
	{
		public GameObject helicopter, dropZone, patrol;
		public Collider collider;
		public Rescuable[] boats;
		public UILabel counter;
	}

	// The rescue scene: the sea, the helicopter with its fuel, counter and controls, the rescue boat (drop zone) on its track, two boats in distress and a patrol.
	static Rescue BuildRescue(float consumption)
	{
		Rescue scene = new Rescue();
		new GameObject("Input").AddComponent<InputManager>();
		new GameObject("Ocean") { tag = "Ocean" }.AddComponent<Ocean>().gameObject.AddComponent<Wind>();
		scene.helicopter = new GameObject("Helicopter") { tag = "Player" };
		scene.collider = scene.helicopter.AddComponent<BoxCollider>();
		scene.helicopter.AddComponent<AboveWaterObject>().height = 15f;
		scene.helicopter.AddComponent<ChangeHeightOnRescue>();
		scene.helicopter.AddComponent<HelicopterControls>();
		FuelGauge fuel = scene.helicopter.AddComponent<FuelGauge>();
		fuel.consumption = consumption;
		Child(Child(scene.helicopter, "ui"), "Base");
		scene.helicopter.AddComponent<RescueCounter>().required = 2;
		GameObject rescueBoat = new GameObject("RescueBoat");
		scene.dropZone = Child(rescueBoat, "Boat");
		scene.dropZone.AddComponent<Movement>();
		scene.dropZone.AddComponent<DropZone>();
		Child(rescueBoat, "Hull").AddComponent<Boyancy>();
		scene.helicopter.AddComponent<ShowDropZonesOnRescue>().zones = new Renderer[] { scene.dropZone.AddComponent<MeshRenderer>() };
		scene.helicopter.GetComponent<ShowDropZonesOnRescue>().icon = new GameObject[0];
		scene.boats = new[] { new GameObject("Boat1").AddComponent<Rescuable>(), new GameObject("Boat2").AddComponent<Rescuable>() };
		scene.patrol = new GameObject("Patrol");
		scene.patrol.SetActive(false);
		Patrol patrol = scene.patrol.AddComponent<Patrol>();
		patrol.points = new[] { new GameObject("A") { transform = { position = new Vector3(0, 0, 50) } }.transform };
		patrol.enabled = false;
		scene.patrol.SetActive(true);
		scene.counter = new GameObject("Counter").AddComponent<UILabel>();
		scene.counter.gameObject.AddComponent<UIRescueCounter>();
		BuildGame<CoastGuardGameController>(0).GetComponent<CoastGuardGameController>().baseTimeLevelInMilliseconds = 100000;
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("Cinematics").AddComponent<DefaultCinematicControllerMobile>();
		return scene;
	}

	[Fact]
	public void CoastGuardRescuingAndDroppingTheRequiredPeopleWinsWithTheTimeLeft()
	{
		Rescue scene = BuildRescue(1f);
		GameObject ui = scene.helicopter.transform.Find("ui/Base").gameObject;
		Engine.Step(0.25f);
		Assert.False(ui.activeSelf);
		Engine.Step(0.25f);
		Assert.True(ui.activeSelf);
		Engine.SetAxis("Horizontal", 1f);
		Engine.Run(4, 0.25f);
		Assert.Equal(20f, scene.helicopter.transform.position.x, 3);
		Assert.Equal(new Vector3(0, 0, 5 * 5 * 0.25f), scene.patrol.transform.position);

		foreach (Rescuable boat in scene.boats)
		{
			boat.SendMessage("OnTriggerEnter", scene.collider);
			Engine.Step(0.25f);
			Assert.Equal(10f, scene.helicopter.GetComponent<AboveWaterObject>().height);
			Engine.Run(12, 0.25f);
			Assert.True(scene.dropZone.GetComponent<Renderer>().enabled);
			scene.dropZone.SendMessage("OnTriggerEnter", scene.collider);
			Engine.Step(0.25f);
		}

		Assert.Equal("2/2", scene.counter.text);
		Engine.Run(2, 0.25f);
		Assert.Equal(new[] { "CoastGuard True" }, m_heard);
		Assert.False(scene.dropZone.activeSelf);
		Assert.False(scene.helicopter.GetComponent<HelicopterControls>().controlEnabled);
		Assert.Equal(2 * 92000 * 13, Score());
		Assert.Equal(92 * 2 * 5, Studs());
	}

	[Fact]
	public void CoastGuardRunningOutOfFuelLoses()
	{
		Rescue scene = BuildRescue(50f);
		Engine.Run(9, 0.25f);
		Assert.Empty(m_heard);
		Engine.Run(2, 0.25f);
		Assert.Equal(new[] { "CoastGuard False" }, m_heard);
		Assert.Equal("0/2", scene.counter.text);
	}

	[Fact]
	public void CoastGuardAStormPushesTheHelicopterAwayOutOfControlThenGivesControlBack()
	{
		Rescue scene = BuildRescue(1f);
		HelicopterControls controls = scene.helicopter.GetComponent<HelicopterControls>();
		scene.helicopter.AddComponent<Rigidbody>();
		scene.helicopter.AddComponent<RotateYDuration>();
		Camera.main.gameObject.AddComponent<CameraFollow>().target = scene.helicopter.transform;
		Camera.main.gameObject.AddComponent<ThirdCameraFocus>().target = scene.helicopter.transform;
		GameObject storm = new GameObject("Storm") { transform = { position = new Vector3(10, 0, 0) } };
		storm.AddComponent<StormAction>();
		Engine.Run(2, 0.25f);

		storm.SendMessage("OnTriggerEnter", scene.collider);
		Engine.Run(50, 0.25f);
		Assert.False(controls.controlEnabled);
		Assert.True(scene.helicopter.transform.position.x < -30f);
		Assert.True(Camera.main.GetComponent<ThirdCameraFocus>().enabled);
		Engine.Run(60, 0.25f);
		Assert.True(controls.controlEnabled);
		Assert.False(Camera.main.GetComponent<ThirdCameraFocus>().enabled);
	}

	// ---------------------------------------------------------------- 4. diver rescue

	// The diver rescue scene: the boat with its cage, a shark, a hiding spot and two divers exploring around their spots below the cage.
	static Divers[] BuildDiverRescue(Vector3 shark)
	{
		new GameObject("Input").AddComponent<InputManager>();
		new GameObject("Shark") { tag = "Enemy", transform = { position = shark } };
		new GameObject("Rock").AddComponent<HideSpot>().transform.position = new Vector3(30, -10, 0);
		Divers[] divers = new Divers[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = new GameObject("Diver" + i) { tag = "RescuableSpawner" };
			go.SetActive(false);
			go.transform.position = new Vector3(i * 6 - 3, 0, 1);
			Child(go, "Model").AddComponent<Animator>();
			divers[i] = go.AddComponent<Divers>();
			divers[i].diverSpot = new GameObject("Spot" + i) { transform = { position = new Vector3(i * 6 - 3, -10, 0) } }.transform;
			divers[i].badge = Child(go, "Badge");
			go.SetActive(true);
		}
		Child(new GameObject("Boat") { tag = "Player" }, "Cage").AddComponent<DropCage>();
		BuildGame<DiverRescueGameController>(60);
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("Cinematics").AddComponent<DefaultCinematicControllerMobile>();
		return divers;
	}

	[Fact]
	public void DiverRescueTheDroppedCagePicksUpTheDiversAndWinsWithTheTimeLeft()
	{
		Divers[] divers = BuildDiverRescue(new Vector3(200, -10, 0));
		DropCage cage = UnityEngine.Object.FindObjectOfType(typeof(DropCage)) as DropCage;
		Engine.Run(4, 0.25f);
		Press(KeyCode.Space);
		Engine.Run(4, 0.25f);
		Assert.Equal(-10f, cage.transform.position.y);
		Assert.Equal(2, cage.DiverRescued);
		Engine.Run(20, 0.25f);
		Assert.Equal(cage.transform, divers[0].transform.parent);

		Assert.Equal(new[] { "DiverRescue True" }, m_heard);
		Assert.Equal(1 + 5425, Score());
		Assert.Equal(196, Studs());
	}

	[Fact]
	public void DiverRescueADiverHidingFromASharkIsNotPickedUp()
	{
		Divers[] divers = BuildDiverRescue(new Vector3(-20, -10, 0));
		DropCage cage = UnityEngine.Object.FindObjectOfType(typeof(DropCage)) as DropCage;
		Engine.Run(4, 0.25f);
		Press(KeyCode.Space);
		Engine.Run(24, 0.25f);

		Assert.Equal(1, cage.DiverRescued);
		Assert.Equal(cage.transform, divers[1].transform.parent);
		Assert.Empty(m_heard);
	}

	// The micro prototype: the boat lowers its cage, the nearest diver walks to it and rides it up; with no diver left, the cage stays up.
	[Fact]
	public void DiverRescueTheMicroBoatsCageTakesUpTheDiverBesideItThenStaysUp()
	{
		new GameObject("Input").AddComponent<DeepSeaMicroInput>();
		GameObject boat = new GameObject("Boat");
		boat.SetActive(false);
		GameObject cage = Child(boat, "Cage");
		cage.transform.localPosition = new Vector3(0, -1.3f, 0);
		GameObject diver = new GameObject("Diver") { transform = { position = new Vector3(0.5f, -6, 0) } };
		DeepSeaMicroBoat micro = boat.AddComponent<DeepSeaMicroBoat>();
		micro.cageObject = cage;
		micro.divers = new List<GameObject> { diver };
		micro.diverSpeed = 0.5f;
		boat.SetActive(true);

		Press(KeyCode.Space);
		Engine.Run(250, 0.02f);
		Assert.True(diver == null);
		Assert.True(cage.transform.localPosition.y >= -1.3f);

		Press(KeyCode.Space);
		Engine.Run(100, 0.02f);
		Assert.True(cage.transform.localPosition.y >= -1.3f);
	}

	// ---------------------------------------------------------------- 5. treasure hunter

	// The deep sea scene: the submarine, the sonar, the air meter and its gauge, and three places for the two chests (each with its studs).
	List<TreasureHunterAudio.AudioTreasureHunter> BuildTreasureHunter(float airTime, out GameObject submarine, out RadarUI radar)
	{
		List<TreasureHunterAudio.AudioTreasureHunter> sounds = new List<TreasureHunterAudio.AudioTreasureHunter>();
		Callback<TreasureHunterAudio.AudioTreasureHunter, string> play = (sound, extra) => sounds.Add(sound);
		Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.AddListener("Audio", play);
		m_removals.Add(() => Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.RemoveListener("Audio", play));
		submarine = new GameObject("Submarine") { tag = "Player" };
		submarine.SetActive(false);
		submarine.AddComponent<Rigidbody>();
		submarine.AddComponent<InputManager>();
		Child(submarine, "CenterOfMass");
		PhysicSubmarine physics = submarine.AddComponent<PhysicSubmarine>();
		physics.submarineModel = Child(submarine, "Model").transform;
		physics.minMaxAltitude = new Vector2(-100f, 0f);
		physics.engines = new[] { Child(submarine, "EngineL").transform, Child(submarine, "EngineR").transform };
		physics.particles = new[] { physics.engines[0].gameObject.AddComponent<ParticleSystem>(), physics.engines[1].gameObject.AddComponent<ParticleSystem>() };
		submarine.SetActive(true);
		GameObject sonar = new GameObject("Sonar");
		sonar.SetActive(false);
		Child(sonar, "bg").AddComponent<UISprite>().width = 100;
		radar = sonar.AddComponent<RadarUI>();
		radar.radarArrow = Child(sonar, "Arrow").AddComponent<UISprite>().transform;
		sonar.SetActive(true);
		GameObject gauge = new GameObject("AirGauge");
		gauge.AddComponent<UIScale>().playOnStart = false;
		gauge.AddComponent<AirMeterUI>().bar = Child(gauge, "Bar").AddComponent<UISprite>();
		TreasureSpawnPoints points = new GameObject("TreasurePoints").AddComponent<TreasureSpawnPoints>();
		points.numTreasures = 2;
		foreach (Vector3 position in new[] { new Vector3(0, -20, 50), new Vector3(50, -20, 0), new Vector3(-50, -20, 0) })
			Child(points.gameObject, "Point").transform.position = position;
		GameObject chest = new GameObject("Chest");
		GameObject stud = new GameObject("Stud");
		stud.AddComponent<Rigidbody>();
		stud.AddComponent<AutoCollect>();
		Child(chest, "Studs").AddComponent<StudsSpawner>().studPrefab = Engine.MakePrefab(stud);
		points.treasurePrefab = Engine.MakePrefab(chest);
		BuildGame<TreasureHunterMinigameController>(0).GetComponent<TreasureHunterMinigameController>().numStudsTreasureReward = 4;
		new GameObject("Air").AddComponent<AirMeter>().airTime = airTime;
		return sounds;
	}

	[Fact]
	public void TreasureHunterOpeningEveryChestOnTheSonarWinsWithTheAirLeft()
	{
		GameObject submarine;
		RadarUI radar;
		List<TreasureHunterAudio.AudioTreasureHunter> sounds = BuildTreasureHunter(60f, out submarine, out radar);
		Assert.True(submarine.rigidbody.isKinematic);
		Engine.Run(5, 0.25f);
		Assert.False(submarine.rigidbody.isKinematic);
		StudsSpawner[] chests = UnityEngine.Object.FindObjectsOfType(typeof(StudsSpawner)) as StudsSpawner[];
		Assert.Equal(2, chests.Length);
		Assert.Equal(2 + 2, radar.transform.childCount);

		submarine.transform.position = chests[0].transform.position + Vector3.up;
		Engine.Run(6, 0.25f);
		Assert.Equal(4, chests[0].transform.childCount);
		Assert.Equal(2 + 1, radar.transform.childCount);
		Assert.Contains(TreasureHunterAudio.AudioTreasureHunter.OpenChest, sounds);
		Assert.Empty(m_heard);
		submarine.transform.position = chests[1].transform.position;
		Engine.Step(0.25f);

		Assert.Equal(new[] { "TreasureHunter True" }, m_heard);
		Assert.False(submarine.GetComponent<PhysicSubmarine>().InputEnable);
		Assert.Equal(2 * 1000 + 5, Score());
		Assert.Equal(204, Studs());
	}

	[Fact]
	public void TreasureHunterRunningOutOfAirLoses()
	{
		GameObject submarine;
		RadarUI radar;
		BuildTreasureHunter(2f, out submarine, out radar);
		Engine.Run(10, 0.25f);
		Assert.Empty(m_heard);
		Engine.Run(4, 0.25f);

		Assert.Equal(new[] { "TreasureHunter False" }, m_heard);
		Assert.Equal(0, Studs());
	}

	[Fact]
	public void TreasureHunterAnAirBubbleGivesAirBackAndACageTakesItAway()
	{
		GameObject submarine;
		RadarUI radar;
		List<TreasureHunterAudio.AudioTreasureHunter> sounds = BuildTreasureHunter(60f, out submarine, out radar);
		Collider hull = submarine.AddComponent<BoxCollider>();
		Child(submarine, "Pilot").AddComponent<Animator>();
		BroadCastMessageOnTrigger bubble = new GameObject("Bubble").AddComponent<BroadCastMessageOnTrigger>();
		bubble.objTag = "Player";
		bubble.nameFonction = "AIR_COLLECTED";
		Cage cage = new GameObject("Cage").AddComponent<Cage>();
		cage.particles = Child(cage.gameObject, "Bits").AddComponent<ParticleSystem>();
		cage.particles.gameObject.AddComponent<MeshRenderer>();
		AirMeter air = UnityEngine.Object.FindObjectOfType(typeof(AirMeter)) as AirMeter;
		Engine.Run(45, 0.25f);
		Assert.Equal(50f, air.AirRemaining, 3);

		bubble.SendMessage("OnTriggerEnter", hull);
		Engine.Step(0.25f);
		Assert.Equal(54.75f, air.AirRemaining, 3);
		Assert.Contains(TreasureHunterAudio.AudioTreasureHunter.AirBonus, sounds);
		cage.SendMessage("OnTriggerEnter", hull);
		Engine.Step(0.25f);
		Assert.Equal(49.5f, air.AirRemaining, 3);
		Assert.Contains(TreasureHunterAudio.AudioTreasureHunter.HitCage, sounds);
	}
}
