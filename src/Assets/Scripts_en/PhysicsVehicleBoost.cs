/*
 * Grants a timed speed boost when enough studs with one parent are collected in quick succession,
 * or on request when collection mode is off. Stud counts are kept per parent transform, and a
 * restartable coroutine clears them once delayCollect seconds pass with no new stud. A boost
 * broadcasts "Boost" and sends OnSpeedEvent, carrying forceMultiplier and delayBoost, to this
 * object's components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(PhysicsVehicleSpeedController))]
public class PhysicsVehicleBoost : PhysicsVehicleComponent {
    /// <summary>
    /// Number of studs from one parent needed to trigger a boost.
    /// </summary>
    private const int REQUIRED_STUDS = 5;
    private float timeBoost;
    private bool studLine;
    private Dictionary<Transform, int> m_studList = new Dictionary<Transform, int>();
    
    private bool boost;

    public float delayCollect = 0.5f;
    public float delayBoost = 3f;
    public float forceMultiplier = 2f;
    public bool byCollection = true;

    private float forceMulti = 1f;

    void Awake() {
        if (null == GetComponent<PhysicsVehicleSpeedController>()) {
            gameObject.AddComponent<PhysicsVehicleSpeedController>();
        }

        AudioManager.Instance.AddAudioSource(null, "Audio", false);
    }

    void OnCollect (Collectable collectable) {
        if(collectable.CompareTag("Stud") && byCollection == true)
        {
            if (m_studList.ContainsKey(collectable.transform.parent) == false)
            {
                m_studList.Add(collectable.transform.parent, 1);
            }
            else
            {
                m_studList[collectable.transform.parent]++;
            }

            // Full entries are gathered first and removed afterwards, because the dictionary can't
            // be changed while it is being enumerated.
            List<Transform> toRemove = new List<Transform>();
            foreach (KeyValuePair<Transform, int> item in m_studList)
            {
                if (item.Value >= REQUIRED_STUDS)
                {
                    toRemove.Add(item.Key);
                }
            }


            // Several parents reaching the threshold in one call still give a single boost.
            if (toRemove.Count > 0)
            {
                Messenger.Broadcast("Boost", MessengerMode.DONT_REQUIRE_LISTENER);
                gameObject.SendMessage("OnSpeedEvent",
                    new SpeedEvent(forceMultiplier, delayBoost), SendMessageOptions.DontRequireReceiver);
            }

            for (int i = 0; i < toRemove.Count; ++i)
            {
                m_studList.Remove(toRemove[i]);
            }

            // Restarting the timer means counts clear only after a quiet gap. For example, studs
            // at 0.0, 0.3 and 0.6 s keep their counts until 1.1 s.
            StopCoroutine("ClearStudListAfterSeconds");
            StartCoroutine("ClearStudListAfterSeconds", delayCollect);

        }
    }

    public void ForceBoost()
    {
        if (byCollection == false)
        {
            Messenger.Broadcast("Boost", MessengerMode.DONT_REQUIRE_LISTENER);
            gameObject.SendMessage("OnSpeedEvent",
                    new SpeedEvent(forceMultiplier, delayBoost), SendMessageOptions.DontRequireReceiver);
        }
    }

    IEnumerator ClearStudListAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        m_studList.Clear();
    }

    /// <summary>
    /// Drops pending stud counts and asks receivers on this object to remove active speed effects.
    /// </summary>
    public void StopBoost()
    {
        StopCoroutine("ClearStudListAfterSeconds");
        m_studList.Clear();
        gameObject.SendMessage("PurgeSpeedEffects", SendMessageOptions.DontRequireReceiver);
    }
}
