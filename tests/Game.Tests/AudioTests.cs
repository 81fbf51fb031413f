using System;
using UnityEngine;
using Xunit;

public class AudioTests : IDisposable
{
	public AudioTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	// The scene's AudioManager with the clips set in its inspector.
	static AudioManager Manager(params string[] clips)
	{
		GameObject go = new GameObject("AudioManager");
		go.SetActive(false);
		AudioManager manager = go.AddComponent<AudioManager>();
		manager.clip = Array.ConvertAll(clips, name => new AudioClip { name = name });
		go.SetActive(true);
		return manager;
	}

	static AudioSource Source(GameObject target, string name)
	{
		return AudioManager.Instance.GetAudioSource(target, name);
	}

	static string Clip(GameObject target, string name)
	{
		AudioSource source = Source(target, name);
		return source.isPlaying && source.clip != null ? source.clip.name : null;
	}

	// ---------------------------------------------------------------- the audio manager

	[Fact]
	public void AClipIsPlayedByNameOnASourceAddedToAnObject()
	{
		AudioManager manager = Manager("Sfx_Music_in_game_loop");
		GameObject car = new GameObject("Car");
		manager.AddAudioSource(car, "Music_in_Game");

		Assert.True(manager.Play(car, "Music_in_Game", "sfx_music_in_game_loop", 0.4f, true));
		Engine.Run(10);

		AudioSource source = Source(car, "Music_in_Game");
		Assert.Equal("Sfx_Music_in_game_loop", Clip(car, "Music_in_Game"));
		Assert.Equal(0.4f, source.volume);
		Assert.True(source.loop);
		Assert.True(manager.isPlaying(car, "Music_in_Game", "Sfx_Music_in_game_loop"));
		Assert.False(manager.Play(car, "Engine", "Sfx_Music_in_game_loop"));
		Assert.False(manager.Play(car, "Music_in_Game", "Sfx_unknown"));
	}

	[Fact]
	public void AOneShotPlaysAtOnceAndADelayedClipAfterItsDelay()
	{
		AudioManager manager = Manager("Sfx_Landing", "Sfx_cargo_drop");
		manager.AddAudioSource(null, "Event");
		manager.AddAudioSource(null, "Rope");

		Assert.True(manager.PlayOneShot(null, "Event", "Sfx_Landing", 0.5f));
		Assert.True(manager.PlayWithDelay(null, "Rope", "Sfx_cargo_drop", 0.5f));
		Assert.True(manager.isPlaying(null, "Event"));
		Assert.Null(Source(manager.gameObject, "Event").clip);
		Assert.False(manager.isPlaying(null, "Rope"));

		Engine.Run(30);
		Assert.Equal("Sfx_cargo_drop", Clip(manager.gameObject, "Rope"));
	}

	[Fact]
	public void PauseHoldsEverySourceUntilResume()
	{
		AudioManager manager = Manager("Sfx_engine_loop", "Sfx_boost");
		manager.AddAudioSource(null, "Engine");
		manager.AddAudioSource(null, "Boat");
		manager.Play(null, "Engine", "Sfx_engine_loop", 1f, true);
		Engine.Run(5);

		manager.Pause();
		Assert.False(manager.isPlaying(null, "Engine"));
		Assert.True(manager.Play(null, "Boat", "Sfx_boost"));
		Assert.False(manager.isPlaying(null, "Boat"));

		manager.Resume();
		Assert.True(manager.isPlaying(null, "Engine"));
		Assert.False(manager.isPlaying(null, "Boat"));
	}

	[Fact]
	public void MuteIsKeptInTheUserAndGivesTheVolumesBack()
	{
		AudioManager manager = Manager("Sfx_engine_loop");
		manager.AddAudioSource(null, "Engine");
		manager.Play(null, "Engine", "Sfx_engine_loop", 0.6f, true);

		manager.Mute(true);
		Assert.True(User.Instance.mute);
		Assert.Equal(0f, Source(manager.gameObject, "Engine").volume);
		manager.Volume(null, "Engine", 1f);
		Assert.Equal(0f, Source(manager.gameObject, "Engine").volume);

		manager.Mute(false);
		Assert.False(manager.IsMute());
		Assert.Equal(0.6f, Source(manager.gameObject, "Engine").volume);
		manager.Volume(null, "Engine", 0.3f);
		Assert.Equal(0.3f, Source(manager.gameObject, "Engine").volume);
	}

