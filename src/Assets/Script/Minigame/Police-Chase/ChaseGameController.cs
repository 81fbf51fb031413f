/*
 * Controls the police-chase minigame. Awake loads the chase web and cinematics scenes additively.
 * Score and studs both grow with the timer's remaining time. Teardown stops the child Movement and
 * takes driving control away from the police car.
 */
using UnityEngine;

public class ChaseGameController : MinigameController
{
	public int catchScoreBonus = 1000;
	
	public float timeScoreMultiplier = 4.0f;
	
	public float timeScoreDivider = 2.0f;
	
	public override JobType type
	{
		get
		{
			return JobType.Police;
		}
	}
	
	protected override void Awake()
	{
		Application.LoadLevelAdditive("Chase_Web");

		Application.LoadLevelAdditive("Chase_Cinematics");
		
		base.Awake();
	}
		
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		// Example: a remaining value of 30 gives 1000 * (30 / 2) = 15000.
		scoring.AddScore("Catch", (int)(catchScoreBonus * (timer.remaining / timeScoreDivider)));
		
		// Example: 30000 remaining milliseconds gives 30000 * 4 = 120000.
		scoring.AddScore("Time", (int)(timer.remainingMilliseconds * timeScoreMultiplier));
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		counter.AddStuds((int)timer.remaining);
	}
	
	protected override void Teardown()
	{
		Movement movement = gameObject.GetComponentInChildren<Movement>();

		if(null != movement)
		{
			movement.enabled = false;
		}
		
		PoliceCarController vc = FindObjectOfType(typeof(PoliceCarController)) as PoliceCarController;
		
		vc.Controls(false);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
