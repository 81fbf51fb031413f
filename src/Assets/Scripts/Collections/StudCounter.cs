/*
 * Counts collected studs. Collectable.OnDestroy sends OnCollect upwards, and after
 * Collector.AddObject the Collector's object is its parent, so this component receives it. Both
 * counting paths are ignored while the component is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(Collector))]
public class StudCounter : MonoBehaviour
{    
    int m_studs;

    public int studs
    {
        get
        {
            return m_studs;
        }
    }

    void OnCollect(Collectable collectable)
    {
        if (enabled)
        {
            if (collectable.tag == "Stud")
            {
                m_studs++;
            }
        }
    }

    public void AddStuds(int studs)
    {
        if (enabled)
        {
            // The absolute value means that a negative argument still adds, so AddStuds(-5) adds
            // 5.
            m_studs += Mathf.Abs(studs);
        }
    }

    public void SetEnable(bool e)
    {
        enabled = e;
    }
}
