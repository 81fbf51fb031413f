/*
 * Pulls collectables toward a local point and collects them. Items join m_objs by entering the
 * trigger or through an OnAutoCollect broadcast. Joining parents them under this transform and
 * records their starting distance from center; leaving the trigger unparents and drops them. Each
 * physics step moves every listed item closer in local space. Once an item is within pickupRadius
 * it is messaged OnCollected, reported to the vehicle boost if there is one, destroyed and
 * removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Collector : MonoBehaviour
{
    private Vector3 m_lastPosition;
    private List<Collectable> m_objs = new List<Collectable>();

    /// <summary>
    /// The first PhysicsVehicleBoost in the scene, found once in Awake; it may be null.
    /// </summary>
    private PhysicsVehicleBoost m_boost;

    /// <summary>
    /// Floor added to the blend factor, so that items at their starting distance still move.
    /// </summary>
    public float baseSmooth = 0.1f;
    public float strength = 10f;
    public float pickupRadius = 1f;
    public Vector3 center = Vector3.zero;

    void Awake()
    {
        Messenger<Collectable>.AddListener("OnAutoCollect", OnAutoCollect);
        m_boost = FindObjectOfType(typeof(PhysicsVehicleBoost)) as PhysicsVehicleBoost;
    }

    void FixedUpdate()
    {
        // Distances are measured in local space, because collected items are children of this
        // transform.
        Vector3 position = center;

        if (m_objs.Count > 0)
        {
            for (int i = 0; i < m_objs.Count; i++)
            {
                // Entries whose object was destroyed elsewhere compare false and are skipped.
                if (m_objs[i])
                {
                    float length = (m_objs[i].transform.localPosition - position).magnitude;
                    if (length <= pickupRadius)
                    {
                        m_objs[i].SendMessage("OnCollected", this, SendMessageOptions.DontRequireReceiver);

                        if (m_boost != null)
                        {
                            m_boost.SendMessage("OnCollect", m_objs[i], SendMessageOptions.DontRequireReceiver);
                        }

                        Destroy(m_objs[i].gameObject);

                        m_objs.RemoveAt(i);
                        // Stepping i back after RemoveAt keeps the loop from skipping the item
                        // that shifted into slot i.
                        i--;
                    }
                    else
                    {
                        // Cosine between the center's movement since the last step and the item's
                        // direction to center, clamped at 0.
                        float dot = Vector3.Dot((position - m_lastPosition).normalized, (position - m_objs[i].transform.localPosition).normalized);
                        dot = Mathf.Max(dot, 0f);

                        // A closer item blends faster. With baseSmooth 0.1, an item at half its
                        // starting distance gets 0.1 + 1 - 0.5 = 0.6, and one still at its
                        // starting distance gets 0.1.
                        float smooth = Mathf.Clamp01(baseSmooth + 1f - Mathf.Clamp01(length / m_objs[i].distance));
                        smooth = Mathf.Clamp01(smooth + dot);
  
                        m_objs[i].transform.localPosition += (position - m_lastPosition).normalized * dot;
                        // Moves this fraction of the remaining gap per step. For example, 0.02 *
                        // 10 * 0.6 = 0.12.
                        m_objs[i].transform.localPosition = Vector3.Lerp(m_objs[i].transform.localPosition, position, Time.fixedDeltaTime * strength  * smooth);
                    }
                }

            }
        }

        m_lastPosition = position;
    }

    void OnTriggerEnter(Collider other)
    {
        Collectable collectable = other.GetComponent<Collectable>();
        if (null != collectable)
        {
            AddObject(collectable);
        }
    }

    void OnTriggerExit(Collider other)
    {
        Collectable collectable = other.GetComponent<Collectable>();
        if (null != collectable)
        {
            RemoveObject(collectable);
        }
    }

    void OnAutoCollect(Collectable collectable)
    {
        AddObject(collectable);
    }

    void AddObject(Collectable collectable)
    {
        m_objs.Add(collectable);
        collectable.transform.parent = this.transform;
        // The distance is taken after reparenting, so it is in the same local space as the checks
        // in FixedUpdate.
        collectable.distance = Vector3.Distance(collectable.transform.localPosition, center);
    }

    void RemoveObject(Collectable collectable)
    {
        m_objs.Remove(collectable);
        collectable.transform.parent = null;
    }

    void OnDestroy()
    {
        Messenger<Collectable>.RemoveListener("OnAutoCollect", OnAutoCollect);
    }

    void OnDrawGizmos()
    {
        // Draws the pickup sphere in the editor, offset from the object's position by center.
        Vector3 position = transform.position + transform.InverseTransformDirection(center);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(position, pickupRadius);
    }
}
