/*
 * Tracks elapsed play time. It starts in Start, on a "StartTimer" message or on a trigger entry,
 * and stops on "StopTimer". Internal time always counts up; in countdown mode, remaining is
 * derived from startTime, and Update stops at startTime and broadcasts "TimerExpire". Static
 * helpers turn seconds into display text.
 */
using System;

using UnityEngine;

public class GameTimer : MonoBehaviour
{
    private float time;
    public bool countDown; // countdown or time in
    public float startTime = 60; // should be in seconds, dependent on countdown
    public bool startAutomatically = true;
    public bool startTrigger; // start track on entering a trigger
    /// <summary>
    /// Starts stopped, so no time builds up until StartTimer runs.
    /// </summary>
    private bool stopped = true;

    private void Awake()
    {
        Messenger.AddListener("StartTimer", StartTimer);
        Messenger.AddListener("StopTimer", StopTimer);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("StartTimer", StartTimer);
        Messenger.RemoveListener("StopTimer", StopTimer);
    }

    // Use this for initialization
    void Start()
    {
        time = 0;

        if (startAutomatically)
        {
            StartTimer();
        }
    }

    public float elapsed
    {
        get { return time; }
    }

    public int elapsedMilliseconds
    {
        get { return (int)(time * 1000); }
    }

    public float remaining
    {
        get { return Mathf.Max(startTime - time, 0); }
    }

    public float remainingMilliseconds
    {
        // The value is cut to a whole number before it is returned as a float; with startTime 60
        // and time 59.9996, it gives 0.
        get { return (int)(Mathf.Max(startTime - time, 0) * 1000); }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (!stopped)
        {
            time += Time.deltaTime;

            // Only countdown mode stops on its own; count-up mode runs until it is told to stop.
            if (countDown && time >= startTime)
            {
                // The clamp keeps elapsed from passing startTime and makes remaining read exactly
                // 0.
                time = startTime;
                StopTimer();
                Messenger.Broadcast("TimerExpire", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (startTrigger)
        {
            StartTimer();
            // Clearing the flag makes this a one-shot start, and any collider entering the trigger
            // sets it off.
            startTrigger = false;
        }
    }

    private void AddTimeInSeconds(float val)
    {
        // In countdown mode, adding time lowers elapsed time: with time 50 and val 5, time becomes
        // 45, leaving 15 of 60 seconds.
        time += countDown ? -val : val;
    }

    private void StartTimer()
    {
        stopped = false;
    }

    public bool IsStop
    {
        get
        {
            return stopped;
        }
    }

    private void StopTimer()
    {
        stopped = true;
    }

    private void ResetTimer()
    {
        time = 0;
    }

    private void ResetTimerWithValue(float val)
    {
        time = 0;
        startTime = val;
    }

    public static string SecondsToString(int sec)
    {
        // For example, 125 gives min 2 and s 5, shown as "02:05".
        int min = sec / 60;
        int s = sec % 60;
        return String.Format("{0:00}:{1:00}", min, s);
    }

    public static string SecondsToString(float sec)
    {
        if (sec < 0)
            sec = 0;

        int min = (int)(sec / 60);
        int s = (int)(sec % 60);
        // This is tenths of a second: 75.37 gives 1 minute, 15 seconds and 3 tenths, shown as
        // "1:15.3"; 9.5 has no minutes and shows as "09.5".
        int ms = (int)((sec % 60 - s)*10);

        if (min < 0)
            min = 0;

        if (s < 0)
            s = 0;

        if (ms < 0)
            ms = 0;

        string result = string.Empty;

        if (min > 0)
            result += String.Format("{0:0}:", min);

        result += String.Format("{0:00}.{1:0}", s, ms);

        return result;
    }
}
