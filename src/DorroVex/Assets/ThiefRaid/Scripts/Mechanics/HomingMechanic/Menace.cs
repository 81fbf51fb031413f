/*
 * Tracks the position where this object was last threatening. The position follows the object each
 * frame until BeginCatch, stays frozen until EndCatch, and is read by NavAgentFlee.
 */
using UnityEngine;

public class Menace : MonoBehaviour
{

    private bool m_threatening = true;

    public bool threatening
    {
        get { return m_threatening; }
    }

    private Vector3 m_lastThreateningPosition;

    public Vector3 lastThreateningPosition
    {
        get { return m_lastThreateningPosition; }
    }

    /// <summary>
    /// Seeding the position in Start keeps it valid even if BeginCatch arrives before the first
    /// Update.
    /// </summary>
    private void Start()
    {
        m_lastThreateningPosition = transform.position;
    }

    private void Update()
    {
        if (m_threatening)
        {
            m_lastThreateningPosition = transform.position;
        }
    }

    private void BeginCatch()
    {
        m_threatening = false;
    }

    private void EndCatch()
    {
        m_threatening = true;
    }
}
