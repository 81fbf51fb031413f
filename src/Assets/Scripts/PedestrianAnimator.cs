/*
 * Drives a walker's Animator from its Movement. Start gives the Runner on this object a random
 * offset within minOffset to maxOffset (-1.3 to 0.5 by default), and each frame copies maxSpeed
 * into "speed".
 */
using UnityEngine;

public class PedestrianAnimator : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        m_movement = GetComponent<Movement>();
        m_animator = GetComponentInChildren<Animator>();
        gameObject.GetComponent<Runner>().offset = Random.Range(minOffset, maxOffset);
    }

    // Update is called once per frame
    void Update()
    {
        m_animator.SetFloat("speed", m_movement.maxSpeed);
    }

    public float   minOffset = -1.3f;
    public float   maxOffset = 0.5f;

    private Movement    m_movement;

    private Animator    m_animator;
}
