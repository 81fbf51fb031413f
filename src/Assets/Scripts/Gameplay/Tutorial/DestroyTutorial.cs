/*
 * Removes its GameObject on start once the related tutorial is done: per minigame when job maps to
 * a non-negative index, otherwise when the overall stage is Completed or ShowVehicleUnlocked.
 */
using UnityEngine;

public class DestroyTutorial : MonoBehaviour
{
    public JobType job = (JobType)(-1);

    private bool destroy = false;

    void Start()
    {
        // When ToIndex of job is negative, the stage-based check below is used instead.
        if (JobTypeExtensions.ToIndex(job) >= 0)
        {
            if (SingletonBehaviour<User>.Instance.GetMinigameTutorialCompleted(job) == true)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            TutorialStage stage = SingletonBehaviour<User>.Instance.GetTutorialStage();
            if (stage == TutorialStage.Completed)
            {
                Destroy(gameObject);
            }
            else if(stage == TutorialStage.ShowVehicleUnlocked)
            {
                Destroy(gameObject);
            }
        }
    }
}
