using UnityEngine;

public class DemolitionGameController : MinigameController
{
	public int hitScore = 1000;
	public int perfectScore = 2500;
	public float scoringMultiplier = 0.1f;
	public int studsPerHit = 10;
	public int studsPerPerfect = 25;
	
	private DemolitionController m_demolitionController;
	
	public override JobType type
	{
		get { return JobType.Demolition; }
	}
	
	protected override void Awake()
	{
		Messenger.AddListener( "CompleteIntro", OnCompleteIntro );
		
		m_demolitionController = FindObjectOfType( typeof( DemolitionController ) ) as DemolitionController;
		
		base.Awake();
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener( "CompleteIntro", OnCompleteIntro );
		
		base.OnDestroy();
	}
	
	private void OnCompleteIntro()
	{
		BroadcastMessage( "StartTimer", SendMessageOptions.DontRequireReceiver );
		m_demolitionController.Begin();
	}
	
	protected override void CalculateScore( Scoring scoring, GameTimer timer, bool win )
	{
		int score = m_demolitionController.Hits * hitScore + m_demolitionController.PerfectHits * perfectScore;
		if ( win )
		{
			score += (int) ( timer.remainingMilliseconds * scoringMultiplier );
		}
		
		scoring.AddScore( "Demolition", score );
	}
	
	protected override void CalculateStuds( StudCounter counter, GameTimer timer, bool win )
	{
		counter.AddStuds( m_demolitionController.Hits * studsPerHit + m_demolitionController.PerfectHits * studsPerPerfect );
	}
	
	protected override void Teardown()
	{
		m_demolitionController.End();
	}
}
