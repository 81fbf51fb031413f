/// <summary>
/// Randomize the start time for the spectator animation on the city scene.
/// </summary>
using UnityEngine;
using System.Collections;

public class SpectatorAnimator : MonoBehaviour
{
    public enum SpectatorAnimationType
    {
        Type1,
        Type2,
        Type3
    };

    // Use this for initialization
    IEnumerator Start()
    {
        Animator    animator = gameObject.GetComponent<Animator>();
        // The animator waits out the delay. Unlike the other crowd scripts, the delay is never
        // randomized here.
        animator.enabled = false;
        yield return new WaitForSeconds(delay);
        animator.enabled = true;
        // The enum index, 0 to 2, is the Type value.
        animator.SetFloat("Type", (float)type);
    }

    public float    delay = 0.0f;

    public SpectatorAnimationType   type = SpectatorAnimationType.Type1;
}
