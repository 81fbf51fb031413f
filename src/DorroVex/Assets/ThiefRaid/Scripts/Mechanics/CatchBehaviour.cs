using UnityEngine;

public class CatchBehaviour : MonoBehaviour
{
    public float catchDistance = 3.0f;
    public float catchTime = 1.0f;

    private bool m_movementEnabled = true;
    private bool m_catching;

    private void Awake()
    {
        Messenger<bool>.AddListener("JumpTrigger", OnJumpTrigger);
    }

    private void OnDestroy()
    {
        Messenger<bool>.RemoveListener("JumpTrigger", OnJumpTrigger);
    }

    // The catch button: dive at the closest thief ahead within reach.
    private void OnJumpTrigger(bool b)
    {
        if (!m_movementEnabled || m_catching)
        {
            return;
        }

        GameObject target = null;
        float closest = catchDistance;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            Vector3 toEnemy = enemy.transform.position - transform.position;
            if (toEnemy.magnitude <= closest && Vector3.Dot(toEnemy, transform.forward) >= 0)
            {
                closest = toEnemy.magnitude;
                target = enemy;
            }
        }

        m_catching = true;
        SendMessage("BeginCatch", SendMessageOptions.DontRequireReceiver);
        if (target != null)
        {
            Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Catching, null, MessengerMode.DONT_REQUIRE_LISTENER);
            target.SendMessage("OnCatch", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.MissingADive, null, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        Invoke("FinishCatch", catchTime);
    }

    private void FinishCatch()
    {
        m_catching = false;
        SendMessage("EndCatch", SendMessageOptions.DontRequireReceiver);
    }

    #region Messaging
    private void OnSetMovementEnabled(bool b)
    {
        m_movementEnabled = b;
    }
    #endregion
}
