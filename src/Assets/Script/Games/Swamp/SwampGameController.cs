using UnityEngine;

// Written for the build: the swamp police boat chase's controller, after ChaseGameController. The crook's boat
// (RunnerAIBoat) sets off and the police boat takes its input when the intro ends; CaptureBehaviour wins the level.
public class SwampGameController : MinigameController
{
	public int catchScoreBonus = 1000;
	
	public float timeScoreMultiplier = 4.0f;
	
	RunnerAIBoat m_crook;
	
	PhysicsBoat m_boat;
	
	public override JobType type
	{
		get{return JobType.Swamp;}
	}
	
	protected override void Awake()
	{
		Application.LoadLevelAdditive("Swamp_Web");

		Application.LoadLevelAdditive("Swamp_Cinematics");
		
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		
		m_crook = FindObjectOfType(typeof(RunnerAIBoat)) as RunnerAIBoat;
		
		m_boat = FindObjectOfType(typeof(PhysicsBoat)) as PhysicsBoat;
		
		m_boat.InputEnable = false;
		
		base.Awake();
	}
	
	void OnCompleteIntro()
	{
		m_boat.InputEnable = true;
		
		m_crook.RunBehavior(true);
		
		Messenger.Broadcast("StartTimer", MessengerMode.DONT_REQUIRE_LISTENER);
	}
		
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		if(win)
		{
			scoring.AddScore("Catch", catchScoreBonus);
		}
		
		scoring.AddScore("Time", (int)(timer.remainingMilliseconds * timeScoreMultiplier));
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		counter.AddStuds((int)timer.remaining);
	}
	
	protected override void Teardown()
	{
		m_boat.InputEnable = false;
		
		m_crook.RunBehavior(false);
		
		m_crook.GetComponent<Movement>().enabled = false;
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		
		base.OnDestroy();
	}
}
