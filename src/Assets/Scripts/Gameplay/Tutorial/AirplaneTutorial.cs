/*
 * Plays a timed chain of popups for the airplane tutorial, inserting a lane-specific popup once
 * the track is known. After the intro, GetLane polls each frame for a TutorialObject, checks its
 * TrackLane, inserts one of popupsLanes at index 3 and then starts the sequence. Each popup shows
 * until its maxDuration passes or m_next is set, and a "CrashedTutorial" message calls Next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirplaneTutorial : TutorialSequence
{
    public TutorialPopup[] popupsLanes;
	
    /// <summary>
    /// A working copy of popups, so a lane popup can be inserted without altering the inherited
    /// array.
    /// </summary>
    List<TutorialPopup> m_popups = new List<TutorialPopup>();
	
    TutorialObject tutorialObject;
	
    private TrackLane m_lane;
	
    protected override void Awake()
    {
        base.Awake();

        Messenger.AddListener("CrashedTutorial", Next);
        m_popups.AddRange(popups);
    }
	
    protected override void OnCompleteIntro()
    {
        StartCoroutine("GetLane");
    }
	
    protected override void OnBeginOutro()
    {
        base.OnBeginOutro();
        if(this != null)
        {
            m_popups.Clear();
        }
    }
	
    IEnumerator BeginAirplaneTutorial()
    {
        yield return new WaitForEndOfFrame();
        float time = 0.0f;

        for (int i = 0; i < m_popups.Count; i++)
        {
            float length = m_popups[i].maxDuration;
            time = 0.0f;
            // Destroys the previous popup as the next one shows; the last popup stays active after
            // the loop.
            if ((i - 1) >= 0 && (i - 1) < m_popups.Count)
            {
                if(m_popups[i - 1] != null)
                {
                    Destroy(m_popups[i - 1].gameObject);
                }
            }
            m_popups[i].gameObject.SetActive(true);
            // Reset before each popup, so an earlier Next cannot cut short the following one.
            m_next = false;
            while (time < length && !m_next)
            {
                yield return 0;
                time += Time.deltaTime;
            }
            yield return new WaitForSeconds(delay);
        }
    }
	
    IEnumerator GetLane()
    {
        while (tutorialObject == null)
        {
            tutorialObject = FindObjectOfType(typeof(TutorialObject)) as TutorialObject;
            yield return 0;
        }

        m_lane = tutorialObject.GetComponentInChildren<TrackLane>();
        if (!m_lane.IsLaneSet(TrackLane.Lane.Left))
        {
            // Inserting at index 3 needs at least three popups already in the list.
            m_popups.Insert(3, popupsLanes[0]);
        }
        else
        {
            m_popups.Insert(3, popupsLanes[1]);
        }
        StartCoroutine("BeginAirplaneTutorial");
    }
	
    protected override void OnDestroy()
    {
        Messenger.RemoveListener("CrashedTutorial", Next);
        base.OnDestroy();
    }
}
