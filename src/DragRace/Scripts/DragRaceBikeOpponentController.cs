/*
 * Drives the AI bike's gear shifts. A shuffled deck of three shift outcomes is built once, and
 * each stunt timer draws the next outcome as its target. StuntTimer then walks through the Early,
 * Perfect and Late windows. ValidateState shifts as soon as the current window equals the drawn
 * target, which ends the timer early. If no window matched, the shift happens after the late
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragRaceBikeOpponentController : DragRaceBikeController {
    private float m_random;
    private BikeShiftState m_targetState;
    private List<BikeShiftState> m_bucket;
    
    [Range(0f, 10f)] public int LateBucketLength = 1;
    [Range(0f, 10f)] public int EarlyBucketLength = 1;
    [Range(0f, 10f)] public int PerfectBucketLength = 1;

    protected override void Awake() {
        base.Awake();
    
        m_isPlayer = false;

        // Set up bucket
        m_bucket = new List<BikeShiftState>();

        // Each length adds that many copies of an outcome, so a larger length weights that outcome
        // more before the draw; with 1/1/1 the deck holds one of each.
        for (int i = 0; i < LateBucketLength; i++)
            m_bucket.Add(BikeShiftState.Late);

        for (int i = 0; i < EarlyBucketLength; i++)
            m_bucket.Add(BikeShiftState.Early);

        for (int i = 0; i < PerfectBucketLength; i++)
            m_bucket.Add(BikeShiftState.Perfect);

        if (m_bucket.Count < 3) {
            Debug.LogError("The bucket must contain at least 3 elements");
        } else {
            int originalCount = m_bucket.Count;
            m_bucket.Shuffle();
            // Only the first three shuffled entries are kept, one per shift; for example, lengths
            // 2/1/3 give six entries, of which three survive.
            m_bucket.RemoveRange(3, originalCount - 3);
            
            Debug.Log(m_bucket.Count);
            for (int i = 0; i < m_bucket.Count; i++) {
                Debug.Log(m_bucket[i]);    
            }
        }
        
    }

    protected override IEnumerator StuntTimer() {
        m_stuntTimerStarted = true;

        GenerateRandomState();

        m_state = BikeShiftState.Early;

        // The early window lasts 2 × stuntTimerEarlyDelay, and the check lands at a random point
        // inside it while the next wait uses up the rest; with a delay of 0.5 and rnd 0.7 the
        // waits are 0.7 s, then 0.3 s.
        float rnd = Random.Range(stuntTimerEarlyDelay, stuntTimerEarlyDelay*2);

        yield return new WaitForSeconds(rnd);
        ValidateState();

        yield return new WaitForSeconds((stuntTimerEarlyDelay*2)-rnd);

        m_state = BikeShiftState.Perfect;
        rnd = Random.Range(0.1f, 0.25f);

        yield return new WaitForSeconds(rnd);
        ValidateState();

        yield return new WaitForSeconds(stuntTimerEarlyDelay-rnd);

        m_state = BikeShiftState.Late;
        ValidateState();

        yield return new WaitForSeconds(stuntTimerLateDelay);

        CheckState();

        UpdateIndex();
    }

    protected override void EnableLights(bool pEnable) {}

    private void ValidateState() {
        if (m_state == m_targetState) {
            CheckState();
            UpdateIndex();
            // Stopping by name ends the remaining phases of a timer started by name, so the shift
            // isn't checked a second time at the end.
            StopCoroutine("StuntTimer");
        }
    }

    private void GenerateRandomState() {
        m_targetState = m_bucket[0];
        m_bucket.RemoveAt(0);
    }
}
