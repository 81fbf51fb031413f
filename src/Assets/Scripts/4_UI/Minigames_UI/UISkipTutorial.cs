/*
 * Shows the skip button while the user's tutorial stage is not Completed and the play button once
 * it is, rechecking on start and on each "CompleteTutorial" message; a click broadcasts
 * "SkipTutorial".
 */
using UnityEngine;

public class UISkipTutorial : MonoBehaviour
{
	public GameObject skipTutorial, playTutorial;
	
	void Awake()
	{
		Messenger.AddListener("CompleteTutorial", UpdateTutoStage);
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("CompleteTutorial", UpdateTutoStage);
	}
	
	void Start()
	{
		UpdateTutoStage();
	}
	
	void OnClick()
	{
		Messenger.Broadcast("SkipTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void UpdateTutoStage()
	{
		skipTutorial.SetActive( User.Instance.GetTutorialStage() != TutorialStage.Completed);
		playTutorial.SetActive( User.Instance.GetTutorialStage() == TutorialStage.Completed);
	}
}
