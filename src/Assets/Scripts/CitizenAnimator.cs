/// <summary>
/// Randomize the start time for the crowd animation on the city scene.
/// </summary>
using UnityEngine;
using System.Collections;

public class CitizenAnimator : MonoBehaviour
{
    public enum CrowdAnimationType
    {
        Type1,
        Type2,
        Type3,
        Type4,
        Type5,
        Type6,
        MoralSupport
    };

    // Use this for initialization
    IEnumerator Start()
    {
        Animator animator = gameObject.GetComponent<Animator>();
        animator.enabled = false;
        if (randomizeDelay)
        {
            delay = Random.Range(0.0f, 2.0f);
        }
        yield return new WaitForSeconds(delay);
        animator.enabled = true;
        animator.SetFloat("Type", (float)type);
    }

    public bool randomizeDelay = false;
    public float delay = 0.0f;

    public CrowdAnimationType type = CrowdAnimationType.Type1;
}
