/*
 * Starts the BeginTutorial coroutine when the CompleteCountdown message arrives; the CompleteIntro
 * override does nothing here. The listener is removed in OnDestroy.
 */
using UnityEngine;

public class PoliceChaseTutorial : TutorialSequence
{
	protected override void Awake()
	{
		Messenger.AddListener("CompleteCountdown", OnCompleteCountdown);
		
		base.Awake();
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CompleteCountdown", OnCompleteCountdown);
		
		base.OnDestroy();
	}
	
	protected override void OnCompleteIntro()
	{
	}
	
	void OnCompleteCountdown()
	{
		StartCoroutine("BeginTutorial");
	}
}
