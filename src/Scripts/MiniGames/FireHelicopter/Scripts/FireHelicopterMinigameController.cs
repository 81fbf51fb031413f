/*
 * Sets up the helicopter minigame and reacts to its cinematic phases. Awake sets GameController
 * flags, loads two scenes additively and subscribes to four intro and outro messages before
 * calling the base Awake. OnDestroy removes the same four listeners. Intro start disables the
 * InputManager and turns on hard shadows on a named light. Intro completion sends "StartTimer",
 * enables input and indicators and turns shadows off, and the outro toggles shadows the same way.
 * Teardown disables input, indicators, the water refill zone object and the Movement object.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class FireHelicopterMinigameController : MinigameController
    {
        [SerializeField]
        private int _winScoreBonus = 100;
        [SerializeField]
        private float _timeScoreMultiplier = 0.2f;
        [SerializeField]
        private float _timeScoreDivisor = 2.0f;
        [SerializeField]
        private float _timeStudMiltiplier = 1.0f;

        public override JobType type
        {
            get { return JobType.FireHelicopter; }
        }

        protected override void Awake ()
        {
            GameController.CinematicUIEnabled = false;
            GameController.NativeResolutionEnabled = true;

            // Additive loading adds these scenes to the current one rather than replacing it.
            Application.LoadLevelAdditive("FireHelicopter_Web");
            Application.LoadLevelAdditive("FireHelicopter_Cinematics");
            
            Messenger.AddListener("BeginIntro", OnBeginIntro);
            Messenger.AddListener("CompleteIntro", OnCompleteIntro);
            Messenger.AddListener("BeginOutro", OnBeginOutro);
            Messenger.AddListener("CompleteOutro", OnCompleteOutro);

            base.Awake();
        }
        
        protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
        {
            // The win flag isn't consulted, so both scores depend only on the time left. For
            // example, 30 remaining with divisor 2 and bonus 100 gives 100 * 15 = 1500.
            scoring.AddScore("FireHelicopter", (int)(_winScoreBonus * (timer.remaining / _timeScoreDivisor)));
            // For example, 30000 remaining milliseconds times 0.2 gives 6000. The int cast
            // truncates any fraction.
            scoring.AddScore("Time", (int)(timer.remainingMilliseconds * _timeScoreMultiplier));
        }

        protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
        {
            // For example, 30 remaining times 1.0 gives 30 studs.
            counter.AddStuds((int)(timer.remaining * _timeStudMiltiplier));
        }

        private void OnBeginIntro()
        {
            InputManager movement = FindObjectOfType(typeof(InputManager)) as InputManager;
            movement.Enabled = false;

            // The light is looked up by its exact name on every call, so renaming that object
            // breaks these handlers.
            GameObject.Find("Directional Light (Realtime Values)").GetComponent<Light>().shadows = LightShadows.Hard;
        }

        private void OnCompleteIntro()
        {
            // BroadcastMessage calls StartTimer on components of this object and its children.
            BroadcastMessage ("StartTimer");

            InputManager movement = FindObjectOfType(typeof(InputManager)) as InputManager;
            movement.Enabled = true;
    
            IndicatorController controller = FindObjectOfType(typeof(IndicatorController)) as IndicatorController;
            controller.Enabled = true;

            GameObject.Find("Directional Light (Realtime Values)").GetComponent<Light>().shadows = LightShadows.None;
        }

        private void OnBeginOutro()
        {
            GameObject.Find ("Directional Light (Realtime Values)").GetComponent<Light> ().shadows = LightShadows.Hard;
        }

        private void OnCompleteOutro()
        {
            GameObject.Find("Directional Light (Realtime Values)").GetComponent<Light>().shadows = LightShadows.None;
        }

        protected override void Teardown()
        {
            InputManager movement = FindObjectOfType(typeof(InputManager)) as InputManager;
            movement.Enabled = false;

            IndicatorController controller = FindObjectOfType(typeof(IndicatorController)) as IndicatorController;
            controller.Enabled = false;

            FindObjectOfType<WaterRefillZone>().gameObject.SetActive(false);
            FindObjectOfType<Movement>().gameObject.SetActive(false);
        }

        protected override void OnDestroy ()
        {
            Messenger.RemoveListener("BeginIntro", OnBeginIntro);
            Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
            Messenger.RemoveListener("BeginOutro", OnBeginOutro);
            Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);

            base.OnDestroy ();
        }
    }
}
