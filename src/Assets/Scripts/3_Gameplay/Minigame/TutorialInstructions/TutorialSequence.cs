/*
 * Shows a list of TutorialPopup objects one after another and stores whether this job's tutorial
 * has been completed. Awake hides every popup and subscribes to user load and save events and to
 * the "CompleteIntro" and "BeginOutro" messages. "CompleteIntro" starts BeginTutorial, which shows
 * each popup in turn. "BeginOutro" stops all coroutines, hides the popups and drops the array. The
 * completion flag is read from and written to UserData at the job's index.
 */
using UnityEngine;
using System.Collections;

public class TutorialSequence : MinigameTutorial 
{
	public TutorialPopup[] popups;
	
	public JobType job;
	protected bool m_next = false;
	protected bool doneTutorial = false;
    public float delay = 0.5f;
	
	public bool TutorialIsCompleted
	{
		get 
		{
			return doneTutorial;
		}
	}
	
	protected virtual void Awake()
	{
		User.onDidLoad += HandleUserDidLoad;
		User.onWillSave += HandleUserWillSave;
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("BeginOutro", OnBeginOutro);
		
		
		for(int i=0; i < popups.Length; i++)
		{
			if(popups[i] != null)
			{
				popups[i].gameObject.SetActive(false);
			}
		}
	}
	
	
	//Use this when we have a countdown before the tutorial beings
	protected virtual void OnCompleteIntro()
	{
		//minigame was destroyed if user left the game before finished loading
		if(this != null && gameObject.activeInHierarchy)
		{
			StartCoroutine("BeginTutorial");
		}
	}
	
	protected virtual void OnBeginOutro()
	{
		//minigame was destroyed if user left the game before finished loading
		if(this != null)
		{
			if(gameObject.activeInHierarchy)
			{
				StopAllCoroutines();
			}
			
			if(popups != null)
			{
				for(int i=0; popups != null && i < popups.Length; i++)
				{
					if(popups[i] != null)
					{
						popups[i].gameObject.SetActive(false);
					}
				}
			}
			
			popups = null;
		}
	}
	
	protected void HandleUserDidLoad(UserData data)
	{
		doneTutorial = data.minigameTutorial[ job.ToIndex() ];
	}
	
	protected void HandleUserWillSave(UserData data)
	{
		data.minigameTutorial[ job.ToIndex() ] = doneTutorial;
	}
	
	public override void CompleteTutorial()
	{
		doneTutorial = true;
	}
	
	public override void Next()
	{
		m_next = true;
	}
	
	
	protected IEnumerator BeginTutorial()
	{
		yield return 0;
		
		int i = 0;
		float time = 0f;

		// Each popup waits for its maxDuration or a Next call, then for delay. With maxDuration 3
		// and delay 0.5, an unclosed popup is followed by the next one about 3.5 s later. Next
		// shortens the wait but not the delay, and null entries are skipped with no delay.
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


	protected virtual void OnDestroy()
	{
		User.onDidLoad -= HandleUserDidLoad;
		User.onWillSave -= HandleUserWillSave;
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);	
		Messenger.RemoveListener("BeginOutro", OnBeginOutro);
	}
}
