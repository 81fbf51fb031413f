using System.Collections;
using UnityEngine;

/// <summary>
/// A drag race bike on its track. After Go it speeds up to the top speed of its gear (its Movement's maxSpeed is its speed).
/// At each shift point (trackPercentValues, in percent of the track) the stunt timer runs: two red lights (early), the green
/// one (perfect), then too late; the player shifts with Shift (the shift button). A perfect shift pulls a wheelie with flames
/// and a boost, an early one a small wheelie, a late one skids and speeds up slowly.
/// </summary>
[RequireComponent(typeof(Movement))]
public class DragRaceBikeController : MonoBehaviour {
    public float[] trackPercentValues = new float[] { 15f, 35f, 60f };
    public float gearSpeed = 15f;
    public float acceleration = 8f;
    public float perfectAcceleration = 16f;
    public float lateAcceleration = 4f;
    public float stuntTimerEarlyDelay = 0.4f;
    public float stuntTimerLateDelay = 0.4f;

    protected bool m_isPlayer = true;
    protected bool m_stuntTimerStarted;
    protected BikeShiftState m_state;

    private Movement m_movement;
    private Runner m_runner;
    private Wheelie m_wheelie;
    private int m_gear = 1;
    private int m_index;
    private float m_acceleration;
    private bool m_go;

    public int CurrentGear { get { return m_gear; } }
    public float Speed { get { return m_movement.maxSpeed; } }
    public float MaxSpeed { get { return gearSpeed * m_gear; } }
    public float TotalMaxSpeed { get { return gearSpeed * (trackPercentValues.Length + 1); } }

    protected virtual void Awake() {
        m_movement = GetComponent<Movement>();
        m_runner = GetComponent<Runner>();
        m_wheelie = GetComponentInChildren<Wheelie>();
        m_movement.maxSpeed = 0;
        m_acceleration = acceleration;
    }

    private void Update() {
        if (!m_go) {
            return;
        }

        m_movement.maxSpeed = Mathf.MoveTowards(m_movement.maxSpeed, MaxSpeed, m_acceleration * Time.deltaTime);

        if (!m_stuntTimerStarted && m_index < trackPercentValues.Length && m_runner.trackDistance >= m_runner.track.length * trackPercentValues[m_index] / 100f) {
            StartCoroutine("StuntTimer");
        }
    }

    public void Go() {
        m_go = true;
    }

    public void Shift() {
        if (m_go && m_stuntTimerStarted) {
            StopCoroutine("StuntTimer");
            CheckState();
            UpdateIndex();
        }
    }

    public void RaceComplete() {
        StopCoroutine("StuntTimer");
        EnableLights(false);
        m_go = false;

        if (m_wheelie) {
            m_wheelie.End();
        }

        Messenger.Broadcast("SlowMotion", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    protected virtual IEnumerator StuntTimer() {
        m_stuntTimerStarted = true;

        m_state = BikeShiftState.Early;
        Messenger<int, bool>.Broadcast("ENABLE_STUNT_LIGHT", 0, true, MessengerMode.DONT_REQUIRE_LISTENER);

        yield return new WaitForSeconds(stuntTimerEarlyDelay);
        Messenger<int, bool>.Broadcast("ENABLE_STUNT_LIGHT", 1, true, MessengerMode.DONT_REQUIRE_LISTENER);

        yield return new WaitForSeconds(stuntTimerEarlyDelay);
        m_state = BikeShiftState.Perfect;
        Messenger<int, bool>.Broadcast("ENABLE_STUNT_LIGHT", 2, true, MessengerMode.DONT_REQUIRE_LISTENER);

        yield return new WaitForSeconds(stuntTimerEarlyDelay);
        m_state = BikeShiftState.Late;
        Messenger.Broadcast("LATE_STUNT_LIGHT", MessengerMode.DONT_REQUIRE_LISTENER);

        yield return new WaitForSeconds(stuntTimerLateDelay);

        CheckState();

        UpdateIndex();
    }

    protected virtual void EnableLights(bool pEnable) {
        for (int i = 0; i < 3; i++) {
            Messenger<int, bool>.Broadcast("ENABLE_STUNT_LIGHT", i, pEnable, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    // Shifts up as well as the moment allows.
    protected void CheckState() {
        string bike = m_isPlayer ? "Player" : "Enemy";
        bool perfect = m_state == BikeShiftState.Perfect;

        m_gear++;
        EnableLights(false);

        if (m_state == BikeShiftState.Late) {
            m_acceleration = lateAcceleration;
            Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio", DragRaceAudio.AudioDragRace.LateShift, bike, MessengerMode.DONT_REQUIRE_LISTENER);
        } else {
            m_acceleration = perfect ? perfectAcceleration : acceleration;
            Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio", DragRaceAudio.AudioDragRace.Shift, bike, MessengerMode.DONT_REQUIRE_LISTENER);

            if (perfect) {
                Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio", DragRaceAudio.AudioDragRace.Boost, bike, MessengerMode.DONT_REQUIRE_LISTENER);
            }

            if (m_wheelie) {
                m_wheelie.Begin(perfect ? -30f : -15f, 0.6f, 1.0f, 0.1f, perfect);
            }
        }

        Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio", DragRaceAudio.AudioDragRace.ChangeGear, bike, MessengerMode.DONT_REQUIRE_LISTENER);

        if (m_isPlayer) {
            Messenger<bool, int>.Broadcast("ShiftingComplete", perfect, m_index + 1, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    // Goes on to the next shift point.
    protected void UpdateIndex() {
        m_index++;
        m_stuntTimerStarted = false;
    }
}
