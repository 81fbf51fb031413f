/*
 * Shows the coast guard tutorial's popups one after another once the intro completes, each until
 * its maxDuration elapses or m_next is set, followed by delay. A "NextStepTutorial" message calls
 * Next, and the listener registered in Awake is removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class CoastGuardTutorial : TutorialSequence
{
    protected override void Awake()
    {
        base.Awake();

        Messenger.AddListener("NextStepTutorial", Next);
    }

    protected override void OnDestroy()
    {
        Messenger.RemoveListener("NextStepTutorial", Next);

        base.OnDestroy();
    }

    protected override void OnCompleteIntro()
    {
        StartCoroutine("BeginCGRTutorial");
    }

    IEnumerator BeginCGRTutorial()
    {
        float time = 0.0f;

        for (int i = 0; i < popups.Length; i++)
        {
            float length = popups[i].maxDuration;
            time = 0.0f;
            if ((i - 1) >= 0 && (i - 1) < popups.Length)
            {
                if (popups[i - 1] != null)
                {
                    // The previous popup is destroyed when the next appears; the last one remains
                    // active.
                    Destroy(popups[i - 1].gameObject);
                }
            }
            popups[i].gameObject.SetActive(true);
            m_next = false;
            while (time < length && !m_next)
            {
                yield return 0;
                time += Time.deltaTime;
            }
            yield return new WaitForSeconds(delay);
        }
    }
}
