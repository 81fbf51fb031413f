/*
 * Runs the space minigame. Awake loads two extra scenes additively, subscribes to three messages
 * and caches the scene's spawner, part, stud and input components. The "CompleteIntro" message
 * starts play: it enables part collection, activates the asteroid spawner, scatters parts and
 * studs, and starts the air meter. "SpacePartAllCollected" ends the level as a win and "AIR_EMPTY"
 * ends it as a loss, both through a "CompleteLevel" broadcast. Score and studs are then derived
 * from the air left. Teardown halts collection and the air meter, and OnDestroy removes the three
 * listeners added in Awake.
 */
using UnityEngine;

public class SpaceGameController : MinigameController {

	public int baseTimeLevelInMilliseconds = 100000;
	public float scoringMultiplier = 0.1f;
	public float studMultiplier = 3.5f;
	
	private SpacePartController m_spacePartController;
	private StudsDispatcher m_studsDispatcher;
	private InputManager m_inputs;
	private AsteroidSpawner m_spawner;
	
	
	public override JobType type
	{
		get{return JobType.SPACE;}
	}
	
	/// <summary>
	/// Each listener added here is removed in OnDestroy. If a component is absent, FindObjectOfType
	/// yields null and the matching field stays null, so a later call through it would throw.
	/// </summary>
	protected override void Awake() {
		
		Application.LoadLevelAdditive("Space_Web");
		Application.LoadLevelAdditive("Space_Cinematics");
		
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SpacePartAllCollected", OnPartsCollected);	
		Messenger.AddListener("AIR_EMPTY", OnEmptyAir);	
		
		m_spawner = FindObjectOfType(typeof(AsteroidSpawner)) as AsteroidSpawner;
		m_spacePartController = FindObjectOfType(typeof(SpacePartController)) as SpacePartController;
		m_studsDispatcher = FindObjectOfType(typeof(StudsDispatcher)) as StudsDispatcher;
		m_inputs = FindObjectOfType(typeof(InputManager)) as InputManager;
		
		
		base.Awake();
	}
	
	private void OnCompleteIntro()
	{
		// Collection is switched on before the parts are dispatched, so any part touched as soon
		// as it appears is still counted.
		m_spacePartController.Collectable = true;
		m_spawner.Active();
		m_spacePartController.Dispatch();
		m_studsDispatcher.Dispatch();
		
		
		// The air meter is optional; if none exists, play starts without it.
		AirMeter air = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		if(air){
			air.started = true;
		}
		
		GameObject body = GameObject.FindGameObjectWithTag("Player");
		
	
	
	}
	
	private void OnEmptyAir()
	{
		
		Messenger<bool>.Broadcast("CompleteLevel", false, MessengerMode.DONT_REQUIRE_LISTENER);	
	}
	
	private void OnPartsCollected()
	{
		
	
		Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);	
	}
	
	/// <summary>
	/// Score is added whether the level was won or lost. For example, 500 air times 0.1 gives 50
	/// points. The int cast truncates, so 59 air gives 5.9, which becomes 5.
	/// </summary>
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		
		float airRemaining = 0f;
		AirMeter air = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		if(air){
			airRemaining = air.AirRemaining;
		}
		
		scoring.AddScore("Space", ((int)(airRemaining * scoringMultiplier)));
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		// Studs are awarded only on a win: 500 air times 3.5 gives 1750 studs, and a missing
		// AirMeter gives 0.
		if(win)
		{
			float airRemaining = 0f;
			AirMeter air = FindObjectOfType(typeof(AirMeter)) as AirMeter;
			if(air){
				airRemaining = air.AirRemaining;
			}
			
			counter.AddStuds(((int)(airRemaining * studMultiplier)));	
		}
		
	}
	
	protected override void Teardown()
	{
		
		// Turning collection off keeps late "SpacePartCollected" messages from adding score after
		// the level ends.
		m_spacePartController.Collectable = false;
		
		AirMeter air = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		if(air){
			air.started = false;
		}
	}
	
	protected override void OnDestroy () {
		
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("SpacePartAllCollected", OnPartsCollected);	
		Messenger.RemoveListener("AIR_EMPTY", OnEmptyAir);	
		
		base.OnDestroy ();
		
	}
}
