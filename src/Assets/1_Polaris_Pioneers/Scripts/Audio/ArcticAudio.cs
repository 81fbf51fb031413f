/*
 * Drives the arctic ski-doo level's sounds through the shared AudioManager from Messenger events
 * and per-frame state. Awake registers named sources and listeners; the intro, outro, skip and
 * level-complete events start, stop or remove tracks, while "Audio", "RampJump" and "Boost"
 * messages feed PlayAudio. Once the intro completes, m_update lets Update set the engine pitch
 * from the player's speed or jump state, the storm volume from SnowStorm.Progress, and the warning
 * alarm. OnCompleteLevel turns that per-frame work off.
 */
using UnityEngine;

public class ArcticAudio : MonoBehaviour
{
    public enum AudioArctic
    {
        Engine,
        EngineCave,
        Boost,
        Jump,
        HitSnow,
        HitIce,
        Landing,
        Warning,
        Stud,
    };

    private AudioSource m_audioSourceEngine;
    private SnowStorm m_snowStorm;
    /// <summary>
    /// Gates Update. It is true only from OnCompleteIntro until OnCompleteLevel, so the engine,
    /// storm and warning are not driven before the intro finishes.
    /// </summary>
    private bool m_update = false;
    private Rigidbody m_rigidbody;
    /// <summary>
    /// Set by the Jump and RampJump messages; while either flag is true, Update pushes the engine
    /// pitch toward 1.5.
    /// </summary>
    private bool m_jump = false;
    private bool m_rampJump = false;

    private void Awake()
    {
        Messenger<AudioArctic, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
        Messenger<bool>.AddListener("RampJump", OnRampJump);
        Messenger<bool>.AddListener("Jump", OnJump);
        Messenger.AddListener("Boost", OnBoost);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Cinematics");
       m_audioSourceEngine = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Engine");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "SnowStorm");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Warning");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Music_in_Game");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "SkiDoo");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "UI");
        // The tagged player must have a Rigidbody and a SnowStorm must exist in the scene, because
        // Update reads both once m_update is true.
        GameObject player =GameObject.FindGameObjectWithTag("Player");
        m_rigidbody = player.GetComponent<Rigidbody>();
        m_snowStorm = FindObjectOfType(typeof(SnowStorm)) as SnowStorm;
    }
    private void OnDestroy()
    {
        Messenger<AudioArctic, string>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
        Messenger<bool>.RemoveListener("RampJump", OnRampJump);
        Messenger<bool>.RemoveListener("Jump", OnJump);
        Messenger.RemoveListener("Boost", OnBoost);
    }
    private void PlayAudio(AudioArctic audio, string extraData)
    {
        switch (audio)
        {
            case AudioArctic.Engine:
                // Checking for the exact clip stops repeated Engine messages from restarting the
                // loop. Switching between Engine and EngineCave plays the other clip on the same
                // Engine source.
                if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1"))
                {
                    SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1",0.4f ,true);
                }
                break;
            case AudioArctic.EngineCave:
                if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "Engine", "Sfx_engine_ski_doo_cave_loop_3"))
                {
                    SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_cave_loop_3",0.4f, true);
                }
                break;
            case AudioArctic.Boost:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_engine_boost", 0.5f);
                break;
            case AudioArctic.HitIce:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_Hitting_an_ice_obstacle");
                break;
            case AudioArctic.HitSnow:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_hitting_a_snow_obstacle");
                break;
            case AudioArctic.Stud:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
                break;
            case AudioArctic.Jump:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_engine_jump");
                break;
            case AudioArctic.Landing:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_ski_doo_landing");
                break;
            case AudioArctic.Warning:
                // Any extraData other than "Stop", including null, starts the alarm. The isPlaying
                // check matters because Update sends this message every frame.
                if(extraData == "Stop")
                {
                    SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Warning");
                }
                else if(!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "Warning"))
                {
                    SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Warning", "Sfx_alarm_warning_loop_1",0.6f, true);
                }
                break;
            default:
                break;
        }
    }
    private void OnCompleteOutro()
    {
        StopCinematicsAudio();
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_Artic_ski_doo_action_loop", 0.4f, true);
    }
    private void StopCinematicsAudio()
    {
        SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Cinematics");
    }

    private void PlayIntro()
    {
        SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject,"Cinematics", "Sfx_Arctic_intro_video_audio_mix");
    }

    private void PlayOutro()
    {
        // The SkiDoo source is removed before everything is stopped, as OnCompleteLevel also does.
        SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "SkiDoo");
        SingletonBehaviour<AudioManager>.Instance.StopAll();
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Sfx_Arctic_outro_video_audio_mix");
    }

    private void OnCompleteLevel(bool success)
    {
        // Stops Update from changing the engine pitch, storm volume and alarm after the level
        // ends.
        m_update = false;
        SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "SkiDoo");
    }

    private void OnCompleteIntro()
    {
		SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_Artic_ski_doo_action_loop", 0.4f, true);
		SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1", 0.45f, true);
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "EngineHigh", "Sfx_Player's_vehicle_engine", 0.45f, true, 0);
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "SnowStorm", "Sfx_storm_loop", 1.0f, true);

        // Sets the starting pitch directly from speed, without clamping, so Update's lerp begins
        // from the current speed rather than from the previous pitch.
        m_audioSourceEngine.pitch = m_rigidbody.velocity.magnitude / 15.0f;
        m_update = true;
    }
    void Update()
    {
        if (m_update)
        {
            if (m_jump || m_rampJump)
            {
                // Multiplying deltaTime by 10 makes the rise toward 1.5 while airborne much faster
                // than the ground-speed easing below.
                m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, 1.5f, Time.deltaTime * 10);
            }
            else
            {
                // Ground pitch is speed / 15 clamped to the range 0 to 1. For example, a speed of
                // 7.5 gives 0.5 and a speed of 30 gives 1, so only jumps push the pitch above 1.
                float pitch = m_rigidbody.velocity.magnitude / 15;
                m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, Mathf.Clamp01(pitch), Time.deltaTime);
            }

            // Storm progress is used directly as the storm loop's volume.
            SingletonBehaviour<AudioManager>.Instance.Volume(gameObject, "SnowStorm", m_snowStorm.Progress);

            // The alarm starts once progress exceeds 0.7 and is stopped at 0.7 or below. For
            // example, 0.71 plays the alarm and 0.7 stops it.
            if (m_snowStorm.Progress > 0.7f)
                PlayAudio(AudioArctic.Warning, null);
            else
                PlayAudio(AudioArctic.Warning, "Stop");
        }       
    }

    /// <summary>
    /// The start of a ramp jump (true) plays the jump sound, and the end (false) plays the landing
    /// sound. The method also sets m_rampJump, which Update uses for the pitch.
    /// </summary>
    private void OnRampJump(bool b)
    {
        m_rampJump = b;
        if (b)
            PlayAudio(AudioArctic.Jump, null);
        else
            PlayAudio(AudioArctic.Landing, null);
    }
    /// <summary>
    /// Plain jumps only set the flag that raises the engine pitch; no sound is played.
    /// </summary>
    private void OnJump(bool b)
    {
        m_jump = b;
    }
    private void OnBoost()
    {
        PlayAudio(AudioArctic.Boost, null);
    }
}
