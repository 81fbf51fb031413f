/*
 * Plays the airplane level's sounds through the shared AudioManager in response to Messenger
 * events. Awake registers named sources on this object and the event listeners; intro, outro and
 * skip events start or stop the cinematic and looping tracks, and "Audio" messages play one-shot
 * effects. Each frame, Update eases the engine pitch toward a value taken from the player's
 * Movement.maxSpeed and switches the turning loop on or off from Runner.offset.
 */
using UnityEngine;

public class AirplaneAudio : MonoBehaviour
{
   
    public enum AudioEnum
    {
        RingFlyThrough,
        LaneWarning,
        Landing,
        HoldCargo
    };

    private AudioSource m_engineSource;
    private Runner m_runner;
    private Movement m_movement;

    /// <summary>
    /// Needs an object tagged Player that has Runner and Movement components, because Update uses
    /// both every frame and would throw on a null reference otherwise.
    /// </summary>
    private void Awake()
    {
        Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener ("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio );
		Messenger.AddListener ("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Music_in_Game");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Event");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Turn");
        // Only the engine source is kept, because Update sets its pitch directly instead of going
        // through AudioManager.
        m_engineSource = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Engine");
        GameObject player = GameObject.FindWithTag("Player");
        m_runner = player.GetComponent<Runner>();
        m_movement = player.GetComponent<Movement>();
    }

    /// <summary>
    /// Each removal mirrors an AddListener in Awake, so the messenger keeps no handlers for this
    /// destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        Messenger<AudioEnum, string>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
    }

    private void PlayAudio(AudioEnum audio, string extraData)
    {
        switch (audio)
        {
            case AudioEnum.RingFlyThrough:
                // extraData is appended to the clip name, so the sender chooses which variant of
                // the ring sound plays.
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "Event", "Sfx_Ring fly-through success_" + extraData);
             break;
            case AudioEnum.Landing:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "Event", "Sfx_Landing");
                break;
            case AudioEnum.LaneWarning:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "Event", "Sfx_Lane_warning");
                break;
            case AudioEnum.HoldCargo:
                SingletonBehaviour<AudioManager>.Instance.PlayWithDelay(gameObject, "Event", "Sfx_cargo_drop",0.5f);
                break;
            default:
                break;
        }
    }
    void Update()
    {
        // Target pitch is 0.85 + (maxSpeed / 150) * 0.55, so maxSpeed 150 gives 1.4 and maxSpeed
        // 75 gives 1.125. Lerping by Time.deltaTime moves the pitch only part of the way each
        // frame, so it glides toward the target instead of jumping.
        float speedFactor = m_movement.maxSpeed / 150.0f;
        m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, 0.85f + speedFactor * 0.55f, Time.deltaTime);
        // The turn loop gets volume 0.6 only while |offset| is strictly between 1 and 7. For
        // example, an offset of 3 gives 0.6, while 0.5 or 7 give 0.
        SingletonBehaviour<AudioManager>.Instance.Volume(gameObject, "Turn", Mathf.Abs(m_runner.offset) > 1 && Mathf.Abs(m_runner.offset) < 7 ? 0.6f : 0);
    }

    private void PlayIntro()
    {
        SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Sfx_Airplane_intro_montage_audio");
    }

	private void OnCompleteIntro()
	{
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Engine", "Sfx_Heliplane engine_loop", 0.3f, true);
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Turn", "Sfx_Heliplane turning_loop", 0.3f, true);
	}

    private void PlayOutro()
    {
        // StopAll runs before the outro starts, and OnCompleteOutro later restarts only the music
        // loop, not the engine or turn loops.
        SingletonBehaviour<AudioManager>.Instance.StopAll();
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Sfx_Airplane_outro_montage_audio");
    }

	private void OnCompleteOutro()
	{
        StopCinematicsAudio();
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
	}

    private void StopCinematicsAudio()
    {
        SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Cinematics");
    }
}
