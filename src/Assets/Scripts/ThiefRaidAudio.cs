/*
 * Plays the thief-raid level's sound in answer to messenger events. Awake adds listeners and named
 * AudioManager channels on this GameObject, and each handler plays or stops those channels by
 * name. PlayAudio maps an AudioEnum value to a clip: mostly one-shots on "Event", two rope sounds
 * through PlayWithDelay, and a running sequence that cycles through numbered footstep clips using
 * a static counter. The intro and outro handlers switch between the cinematic track and the
 * looping music and ambience.
 */
using UnityEngine;

public class ThiefRaidAudio : MonoBehaviour
{
    /// <summary>
    /// Values sent with the "Audio" message; only Running reads the string qualifier.
    /// </summary>
    public enum AudioEnum
    {
        Dodging,
        jumping,
        Slidding,
        PoleSlide,
        WireDown,
        MissingADive,
        WireUp,
        Running,
        Catching
    }

    private AudioSource m_truningSource;
    private AudioSource m_engineSource;

    private Runner m_runner;
    private Movement m_movement;
    private SpeedController m_speedController;

    private void Awake()
    {
        // Each listener added here is removed one for one in OnDestroy.
        Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Cinematics", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Music_in_Game", false);
        // "Evironment" is spelled this way in every call, and channel names must match exactly
        // between AddAudioSource and Play.
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Evironment", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Event", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Running", false);
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Rope", false);
    }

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
            case AudioEnum.Dodging:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Event", "Sfx_minifig_dodging", 0.5f, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioEnum.jumping:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Event", "Sfx_minifig_jumping", 0.5f, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioEnum.Slidding:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Event", "Sfx_minifig_slidding_box", 0.5f, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioEnum.PoleSlide:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Event", "Sfx_minifig_pole_slide", 0.5f, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioEnum.MissingADive:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Event", "Sfx_missing_a_dive", 0.1f, 1, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioEnum.WireDown:
                SingletonBehaviour<AudioManager>.Instance.PlayWithDelay(this.gameObject, "Rope", "Sfx_wire_down", 4, 0.5f, false, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioEnum.WireUp:
                SingletonBehaviour<AudioManager>.Instance.PlayWithDelay(this.gameObject, "Rope", "Sfx_wire_up", 5.5f, 0.5f, false, 1, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioEnum.Catching:
                SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Event", "Sfx_catching_a_burglar", 0.8f, false, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                break;
            case AudioEnum.Running:

                // "Stop" resets the step counter to 4, so the next run starts again from the first
                // footstep clip.
                if (extraData == "Stop")
                {
                    m_count = 4;
                    SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Running");
                }
                else
                {
                    // This isPlaying check takes no clip name, so it tests the whole channel. A
                    // new step starts only once the previous unlooped step has finished, which
                    // lets callers send Running every frame while the steps play back to back.
                    if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(this.gameObject, "Running"))
                    {
                        // The counter picks suffixes 4 to 8 in turn. After 8, the increment gives
                        // 9, which resets to 4, so the order is 4, 5, 6, 7, 8, then 4 again.
                        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Running", "Sfx_minifig_running_" + m_count.ToString(), 0.3f, false, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
                        m_count++;

                        if (m_count > 8) { m_count = 4; }
                    }
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Static, so the step position is shared by every ThiefRaidAudio instance and survives scene
    /// loads within the same run.
    /// </summary>
    private static int m_count = 4;

    private void PlayIntro()
    {
        SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Cinematics", "Sfx_Thief_raid_intro_montage_audio", 1, false, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
    }

    private void OnCompleteIntro()
    {
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Evironment", "Sfx_background_sounds_loop", 0.35f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
    }

    private void PlayOutro()
    {
        // StopAll halts the music and environment loops before the outro track. OnCompleteOutro
        // restarts both loops at the same volumes that OnCompleteIntro uses.
        SingletonBehaviour<AudioManager>.Instance.StopAll();
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Cinematics", "Sfx_Thief_raid_outro_montage_mix_audio", 1, false, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
    }

    private void OnCompleteOutro()
    {
        StopCinematicsAudio();
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
        SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Evironment", "Sfx_background_sounds_loop", 0.35f, true, 1, false, 1, 500, 128, AudioRolloffMode.Linear, false);
    }

    private void StopCinematicsAudio()
    {
        SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Cinematics");
    }

    private void Update()
    {
    }
}
