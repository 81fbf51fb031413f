/*
 * Stops a matching train at a station and restarts it when the station animation has played out.
 * Trains announced through the RegisterTrain and UnRegisterTrain messages are kept in a list. One
 * second after start, and again whenever rail traffic spawns, the list is searched for a train of
 * this trigger's type and its runner with an End child. A per-frame coroutine watches that
 * runner's trackDistance and, on crossing the threshold, stops the train and starts the arrival
 * animation. CheckAnimComplete waits for the Out state to finish before running the train again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainStopTrigger : MonoBehaviour
{
    public enum TrainTriggerType
    {
        Passenger = 0,
        Cargo,
    }

    public enum TriggerType
    {
        TrainStation = 0,
        EndTrack
    }

    /// <summary>
    /// Edge state for UpdateDistance: TrainStation means the runner is below the threshold and may
    /// still trigger a stop, and EndTrack means the stop has fired and stays off until the runner
    /// drops back below distance.
    /// </summary>
    private TriggerType triggerType;
    private Train m_currentTrain;
    private Runner m_current;
    private List<Train> m_trains = new List<Train>();

    public Animator animator;
    /// <summary>
    /// Threshold compared against the watched runner's trackDistance.
    /// </summary>
    public float distance = 100f;
    /// <summary>
    /// Matched as lowercase text against the first rail vehicle's name, so Cargo matches any name
    /// containing "cargo".
    /// </summary>
    public TrainTriggerType type;

    void Awake()
    {
        Messenger<Train>.AddListener("RegisterTrain", OnPush);
        Messenger<Train>.AddListener("UnRegisterTrain", OnPop);
        Messenger<Vehicle.Type>.AddListener("TrafficSpawner", OnTrafficSpawner);
    }

    void OnDestroy()
    {
        Messenger<Train>.RemoveListener("RegisterTrain", OnPush);
        Messenger<Train>.RemoveListener("UnRegisterTrain", OnPop);
        Messenger<Vehicle.Type>.RemoveListener("TrafficSpawner", OnTrafficSpawner);
    }

    IEnumerator Start()
    {
        // Waits one second so that trains registered during that time are in the list for the
        // first search.
        yield return new WaitForSeconds(1.0f);

        GetRunnerTrigger();
    }

    void OnTrafficSpawner(Vehicle.Type _type)
    {
        if (_type == Vehicle.Type.Rail)
        {
            GetRunnerTrigger();
        }
    }

    void OnPush(Train train)
    {
        // Duplicate registrations are ignored, so each train is listed once.
        if (!m_trains.Contains(train))
        {
            m_trains.Add(train);
        }
    }

    void OnPop(Train train)
    {
        if (m_trains.Contains(train))
        {
            m_trains.Remove(train);
        }
    }

    void GetRunnerTrigger()
    {
        // A search only happens while no train is held, so later rail spawns do not replace a
        // chosen train.
        if (m_currentTrain == null)
        {
            foreach (Train train in m_trains)
            {
                // Trains without vehicles are skipped because the name test reads element 0.
                if (train.railVehicles.Length == 0)
                    continue;


                if (train.railVehicles[0].name.Contains(type.ToString().ToLower()))
                {
                    Runner[]  runners = train.transform.GetChild(0).GetComponentsInChildren<Runner>();
                    for (int i = 0; i < runners.Length; i++)
                    {
                        // Only a runner whose first child's name contains End becomes the watched
                        // runner.
                        if (runners[i].transform.GetChild(0).name.Contains("End"))
                        {
                            m_currentTrain = train;
                            m_current = runners[i];

                            StartCoroutine("UpdateDistance");
                        }
                    }
                }
            }
        }
    }

    IEnumerator UpdateDistance()
    {
        // Runs once per frame until the watched runner is destroyed or cleared.
        while (m_current != null)
        {
            // Fires once per crossing. With distance 100 and trackDistance going 98, 101, 103, it
            // fires only at 101, because triggerType switches to EndTrack; a later value below 100
            // re-arms it.
            if (m_current.trackDistance >= distance && triggerType == TriggerType.TrainStation)
            {
                triggerType = TriggerType.EndTrack;
                animator.SetBool("trainArrived", true);
                StartCoroutine(CheckAnimComplete(m_currentTrain));
                m_currentTrain.Stop();
                animator.SetBool("trackComplete", false);
            }
            else if (m_current.trackDistance < distance)
            {
                triggerType = TriggerType.TrainStation;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Waits until layer 0 is in the Out state and that state has reached 99% of its normalized
    /// time, then runs the train again and swaps the two animator flags back.
    /// </summary>
    IEnumerator CheckAnimComplete(Train t)
    {
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Out"))
        {
            yield return 0;
        }

        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f)
        {
            yield return 0;
        }

        t.Run();
        animator.SetBool("trainArrived", false);
        animator.SetBool("trackComplete", true);
    }
}
