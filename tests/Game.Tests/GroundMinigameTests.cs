using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The ground minigames: demolition, thief raid, train cargo and the arctic storm.
public class GroundMinigameTests : IDisposable
{
	readonly List<Action> m_removals = new List<Action>();

	public GroundMinigameTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); m_removals.ForEach(r => r()); }

	void Listen(string name, Callback callback) { Messenger.AddListener(name, callback); m_removals.Add(() => Messenger.RemoveListener(name, callback)); }
	void Listen<T, U>(string name, Callback<T, U> callback) { Messenger<T, U>.AddListener(name, callback); m_removals.Add(() => Messenger<T, U>.RemoveListener(name, callback)); }

	List<string> RecordCompleted()
	{
		List<string> heard = new List<string>();
		Listen<JobType, bool>("CompleteMinigame", (job, win) => heard.Add(job + " " + win));
		return heard;
	}

	static GameObject Child(GameObject parent, string name) { return MinigameTests.Child(parent, name); }

	static void Press(KeyCode key)
	{
		Engine.SetKey(key, true);
		Engine.Step(0.1f);
		Engine.SetKey(key, false);
		Engine.Step(0.1f);
	}

	// ---------------------------------------------------------------- demolition

	// The demolition scene: the building's points (each on a part of the building), the wrecking ball, the meter and its UI.
	static DemolitionController BuildDemolition(float yellowWidth, float greenWidth)
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().gameObject.AddComponent<CameraShake>();
		new GameObject("Inputs").AddComponent<DemolitionInputs>();

		GameObject part = new GameObject("BuildingPart");
		part.transform.position = new Vector3(0.64f, 5, 0);
		DemolitionSpawn spawn = part.AddComponent<DemolitionSpawn>();
		spawn.intact = Child(part, "Intact");
		DemolitionPoint point = new GameObject("Point").AddComponent<DemolitionPoint>();
		point.buildingPart = part.transform;
		point.activeSprite = Child(point.gameObject, "Active");
		point.inactiveSprite = Child(point.gameObject, "Inactive");
		GameObject points = new GameObject("Demolition");
		points.SetActive(false);
		points.AddComponent<Demolition>().numDemoltionPoint = 1; // before its Awake reads it
		points.SetActive(true);

		GameObject crane = new GameObject("WreckingBall");
		crane.SetActive(false);
		crane.transform.position = new Vector3(-5.36f, 0, 0);
		WreckingBall ball = crane.AddComponent<WreckingBall>();
		ball.body = Child(crane, "Body").transform;
		ball.rope = Child(ball.body.gameObject, "Rope").transform;
		ball.ballContainer = Child(ball.body.gameObject, "BallContainer");
		ball.ball = Child(ball.ballContainer, "Ball").transform;
		ball.ball.localPosition = new Vector3(0, -5, 0);
		ball.trackAnimation = Child(crane, "Track").AddComponent<Animation>();
		ball.trackAnimation.clip = new AnimationClip { name = "Take 001", length = 1f };
		crane.SetActive(true);

		GameObject ui = new GameObject("MeterWidget");
		ui.AddComponent<UISprite>();
		GameObject slider = Child(ui, "Slider");
		slider.SetActive(false);
		slider.AddComponent<UISlider>();
		UIMeter uiMeter = slider.AddComponent<UIMeter>();
		uiMeter.redZone = Child(slider, "Red").AddComponent<UISprite>();
		uiMeter.redZone.width = 200;
		uiMeter.yellowZone = Child(slider, "Yellow").AddComponent<UISprite>();
		uiMeter.greenZone = Child(slider, "Green").AddComponent<UISprite>();
		uiMeter.meter = new GameObject("Meter").AddComponent<Meter>();
		slider.SetActive(true);

		GameObject controller = new GameObject("DemolitionController");
		controller.SetActive(false);
		DemolitionController demolition = controller.AddComponent<DemolitionController>();
		demolition.meter = uiMeter.meter;
		demolition.uiMeter = uiMeter;
		demolition.yellowWidth = yellowWidth;
		demolition.greenWidth = greenWidth;
		controller.SetActive(true);

		GameObject game = MinigameTests.BuildGame(60f);
		game.AddComponent<DemolitionGameController>();
		game.SetActive(true);
		return demolition;
	}

	[Fact]
	public void DemolitionAPerfectHitOnTheLastPointBringsTheBuildingDownAndWins()
	{
		List<string> completed = RecordCompleted();
		DemolitionController demolition = BuildDemolition(1f, 1f);
		GameObject intact = GameObject.Find("Intact");

		Engine.Run(12, 0.1f);
		Assert.True(GameObject.Find("Point/Inactive") == null && GameObject.Find("Active") != null);
		Press(KeyCode.Space);           // picks the point; the ball moves under it and the meter runs
		Engine.Run(3, 0.1f);
		Assert.False(demolition.meter.Stop);
		Press(KeyCode.Space);           // stops the meter: the whole bar is green here
		Engine.Run(25, 0.1f);

		Assert.False(intact.activeSelf);
		Assert.True(GameObject.Find("Point") == null);
		Assert.Equal(new[] { "Demolition True" }, completed);
		Assert.Equal(35, SingletonBehaviour<User>.Instance.GetUntrackStuds());
		GameTimer timer = UnityEngine.Object.FindObjectOfType(typeof(GameTimer)) as GameTimer;
		Scoring scoring = UnityEngine.Object.FindObjectOfType(typeof(Scoring)) as Scoring;
		Assert.Equal(3500 + (int)(timer.remainingMilliseconds * 0.1f), scoring.score);
	}

	[Fact]
	public void DemolitionAMeterStoppedOutsideTheYellowZoneMissesAndRunsAgain()
	{
		DemolitionController demolition = BuildDemolition(0f, 0f);
		GameObject intact = GameObject.Find("Intact");

		Engine.Run(12, 0.1f);
		Press(KeyCode.Space);
		Engine.Run(3, 0.1f);
		Press(KeyCode.Space);
		Engine.Run(25, 0.1f);

		Assert.Equal(1, demolition.Misses);
		Assert.Equal(0, demolition.Hits);
		Assert.True(intact.activeSelf);
		Assert.False(demolition.meter.Stop);
	}

	// ---------------------------------------------------------------- thief raid

	// The raid's scene: the policeman (player) with his catch, the thieves, the radar, the "count/total" label and the catch button.
	static GameObject BuildRaid(params Vector3[] thieves)
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("Input").AddComponent<InputManager>();

		GameObject player = new GameObject("Policeman") { tag = "Player" };
		player.SetActive(false);
		player.AddComponent<CharacterController>();
		Child(player, "Model").AddComponent<Animator>();
		player.AddComponent<CharacterMovement>();
		player.AddComponent<Menace>();
		player.AddComponent<CatchBehaviour>();
		player.SetActive(true);

		foreach (Vector3 position in thieves)
		{
			GameObject thief = new GameObject("Thief") { tag = "Enemy" };
			thief.SetActive(false);
			thief.transform.position = position;
			thief.AddComponent<NavMeshAgent>().speed = 0;
			Child(thief, "Model").AddComponent<Animator>();
			thief.AddComponent<NavAgentFlee>().homes = new Transform[0];
			thief.AddComponent<Catchable>();
			thief.SetActive(true);
		}

		GameObject radar = new GameObject("Radar");
		GameObject arrow = new GameObject("Arrow");
		arrow.AddComponent<OffScreenIndicator>();
		radar.AddComponent<Indicators>().indicatorPrefab = Engine.MakePrefab(arrow);
		GameObject capture = new GameObject("Capture");
		Child(capture, "Label").AddComponent<UILabel>();
		capture.AddComponent<UICapture>();
		new GameObject("CatchButton").AddComponent<JumpTrigger>();

		GameObject game = MinigameTests.BuildGame(60f);
		game.AddComponent<RaidGameController>();
		game.SetActive(true);
		return player;
	}

	[Fact]
	public void ThiefRaidCatchingEveryThiefWinsAndTheLabelCountsThem()
	{
		List<string> completed = RecordCompleted();
		GameObject player = BuildRaid(new Vector3(0, 0, 2), new Vector3(1, 0, -2));
		UILabel label = GameObject.Find("Capture/Label").GetComponent<UILabel>();
		GameObject button = GameObject.Find("CatchButton");

		Engine.Run(12, 0.1f);
		Assert.Equal("0/2", label.text);
		Assert.Equal(2, GameObject.Find("Radar").transform.childCount);
		button.SendMessage("OnClick");
		Engine.Run(12, 0.1f);
		Assert.Equal("1/2", label.text);
		Assert.Empty(completed);

		player.transform.position = new Vector3(1, 0, 0);      // runs up to the other thief and turns to it
		player.transform.rotation = Quaternion.Euler(0, 180, 0);
		button.SendMessage("OnClick");
		Engine.Run(12, 0.1f);

		Assert.Equal("2/2", label.text);
		Assert.Equal(new[] { "Raid True" }, completed);
	}

	[Fact]
	public void ThiefRaidAVaultTakesTheMovesAndTheCatchAwayUntilTheLanding()
	{
		GameObject player = BuildRaid(new Vector3(0, 0, 2));
		GameObject obstacle = new GameObject("Fence");
		ObstacleBridge bridge = obstacle.AddComponent<ObstacleBridge>();
		bridge.animationType = TweenAnimationType.Frontflip;
		bridge.destination = Child(obstacle, "Landing").transform;
		bridge.destination.position = new Vector3(0, 0, 5);
		Engine.Run(12, 0.1f);

		obstacle.SendMessage("OnTriggerStay", player.GetComponent<CharacterController>());
		Engine.Step(0.1f);
		GameObject.Find("CatchButton").SendMessage("OnClick");
		Engine.Step(0.1f);
		Assert.False(player.GetComponent<CharacterMovement>().inputEnabled);
		Assert.Equal("0/1", GameObject.Find("Capture/Label").GetComponent<UILabel>().text);

		Engine.Run(6, 0.1f);
		Assert.True(player.GetComponent<CharacterMovement>().inputEnabled);
		Assert.Null(player.GetComponent<TweenObstacleBridge>());
		Assert.Equal(5f, player.transform.position.z, 2);
	}

	[Fact]
	public void ThiefRaidAThiefDropsAgainOnlyOnceTheLastDropIsGone()
	{
		GameObject banana = new GameObject("Banana");
		GameObject thief = new GameObject("Thief");
		thief.AddComponent<SphereCollider>();
		ObjectDropper dropper = thief.AddComponent<ObjectDropper>();
		dropper.prefab = Engine.MakePrefab(banana);
		Engine.Step(0.1f);
		Assert.Equal(49, dropper.DropperLeft);

		GameObject blocker = GameObject.Find("Banana(Clone)/Blocker");
		thief.SendMessage("OnTriggerEnter", blocker.GetComponent<Collider>());
		blocker.SendMessage("OnTriggerEnter", thief.GetComponent<Collider>());
		thief.transform.position = new Vector3(0, 0, 20);
		Engine.Run(3, 0.1f);
		Assert.Equal(49, dropper.DropperLeft);

		UnityEngine.Object.Destroy(blocker.transform.parent.gameObject);
		Engine.Run(2, 0.1f);
		Assert.Equal(48, dropper.DropperLeft);
	}

	// ---------------------------------------------------------------- train cargo

	static CargoLot Lot(string name, Vector3 position, CargoTransportType transport)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		Child(go, "Model");
		Child(go, "Spot");
		Child(go, "Pulse").AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		CargoLot lot = go.AddComponent<CargoLot>();
		lot.type = CargoType.Green;
		lot.transport = transport;
		go.SetActive(true);
		return lot;
	}

	// The cargo yard seen from above: a green truck lot and a green wagon lot, the crane that moves green cargo, the click input.
	static CargoLot[] BuildCargoYard()
	{
		Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 30, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Engine.SetScreenSize(1024, 768);

		GameObject factory = new GameObject("CargoFactory");
		factory.SetActive(false);
		CargoFactory cargoFactory = factory.AddComponent<CargoFactory>();
		cargoFactory.colors = new Color[0];
		GameObject crate = new GameObject("Crate");
		crate.AddComponent<CargoTemplate>().type = CargoType.Green;
		cargoFactory.prefabs = new[] { Engine.MakePrefab(crate) };
		factory.SetActive(true);
		new GameObject("CargoController").AddComponent<CargoController>();

		GameObject crane = new GameObject("Crane");
		crane.SetActive(false);
		CraneTransport transport = crane.AddComponent<CraneTransport>();
		transport.type = CargoLoadingType.Crane;
		transport.platform = Child(crane, "Platform").transform;
		transport.loader = Child(crane, "Loader").transform;
		transport.hook = Child(transport.loader.gameObject, "Hook").transform;
		transport.spot = Child(transport.hook.gameObject, "Spot").transform;
		transport.parkTransform = Child(crane, "Park").transform;
		crane.SetActive(true);

		new GameObject("Input").AddComponent<InputCargoTrain>().layer = -1;
		CargoLot[] lots = { Lot("TruckLot", new Vector3(-5, 0, 0), CargoTransportType.Truck), Lot("WagonLot", new Vector3(5, 0, 0), CargoTransportType.Trailer) };

		GameObject game = MinigameTests.BuildGame(60f);
		game.AddComponent<TrainCargoGameController>().startCountdown = 60;
		game.SetActive(true);
		Engine.Run(12, 0.1f);
		lots[0].CreateCargo(true);
		lots[1].CreateCargo(false);
		Messenger.Broadcast("Play");   // the train has stopped at the platform
		return lots;
	}

	static void Click(CargoLot lot)
	{
		Engine.SetMousePosition(Camera.main.WorldToScreenPoint(lot.transform.position));
		Engine.SetMouseButton(0, true);
		Engine.Step(0.1f);
		Engine.SetMouseButton(0, false);
		Engine.Step(0.1f);
	}

	[Fact]
	public void TrainCargoAMatchedPairIsCarriedOverByTheCraneAndScores()
	{
		List<string> heard = new List<string>();
		Listen("NextTrain", () => heard.Add("NextTrain"));
		CargoLot[] lots = BuildCargoYard();

		Click(lots[0]);
		Click(lots[1]);
		Engine.Run(40, 0.1f);

		Assert.False(lots[0].IsEmpty);
		Assert.True(lots[1].IsEmpty);
		Assert.Equal(100, (UnityEngine.Object.FindObjectOfType(typeof(Scoring)) as Scoring).score);
		Assert.Equal(new[] { "NextTrain" }, heard);
	}

	[Fact]
	public void TrainCargoThreeMismatchesLoseTheGame()
	{
		List<string> completed = RecordCompleted();
		CargoLot[] lots = BuildCargoYard();
		lots[0].CreateCargo(false);     // both full: a full truck cannot take a full wagon's cargo

		for (int i = 0; i < 3; i++)
		{
			Click(lots[0]);
			Click(lots[1]);
		}
		Engine.Step(0.1f);

		Assert.Equal(new[] { "Train False" }, completed);
		Assert.Equal(0, (UnityEngine.Object.FindObjectOfType(typeof(Scoring)) as Scoring).score);
	}

	// ---------------------------------------------------------------- arctic

	[Fact]
	public void ArcticTheStormSetsOffAfterTheIntroLightsTheSkiDooWhenCloseAndCatchesItFromBehind()
	{
		List<bool> levels = new List<bool>();
		Messenger<bool>.AddListener("CompleteLevel", levels.Add);
		m_removals.Add(() => Messenger<bool>.RemoveListener("CompleteLevel", levels.Add));
		GameObject skiDoo = new GameObject("SkiDoo") { tag = "Player" };
		skiDoo.transform.position = new Vector3(0, 0, 30);
		Light light = Child(skiDoo, "Headlight").AddComponent<Light>();
		skiDoo.AddComponent<VehicleLight>();
		GameObject storm = new GameObject("SnowStorm");
		storm.SetActive(false);
		storm.AddComponent<Movement>();
		storm.AddComponent<SnowStorm>().player = skiDoo.transform;
		storm.SetActive(true);
		GameObject meter = new GameObject("StormMeter");
		meter.SetActive(false);
		UISlider slider = meter.AddComponent<UISlider>();
		meter.AddComponent<StormMeter>().sprites = Child(meter, "Bar").AddComponent<UISprite>();
		meter.SetActive(true);

		Engine.Run(30, 0.1f);
		Assert.False(light.enabled);    // the storm waits for the intro's end
		Messenger.Broadcast("CompleteIntro");
		Engine.Run(25, 0.1f);
		Assert.True(light.enabled);
		Assert.Equal(0.7f, slider.sliderValue, 2);

		skiDoo.transform.position = new Vector3(0, 0, 60);
		Engine.Step(0.1f);
		Assert.False(light.enabled);
		Assert.Empty(levels);
		skiDoo.transform.position = new Vector3(0, 0, -5);
		Engine.Step(0.1f);
		Assert.Equal(new[] { false }, levels);
	}

	[Fact]
	public void ArcticStalactitesFallOneByOneOnceTheSkiDooEntersTheirZone()
	{
		GameObject zone = new GameObject("StalactiteZone");
		zone.SetActive(false);
		zone.AddComponent<MeshRenderer>();
		Rigidbody[] ice = new Rigidbody[3];
		GameObject[] prefabs = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			prefabs[i] = new GameObject("Stalactite" + i);
			prefabs[i].AddComponent<BoxCollider>();
			ice[i] = prefabs[i].AddComponent<Rigidbody>();
			ice[i].isKinematic = true;
		}
		zone.AddComponent<Stalactite>().prefabs = prefabs;
		zone.SetActive(true);
		GameObject skiDoo = new GameObject("SkiDoo") { tag = "Player" };
		skiDoo.AddComponent<BoxCollider>();

		zone.SendMessage("OnTriggerEnter", new GameObject("Wolf").AddComponent<BoxCollider>());
		Engine.Run(20, 0.1f);
		Assert.All(ice, r => Assert.True(r.isKinematic));

		zone.SendMessage("OnTriggerEnter", skiDoo.GetComponent<Collider>());
		Engine.Run(40, 0.1f);
		Assert.All(ice, r => Assert.False(r.isKinematic || !r.useGravity));
	}
}
