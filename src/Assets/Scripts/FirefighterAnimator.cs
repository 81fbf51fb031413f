/// <summary>
/// Randomize the start time for the firefighter animation on the city scene.
/// </summary>
using UnityEngine;
using System.Collections;

public class FirefighterAnimator : MonoBehaviour
{
    public enum FirefighterAnimationType
    {
        Leader,
        Blocking,
        MoralSupport
    };

    IEnumerator Start()
    {
        m_animator = GetComponent <Animator>();
        m_hose = GetComponentInChildren<HoseSimple>();
        if (randomizeDelay)
        {
            delay = Random.Range(0.0f, 2.0f);
        }
        // The animator stays off during the wait, so nothing animates until the delay has passed.
        // The delay is fixed, or a random 0 to 2 seconds when randomizeDelay is set.
        m_animator.enabled = false;
        yield return new WaitForSeconds(delay);
        m_animator.enabled = true; 
        // Without a child HoseSimple, the looping animation chosen by type plays. With one, the
        // hose branch plays unlooped and type is never sent.
        if (null == m_hose)
        {
            m_animator.SetBool("Hose", false);
            m_animator.SetBool("Loop", true);
            m_animator.SetFloat("Type", (float)type);
        }
        else
        {
            m_animator.SetBool("Hose", true);
            m_animator.SetBool("Loop", false);
        }
    }

    void Update()
    {
        // Holds "Pressure" at 1 every frame. m_animator is assigned at the top of Start, which
        // runs before the first Update.
        m_animator.SetFloat("Pressure", 1.0f);
    }

    public bool randomizeDelay = false;
    public float delay = 0.0f;

    public FirefighterAnimationType type = FirefighterAnimationType.Leader;

    private Animator m_animator;

    private HoseSimple m_hose;
}
