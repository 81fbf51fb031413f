/*
 * Hands its Collectable to any Collector after a delay. Start schedules DispatchEvent delay
 * seconds later. DispatchEvent removes the rigidbody so physics no longer moves the object, then
 * broadcasts OnAutoCollect.
 */
using UnityEngine;

[RequireComponent(typeof(Collectable))]
public class AutoCollect : MonoBehaviour
{
    private Collectable m_collectable;

    [HideInInspector]
    public float delay;

    void Awake()
    {
        m_collectable = GetComponent<Collectable>();
    }

    void Start()
    {
        Invoke("DispatchEvent", delay);
    }

    void DispatchEvent()
    {
        if (rigidbody != null)
        {
            Destroy(rigidbody);
        }

        Messenger<Collectable>.Broadcast("OnAutoCollect", m_collectable, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