	[Fact]
	public void AManagerOfAMutedUserPlaysSilently()
	{
		User.Instance.mute = true;
		AudioManager manager = Manager("Sfx_engine_loop");
		manager.AddAudioSource(null, "Engine");

		manager.Play(null, "Engine", "Sfx_engine_loop", 0.6f, true);
		Assert.True(manager.isPlaying(null, "Engine"));
		Assert.Equal(0f, Source(manager.gameObject, "Engine").volume);
	}

	// ---------------------------------------------------------------- each scene's sound

	static GameObject Player(params Type[] components)
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		foreach (Type type in components)
			player.AddComponent(type);
		return player;
	}

	static GameObject Scene<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.AddComponent<T>();
		return go;
	}

	[Fact]
	public void TheAirplaneTurnsOnlyOffTheLaneAndDropsItsCargoLate()
	{
		Manager("Sfx_Music_in_game_loop", "Sfx_Heliplane engine_loop", "Sfx_Heliplane turning_loop", "Sfx_cargo_drop");
		GameObject player = Player(typeof(Movement));
		player.GetComponent<Runner>().offset = 3f;
		GameObject audio = Scene<AirplaneAudio>();

		Messenger.Broadcast("CompleteIntro");
		Messenger<AirplaneAudio.AudioEnum, string>.Broadcast("Audio", AirplaneAudio.AudioEnum.HoldCargo, null);
		Engine.Run(30);
		Assert.Equal("Sfx_Heliplane engine_loop", Clip(audio, "Engine"));
		Assert.Equal("Sfx_Heliplane turning_loop", Clip(audio, "Turn"));
		Assert.Equal(0.6f, Source(audio, "Turn").volume);
		Assert.Equal("Sfx_cargo_drop", Clip(audio, "Event"));

		player.GetComponent<Runner>().offset = 0f;
		Engine.Step();
		Assert.Equal(0f, Source(audio, "Turn").volume);
	}

	[Fact]
	public void TheArcticStormGrowsLouderAndWarnsWhenClose()
	{
		Manager("Sfx_Music_Artic_ski_doo_action_loop", "Sfx_engine_ski_doo_loop_1", "Sfx_storm_loop", "Sfx_alarm_warning_loop_1");
		GameObject player = Player(typeof(Rigidbody));
		player.transform.position = new Vector3(0f, 0f, -10f);
		GameObject storm = new GameObject("Storm");
		storm.AddComponent<Movement>();
		storm.AddComponent<SnowStorm>().player = player.transform;
		GameObject audio = Scene<ArcticAudio>();

		Messenger.Broadcast("CompleteIntro");
		Engine.Run(2);
		Assert.Equal("Sfx_Music_Artic_ski_doo_action_loop", Clip(audio, "Music_in_Game"));
		Assert.Equal("Sfx_engine_ski_doo_loop_1", Clip(audio, "Engine"));
		Assert.Equal(0.9f, Source(audio, "SnowStorm").volume, 3);
		Assert.Equal("Sfx_alarm_warning_loop_1", Clip(audio, "Warning"));

		player.transform.position = new Vector3(0f, 0f, -50f);
		Engine.Run(2);
		Assert.Equal(0.5f, Source(audio, "SnowStorm").volume, 3);
		Assert.Null(Clip(audio, "Warning"));
	}

	[Fact]
	public void AnAudioLoopPlaysItsClipFromTheStart()
	{
		Manager("Sfx_wind_loop");
		GameObject go = new GameObject("Wind");
		go.SetActive(false);
		AudioLoop loop = go.AddComponent<AudioLoop>();
		loop.sourceName = "Wind";
		loop.clipName = "Sfx_wind_loop";
		loop.volume = 0.5f;
		go.SetActive(true);

		Engine.Step();
		Assert.Equal("Sfx_wind_loop", Clip(go, "Wind"));
		Assert.True(Source(go, "Wind").loop);
		Assert.Equal(0.5f, Source(go, "Wind").volume);
	}

	[Fact]
	public void ATrafficCarSoundsStillOrMovingBySpeed()
	{
		Manager("Sfx_Other_vehicle's_engine_car_still_loop", "Sfx_Other_vehicle's_engine_car_moving_loop");
		GameObject car = new GameObject("Car");
		Movement movement = car.AddComponent<Movement>();
		movement.maxSpeed = 0f;
		car.AddComponent<GenericCarAudio>();

		Engine.Step();
		Assert.Equal("Sfx_Other_vehicle's_engine_car_still_loop", Clip(car, "Engine"));
		movement.maxSpeed = 10f;
		Engine.Step();
		Assert.Equal("Sfx_Other_vehicle's_engine_car_moving_loop", Clip(car, "Engine"));
	}

	[Fact]
	public void AFireBurnsOnItsOwnSourceAndTheHeatWarningStopsOnRequest()
	{
		Manager("Sfx_Fire_burning_loop", "Sfx_heat_warning");
		GameObject audio = Scene<FireFighterAudio>();
		GameObject fire = new GameObject("Fire");

		Messenger<FireAudio>.Broadcast("Audio", new FireAudio { audio = FireFighterAudio.Audio.FireBurning, gameObject = fire });
		Messenger<FireAudio>.Broadcast("Audio", new FireAudio { audio = FireFighterAudio.Audio.HeartWarning, gameObject = fire });
		Assert.Equal("Sfx_Fire_burning_loop", Clip(fire, "Burning"));
		Assert.Equal("Sfx_heat_warning", Clip(audio, "Warning"));

		Messenger<FireAudio>.Broadcast("Audio", new FireAudio { audio = FireFighterAudio.Audio.HeartWarning, gameObject = fire, data = "Stop" });
		Assert.Null(Clip(audio, "Warning"));
	}

	[Fact]
	public void TheFireHelicopterMusicComesBackAfterTheOutro()
	{
		Manager("Montage_Outro_Chopper_Lego_Audio", "Sfx_Music_in_game_loop", "Sfx_Background_sounds_loop_2");
		GameObject audio = Scene<Minigame.FireHelicopter.FireHelicopterAudio>();

		Messenger.Broadcast("BeginOutro");
		Assert.Equal("Montage_Outro_Chopper_Lego_Audio", Clip(audio, "Cinematics"));
		Messenger.Broadcast("CompleteOutro");
		Assert.Null(Clip(audio, "Cinematics"));
		Assert.Equal("Sfx_Music_in_game_loop", Clip(audio, "Music_in_Game"));
		Assert.Equal("Sfx_Background_sounds_loop_2", Clip(audio, "Environment"));
	}

	[Fact]
	public void TheGarageArrowSoundsThePlatformTurning()
	{
		Manager("Sfx_vehicle_rotation");
		GameObject audio = Scene<GarageAudio>();
		GameObject arrow = new GameObject("Arrow");
		arrow.SetActive(false);
		arrow.AddComponent<UIArrowGarage>().platform = new GameObject("Platform");
		arrow.SetActive(true);

		arrow.SendMessage("OnClick");
		Assert.Equal("Sfx_vehicle_rotation", Clip(audio, "UI"));
		Messenger<GarageAudio.Audio, string>.Broadcast("GarageAudio", GarageAudio.Audio.Rotation, "Stop");
		Assert.Null(Clip(audio, "UI"));
	}

	[Fact]
	public void TheTrainStationCheersAMatchAndRunsTheCraneUntilStopped()
	{
		Manager("Sfx_success_load_unload", "Sfx_mechanical_crane_moving_vertically_loop");
		GameObject audio = Scene<TrainAudio>();

		Messenger.Broadcast("Match");
		Assert.True(Source(audio, "UI").isPlaying);
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Moving_Up_Down, null);
		Assert.Equal("Sfx_mechanical_crane_moving_vertically_loop", Clip(audio, "Crane"));
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Crane_Moving_Up_Down, "Stop");
		Assert.Null(Clip(audio, "Crane"));
	}

	[Fact]
	public void TheSubmarineEngineTakesOverFromTheStillLoopWhenItMoves()
	{
		Manager("Music_ingame_deep_sea_loop", "Sfx_engine_still_loop", "Sfx_engine_loop");
		GameObject submarine = new GameObject("Submarine");
		submarine.SetActive(false);
		new GameObject("CenterOfMass").transform.parent = submarine.transform;
		submarine.AddComponent<PhysicSubmarine>().particles = new[] { submarine.AddComponent<ParticleSystem>() };
		submarine.SetActive(true);
		submarine.GetComponent<PhysicSubmarine>().enabled = false;
		submarine.rigidbody.velocity = new Vector3(0f, 0f, 10f);
		GameObject audio = Scene<TreasureHunterAudio>();

		Messenger.Broadcast("CompleteIntro");
		Engine.Run(10, 0.1f);
		Assert.Equal("Sfx_engine_loop", Clip(audio, "Engine"));
		Assert.Equal(0.65f, Source(audio, "Engine").volume, 2);
		Assert.Equal(0.35f, Source(audio, "EngineStill").volume, 2);

		Messenger<bool>.Broadcast("CompleteLevel", true);
		Assert.Null(Source(audio, "Engine"));
	}

	[Fact]
	public void TheCityMixesItsBackgroundsByZoomAndRingsALandmark()
	{
		Manager("sfx_Music_city_background_loop", "Sfx_City_background_sounds_close_loop", "Sfx_City_background_sounds_far_loop", "Sfx_landmark_unlocked_stadium");
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraZoom>();
		GameObject audio = Scene<CityAudio>();

		Engine.Step();
		cam.SendMessage("SetZoom", 0.2f);
		Engine.Step();
		Assert.Equal("sfx_Music_city_background_loop", Clip(audio, "Music"));
		Assert.Equal(0.2f, Source(audio, "BGClose").volume, 3);
		Assert.Equal(0.6f, Source(audio, "BGFar").volume, 3);

		Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.PurchaseNeighborhood, "C01");
		Assert.True(Source(audio, "UI").isPlaying);
	}

	[Fact]
	public void TheWreckingBallEngineFollowsItsRotation()
	{
		Manager("Sfx_wrecking_ball_forward");
		GameObject audio = Scene<DemolitionAudio>();

		Messenger<DemolitionAudio.AudioDemolition>.Broadcast("Audio", DemolitionAudio.AudioDemolition.MoveForward);
		Assert.Equal("Sfx_wrecking_ball_forward", Clip(audio, "Engine_Move"));
		Messenger<float>.Broadcast("RotationVolume", 0.3f);
		Assert.Equal(0.3f, Source(audio, "Engine_Move").volume);
		Messenger<DemolitionAudio.AudioDemolition>.Broadcast("Audio", DemolitionAudio.AudioDemolition.StopEngine);
		Assert.Equal(0f, Source(audio, "Engine_Move").volume);
	}

	[Fact]
	public void TheDiverBoatEngineStartsAfterTheIntroAndStopsOnRequest()
	{
		Manager("sfx_background_sounds_loop", "DS_Music_Ingame_4_Loop", "Sfx_Boat_Engine_Loop");
		GameObject audio = Scene<DiverRescueAudio>();

		Messenger.Broadcast("CompleteIntro");
		Assert.Equal("DS_Music_Ingame_4_Loop", Clip(audio, "Music_in_Game"));
		Assert.Equal("Sfx_Boat_Engine_Loop", Clip(audio, "Engine"));
		Messenger<DiverRescueAudio.AudioDiverRescue, string>.Broadcast("Audio", DiverRescueAudio.AudioDiverRescue.Engine, "Stop");
		Assert.Null(Clip(audio, "Engine"));
	}

	[Fact]
	public void TheSpaceOutroSilencesTheThrusters()
	{
		Manager("Sfx_Thrusters_Loop_1", "Montage_Audio_Outro_Space");
		GameObject audio = Scene<SpaceAudio>();

		Messenger<SpaceAudio.AudioSpace, string>.Broadcast("Audio", SpaceAudio.AudioSpace.Thrusters, null);
		Assert.Equal("Sfx_Thrusters_Loop_1", Clip(audio, "Thrusters"));
		Messenger.Broadcast("BeginOutro");
		Assert.Null(Source(audio, "Thrusters"));
		Assert.Equal("Montage_Audio_Outro_Space", Clip(audio, "Cinematics"));
	}

	[Fact]
	public void TheSwampBoatSoundsTheMudWhileInIt()
	{
		Manager("Sfx_Hitting_mud_loop");
		GameObject boat = new GameObject("Boat");
		new GameObject("CenterOfMass").transform.parent = boat.transform;
		boat.AddComponent<PhysicsBoat>().enabled = false;
		GameObject audio = Scene<SwampPoliceAudio>();
		GameObject mud = new GameObject("Mud");
		mud.AddComponent<SwampPoliceHits>().hits = SwampPoliceHits.Hits.Mud;

		mud.SendMessage("OnCollisionEnter", new Collision());
		Assert.Equal("Sfx_Hitting_mud_loop", Clip(audio, "Hit"));
		mud.SendMessage("OnCollisionExit", new Collision());
		Assert.Null(Clip(audio, "Hit"));
	}

	[Fact]
	public void TheThiefRaidWireComesDownAfterItsDelay()
	{
		Manager("Sfx_wire_down", "Sfx_catching_a_burglar");
		GameObject audio = Scene<ThiefRaidAudio>();

		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.WireDown, null);
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Catching, null);
		Assert.Equal("Sfx_catching_a_burglar", Clip(audio, "Event"));
		Engine.Run(39, 0.1f);
		Assert.Null(Clip(audio, "Rope"));
		Engine.Run(2, 0.1f);
		Assert.Equal("Sfx_wire_down", Clip(audio, "Rope"));
	}

	[Fact]
	public void TheEmergencyTruckEnginePitchFollowsItsSpeed()
	{
		Manager("Sfx_Music_in_game_loop", "Sfx_player's _vehicle_engine_low_rpm_loop", "Sfx_Player's_vehicle_engine", "Sfx_SoftSkid_Loop", "Sfx_Hitting_sidewalk");
		GameObject player = Player(typeof(PhysicsVehicleSkidmarks));
		player.GetComponent<PhysicsVehicleSkidmarks>().enabled = false;
		player.rigidbody.velocity = new Vector3(6f, 0f, 0f);
		GameObject audio = Scene<EmergencyCallAudio>();

		Messenger.Broadcast("BeginDriveIntro");
		Assert.Equal("Sfx_player's _vehicle_engine_low_rpm_loop", Clip(audio, "EngineLow"));
		Assert.Equal("Sfx_Player's_vehicle_engine", Clip(audio, "EngineHigh"));
		Assert.Equal(0.6f, Source(audio, "EngineLow").pitch, 3);
		Assert.Equal(0.4f, Source(audio, "EngineHigh").pitch, 3);
		Engine.Step();
		Assert.Equal(0f, Source(audio, "Skidmark").volume);

		Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.HittingSidewalk, null);
		Assert.Equal("Sfx_Hitting_sidewalk", Clip(audio, "Truck"));
	}

	[Fact]
	public void AnInterfaceSoundPlaysOnTheUISource()
	{
		Manager("Sfx_starting_countdown_1_2_3");
		GameObject audio = Scene<UIAudio>();

		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.CountDown);
		Assert.True(Source(audio, "UI").isPlaying);
	}

	[Fact]
	public void ThePoliceChaseWarnsOfTheTimerUntilTheCrookIsCaught()
	{
		Manager("Sfx_other_vehicle's_engine_loop", "Sfx_sirene_loop_2", "Sfx_timer_warning_loop");
		new GameObject("Timer").AddComponent<GameTimer>().startTime = 25f;
		GameObject police = Player(typeof(CaptureBehaviour), typeof(PhysicsVehicleSkidmarks));
		police.GetComponent<PhysicsVehicleSkidmarks>().enabled = false;
		GameObject crook = new GameObject("Crook");
		crook.tag = "Enemy";
		crook.AddComponent<TrackBot>();
		GameObject audio = Scene<PoliceChaseAudio>();

		Messenger.Broadcast("BeginDriveIntro");
		Assert.Equal("Sfx_other_vehicle's_engine_loop", Clip(crook, "AI"));
		Assert.Equal("Sfx_sirene_loop_2", Clip(audio, "Sirene"));
		Engine.Run(45, 0.1f);
		Assert.Null(Clip(audio, "TimerWarnning"));
		Engine.Run(20, 0.1f);
		Assert.Equal("Sfx_timer_warning_loop", Clip(audio, "TimerWarnning"));

		police.SendMessage("OnTriggerEnter", crook.AddComponent<BoxCollider>());
		Assert.Null(Clip(audio, "TimerWarnning"));
	}

	[Fact]
	public void TheDragBikesRevUpFromTheStartAndShiftOnTheirOwnSources()
	{
		Manager("Sfx_engine_loop", "Sfx_gear_change_1");
		GameObject player = Player(typeof(DragRaceBikeController));
		GameObject enemy = new GameObject("Enemy");
		enemy.tag = "Enemy";
		enemy.AddComponent<DragRaceBikeController>();
		Scene<DragRaceAudio>();

		Messenger.Broadcast("CompleteCountdown");
		Engine.Run(10, 0.1f);
		Assert.Equal("Sfx_engine_loop", Clip(player, "Engine"));
		Assert.Equal("Sfx_engine_loop", Clip(enemy, "Engine"));
		Assert.Equal(0.33f, Source(player, "Engine").pitch, 2);
		Assert.Equal(0.52f, Source(enemy, "Engine").pitch, 2);

		Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio", DragRaceAudio.AudioDragRace.Shift, "Player");
		Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio", DragRaceAudio.AudioDragRace.ChangeGear, "Player");
		Assert.True(Source(player, "Shift").isPlaying);
		Assert.False(Source(enemy, "Shift").isPlaying);
		Assert.Equal(1f, Source(player, "Engine").pitch);
	}

	[Fact]
	public void TheCoastGuardBoatAndStormsSoundWhereTheyAreAndTheHelicopterWarnsOfFuelAndWinchesUp()
	{
		Manager("Sfx_Music_in_game_loop", "Sfx_rescue_boat_engine_loop", "Sfx_tornado_ambient_sound_loop", "Sfx_helicopter_running_out_of_fuel",
			"Sfx_minifig_rescue_wire_down", "Sfx_minifig_dropped_off_safely");
		GameObject boat = new GameObject("Boat");
		boat.AddComponent<DropZone>();
		GameObject storm = new GameObject("Storm");
		storm.AddComponent<StormAction>();
		GameObject audio = Scene<CGRAudio>();
		GameObject helicopter = new GameObject("Helicopter");
		helicopter.tag = "Player";
		FuelGauge fuel = helicopter.AddComponent<FuelGauge>();
		fuel.consumption = 10f;
		helicopter.AddComponent<RescueCounter>();
		Collider winch = helicopter.AddComponent<BoxCollider>();
		GameObject wreck = new GameObject("Wreck");
		wreck.AddComponent<Rescuable>().rescueDuration = 1f;

		Messenger.Broadcast("CompleteIntro");
		Assert.Equal("Sfx_Music_in_game_loop", Clip(audio, "Music_in_Game"));
		Assert.Equal("Sfx_rescue_boat_engine_loop", Clip(boat, "Boat"));
		Assert.Equal("Sfx_tornado_ambient_sound_loop", Clip(storm, "Storm"));

		fuel.RunFuelConsumption(true);
		Engine.Run(7, 1f);
		Assert.Null(Clip(audio, "Fuel"));
		Engine.Step(1f);
		Assert.Equal("Sfx_helicopter_running_out_of_fuel", Clip(audio, "Fuel"));
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.FuelWarning, "Stop");
		Assert.Null(Clip(audio, "Fuel"));

		wreck.SendMessage("OnTriggerEnter", winch);
		Assert.True(Source(audio, "UI").isPlaying);
		Engine.Run(2, 1f);
		Assert.False(Source(audio, "UI").isPlaying);
		boat.SendMessage("OnTriggerEnter", winch);
		Assert.True(Source(audio, "UI").isPlaying);
	}

	[Fact]
	public void TheRaceEnginesRevWithSpeedAndTheOpponentSkidsOnItsOwnSource()
	{
		Manager("sfx_Player_vehicle_engine_loop", "Sfx_opponent_vehicle_engine_loop", "Sfx_Opponent_HardSkid");
		Player(typeof(Racer));
		GameObject enemy = new GameObject("Opponent");
		enemy.AddComponent<RacerBot>();
		enemy.AddComponent<Derailer>();
		GameObject audio = Scene<RacerAudio>();

		Messenger.Broadcast("CompleteCountdown");
		Engine.SetAxis("Vertical", 1f);
		Engine.Run(20, 0.1f);
		Assert.Equal("sfx_Player_vehicle_engine_loop", Clip(audio, "EngineHigh"));
		Assert.Equal("Sfx_opponent_vehicle_engine_loop", Clip(enemy, "AIEngine"));
		Assert.InRange(Source(audio, "EngineHigh").pitch, 1.5f, 2f);

		enemy.SendMessage("Derail", Vector3.forward);
		Assert.Equal("Sfx_Opponent_HardSkid", Clip(enemy, "AICrashed"));
	}
}
