/*
 * Runs the train cargo minigame's rounds by reacting to broadcast messages. The intro sends the
 * first train, and "Play" starts a countdown and records how many lots the train carries. Matches,
 * mismatches and completed cargo update the counters. Completed cargo, reaching the fail limit and
 * an expired timer all lead to GameStatus, which either ends the level through "CompleteLevel" or,
 * once the train's lots are delivered, asks for the next train and may add time. Update watches
 * the same timer to drive a low-time warning, and the success and fail counts become the score and
 * stud rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TrainCargoGameController : MinigameController 
{
	/// <summary>
	/// Lots still to deliver on the current train; set on each "Play" and counted down per
	/// completed cargo.
	/// </summary>
	private int m_total;
	private int m_fail;
	private int m_success;
	/// <summary>
	/// Set when the countdown runs out so GameStatus ends the level instead of moving to the next
	/// train.
	/// </summary>
	private bool m_timeExpire;
	/// <summary>
	/// True while the low-time warning shows, so Update starts and stops it only once per threshold
	/// crossing.
	/// </summary>
	private bool m_warning;

	private GameObject m_timerAnimation;
	private Scoring m_scoring;
	private UITimeMultiplier m_uiTimeMultiplier;
	
	public float startCountdown = 3;
	public int maxFail = 3;
	public float warningStartPurcent = .25f;
	
	public float timeScoreMultiplier = 1.5f;
	public float timeScoreFailMultiplier = 1.5f;
	
	public float timeStudsMultiplier = 1.5f;
	public float timeStudsFailMultiplier = 1.5f; 
	
	public int earnScoreMatches = 100;
	
	public float timeInSecondsByTrain = 10;
	public int timeMaxMultiplier = 4;
	public int timeBonusInSeconds = 1;
	public int timeBonusCeil = 5;
	private int m_currentTrain = 1;
	/// <summary>
	/// Starts at 1, rises per finished train and drops to 0 on any mismatch; the time bonus is
	/// granted only above 0, so a mismatch costs the bonus for the current train only.
	/// </summary>
	private int m_trainMultiplier = 1;

	public override JobType type
	{
		get { return JobType.Train; }
	}
	
	public int Fail
	{
		get { return m_fail; } 
	}
	
	public int Sucess
	{
		get{ return m_success; }
	}
	
	public int TrainMultiplier
	{
		get{ return m_trainMultiplier; }
	}
	
	protected override void Awake()
	{
		Application.LoadLevelAdditive("Train_Web");
		Application.LoadLevelAdditive("Train_Cinematics");
		
		Messenger.AddListener("CompleteIntro" , OnCompleteIntro);
		base.Awake();	
		Messenger.AddListener("TimerExpire" , OnTimerExpire);
		Messenger.AddListener("CompleteCargo" , OnCompleteCargo);
		Messenger.AddListener("Play" , OnPlay);
		Messenger.AddListener("MissMatch" , OnFail);
		Messenger.AddListener("Match" , OnStopTimer);
		
		// The warning fraction is held in 0..1 because Update multiplies it by the countdown
		// length.
		timeScoreMultiplier = Mathf.Max(1.0f, timeScoreMultiplier);
		timeStudsMultiplier = Mathf.Max(1.0f, timeStudsMultiplier);
		warningStartPurcent = Mathf.Clamp01(warningStartPurcent);
		
		m_scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		m_uiTimeMultiplier = FindObjectOfType(typeof(UITimeMultiplier)) as UITimeMultiplier;
	}

	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("TimerExpire" , OnTimerExpire);
		Messenger.RemoveListener("CompleteCargo" , OnCompleteCargo);
		Messenger.RemoveListener("Play" , OnPlay);
		Messenger.RemoveListener("MissMatch" , OnFail);
		Messenger.RemoveListener("Match" , OnStopTimer);
		base.OnDestroy();
	}
	
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		// Successes add and fails subtract, floored at 0 and truncated: with the defaults, 4
		// successes and 1 fail give 6 - 1.5 = 4.5, stored as 4.
		scoring.AddScore("Time", 
						 (int)Mathf.Max(0.0f,
										(float)m_success * timeScoreMultiplier
										- (float)m_fail * timeScoreFailMultiplier));
	}

	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		// Same formula with the stud rates, so the same counts also yield 4 studs at the defaults.
		counter.AddStuds((int)Mathf.Max(0.0f,
										(float)m_success * timeStudsMultiplier
										- (float)m_fail * timeStudsFailMultiplier));
	}

	protected override void Teardown() {}
	
	private void Start()
	{
		// The countdown waits for OnPlay to start it, so no time runs during the intro.
		m_timer = gameObject.AddComponent<GameTimer>();
		m_timer.startTime = startCountdown;
		m_timer.countDown = true;
		m_timer.startAutomatically = false;
		
		UIStopwatch stopWatch = FindObjectOfType(typeof(UIStopwatch)) as UIStopwatch;
		if(stopWatch != null)
		{
			// The stopwatch's parent is the object scaled and recoloured by the warning.
			m_timerAnimation = stopWatch.transform.parent.gameObject;
			stopWatch.SetGameTimer(m_timer);
		}
	}
	
	private void Update()
	{
		// With the defaults the threshold is 3 * 0.25 = 0.75 seconds remaining; the else branch
		// undoes the warning once bonus time lifts the timer back above it.
		if(m_timer.remaining <= startCountdown * warningStartPurcent)
		{
			if(m_warning == false)
			{
				if(m_timerAnimation != null)
				{
					UIScale scaleTimer = m_timerAnimation.AddComponent<UIScale>();
					if(scaleTimer != null)
					{
						UILabel label = scaleTimer.GetComponentInChildren<UILabel>();
						if(label != null)
						{
							label.color = Color.red;
						}
					scaleTimer.type = UIScale.Type.Loop;
					scaleTimer.To = Vector3.one * 1.2f;
					}
				}
				Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Time_Warning, null, MessengerMode.DONT_REQUIRE_LISTENER);
				m_warning = true;
			}
			 
		}
		else if(m_warning == true)
		{
			// The "Stop" argument ends the warning sound started above.
			Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Time_Warning, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
					
			if(m_timerAnimation != null)
			{
				UIScale scaleTimer = m_timerAnimation.GetComponent<UIScale>();
				if(scaleTimer != null)
				{
					UILabel label = scaleTimer.GetComponentInChildren<UILabel>();
						if(label != null)
						{
							label.color = Color.white;
						}
					scaleTimer.destroy = true;
				}
			}
			m_warning = false;
		}
	}
	
	private void OnCompleteIntro()
	{
		TrainController trainScript = FindObjectOfType(typeof(TrainController)) as TrainController;
		TrainTutorial trainTutorial = FindObjectOfType(typeof(TrainTutorial)) as TrainTutorial;
		if(trainScript != null)
		{
			trainScript.SendTrain();
		}
		
		if(trainTutorial)
		{
			trainTutorial.OnBeginTutorial();		
		}
		
	}
	
	private void OnPlay()
	{
		TrainTutorial trainTutorial = FindObjectOfType(typeof(TrainTutorial)) as TrainTutorial;
		if(m_timer)
		{
			// While a tutorial is unfinished the timer is not started.
			if(trainTutorial == null || trainTutorial.Stage == TrainTutorial.TrainTutorialstage.Complete)
				m_timer.SendMessage("StartTimer", SendMessageOptions.DontRequireReceiver);
		}
		m_total = CargoController.Instance.AvailableLot;
	}
	
	private void OnTimerExpire()
	{
		m_timeExpire = true;
		
		// Input is disabled and the selection reset first so no further match can be made.
		InputCargoTrain input = FindObjectOfType(typeof(InputCargoTrain)) as InputCargoTrain;
		if(input != null)
		{
			input.EnableInput(false);
		}
		Messenger<bool>.Broadcast("ResetSelection", true, MessengerMode.DONT_REQUIRE_LISTENER);

		if(m_timer)
		{
			m_timer.SendMessage("StopTimer");					
		}
			
		// Every truck still holding available cargo has its vehicle removed.
		List<CargoLot> cargos = CargoController.Instance.GetAvailableCargo(CargoTransportType.Truck);
		for(int i = 0; i < cargos.Count; i++)
		{
			if(cargos[i] != null)
			{
				SwitchCargo cargoVehicle = cargos[i].gameObject.GetComponentInParent<SwitchCargo>();
				if(cargoVehicle)
				{
					cargoVehicle.DestroyVehicle(false);
				}
			}		
		}
		
		
		if(m_timerAnimation != null)
		{
			UIScale scaleTimer = m_timerAnimation.GetComponent<UIScale>();
			if(scaleTimer != null)
			{
				scaleTimer.destroy = true;
			}
		}
		
		
		Messenger<TrainAudio.AudioTrain, string>.Broadcast("Audio", TrainAudio.AudioTrain.Time_Warning, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
		// This ends the level only if the transport is complete or fails are at the limit;
		// otherwise m_timeExpire stays set for a later call.
		GameStatus();
	}
	
	private void OnStopTimer()
	{
		// Stops the countdown as soon as the last available lot is matched.
		if(CargoController.Instance.AvailableLot <= 1 && m_timer!=null)
		{
			 m_timer.SendMessage("StopTimer");
		}
	}
	
	private void OnFail()
	{
		m_fail++;
		m_trainMultiplier = 0;
		if(m_fail >= maxFail)
		{
			GameStatus();
		}
	}
	
	private void OnCompleteCargo()
	{
		m_total--;
		// Clamped so extra completions cannot make the count negative; GameStatus treats 0 as the
		// train being finished.
		m_total = Mathf.Clamp(m_total, 0, 50);
		m_success++;
		
		if(m_scoring)
			m_scoring.AddScore("InGame", earnScoreMatches);
		GameStatus();
	}
	
	private void GameStatus()
	{
		if(CargoController.Instance.TransportIsComplete  || m_fail >= maxFail)
		{
			// The win flag sent with "CompleteLevel" is true only when fails stayed below maxFail,
			// so an expired timer with 1 of 3 fails still wins.
			if(m_timeExpire || m_fail >= maxFail)
			{
				Messenger<bool>.Broadcast("ResetSelection", true, MessengerMode.DONT_REQUIRE_LISTENER);
				m_timeExpire = false;
				InputCargoTrain input = FindObjectOfType(typeof(InputCargoTrain)) as InputCargoTrain;
				if(input != null)
				{
					input.EnableInput(false);
				}
				
				Messenger<bool>.Broadcast("CompleteLevel", m_fail < maxFail , MessengerMode.DONT_REQUIRE_LISTENER);
				m_fail = 0;
				if(m_timer != null)
				{
					m_timer.SendMessage("StopTimer");	
				}
				
			}
			else if(m_total == 0)
			{
				m_timeExpire = false;
				if(m_timer)
				{
					m_timer.SendMessage("StopTimer");
					if(m_trainMultiplier > 0)
					{
						if(m_uiTimeMultiplier)
						{
							m_uiTimeMultiplier.OnDisplay();
						}
						// The bonus grows before it is added and only while below the ceil:
						// starting from 3 with bonus 1 and ceil 5, trains add 4, 5, 5 seconds;
						// with the defaults it stays 10.
						if(timeInSecondsByTrain < timeBonusCeil)
						{
							timeInSecondsByTrain += timeBonusInSeconds;
						}
						m_timer.SendMessage("AddTimeInSeconds", timeInSecondsByTrain, SendMessageOptions.DontRequireReceiver);
					}
					
				}	
				Messenger<bool>.Broadcast("ResetSelection", true, MessengerMode.DONT_REQUIRE_LISTENER);
				Messenger.Broadcast("NextTrain", MessengerMode.DONT_REQUIRE_LISTENER);
				m_currentTrain ++;
				m_trainMultiplier++;
			}
		}	
	}
}
