using UnityEngine;
using System.Collections;

/// <summary>
///     This class is to override TutorialSequence.
///     where the tutorial text will be shown AFTER countdown.
///     In the case of traffic, existing tutorial will
///     either show the tutorial text BEFORE or AFTER the countdown,
///     but it will do several BEFORE and several AFTER so we need this
///     specific one that will have it ALL AFTER to work for Traffic.
/// </summary>
public class TutorialSequenceTutorialAfterCountdown : TutorialSequence 
{
	protected override void Awake()
	{
		base.Awake();
		//called ON countdown complete
		Messenger.AddListener("CompleteCountdown", OnCompleteCountdown);
		
				
	}
	
	
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CompleteCountdown", OnCompleteCountdown);		
		//Call base last
		base.OnDestroy();
	}
	
	/// <summary>
	/// Left empty so the intro no longer starts the tutorial; only "CompleteCountdown" does.
	/// </summary>
	protected override void OnCompleteIntro()
	{
		
	}
	
	void OnCompleteCountdown()
	{
		// The coroutine is reached by name, so renaming BeginTutorialAfterCountdown breaks this
		// call without a compile error.
		SendMessage("BeginTutorialAfterCountdown");
	}
	
	//Expected call of BeginTutorial
	IEnumerator BeginTutorialAfterCountdown()
	{
		// Same timing as BeginTutorial: one frame, then each popup until its maxDuration or Next,
		// then delay.
		yield return 0;
		
		int i = 0;
		float time = 0f;

		while(i < popups.Length)
		{
			time = 0f;

			if(null != popups[i])
			{
				float length = popups[i].maxDuration;

				popups[i].gameObject.SetActive(true);
				m_next = false;

				while(time < length && m_next == false)
				{
					yield return 0;
					time += Time.deltaTime;
				}
				
				yield return new WaitForSeconds(delay);
			}

			i++;
		}
	}
	
}
