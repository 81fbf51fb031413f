using System;
using System.Collections.Generic;
using UnityEngine;
using Lorrorio.Gameplay.CameraSystem;
using Lorrorio.Gameplay.CameraSystem.Components;
using Xunit;

public class TrackTests : IDisposable
{
	public TrackTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	static ArcTrack MakeTrack(string name, Vector3 position, Vector3 forward, params float[] angleLengths)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.rotation = Quaternion.LookRotation(forward);
		ArcTrack track = go.AddComponent<ArcTrack>();
		for (int i = 0; i < angleLengths.Length; i += 2)
			track.AddArc(angleLengths[i], angleLengths[i + 1]);
		return track;
	}

	static void Join(Track from, params Track[] to)
	{
		from.joint = new GameObject(from.name + " joint").AddComponent<TrackJoint>();
		from.joint.connections = to;
	}

	// A: 10 straight then a quarter turn 10 long; B: 20 straight from A's end, behind A's joint
	static void TwoTracks(out ArcTrack a, out ArcTrack b)
	{
		a = MakeTrack("A", Vector3.zero, Vector3.forward, 0, 10, 90, 10);
		b = MakeTrack("B", a.endPoint, a.endDirection, 0, 20);
		Join(a, b);
	}

	[Fact]
	public void ARunnerFollowsTheTracksAcrossTheJointToTheEnd()
	{
		ArcTrack a, b;
		TwoTracks(out a, out b);

		GameObject car = new GameObject("car");
		car.AddComponent<Movement>().maxSpeed = 10;
		car.AddComponent<DestroyAtEndOfTrack>();
		Runner runner = car.GetComponent<Runner>();
		runner.track = a;

		Engine.Run(150, 0.02f);

		Assert.Same(b, runner.track);
		Assert.Equal(30f, runner.totalDistance, 2);
		Assert.True(Vector3.Distance(b.startPoint + b.startDirection * 10, car.transform.position) < 0.01f);

		Engine.Run(60, 0.02f);
		Assert.True(runner.endOfTrack);
		Assert.True(car == null);
	}

	[Fact]
	public void ATrainCarriesItsWagonOnTwoAxlesAlongTheTrack()
	{
		ArcTrack a, b;
		TwoTracks(out a, out b);

		GameObject wagon = new GameObject("wagon");
		RailVehicle rail = wagon.AddComponent<RailVehicle>();
		rail.frontAxle = new GameObject("front").transform;
		rail.frontAxle.position = new Vector3(0, 0, 2);
		rail.rearAxle = new GameObject("rear").transform;
		rail.rearAxle.position = new Vector3(0, 0, -2);
		rail.rearExtent = 1;

		Train train = new GameObject("train").AddComponent<Train>();
		train.track = a;
		train.speed = 10;
		train.CreateWithVehicles(new GameObject[] { wagon });

		Engine.Run(150, 0.02f);

		// rear axle 1 + 30 along the tracks, front axle 5 + 30: both on B, the wagon's hitch on the front one
		Assert.True(Vector3.Distance(b.startPoint + b.startDirection * 13, wagon.transform.position) < 0.05f, wagon.transform.position.ToString());
		Assert.True(Vector3.Angle(b.startDirection, wagon.transform.forward) < 1f);
	}

	// The City with its traffic bundle, whose locomotive and wagon are rail vehicles of passenger trains A, and a
	// rail road of that kind: a straight track 100 long.
	static ArcTrack CityWithARailRoad(TrainType roadType)
	{
		GameObject controllers = CityWithTraffic("<Category name=\"Train\"><Vehicles>"
			+ "<Vehicle name=\"train_engine\" unlocked=\"true\" type=\"Rail\" />"
			+ "<Vehicle name=\"train_wagon\" unlocked=\"true\" type=\"RailTrailer\" /></Vehicles></Category>");
		foreach (string name in new[] { "train_engine", "train_wagon" })
		{
			GameObject model = Resources.Load<GameObject>(name);
			model.AddComponent<TrainsTemplate>().type = TrainType.Passenger_A;
			RailVehicle rail = model.AddComponent<RailVehicle>();
			rail.frontAxle = new GameObject("front").transform;
			rail.frontAxle.parent = model.transform;
			rail.frontAxle.localPosition = new Vector3(0, 0, 2);
			rail.rearAxle = new GameObject("rear").transform;
			rail.rearAxle.parent = model.transform;
			rail.rearAxle.localPosition = new Vector3(0, 0, -2);
			Engine.MakePrefab(model);
		}

		GameObject road = new GameObject("rail");
		road.AddComponent<Road>().type = Vehicle.Type.Rail;
		road.AddComponent<TrainsTemplate>().type = roadType;
		ArcTrack track = road.AddComponent<ArcTrack>();
		track.AddArc(0, 100);
		controllers.SetActive(true);
		return track;
	}

	// The City with its traffic bundle and agent factory, and the vehicle factory of the given vehicle list, not yet
	// awake: the caller fills the bundle's models first, then activates the controllers.
	static GameObject CityWithTraffic(string categories)
	{
		Launch.Level("City");
		TextAsset vehicles = new TextAsset("<Vehicles>" + categories + "</Vehicles>");
		GameObject controllers = new GameObject("controllers");
		controllers.SetActive(false);
		controllers.AddComponent<VehiclePartController>().asset = vehicles;
		controllers.AddComponent<VehicleFactory>().asset = vehicles;
		AgentFactory factory = new GameObject("AgentFactory").AddComponent<AgentFactory>();
		factory.spawnVehicleAtStart = false;
		factory.baseVehicle = Engine.MakePrefab(new GameObject("agent"));
		factory.baseVehicle.AddComponent<Runner>();
		return controllers;
	}

	static TrafficSpawner TrainSpawner(TrainType trainType)
	{
		GameObject go = new GameObject("TrainSpawner");
		go.SetActive(false);
		TrafficSpawner spawner = go.AddComponent<TrafficSpawner>();
		spawner.type = Vehicle.Type.Rail;
		spawner.trainType = trainType;
		spawner.rangeSpeed = new MinMax[] { new MinMax { min = 10, max = 11 } };
		spawner.maxTrailers = 1;
		go.SetActive(true);
		return spawner;
	}

	[Fact]
	public void TheTrafficSpawnerSendsATrainOfUnlockedVehiclesAlongTheRailRoad()
	{
		ArcTrack track = CityWithARailRoad(TrainType.Passenger_A);
		TrainSpawner(TrainType.Passenger_A);

		Engine.Run(51, 0.02f);

		Train train = (Train)UnityEngine.Object.FindObjectOfType(typeof(Train));
		Assert.Equal(new[] { "train_engine", "train_wagon" }, System.Array.ConvertAll(train.railVehicles, v => v.name));
		// the wagon's axles at 0 and 4, the engine's at 4 and 8, its pivot 2 behind its front axle, after 1 s at 10
		Assert.Equal(16f, train.railVehicles[0].transform.position.z, 0);
		Assert.Equal(track.startPoint.x, train.railVehicles[0].transform.position.x, 2);
	}

	[Fact]
	public void NoTrainLeavesWhenNoUnlockedLocomotiveIsOfTheRoadsKind()
	{
		CityWithARailRoad(TrainType.Passenger_B);
		TrainSpawner(TrainType.Passenger_B);

		Engine.Run(2, 0.02f);

		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Train)));
	}

	// A straight road along z on the Road layer, a car on it driven by the keyboard, the main camera following it.
	static PhysicsVehicle CarOnARoad()
	{
		GameObject road = new GameObject("road");
		road.layer = LayerMask.NameToLayer("Road");
		road.AddComponent<BoxCollider>().size = new Vector3(20, 0.2f, 400);
		road.AddComponent<DirectionalRoad>();

		GameObject car = new GameObject("car");
		car.transform.position = new Vector3(3, 0.5f, 10);
		PhysicsVehicle vehicle = car.AddComponent<PhysicsVehicle>();
		car.AddComponent<PhysicsVehicleKeyboardInput>().throttle = true;
		car.AddComponent<PhysicsVehicleCrash>();

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFollow>().target = car.transform;
		return vehicle;
	}

	[Fact]
	public void ACarsSceneUnloadsWithoutAnError()
	{
		CarOnARoad();
		Engine.Step(0.02f);
		List<string> errors = new List<string>();
		Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(message); };
		Application.logMessageReceived += onLog;
		Application.LoadLevel("City");
		Engine.Step(0.02f);
		Application.logMessageReceived -= onLog;
		Assert.Empty(errors);
	}

	[Fact]
	public void TheKeysSteerAndThrottleTheCarAndACarLeftStandingIsPutBackOnTheRoad()
	{
		PhysicsVehicle vehicle = CarOnARoad();
		Engine.SetAxis("Horizontal", 1);
		Engine.SetAxis("Vertical", 1);

		Engine.Run(25, 0.02f);

		Assert.Equal(1f, vehicle.steering, 3);
		Assert.Equal(1f, vehicle.throttle);
		Assert.True(Vector3.Dot(vehicle.rigidbody.velocity, vehicle.transform.forward) > 0);
		Assert.True(vehicle.transform.forward.x > 0);

		Engine.SetAxis("Horizontal", 0);
		Engine.SetAxis("Vertical", 0);
		vehicle.rigidbody.velocity = Vector3.zero;
		Engine.Run(110, 0.02f);

		Assert.Equal(new Vector3(0, 0.5f, 0), vehicle.transform.position);
		Assert.Equal(Vector3.forward, vehicle.transform.forward);
		Assert.True(Camera.main.GetComponent<CameraFollow>().transition);
	}

	[Theory]
	[InlineData(4, 1f, 0)]
	[InlineData(5, 2f, 1)]
	public void FiveStudsCollectedTogetherBoostTheCar(int studs, float multiplier, int boosts)
	{
		PhysicsVehicle vehicle = CarOnARoad();
		vehicle.gameObject.AddComponent<PhysicsVehicleBoost>();
		// the collector finds the car's boost anywhere in the scene: it is not under the car
		Collector collector = new GameObject("collector").AddComponent<Collector>();
		int heard = 0;
		Callback onBoost = () => heard++;
		Messenger.AddListener("Boost", onBoost);

		for (int i = 0; i < studs; i++)
		{
			GameObject stud = new GameObject("stud");
			stud.tag = "Stud";
			stud.AddComponent<Collectable>();
			collector.SendMessage("OnTriggerEnter", stud.AddComponent<SphereCollider>());
		}
		Engine.Run(2, 0.02f);
		Messenger.RemoveListener("Boost", onBoost);

		Assert.Equal(boosts, heard);
		Assert.Equal(multiplier, vehicle.forceMultiplier);
	}

	[Fact]
	public void AStoppedBoostEndsItsSpeedAtOnce()
	{
		PhysicsVehicle vehicle = CarOnARoad();
		PhysicsVehicleBoost boost = vehicle.gameObject.AddComponent<PhysicsVehicleBoost>();
		boost.byCollection = false;
		boost.ForceBoost();
		Engine.Step(0.02f);
		Assert.Equal(2f, vehicle.forceMultiplier);

		boost.StopBoost(); // as a crash does
		Engine.Step(0.02f);
		Assert.Equal(1f, vehicle.forceMultiplier);
	}

	[Fact]
	public void TheRoadControllerTurnsACarHeadingAcrossTheRoadBackWithinHalfItsTurnRange()
	{
		PhysicsVehicle vehicle = CarOnARoad();
		vehicle.GetComponent<PhysicsVehicleCrash>().enabled = false;
		vehicle.transform.rotation = Quaternion.Euler(0, -80, 0);

		Engine.Step(0.02f);

		Assert.Equal(-52.5f, MathUtil.SignedAngle(Vector3.forward, vehicle.transform.forward, Vector3.up), 1);
	}

	[Fact]
	public void AnAIBoatAheadDropsAnObstacleBehindItOntoThePlayersWay()
	{
		ArcTrack river = MakeTrack("river", Vector3.zero, Vector3.forward, 0, 400);
		GameObject player = new GameObject("player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 0, 10);
		GameObject obstacle = Engine.MakePrefab(new GameObject("crate"));
		obstacle.AddComponent<DropObstacles>();
		GameObject factory = new GameObject("obstacles");
		factory.SetActive(false);
		factory.AddComponent<ObstacleFactory>().objs = new[] { obstacle };
		factory.SetActive(true);

		// the AI boat's rig: its runner, and the boat with the hatch obstacles leave by
		GameObject rig = new GameObject("police boat");
		GameObject runner = new GameObject("runner");
		runner.SetActive(false);
		runner.transform.parent = rig.transform;
		runner.AddComponent<Movement>().maxSpeed = 10;
		Transform boat = new GameObject("boat").transform;
		boat.parent = runner.transform;
		Transform hatch = new GameObject("Obstacles").transform;
		hatch.parent = boat;
		hatch.localPosition = new Vector3(0, 2, -3);
		RunnerAIBoat ai = runner.AddComponent<RunnerAIBoat>();
		ai.boat = boat;
		runner.SetActive(true);
		runner.GetComponent<Runner>().track = river;
		List<SwampPoliceAudio.AudioSwampPolice> heard = new List<SwampPoliceAudio.AudioSwampPolice>();
		Callback<SwampPoliceAudio.AudioSwampPolice, string> onAudio = (a, d) => heard.Add(a);
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.AddListener("Audio", onAudio);

		ai.RunBehavior(true);
		Engine.Run(270, 0.02f);
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.RemoveListener("Audio", onAudio);

		DropObstacles dropped = (DropObstacles)UnityEngine.Object.FindObjectOfType(typeof(DropObstacles));
		Assert.Equal(new[] { SwampPoliceAudio.AudioSwampPolice.Laugh, SwampPoliceAudio.AudioSwampPolice.DropObstcales }, heard);
		// dropped 5 s in, from the hatch at z 47, into the water a little toward the player
		Assert.InRange(dropped.transform.position.y, -2f, -1f);
		Assert.InRange(dropped.transform.position.z, 45f, 47f);
	}

	[Fact]
	public void TheStandingsMeasureABoatAlongTheSegmentOfTheLaneMarkersItIsOn()
	{
		ArcTrack river = MakeTrack("river", Vector3.zero, Vector3.forward, 0, 150);
		// Unity finds the newest object first: the markers are laid from the last one back
		for (int z = 100; z >= 0; z -= 50)
		{
			GameObject marker = new GameObject("lane " + z);
			marker.transform.parent = river.transform;
			marker.transform.position = new Vector3(0, 0, z);
			marker.AddComponent<RacerLaneProperties>();
		}
		BoatStandings standings = new GameObject("player boat").AddComponent<BoatStandings>();
		standings.transform.position = new Vector3(2, 0, 70);

		Engine.Run(2, 0.02f);

		Assert.Equal(1, standings.IndexTrack);
		Assert.Equal(20f, standings.Distance, 1);
	}

	static GameObject CarDrivingAlongZ(float speed)
	{
		GameObject car = new GameObject("car");
		car.AddComponent<Movement>().maxSpeed = speed;
		car.GetComponent<Runner>().track = MakeTrack("road", Vector3.zero, Vector3.forward, 0, 1000);
		return car;
	}

	[Fact]
	public void TheDriveIntroCameraWaitsForTheCarThenHandsItToTheFollowCameraWithCountdownAndTimer()
	{
		GameObject car = CarDrivingAlongZ(30);
		Transform startNode = new GameObject("start node").transform;
		startNode.parent = car.transform;
		startNode.localPosition = new Vector3(0, 2, -6);
		Transform look = new GameObject("look at").transform;
		look.position = new Vector3(0, 1, 30);
		ArrowOrientation arrow = new GameObject("arrow").AddComponent<ArrowOrientation>();

		GameObject camera = new GameObject("Main Camera");
		camera.SetActive(false);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		follow.target = car.transform;
		DriveIntroCamera intro = camera.AddComponent<DriveIntroCamera>();
		intro.startNode = startNode;
		intro.lookAtTarget = look;
		camera.SetActive(true);
		float countdown = 0;
		int timers = 0;
		Callback<float> onCountdown = c => countdown = c;
		Callback onTimer = () => timers++;
		Messenger<float>.AddListener("StartCountdown", onCountdown);
		Messenger.AddListener("StartTimer", onTimer);

		Engine.Run(100, 0.02f);
		Assert.Equal(0, countdown);
		Assert.False(follow.enabled);

		Engine.Run(250, 0.02f);
		Messenger<float>.RemoveListener("StartCountdown", onCountdown);
		Messenger.RemoveListener("StartTimer", onTimer);

		Assert.Equal(3f, countdown);
		Assert.Equal(1, timers);
		Assert.True(arrow.update);
		Assert.True(follow.enabled);
		Assert.True(intro == null);
	}

	[Fact]
	public void TheCameraSystemPitchesDownBehindACarDrivingAwayByTheTrailOfItsStep()
	{
		GameObject car = CarDrivingAlongZ(10);
		GameObject camera = new GameObject("camera");
		camera.SetActive(false);
		CameraSystemController system = camera.AddComponent<CameraSystemController>();
		system.target = car.transform;
		camera.AddComponent<PitchTrailBehind>();
		GrabCameraValuesSnapshot grab = camera.AddComponent<GrabCameraValuesSnapshot>();
		camera.SetActive(true);

		Engine.Run(100, 0.02f);

		// 0.2 a frame along the camera's view: 20 - 10 x 0.2
		Assert.Equal(18f, system.Pitch.currentValue, 1);
		Assert.Equal(18f, grab.Snapshot.Pitch, 1);
		Assert.Equal(10f, Vector3.Distance(camera.transform.position, car.transform.position), 2);
	}

	[Fact]
	public void ARampCarriesTheCarAlongItsJumpTrackThenBoostsIt()
	{
		PhysicsVehicle vehicle = CarOnARoad();
		vehicle.tag = "Player";
		vehicle.gameObject.AddComponent<PhysicsVehicleBoost>();
		Collider body = vehicle.gameObject.AddComponent<BoxCollider>();
		CameraFollow follow = Camera.main.GetComponent<CameraFollow>();

		// the ramp: its jump track, the centring trigger before it and the trigger that starts the jump
		GameObject ramp = new GameObject("ramp");
		ramp.SetActive(false);
		ArcTrack jump = MakeTrack("jump", new Vector3(0, 0, 50), Vector3.forward, 0, 20);
		jump.transform.parent = ramp.transform;
		GameObject center = new GameObject("center");
		center.transform.parent = ramp.transform;
		center.AddComponent<MeshRenderer>();
		center.AddComponent<BoxCollider>();
		center.AddComponent<RampCenter>();
		GameObject start = new GameObject("start");
		start.transform.parent = ramp.transform;
		start.AddComponent<MeshRenderer>();
		start.AddComponent<BoxCollider>();
		TrackRamp trackRamp = start.AddComponent<TrackRamp>();
		trackRamp.boostAfterJump = true;
		trackRamp.prefab = Engine.MakePrefab(new GameObject("stunt"));
		trackRamp.prefab.AddComponent<Movement>();
		ramp.SetActive(true);
		List<bool> jumps = new List<bool>();
		Callback<bool> onJump = j => jumps.Add(j);
		Messenger<bool>.AddListener("RampJump", onJump);

		center.SendMessage("OnTriggerEnter", body);
		Engine.Step(0.02f);
		start.SendMessage("OnTriggerEnter", body);
		Engine.Run(30, 0.02f);

		Assert.Equal("stunt(Clone)", vehicle.transform.parent.name);
		Assert.Same(vehicle.transform.parent, follow.target);

		Engine.Run(60, 0.02f);
		Messenger<bool>.RemoveListener("RampJump", onJump);

		Assert.Equal(new[] { true, false }, jumps);
		Assert.Null(vehicle.transform.parent);
		Assert.Same(vehicle.transform, follow.target);
		Assert.Equal(jump.endPoint.z, vehicle.transform.position.z, 1);
		Assert.Equal(2f, vehicle.forceMultiplier);
	}

	[Fact]
	public void TiltingTheDeviceSteersTheCarAndReleasingTheTiltControlCentresIt()
	{
		PhysicsVehicle vehicle = CarOnARoad();
		Accelerometer tilt = vehicle.gameObject.AddComponent<PhysicsVehicleAccelerometerInput>();
		Engine.SetAcceleration(new Vector3(-0.3f, 0, 0));

		Engine.Step(0.02f);
		Assert.Equal(-0.6f, vehicle.steering, 3);

		tilt.enabled = false;
		Assert.Equal(0f, vehicle.steering);
	}

	[Fact]
	public void ATrafficPlaneFliesItsRouteAndBanksIntoTheTurn()
	{
		GameObject controllers = CityWithTraffic("<Category name=\"Airport\"><Vehicles>"
			+ "<Vehicle name=\"airport_plane\" unlocked=\"true\" type=\"Fly\" /></Vehicles></Category>");
		Resources.Load<GameObject>("airport_plane").transform.parent = Engine.MakePrefab(new GameObject("model")).transform;
		GameObject route = new GameObject("route");
		route.AddComponent<Road>().type = Vehicle.Type.Fly;
		ArcTrack track = route.AddComponent<ArcTrack>();
		track.AddArc(0, 10);
		track.AddArc(90, 100);
		controllers.SetActive(true);

		// the traffic plane: its runner, and the model that banks
		GameObject plane = new GameObject("traffic plane");
		plane.AddComponent<Movement>();
		new GameObject("Model").AddComponent<AirplaneRotation>().transform.parent = plane.transform;
		GameObject go = new GameObject("PlaneSpawner");
		go.SetActive(false);
		TrafficSpawner spawner = go.AddComponent<TrafficSpawner>();
		spawner.type = Vehicle.Type.Fly;
		spawner.baseVehicle = Engine.MakePrefab(plane);
		spawner.rangeSpeed = new MinMax[] { new MinMax { min = 20, max = 21 } };
		spawner.separateOffset = 0;
		go.SetActive(true);

		Engine.Run(10, 0.02f);
		AirplaneRotation bank = (AirplaneRotation)UnityEngine.Object.FindObjectOfType(typeof(AirplaneRotation));
		Assert.Same(track, bank.transform.parent.GetComponent<Runner>().track);
		Assert.Equal(0f, bank.transform.localEulerAngles.z);

		Engine.Run(100, 0.02f);
		float roll = Mathf.DeltaAngle(0, bank.transform.localEulerAngles.z);
		Assert.InRange(Mathf.Abs(roll), 10f, 30f);
	}

	[Fact]
	public void ARacerHitByARivalLeavesTheTrackSpinningAndIsSetBackOnIt()
	{
		ArcTrack a, b;
		TwoTracks(out a, out b);
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		GameObject racer = new GameObject("racer");
		racer.tag = "Player";
		Runner runner = racer.AddComponent<Runner>();
		runner.startDistance = 30;
		runner.track = a;
		Derailer derailer = racer.AddComponent<Derailer>();
		GameObject model = new GameObject("model");
		model.transform.parent = racer.transform;
		model.AddComponent<RotateYDuration>();
		GameObject rival = new GameObject("rival");
		rival.tag = "Enemy";
		Engine.Step(0.02f);

		racer.SendMessage("OnTriggerEnter", rival.AddComponent<BoxCollider>());
		Engine.Run(10, 0.02f);
		Assert.True(derailer.derailed);
		Assert.False(follow.enabled);
		Assert.NotEqual(0f, model.transform.eulerAngles.y);

		Engine.Run(45, 0.02f);
		Assert.False(derailer.derailed);
		Assert.True(follow.enabled);
		Assert.Same(b, runner.track);
		Assert.True(Vector3.Distance(b.startPoint, racer.transform.position) < 0.01f);
	}

	[Theory]
	[InlineData(false, 50)]
	[InlineData(true, 0)]
	public void AnObstacleLaidBesideTheTrackScoresForACarThatPassesWithoutHittingIt(bool hit, int score)
	{
		ArcTrack road = MakeTrack("road", Vector3.zero, Vector3.forward, 0, 100);
		GameObject decorations = new GameObject("decorations");
		decorations.transform.parent = road.transform;
		decorations.AddComponent<TrackDecorationContainer>();
		TrackDecoration decoration = new GameObject("cone").AddComponent<TrackDecoration>();
		decoration.transform.parent = decorations.transform;
		decoration.distance = 40;
		decoration.offset = 3;
		decoration.prefab = Engine.MakePrefab(new GameObject("cone model"));
		decoration.prefab.AddComponent<AvoidanceScore>().value = 50;
		GameObject car = new GameObject("car");
		car.tag = "Player";
		Scoring scoring = car.AddComponent<Scoring>();
		Collider body = car.AddComponent<BoxCollider>();
		Engine.Step(0.02f);

		AvoidanceScore cone = decoration.GetComponentInChildren<AvoidanceScore>();
		Assert.Equal(new Vector3(3, 0, 40), cone.transform.position);
		Assert.Equal(new Vector3(0, 0, 40), cone.transform.Find("Avoidance Detector").position);
		if (hit)
			cone.SendMessage("OnCollisionEnter", new Collision { collider = body });
		cone.SendMessage("OnTriggerExit", body);

		Assert.Equal(score, scoring.score);
	}
}
