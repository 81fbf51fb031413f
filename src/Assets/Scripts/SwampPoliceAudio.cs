/*
 * Drives all swamp-level sound from messenger events. Awake registers handlers and creates named
 * AudioManager channels on this GameObject, and each handler then plays, stops or removes those
 * channels by name. PlayAudio maps an AudioSwampPolice value, plus an optional string qualifier,
 * to a clip; looping channels are guarded by isPlaying so repeated requests don't restart them.
 * The intro-complete event starts music, ambience and both engine loops and sets m_update. From
 * then on, Update crossfades the moving and idle engine loops and bends the engine pitch from the
 * boat's rigidbody speed each frame. Level completion clears m_update and removes the boat's
 * per-action channels.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwampPoliceAudio : MonoBehaviour                                                    
{
    /// <summary>
    /// Sound requests carried by the "Audio" message. Turns and Hit also read its string argument;
    /// Engine, EngineStill and Turns start loops, while Jump, Boost, Laugh, DropObstcales and Stud
    /// are one-shots.
    /// </summary>
    public enum AudioSwampPolice
    {
        Engine,
        EngineStill,
        Turns,
        Laugh,
        Boost,
        Jump,
        Hit,
        Landing,
        DropObstcales,
        Stud
    }
    /// <summary>
    /// Kept from AddAudioSource so Update can read the volume and set the pitch directly on the two
    /// engine loops; every other channel is addressed by name only.
    /// </summary>
    private AudioSource m_audioSourceEngine;
    private AudioSource m_audioSourceEngineStill;

    /// <summary>
    /// Gates the per-frame engine mixing in Update. It is true from the end of OnCompleteIntro
    /// until OnCompleteLevel.
    /// </summary>
    private bool m_update = false;
    /// <summary>
    /// Looked up once in Awake; Update and OnCompleteIntro read its Jump flag and its rigidbody
    /// velocity.
    /// </summary>
    private PhysicsBoat m_boat;

    private void Awake()
    {
        // Every listener added here is removed in OnDestroy with the same name and delegate, so
        // messages sent after this object is destroyed don't reach it.
        Messenger<AudioSwampPolice, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);

        Messenger.AddListener("Boost", OnBoost);

        // Each channel name used later by Play, Stop, Volume or Remove is created here first, and
        // names must match exactly.
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Cinematics", false);
        m_audioSourceEngine = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Engine", false);
        m_audioSourceEngineStill = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "EngineStill", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Water", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Music_in_Game", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Music_Ambiant_in_Game", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Boat", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Actions", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Hit", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "UI", false);

        // Searches the whole scene and keeps a single PhysicsBoat.
        m_boat = FindObjectOfType(typeof(PhysicsBoat)) as PhysicsBoat;
        if (m_boat == null)
        {
            Debug.LogError("Can't find the PhysicBoat script on the scene !");
        }
    }

    private void OnDestroy()
    {
        Messenger<AudioSwampPolice, string>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);

        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
        Messenger.RemoveListener("Boost", OnBoost);
    }

    private void PlayAudio(AudioSwampPolice audio, string extraData)
    {
        switch (audio)
        {
            case AudioSwampPolice.Engine:
                // Looping channels check isPlaying for the specific clip first. This lets the
                // message be sent every frame without restarting the loop from its beginning.
                if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(this.gameObject, "Engine", "Sfx_Player_engine_3"))
                {
                    SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Engine", "Sfx_Player_engine_3", 0.5f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                }
                break;
            case AudioSwampPolice.EngineStill:
                if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(this.gameObject, "EngineStill", "Sfx_Player_engine_still_loop"))
                {
                    SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "EngineStill", "Sfx_Player_engine_still_loop", 0.4f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                }
                break;
            case AudioSwampPolice.Turns:
                // "Stop" silences the water channel. Any other string, including the null sent
                // from OnCompleteIntro, starts the turning loop if it is not already running.
                if (extraData == "Stop")
                {
                    SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Water");
                }
                else
                {
                    if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(this.gameObject, "Water", "Sfx_Player_turning_loop"))
                    {
                        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Water", "Sfx_Player_turning_loop", 0.3f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                    }
                }
                break;
            case AudioSwampPolice.Jump:
                // One-shots are not guarded by isPlaying, so each message triggers the clip again.
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Boat", "Sfx_engine_jump", 1, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioSwampPolice.Boost:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Boat", "Sfx_boost", 0.6f, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioSwampPolice.Landing:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Boat", "Sfx_boat_landing", 1, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioSwampPolice.Hit:

                // The qualifier comes from SwampPoliceHits. "Mud" starts a loop that runs until a
                // "Stop" arrives on collision or trigger exit, and "Obstacles" plays once. Any
                // other value, such as "Island" or "WaterPlants", plays nothing.
                if (extraData == "Mud")
                {
                    if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(this.gameObject, "Hit", "Sfx_Hitting_mud_loop"))
                    {
                        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Hit", "Sfx_Hitting_mud_loop", 0.7f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                    }
                }
                else if (extraData == "Obstacles")
                {
                    SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Hit", "Sfx_Hitting_breakable_obstacle", 1, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                }
                else if (extraData == "Stop")
                {
                    SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Hit");
                }

                break;
            case AudioSwampPolice.Laugh:
                // Random.Range with int arguments excludes the upper bound, so the suffix runs
                // from 0 to 5 and one of six laugh clips is picked each time.
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Actions", "Sfx_Crook_laugh_" + Random.Range(0, 6).ToString(), 0.6f, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioSwampPolice.DropObstcales:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Actions", "Sfx_Heavy_objects_dropped", 1, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioSwampPolice.Stud:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "UI", "Sfx_stud_collected", 1, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs when the outro ends. It removes the same five boat channels that OnCompleteLevel
    /// removes, then restarts the music and ambience that PlayOutro stopped; the music returns at
    /// 0.5 rather than the 0.4 used after the intro.
    /// </summary>
    private void OnCompleteOutro()
    {
        StopCinematicsAudio();

        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Actions");
        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Boat");
        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Hit");
        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Engine");
        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "EngineStill");

        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_in_Game", "Sfx_Swamp_ingame_loop", 0.5f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_Ambiant_in_Game", "Sfx_swamp_ambiant_sounds_loop", 0.2f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
    }

    private void StopCinematicsAudio()
    {
        SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Cinematics");
    }

    private void PlayIntro()
    {
        SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Cinematics", "Sfx_Swamp_intro_audio_cinematics", 1, false, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
    }

    private void PlayOutro()
    {
        // StopAll is called on the AudioManager instance rather than per channel, so everything it
        // manages is stopped before the outro track starts on "Cinematics".
        SingletonBehaviour<AudioManager>.Instance.StopAll();
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Cinematics", "Sfx_Swamp_outro_audio", 1, false, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
    }

    private void OnCompleteLevel(bool success)
    {
        // Clearing the flag first stops Update from touching the two cached engine sources, whose
        // channels are removed just below. The success argument is not read.
        m_update = false;

        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Actions");
        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Boat");
        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Hit");
        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Engine");
        SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "EngineStill");
    }

    private void OnCompleteIntro()
    {
        // Music, ambience and both engine loops start together; Update then crossfades the two
        // engine loops by speed.
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_in_Game", "Sfx_Swamp_ingame_loop", 0.4f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_Ambiant_in_Game", "Sfx_swamp_ambiant_sounds_loop", 0.2f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "EngineStill", "Sfx_Player_engine_still_loop", 0.45f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Engine", "Sfx_Player_engine_3", 0.6f, true, 0, false, 1, 500, 128, AudioRolloffMode.Linear, false);
        // Seeds the pitch from the current speed so Update's lerp starts near its target; for
        // example, a speed of 7.5 gives 7.5 / 15 = 0.5. Unlike Update, this value is not clamped.
        m_audioSourceEngine.pitch = m_boat.rigidbody.velocity.magnitude / 15;

        // A null qualifier is not "Stop", so this starts the turning water loop.
        PlayAudio(AudioSwampPolice.Turns, null);
        // Set last, so Update only starts mixing once every loop has been started.
        m_update = true;
    }

    private void Update()
    {
        if (m_update)
        {
            // While the boat is jumping, the pitch eases toward 1.5 at ten times the normal rate;
            // at 60 frames per second that closes about 0.17 of the remaining gap each frame.
            if (m_boat.Jump)
            {
                m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, 1.5f, Time.deltaTime * 10);
            }
            else
            {
                // The pitch target is speed divided by 15, clamped to 0..1 below. A speed of 12
                // gives 0.8, and a speed of 20 gives 1.33, which clamps to 1.
                float velocity = m_boat.rigidbody.velocity.magnitude / 15;

                // Below speed 10, the moving engine fades toward silence and the idle loop toward
                // 0.6; at 10 or above, the two swap. Each frame closes a Time.deltaTime fraction
                // of the gap, about 1/60 at 60 frames per second, so the crossfade is gradual
                // rather than instant.
                if (m_boat.rigidbody.velocity.magnitude < 10)
                {
                    // Volume is set through AudioManager but read back from the cached sources, so
                    // those sources must be the ones behind the "Engine" and "EngineStill"
                    // channels.
                    SingletonBehaviour<AudioManager>.Instance.Volume(this.gameObject, "Engine", Mathf.Lerp(m_audioSourceEngine.volume, 0, Time.deltaTime));
                    SingletonBehaviour<AudioManager>.Instance.Volume(this.gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStill.volume, 0.6f, Time.deltaTime));
                }
                else
                {
                    SingletonBehaviour<AudioManager>.Instance.Volume(this.gameObject, "Engine", Mathf.Lerp(m_audioSourceEngine.volume, 0.6f, Time.deltaTime));
                    SingletonBehaviour<AudioManager>.Instance.Volume(this.gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStill.volume, 0, Time.deltaTime));
                }
                m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, Mathf.Clamp01(velocity), Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// The argument-less "Boost" message is forwarded as the Boost sound with no qualifier.
    /// </summary>
    private void OnBoost()
    {
        PlayAudio(AudioSwampPolice.Boost, null);
    }
}
