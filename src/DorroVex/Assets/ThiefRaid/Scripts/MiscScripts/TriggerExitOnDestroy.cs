using UnityEngine;
using System.Collections.Generic;

public class TriggerExitOnDestroy : MonoBehaviour
{
    private List<Collider> m_colliders = new List<Collider>();

    private void OnTriggerEnter(Collider other)
    {
        if (!m_colliders.Contains(other))
        {
            m_colliders.Add(other);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        m_colliders.Remove(other);
    }

    // Unity sends no OnTriggerExit for a trigger that is destroyed: tell what was inside that it left.
    private void OnDestroy()
    {
        foreach (Collider other in m_colliders)
        {
            if (other)
            {
                other.SendMessage("OnTriggerExit", collider, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
