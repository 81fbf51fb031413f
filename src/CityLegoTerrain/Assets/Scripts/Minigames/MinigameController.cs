/*
 * Abstract base for a minigame scene that runs the end-of-level flow, with subclasses supplying
 * the job type, scoring, stud counting and teardown. Awake subscribes to CompleteLevel and
 * CompleteOutro and notes whether a running timer exists. Start broadcasts CompleteIntro after one
 * second when the scene has no cinematic controller. On CompleteLevel, from a trigger, the timer
 * or elsewhere, the subclass computes score and studs and tears down, studs are credited, and the
 * timer stops. Success then goes through CompleteOutro, directly or after BeginOutro, while
 * failure shows results and broadcasts CompleteMinigame at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class MinigameController : MonoBehaviour 
{
	public abstract JobType type { get ; }

	protected GameTimer m_timer;
	/// <summary>
	/// Decided once in Awake: true only if a GameTimer exists and has time remaining at that
	/// moment.
	/// </summary>
	bool isTimeBased = false;
	/// <summary>
	/// Makes sure the timer-expiry failure fires only once.
	/// </summary>
	bool timerCompleted = false;
	
	protected abstract void CalculateScore(Scoring scoring, GameTimer timer, bool win);
	protected abstract void CalculateStuds(StudCounter counter, GameTimer timer, bool win);
	protected abstract void Teardown();
	
	
	protected virtual void Awake() 
	{
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
		
		m_timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		if(m_timer)
			isTimeBased = m_timer.remaining > 0 ? true : false;
	}
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(1.0f);
		
		CinematicController cinematic = FindObjectOfType(typeof(CinematicController)) as CinematicController;
		CinematicControllerMobile cinematicMobile = FindObjectOfType(typeof(CinematicControllerMobile)) as CinematicControllerMobile;
		if(cinematic == null && cinematicMobile == null)
		{
			Messenger.Broadcast("CompleteIntro", MessengerMode.DONT_REQUIRE_LISTENER);	
		}
	}
	
	protected virtual void OnDestroy() 
	{
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
	}
	
	protected virtual void Update() 
	{
		if(isTimeBased)
		{
			// The remaining time is compared exactly with 0.
			if(m_timer.remaining == 0 && !timerCompleted)
			{
				OnTimerExpire();
				timerCompleted = true;
			}
		}
	}
	
	void OnCompleteLevel(bool success)
	{
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		Scoring scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		
		CalculateScore(scoring, timer, success);
		CalculateStuds(counter, timer, success);
		// The counter is frozen after the subclass has finished adjusting it.
		counter.SetEnable(false);

		Teardown();

		// Studs are credited to the user before any promo multiplier adds to the counter.
		SingletonBehaviour<User>.Instance.EarnStuds(counter.studs);

		Messenger.Broadcast("StopTimer", MessengerMode.DONT_REQUIRE_LISTENER);	
		if(success)
		{
			CompleteTutorial();
			
			//handle after-minigame celebrations here
			CinematicController cinematic = FindObjectOfType(typeof(CinematicController)) as CinematicController;
			CinematicControllerMobile cinematicMobile = FindObjectOfType(typeof(CinematicControllerMobile)) as CinematicControllerMobile;
			// With no cinematic, the outro completes immediately. Otherwise BeginOutro is
			// broadcast, and results wait for a later CompleteOutro message.
			if(cinematic == null && cinematicMobile == null)
			{
				Messenger.Broadcast("CompleteOutro", MessengerMode.DONT_REQUIRE_LISTENER);	
			}
			else
			{
				Messenger.Broadcast("BeginOutro", MessengerMode.DONT_REQUIRE_LISTENER);	
			}
		}
		else
		{
			Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.FailureJingle, MessengerMode.DONT_REQUIRE_LISTENER);	
			UIPopupController.ShowResults(success);
			// MinigameLauncher.OnCompleteMinigame handles this message to record wins, log
			// analytics and send the score.
			Messenger<JobType, bool>.Broadcast("CompleteMinigame", type, success, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		
		SingletonBehaviour<User>.Instance.Save();
	}
	
	void OnTimerExpire()
	{
		Messenger<bool>.Broadcast("CompleteLevel", false, MessengerMode.DONT_REQUIRE_LISTENER);	
	}
	
	/// <summary>
	/// The success path: plays the jingle, shows results, starts the promo multiplier when one is
	/// active, and broadcasts CompleteMinigame.
	/// </summary>
	void OnCompleteOutro()
	{
		bool success = true;
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.SucessJingle, MessengerMode.DONT_REQUIRE_LISTENER);	
		UIPopupController.ShowResults(success);

		if(SingletonBehaviour<PromoController>.Instance.IsMultiplierPromoActive(type))
		{
			StartCoroutine(ApplyMultiplier());
		}
		Messenger<JobType, bool>.Broadcast("CompleteMinigame", type, success, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void CompleteTutorial()
	{
		MinigameTutorial tutorial = FindObjectOfType(typeof(MinigameTutorial)) as MinigameTutorial;
		if(null != tutorial)
		{
			tutorial.CompleteTutorial();
		}
	}
	
	/// <summary>
	/// Hides the City and Restart buttons while the bonus plays and shows them again at the end,
	/// even without a counter. The bonus added is the promo-adjusted total minus the current studs.
	/// For example, 100 studs that a multiplier turns into 200 adds 100.
	/// </summary>
	IEnumerator ApplyMultiplier()
	{
		UIPopupController.ShowPopupButton(PopupButtonType.City, false);
		UIPopupController.ShowPopupButton(PopupButtonType.Restart, false);
		
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		if(counter != null)
		{
			counter.SetEnable(true);
			
			UIMultiplier multiplier = FindObjectOfType(typeof(UIMultiplier)) as UIMultiplier;
			if(multiplier != null)
			{
				int multi = SingletonBehaviour<PromoController>.Instance.GetMultiplier(type);
				if(multi > 0 && multiplier != null)
				{
					multiplier.SetMultiplier(multi);
				}
			}
			
			yield return new WaitForSeconds(2);
			
			UIStudCounter uiCounter = FindObjectOfType(typeof(UIStudCounter)) as UIStudCounter;
			if(uiCounter != null)
			{
				uiCounter.isAnimated = true;
			}
			
			int result = SingletonBehaviour<PromoController>.Instance.ApplyMultiplier(type, counter.studs) - counter.studs;
			counter.AddStuds(result);
			
			yield return new WaitForSeconds(2);
			
			if(multiplier != null)
			{
				multiplier.gameObject.SetActive(false);
			}
			
			counter.SetEnable(false);
		}
		
		yield return new WaitForSeconds(1);

		UIPopupController.ShowPopupButton(PopupButtonType.City, true);
		UIPopupController.ShowPopupButton(PopupButtonType.Restart, true);

	}
}
