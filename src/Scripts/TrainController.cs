/*
 * Builds freight trains from an engine and several trailers and drives each along the rail track
 * to a stop near its end. Each "NextTrain" message or SendTrain call restarts one coroutine that
 * sends the current train away, spawns the next, waits until its locomotive is within stopDistance
 * of the end, brakes every Movement to zero over about one second and broadcasts "TrainStopped"
 * and "Play". The coroutine then holds the train still until the next restart stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;

public class TrainController : MonoBehaviour 
{	
	public TrainType type = TrainType.Freigth_A;
	public Track track;
	
	public float speed = 10.0f;
	
	public int numTrailer = 3;
	
	public Interpolate.EaseType easeType;
	
	public Interpolate.Function ease;

	Train previousTrain;
	Train currentTrain;
	
	float delayToStop = 3.1f;
	
	public float delayToDestroy = 4;
	
	public float stopDistance = 51;	
	
	float m_timeStart;
	float m_timeStop;
	/// <summary>
	/// Seconds to wait after sending the old train away before spawning the new one.
	/// </summary>
	float m_duration = 1.0f;
	
	List<Road> m_roads = new List<Road>();
	InputCargoTrain m_input;
	
	string[] m_railTrailers = {
		"prefab_60052_cargoWagonContainer",
		"prefab_60052_cargoWagonCattleCar", 
		"prefab_60052_cargoWagonDrums"};
	
	TrainTutorial m_trainTutorial;
	
	void Awake()
	{		
		Messenger.AddListener("NextTrain", OnNextTrain);
		Messenger.AddListener("StopTrain", OnStopTrain);
		
		m_trainTutorial = FindObjectOfType(typeof(TrainTutorial)) as TrainTutorial;
		//create ease
		ease = Interpolate.Ease(easeType);
		
		m_input = FindObjectOfType(typeof(InputCargoTrain)) as InputCargoTrain;
		
		// Only rail roads are kept; they go to the factory for both engine and trailers.
		Road[] roads = FindObjectsOfType(typeof(Road)) as Road[];
		
		foreach(Road r in roads)
		{
			if(r.type == Vehicle.Type.Rail)
			{
				m_roads.Add(r);
			}
		}
	}
	
	public void SendTrain()
	{
		OnNextTrain();
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("NextTrain", OnNextTrain);
		Messenger.RemoveListener("StopTrain", OnStopTrain);
	}

	void OnNextTrain()
	{
		// Skipped while a departed train still exists; as a Component, previousTrain reads as null
		// once its object is destroyed.
		if(previousTrain == null)
		{
			m_input.EnableInput(false);
			// Stopping first is needed because the coroutine ends in an endless loop; without it
			// two copies would run.
			StopCoroutine("NextTrain");
			StartCoroutine("NextTrain");
		}
	}
	
	void OnStopTrain()
	{
		StartCoroutine("StopTrain");
	}

	IEnumerator NextTrain()
	{
		if(currentTrain != null) 
		{
			previousTrain = currentTrain;
			currentTrain = null;
			Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Train_Going, null, MessengerMode.DONT_REQUIRE_LISTENER);
			previousTrain.Run();
			yield return new WaitForSeconds(m_duration);
		}
		
		currentTrain = DispatchTrain();
		Messenger.Broadcast("NewTrainCreated", MessengerMode.DONT_REQUIRE_LISTENER);
						
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Train_Coming, null, MessengerMode.DONT_REQUIRE_LISTENER);
		
		// The locomotive's front wheel axle carries the Runner used to measure progress along the
		// track.
		Transform tr = currentTrain.transform.GetChild(currentTrain.transform.childCount - 1);
		Runner runner = tr.FindChild("Axle/cargoLocomotive_Front_Wheel_Ctrl").parent.GetComponent<Runner>();
		Movement movement = runner.GetComponent<Movement>();
		Movement[] movements = currentTrain.GetComponentsInChildren<Movement>();
		
		//Wait until train is on the track
		while(runner.track.GetDistance(runner.index, runner.current, 0.0f) <= 0.0f)
		{
			yield return 0;
		}
		
		//Wait until it reaches the end
		while((runner.track.length - runner.track.GetDistance(runner.index, runner.current, 0.0f)) > stopDistance)
		{
			yield return 0;
		}
		
		
		
		float maxSpeed = movement.maxSpeed;
		
		float currentDistance = 0.0f;
		float m_time = 0.0f;
		
		// m_time goes from 0 to 1 by frame time, so braking lasts about one second; Lerp clamps t,
		// so an overshoot past 1 still gives 0, and every wagon uses the locomotive's speed.
		while(m_time < 1.0f)
		{
			m_time += Time.deltaTime;
			for(int i = 0; i < movements.Length; i++)
			{
				movements[i].maxSpeed = Mathf.Lerp(maxSpeed, 0.0f, m_time);
			}
			yield return 0;
		}
		
		Messenger.Broadcast("TrainStopped", MessengerMode.DONT_REQUIRE_LISTENER);
		
		Messenger.Broadcast("Play", MessengerMode.DONT_REQUIRE_LISTENER);
				
		// Pins the speed at zero every frame until OnNextTrain stops this coroutine.
		while(true)
		{
			for(int i = 0; i < movements.Length; i++)
			{
				movements[i].maxSpeed = 0.0f;
			}
			yield return 0;
		}
	}
	
	IEnumerator StopTrain()
	{
		currentTrain.Stop();
		
		// Waits for the station stop, then sends the same two messages as a normal arrival.
		while(!currentTrain.stopAtStation)
		{
			yield return 0;
		}
				
		currentTrain.speed = 0.0f;

		Messenger.Broadcast("TrainStopped", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("Play", MessengerMode.DONT_REQUIRE_LISTENER);
		yield return 0;
	}
	
	Train DispatchTrain()
	{
		return CreateRailTraffic();
	}
	
	Train CreateRailTraffic()
	{ 		
		GameObject engine = null;
		GameObject[] train = SingletonBehaviour<AgentFactory>.Instance.SpawnTrain(1, Vehicle.Type.Rail, type, m_roads.ToArray());
		
		if(train != null && train.Length > 0) {
			engine = train[0];
		}

		if(engine == null) {
			return null;
		}
		
		// The track is read before the wrapper is destroyed; only its first child, the mesh, is
		// kept.
		Track track = engine.GetComponent<Runner>().track;
		
		GameObject engineMesh = engine.transform.GetChild(0).gameObject;
		engineMesh.transform.parent = null;
		engineMesh.transform.position = Vector3.zero;
		Destroy(engine);
		
		SkinnedMeshRenderer[] meshes = engineMesh.GetComponentsInChildren<SkinnedMeshRenderer>();
		// Bounds start at the origin with zero size, so the collider always includes it; meshes
		// named "shadow" are skipped.
		Bounds bounds = new Bounds(engineMesh.transform.position, Vector3.zero);
		for(int i = 0; i < meshes.Length; i++) {
			if(meshes[i].name.ToLower().Contains("shadow")) continue;
			Bounds mb = meshes[i].bounds;
			bounds.Encapsulate(mb);
		}
		BoxCollider boxCol  = engineMesh.AddComponent<BoxCollider>();
		if(boxCol)
		{
			boxCol.size = bounds.size;
			// Bounds are in world space, so the center is converted to local space.
			boxCol.center = engineMesh.transform.InverseTransformPoint(bounds.center);
		}

		// Kinematic without gravity, so the body follows its transform instead of physics.
		Rigidbody rigidbodyRailTransport = engineMesh.AddComponent<Rigidbody>();
		rigidbodyRailTransport.useGravity = false;
		rigidbodyRailTransport.isKinematic = true;
		
		engineMesh.transform.position = Vector3.zero;
		
		GameObject train_game = new GameObject("Train");
		
		Train controller = train_game.AddComponent<Train>();

		controller.track = track;
		controller.speed = speed;
		
		
		TrainsTemplate playerParts = engineMesh.GetComponent<TrainsTemplate>();
		
		List<GameObject> vehicles = new List<GameObject>();
		vehicles.Add(engineMesh);
		
		GameObject[] trailers = new GameObject[numTrailer];

		bool disableEffect = false;
		if(m_trainTutorial == null || m_trainTutorial.Stage >= TrainTutorial.TrainTutorialstage.Complete)
			disableEffect = true;
	
		trailers = SingletonBehaviour<AgentFactory>.Instance.SpawnRailTrailerGame(
				numTrailer, 
				m_railTrailers, 
				Vehicle.Type.RailTrailer,
				m_roads.ToArray(),  disableEffect
			);

		if(trailers != null)
		{
			for(int i = 0; i < trailers.Length; i++)
			{
				// Each trailer also keeps only its first child; the list holds the engine first,
				// then trailers in spawn order.
				GameObject trailerMesh = trailers[i].transform.GetChild(0).gameObject;
				
				if(trailerMesh) {
					trailerMesh.transform.parent = null;
				}
				Destroy(trailers[i]);
				
				vehicles.Add(trailerMesh);
			}
		}
		
		
		controller.CreateWithVehicles(vehicles.ToArray());
		
		return controller;
	}
}
