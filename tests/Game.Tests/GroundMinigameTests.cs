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
}
