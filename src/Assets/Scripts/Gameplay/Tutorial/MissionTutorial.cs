/*
 * Walks the player through a mission screen: it disables the exit button, grays the screen and
 * lights its tabs one at a time for two seconds each. It then points the arrow at exit and
 * re-enables it. SetExitFunction redirects the exit click to a named method on a target.
 */
using UnityEngine;
using System.Collections;

public class MissionTutorial : MonoBehaviour
{
    /// <summary>
    /// Taken from the same GameObject in Awake.
    /// </summary>
    UIMission m_uiMission;

    void Awake()
    {
        m_uiMission = GetComponent<UIMission>();
    }

    public void StartMissionBuildingsTutorial()
    {
        StartCoroutine(MissionBuildingsTutorial());
    }

    IEnumerator MissionBuildingsTutorial()
    {
        SingletonBehaviour<TutorialController>.Instance.HideArrow();

        m_uiMission.SetExitButtonEnabled(false);
		m_uiMission.gameObject.SetColor(Color.gray);
        m_uiMission.tabs[0].SetColor(Color.white);
        // Tab 0 stays white for 2 seconds; the jobs version also shows tab 1, taking 4 seconds in
        // all.
        yield return new WaitForSeconds(2);
        m_uiMission.tabs[0].SetColor(Color.gray);

        // Exit is enabled only after the arrow is placed, so the player cannot leave before the
        // tabs have been shown.
        SingletonBehaviour<TutorialController>.Instance.SetArrow(m_uiMission.exitButton.transform, new Vector3(0, 35, 0), false);
        m_uiMission.SetExitButtonEnabled(true);
    }

    public void StartMissionJobsTutorial()
    {
        StartCoroutine(MissionJobsTutorial());
    }

    IEnumerator MissionJobsTutorial()
    {
        SingletonBehaviour<TutorialController>.Instance.HideArrow();

        m_uiMission.SetExitButtonEnabled(false);
		gameObject.SetColor(Color.gray);
        m_uiMission.tabs[0].SetColor(Color.white);
        yield return new WaitForSeconds(2);
        m_uiMission.tabs[0].SetColor(Color.gray);

        m_uiMission.tabs[1].SetColor(Color.white);
        yield return new WaitForSeconds(2);
        m_uiMission.tabs[1].SetColor(Color.gray);

        SingletonBehaviour<TutorialController>.Instance.SetArrow(m_uiMission.exitButton.transform, new Vector3(0, 35, 0), false);
        m_uiMission.SetExitButtonEnabled(true);
    }

    public void SetExitFunction(GameObject target, string function)
    {
        // The exit button must carry a DestroyTargetOnClick; only its GameObject is used, to hold
        // the UIButtonMessage.
        DestroyTargetOnClick exitButton = m_uiMission.exitButton.GetComponent<DestroyTargetOnClick>();

		// Reuses an existing UIButtonMessage if present, so repeated calls overwrite its target
		// and function.
		UIButtonMessage buttonMessage = exitButton.gameObject.GetOrAddComponent<UIButtonMessage>();
        buttonMessage.target = target;
        buttonMessage.functionName = function;
    }
}
