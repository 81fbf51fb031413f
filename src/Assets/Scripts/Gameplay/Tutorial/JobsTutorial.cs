/*
 * Adjusts the minigame result popup for the jobs tutorial: a frame after start it disables the
 * City button, and a won minigame disables Restart and completes the jobs tutorial; losses are
 * ignored.
 */
using UnityEngine;
using System.Collections;

public class JobsTutorial : MonoBehaviour
{
    void Awake()
    {
        Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);
    }
    
    void OnDestroy()
    {
        Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);
    }

    IEnumerator Start()
    {
        // Waits one frame before disabling the City button.
        yield return 0;
        UIPopupController.DisablePopupButton(PopupButtonType.City);
    }
    
    void OnCompleteMinigame(JobType type, bool win)
    {
        if (win)
        {
            UIPopupController.DisablePopupButton(PopupButtonType.Restart);
            SingletonBehaviour<TutorialController>.Instance.CompleteJobsTutorial();
        }
    }
}
