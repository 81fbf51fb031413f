/*
 * Runs the emergency call minigame: it loads its extra scenes, turns the car's controls off on
 * teardown, and converts elapsed time into score and studs.
 */
using UnityEngine;                             

public class EmergencyGameController : MinigameController {
    public int baseTimeLevelInMilliseconds = 60000;
    public float scoringMultiplier = 11f;
    public float studMultiplier = 2f;
    
    public override JobType type { get { return JobType.Emergency; } }


    protected override void Awake() {
        Application.LoadLevelAdditive("Emergency_Web");
        Application.LoadLevelAdditive("Emergency_Cinematics");

        base.Awake();
    }

    protected override void Teardown() {
        EmergencyCarController carController = FindObjectOfType(typeof(EmergencyCarController)) as EmergencyCarController;
        carController.Controls(false);
    }

    protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win) {
        // Time left is clamped to 0..60000 ms; 42000 ms elapsed gives 18000 × 11 = 198000, and
        // past a minute the score is 0.
        int score = Mathf.Clamp(baseTimeLevelInMilliseconds - timer.elapsedMilliseconds, 0, baseTimeLevelInMilliseconds);
        scoring.AddScore("EmergencyCall", (int)(score * scoringMultiplier));
    }

    protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win) {
        int score = baseTimeLevelInMilliseconds / 1000;
        // With the default base, an elapsed value of 42 gives (60 − 42) × 2 = 36 studs; a win adds
        // nothing here.
        int clamp = (int)Mathf.Clamp(score - timer.elapsed, 0, score);
        counter.AddStuds((int)(clamp * studMultiplier));
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}
