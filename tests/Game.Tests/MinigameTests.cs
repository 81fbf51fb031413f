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

	static void Set(object target, string field, object value)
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

	// What every minigame scene holds besides its controller: the timer, the scoring and the stud counter.
	internal static GameObject BuildGame(float time)
	{
		GameObject game = new GameObject("Game");
		game.SetActive(false);
		GameTimer timer = game.AddComponent<GameTimer>();
		timer.countDown = true;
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
}
