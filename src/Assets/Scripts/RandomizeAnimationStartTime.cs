/// <summary>
/// Randomize the start time for the animation on the city scene.
/// </summary>
using UnityEngine;
using System.Collections;

public class RandomizeAnimationStartTime : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        Animation animation = gameObject.GetComponent<Animation>();
        float delay = Random.Range(0.0f, 2.0f);
        yield return new WaitForSeconds(delay);
        animation.Play();
    }
}
