/*
 * Pickup item. Collector.AddObject sets its starting distance from the collector's center, and the
 * pull speed is scaled by it. On destruction it sends OnCollect up its parent chain, with no
 * receiver required.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    float m_distance;

    public float distance
    {
        get
        {
            return m_distance;
        }

        set
        {
            m_distance = value;
        }
    }

    void OnDestroy()
    {
        SendMessageUpwards("OnCollect", this, SendMessageOptions.DontRequireReceiver);

        Destroy(gameObject);
    }
}
