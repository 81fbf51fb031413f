using UnityEngine;
using System.Collections;

public class TutorialStepByStep : TutorialSequence 
{
	//Used only in Beginner missions
	protected override void Awake()
	{
		base.Awake();
		// The message that closes a step-by-step popup also advances this sequence, keeping both
		// in step.
		Messenger.AddListener("NextStepTutorial", base.Next);
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("NextStepTutorial", base.Next);
		
		//Call base last
		base.OnDestroy();
	}
	
	//Use this when we have a countdown before the tutorial beings
	protected override void OnCompleteIntro()
	{
		//minigame was destroyed if user left the game before finished loading
		if(this != null && gameObject.activeInHierarchy)
		{
			StartCoroutine("BeginStepTutorial");
		}
	}	
	
	IEnumerator BeginStepTutorial()
	{
		float time = 0f;
		int i = 0;

		// There is no timeout here, and unlike the base loop every entry in popups must be
		// non-null.
		while(i < popups.Length)
		{
			if(i - 1 >= 0 && i - 1 < popups.Length && popups[i - 1] != null)
			{
				// The previous popup is removed before the next shows; the last one is left to
				// close itself.
				Destroy(popups[i - 1].gameObject);
			}

			popups[i].gameObject.SetActive(true);
			m_next = false;

			while(m_next == false)
			{
				yield return 0;
			}
			
            yield return new WaitForSeconds(delay);

			i++;
		}
	}

}
