/*
 * Leaves copies of prefab behind as this object moves. Each copy gets a child trigger sphere
 * tagged "Blocker" whose radius is a random distance from minDistance to maxDistance. After a
 * drop, the object must travel that same distance before another is tried. A new drop is made only
 * while no Blocker trigger overlaps it and fewer than maxDrops have been made. totalDrops also
 * caps the total.
 */
using UnityEngine;

public class ObjectDropper : MonoBehaviour
{
    #region Public Properties

    public GameObject prefab;

    public int totalDrops = 50;

    public int maxDrops = 10;

    public float minDistance = 5;

    public float maxDistance = 10;

    #endregion

    #region Local implementation

    /// <summary>
    /// Drops remaining, counting down from totalDrops.
    /// </summary>
    private int drops;

    /// <summary>
    /// Number of Blocker triggers currently overlapping this object.
    /// </summary>
    private int m_count;

    private float m_distance;

    private Vector3 m_lastPosition;

    public int DropperLeft
    {
        get { return drops; }
    }

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        drops = totalDrops;

        Drop();

        m_lastPosition = transform.position;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Blocker")
        {
            m_count++;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Blocker")
        {
            m_count--;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_distance > 0)
        {
            // Reduces the remaining travel by the distance moved since last frame, stopping at
            // zero.
            m_distance = Mathf.Max(m_distance - (m_lastPosition - transform.position).magnitude,0);
        }
        else if (m_count <= 0 && (totalDrops - drops) < maxDrops)
        {
            Drop();
        }

        m_lastPosition = transform.position;
    }
    #endregion    
    
    #region Implementation(Not because it was supported,but recommended by design patterns) - Factory Method

    private void Drop()
    {
        if (null == prefab || drops <= 0)
        {
            return;
        }

    	// The travel requirement also becomes the new blocker's radius, so the next drop needs
    	// both enough travel and no overlap with earlier blockers.
    	m_distance = Random.Range(minDistance, maxDistance);

        // The copy appears 1 unit above this object's position.
        GameObject drop = Instantiate(prefab, transform.position + new Vector3(0, 1, 0), Quaternion.identity) as GameObject;

        GameObject blocker = new GameObject("Blocker");

        blocker.tag = "Blocker";

        blocker.AddComponent<TriggerExitOnDestroy>();

        SphereCollider sc = blocker.AddComponent<SphereCollider>();

        sc.isTrigger = true;
        
        sc.radius = m_distance;

        // Parenting at zero local offset keeps the blocker sphere centred on the dropped object.
        blocker.transform.parent = drop.transform;

        blocker.transform.localPosition = Vector3.zero;

        blocker.transform.localRotation = Quaternion.identity;

        drops--;
    }
    #endregion
}
