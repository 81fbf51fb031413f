using UnityEngine;
using System.Collections.Generic;

// Written for the build: the deep sea treasure hunter's controller, after SpaceGameController. When the intro ends the
// chests are laid at their spawn points, shown on the sonar, the submarine set going and the air starts running out; the submarine opens a chest
// by coming near it (its studs burst out); every chest found wins, no air left loses.
public class TreasureHunterMinigameController : MinigameController
{
	public int numStudsTreasureReward = 10;
	public float foundDistance = 5f;
	public int treasureScore = 1000;
	public float scoringMultiplier = 0.1f;
	public float studMultiplier = 3.5f;
	
	private List<Transform> m_treasures = new List<Transform>();
	private PhysicSubmarine m_submarine;
	private RadarUI m_radar;
	private Scoring m_scoring;
	
	public override JobType type
	{
		get{return JobType.TreasureHunter;}
	}
	
	protected override void Awake()
	{
		Application.LoadLevelAdditive("TreasureHunter_Web");
		Application.LoadLevelAdditive("TreasureHunter_Cinematics");
		
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("AIR_EMPTY", OnEmptyAir);
		
		m_radar = FindObjectOfType(typeof(RadarUI)) as RadarUI;
		m_submarine = FindObjectOfType(typeof(PhysicSubmarine)) as PhysicSubmarine;
		m_submarine.Stop();
		m_scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		
		base.Awake();
	}
	
	private void OnCompleteIntro()
	{
		TreasureSpawnPoints spawnPoints = FindObjectOfType(typeof(TreasureSpawnPoints)) as TreasureSpawnPoints;
		Transform[] treasures = spawnPoints.Spawn();
		m_treasures.AddRange(treasures);
		m_radar.InitTreasures(treasures);
		m_submarine.Play();
		
		AirMeter air = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		air.started = true;
	}
	
	protected override void Update()
	{
		for(int i = m_treasures.Count - 1; i >= 0; i--)
		{
			if(Vector3.Distance(m_treasures[i].position, m_submarine.transform.position) <= foundDistance)
			{
				OnFoundTreasure(m_treasures[i]);
			}
		}
		
		base.Update();
	}
	
	private void OnFoundTreasure(Transform treasure)
	{
		m_treasures.Remove(treasure);
		m_radar.UpdateTreasures(treasure);
		
		StudsSpawner studs = treasure.GetComponentInChildren<StudsSpawner>();
		if(studs){
			studs.DispatchSuds();
		}
		
		m_scoring.AddScore("Treasure", treasureScore);
		Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.Broadcast("Audio", TreasureHunterAudio.AudioTreasureHunter.OpenChest, null, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("FOUND_TREASURES", MessengerMode.DONT_REQUIRE_LISTENER);
		
		if(m_treasures.Count == 0){
			Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
	
	private void OnEmptyAir()
	{
		Messenger<bool>.Broadcast("CompleteLevel", false, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		AirMeter air = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		scoring.AddScore("TreasureHunter", (int)(air.AirRemaining * scoringMultiplier));
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		if(win)
		{
			AirMeter air = FindObjectOfType(typeof(AirMeter)) as AirMeter;
			counter.AddStuds((int)(air.AirRemaining * studMultiplier));
		}
	}
	
	protected override void Teardown()
	{
		m_treasures.Clear();
		m_submarine.Stop();
		
		AirMeter air = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		air.started = false;
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("AIR_EMPTY", OnEmptyAir);
		
		base.OnDestroy();
	}
}
