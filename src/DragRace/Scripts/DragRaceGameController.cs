/*
 * Runs the drag race minigame. After the intro it triggers a three-second countdown, then starts
 * the timer, releases every bike controller and polls each frame to see which runner has covered
 * the first arc's length. The first finisher ends the race, and after a one-second pause a
 * CompleteLevel message carries whether the player won. Score and studs are derived from elapsed
 * time.
 */
using System.Collections;
using UnityEngine;

public class DragRaceGameController : MinigameController {
    private float m_trackLenght;
    private Runner player, ai;
    private float m_time;

    public int baseTimeLevelInMilliseconds = 60000;
    public float scoringMultiplier = 11f;
    public float studMultiplier = 2f;

    public override JobType type { get { return JobType.DragRace; } }

    protected override void Awake() {
        Application.LoadLevelAdditive("DragRace_Web");
        Application.LoadLevelAdditive("DragRace_Cinematics");

        Messenger.AddListener("CompleteCountdown", OnCompleteCountdown);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);

        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");

        if (playerObj) {
            player = playerObj.GetComponentInChildren<Runner>();    
        }

        playerObj = GameObject.FindGameObjectWithTag("Enemy");

        if (playerObj) {
            ai = playerObj.GetComponentInChildren<Runner>();    
        }

        // Collectors number themselves from this counter in their Start, so resetting it here,
        // before they start, makes the first collector number 1.
        DragRaceStudsCollector.NUM = 0;

        base.Awake();
    }

    protected override void Teardown() {
        // Disables every Movement so the bikes halt when the minigame tears down.
        Movement[] movements = FindObjectsOfType(typeof(Movement)) as Movement[];  

        for (int i = 0; i < movements.Length; i++) {
            movements[i].enabled = false;
        }                                                                                                                                                                   
    }

    protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win) {
        // The result is not clamped: 30000 ms gives 15000 × 11 = 165000 points, and times over
        // 45000 ms go below zero.
        int result = 45000 - timer.elapsedMilliseconds;
        scoring.AddScore("shifting", (int)(result * scoringMultiplier));
    }

    protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win) {
        int score = baseTimeLevelInMilliseconds / 1000;
        // With the default base, the remaining time is clamped to 0..60; an elapsed value of 25
        // gives 35 × 2 + 40 win bonus = 110 studs.
        int clamp = (int)Mathf.Clamp(score - timer.elapsed, 0, score);
        int bonus = win ? 40 : 0;

        counter.AddStuds((int)(clamp * studMultiplier) + bonus);
    }

    protected override void OnDestroy() {
        Messenger.RemoveListener("CompleteCountdown", OnCompleteCountdown);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);

        base.OnDestroy();
    }

    private void OnCompleteIntro() {
        Countdown();
    }

    private void Countdown() {
        Messenger<float>.Broadcast("StartCountdown", 3f, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnCompleteCountdown() {
        Messenger.Broadcast("StartTimer");

        DragRaceBikeController[] controls = FindObjectsOfType (typeof(DragRaceBikeController)) as DragRaceBikeController[];

        for (int i = 0; i < controls.Length; i++) {
            controls[i].Go();
        }

        ArcTrack arcTrack = FindObjectOfType (typeof(ArcTrack)) as ArcTrack;

        // Only the first child arc's length is used as the finish distance.
        m_trackLenght = arcTrack.transform.GetChild(0).gameObject.GetComponent<Arc>().length;

        StartCoroutine("Standings");
    }

    private IEnumerator Standings() {
        while (true) {
            // The player is tested first, so if both runners pass the line in the same frame, the
            // player wins.
            if (player.trackDistance >= m_trackLenght) {
                StartCoroutine("Finish", true);
                player.gameObject.GetComponent<DragRaceBikeController>().RaceComplete();
                yield break;
            } else if (ai.trackDistance >= m_trackLenght) {
                ai.gameObject.GetComponent<DragRaceBikeController>().RaceComplete();
                StartCoroutine("Finish", false);
                yield break;
            }

            // Yielding 0 resumes next frame, so the finish is checked once per frame.
            yield return 0;
        }
    }

    private IEnumerator Finish(bool success) {
        Messenger.Broadcast("StopTimer");

        m_time = 0;
        
        // Waits one second, counted with RealTime.deltaTime, before reporting the result.
        while (m_time < 1) {
            m_time += RealTime.deltaTime;
            yield return 0;
        }

        Messenger<bool>.Broadcast("CompleteLevel", success, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
