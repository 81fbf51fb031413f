/*
 * Follows the same flow as the jobs tutorial for mission jobs: a frame after start the City popup
 * button is disabled, and a win disables Restart and completes the mission jobs tutorial.
 */
using UnityEngine;
using System.Collections;

public class MissionJobsTutorial : MonoBehaviour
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
        yield return 0;
        UIPopupController.DisablePopupButton(PopupButtonType.City);
    }
    
    void OnCompleteMinigame(JobType type, bool win)
    {
        if (win)
        {
            // Only while the controller's stage is MissionJobs does a win also collect one Fire
            // vehicle part, before completion is reported.
            if (SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.MissionJobs)
            {
                SingletonBehaviour<VehiclePartController>.Instance.CollectVehiclePart(VehicleType.Fire, 1, false);
            }

            UIPopupController.DisablePopupButton(PopupButtonType.Restart);
            SingletonBehaviour<TutorialController>.Instance.CompleteMissionJobsTutorial();
        }
    }
}
