using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The minigames of issue 14 (part two): demolition, thief raid, train cargo and the arctic storm.
public class GroundMinigameTests : IDisposable
{
	readonly List<Action> m_removals = new List<Action>();

	public GroundMinigameTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); m_removals.ForEach(r => r()); }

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
		new GameObject("Demolition").AddComponent<Demolition>().numDemoltionPoint = 1;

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
}
