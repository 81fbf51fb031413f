/*
 * Each frame writes the GameTimer's elapsed time to the label through GameTimer.SecondsToString.
 * The timer is the first one found in the scene at Awake, unless it is replaced through the Timer
 * property.
 */
using UnityEngine;

public class UITimer : MonoBehaviour {
    public bool showElapsedForCountdown;

    GameTimer gameTimer;
    UILabel label;

    void Awake() {
        label = GetComponent<UILabel>();
        if (null == gameTimer) {
            gameTimer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
        }
    }

    void Update() {
        if (gameTimer != null && label != null) {
            label.text = GameTimer.SecondsToString(gameTimer.elapsed);
        }
    }

    public GameTimer Timer {
        get { return gameTimer; }
        set { gameTimer = value; }
    }
}
