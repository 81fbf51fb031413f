/*
 * Shows the child "CatchButton" when the intro completes and hides it when the outro begins, but
 * only in Raid jobs. The listeners are added in Awake while the controller is found in Start, so
 * an event that arrives earlier sees no controller and is ignored.
 */
using UnityEngine;

public class JumpButtonHandler : MonoBehaviour
{
    private MinigameController m_gameController;

    // Use this for initialization
    void Awake()
    {
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("BeginOutro", OnBeginOutro);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("BeginOutro", OnBeginOutro);
    }

    void OnCompleteIntro()
    {
        if (m_gameController && m_gameController.type == JobType.Raid)
        {
            // Expects a child named CatchButton directly under this object.
            transform.Find("CatchButton").gameObject.SetActive(true);
        }
    }

    void OnBeginOutro()
    {
        if (m_gameController && m_gameController.type == JobType.Raid)
        {
            transform.Find("CatchButton").gameObject.SetActive(false);
        }
    }

    void Start()
    {
        m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
    }
}
