/*
 * Sets up the diver rescue minigame on top of the base minigame controller. Awake loads two extra
 * scenes additively, subscribes to three messenger events, turns off the InputManager and finds
 * the DropCage whose rescue count feeds scoring. BeginIntro freezes player and enemy movement.
 * CompleteIntro unfreezes them, sends each diver exploring, re-enables input and broadcasts
 * StartTimer. Rescuing all divers completes the level as a win, and Teardown freezes input and
 * movement again.
 */
using UnityEngine;

public class DiverRescueGameController : MinigameController
{
	public int baseTimeLevelInMilliseconds = 100000;
	public float scoringMultiplier = 0.1f;
	public float studMultiplier = 3.5f;	
	public int numDrop = 25;

	DropCage m_dropCage;

	public override JobType type
	{
		get { return JobType.DiverRescue; }
	}

	protected override void Awake ()
	{
		Application.LoadLevelAdditive("DiverRescue_Web");
		Application.LoadLevelAdditive("DiverRescue_Cinematics");
		
		Messenger.AddListener("BeginIntro", OnBeginIntro);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("AllDiverRescued", OnRescueAll);
		
		// Hack to disable input manager from moving cage
		{
			InputManager input = FindObjectOfType(typeof(InputManager)) as InputManager;
			input.Enabled = false;
		}
		
		m_dropCage = FindObjectOfType(typeof(DropCage)) as DropCage;
		
		// Base setup runs after the listeners are registered and the cage is found.
		base.Awake();
	}
	
	void OnBeginIntro()
	{
		{
			// Only the first object found with each tag is affected.
			GameObject go = GameObject.FindGameObjectWithTag("Player");
			if(go)
			{
				Movement movement = go.GetComponent<Movement>();
				
				if(movement)
				{
					movement.enabled = false;
				}
			}
		}
		
		{
			GameObject go = GameObject.FindGameObjectWithTag("Enemy");
			if(go)
			{
				Movement movement = go.GetComponent<Movement>();
				
				if(movement)
				{
					movement.enabled = false;
				}
			}
		}
	}
	
	void OnCompleteIntro()
	{
		{
			GameObject go = GameObject.FindGameObjectWithTag("Player");
			if(go)
			{
				Movement movement = go.GetComponent<Movement>();
				
				if(movement)
				{
					movement.enabled = true;
				}
			}
		}
		
		{
			GameObject go = GameObject.FindGameObjectWithTag("Enemy");
			if(go)
			{
				Movement movement = go.GetComponent<Movement>();
				
				if(movement)
				{
					movement.enabled = true;
				}
			}
		}
		
		// Every spawner-tagged object carrying a Divers component is switched to Explore; others
		// are skipped.
		GameObject[] rescues = GameObject.FindGameObjectsWithTag("RescuableSpawner");
		
		for(int i =0; i < rescues.Length; i++)
		{
			if(rescues[i])
			{
				Divers diver = rescues[i].GetComponent<Divers>();
				
				if(diver)
				{
					diver.SetState(Divers.State.Explore);
				}
			}
		}
		
		// Hack to enable input manager from moving cage
		{
			InputManager input = FindObjectOfType(typeof(InputManager)) as InputManager;
			input.Enabled = true;
		}
		
		// The timer starts only once the intro has finished and input is back.
		Messenger.Broadcast("StartTimer", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void OnRescueAll()
	{
		Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	protected override void CalculateScore (Scoring scoring, GameTimer timer, bool win)
	{
		// The first term scales the rescued count by remaining milliseconds divided by
		// baseTimeLevelInMilliseconds. The second adds scoringMultiplier of the remaining
		// milliseconds, so 40000 ms at 0.1 adds 4000.
		int score = (int)(m_dropCage.DiverRescued * (timer.remainingMilliseconds / baseTimeLevelInMilliseconds));
		score += (int)(timer.remainingMilliseconds * scoringMultiplier);
		
		scoring.AddScore("DiverRescue", score);
	}

	protected override void CalculateStuds (StudCounter counter, GameTimer timer, bool win)
	{
		// With 5 divers, 40 remaining and the 3.5 multiplier, studs come to 157.5, truncated to
		// 157.
		float studs = studMultiplier * (m_dropCage.DiverRescued + timer.remaining);
		
		counter.AddStuds((int)studs);
	}

	protected override void Teardown ()
	{
		// Hack to disable input manager from moving cage
		{
			InputManager input = FindObjectOfType(typeof(InputManager)) as InputManager;
			input.Enabled = false;
		}
		
		{
			GameObject go = GameObject.FindGameObjectWithTag("Player");
			if(go)
			{
				Movement movement = go.GetComponent<Movement>();
				
				if(movement)
				{
					movement.enabled = false;
				}
			}
		}
		
		{
			GameObject go = GameObject.FindGameObjectWithTag("Enemy");
			if(go)
			{
				Movement movement = go.GetComponent<Movement>();
				
				if(movement)
				{
					movement.enabled = false;
				}
			}
		}
	}
	
	protected override void OnDestroy ()
	{
		// Unsubscribes the same three handlers so the messenger no longer calls into a destroyed
		// controller.
		Messenger.RemoveListener("BeginIntro", OnBeginIntro);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("AllDiverRescued", OnRescueAll);
		
		base.OnDestroy ();
	}
}
