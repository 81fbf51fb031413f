/*
 * Maps the door's 0 to 1 position onto distances along its track and moves every runner to match
 * on each physics step.
 */
using UnityEngine;

public class GarageDoor : InteractableObject
{
    private Track m_track;
    private Runner[] m_runners;

    void Awake()
    {
        m_track = gameObject.GetComponentInChildren<Track>();
        m_runners = gameObject.GetComponentsInChildren<Runner>();
    }

    void Start()
    {
        // scale is the shortest travel any runner has left, less 0.1. For example, track length 5
        // with runners starting at 0 and 1 gives min(5, 4) - 0.1 = 3.9.
        scale = m_track.length;
        foreach (Runner runner in m_runners)
        {
	   	 scale = Mathf.Min(scale, m_track.length - runner.startDistance);
	}
	scale -= 0.1f;
    }

	void FixedUpdate()
    {
		position = Mathf.Clamp01(position);
        foreach (Runner runner in m_runners)
        {
            float total = position * scale;
            // dt is the gap between the wanted distance and how far the runner has already
            // travelled from its start.
            float dt = total - (runner.totalDistance - runner.startDistance);
            runner.Move(dt);
        }
    }
}
