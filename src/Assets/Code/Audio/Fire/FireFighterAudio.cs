/*
 * Plays the firefighting minigame's sound, driven entirely by Messenger events. Cinematic begin
 * and complete events switch between the montage tracks and the in-game music, ambience and hose
 * loops, while "Audio" messages carrying a FireAudio trigger fire and warning effects. Awake
 * registers the listeners and creates the named channels on this object, and OnDestroy removes the
 * same six listeners so no callback reaches a destroyed component. Most effects play on this
 * object's channels; the burning loop is the exception and goes on the fire object passed in the
 * message.
 */
using UnityEngine;

public class FireFighterAudio : MonoBehaviour
{
    /// <summary>
    /// PlayAudio matches FireAudio.audio against these values, and each numbered variant maps to
    /// its own numbered clip.
    /// </summary>
    public enum Audio
    {
        FireExtinguished_1,
        FireExtinguished_2,
        FireExtinguished_3,
        FireExtinguishing_1,
        FireExtinguishing_2,
        FireSpawn_1,
        FireSpawn_2,
        HeartWarning,
        FireBurning
    }

    void Awake()
    {
        Messenger<FireAudio>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);

        // The channels are created in Awake so they already exist when any handler calls Play or
        // Stop on them by name.
        AudioManager.Instance.AddAudioSource(gameObject, "Cinematics", false);  //Audio cutscenes
        AudioManager.Instance.AddAudioSource(gameObject, "Music_in_Game", false);   //Audio música fondo
        AudioManager.Instance.AddAudioSource(gameObject, "Environment", false); //Audio ambientación del mapa
        AudioManager.Instance.AddAudioSource(gameObject, "UI", false);  //Audio UI

        AudioManager.Instance.AddAudioSource(gameObject, "Warning", false); //Audio warning heart
        AudioManager.Instance.AddAudioSource(gameObject, "Extinguishing", false);   //Audio fuego está siendo extinguido
        AudioManager.Instance.AddAudioSource(gameObject, "Hose", false);    //Audio manguera de bomberos
    }

    void OnDestroy()
    {
        Messenger<FireAudio>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
    }

    void PlayAudio(FireAudio fireAudio)
    {
        switch (fireAudio.audio)
        {
            // The burning loop lives on the fire's own object, so each fire carries its own
            // source. The source is requested on every message, but the loop restarts only when
            // that clip is not already playing, so repeated FireBurning messages keep one
            // continuous loop.
            case Audio.FireBurning:
                AudioManager.Instance.AddAudioSource(fireAudio.gameObject, "Burning", false);
                if (!AudioManager.Instance.isPlaying(fireAudio.gameObject, "Burning", "Sfx_Fire_burning_loop"))
                {
                    AudioManager.Instance.Stop(fireAudio.gameObject, "Burning");
                    AudioManager.Instance.Play(fireAudio.gameObject, "Burning", "Sfx_Fire_burning_loop", 0.5f, true,
                        1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                }

                break;
            case Audio.FireExtinguished_1:
                // Extinguished and spawn cues go through PlayOneShot on the shared "UI" channel
                // rather than on dedicated channels.
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_1", 1.0f, 1.0f, 1.0f, 1.0f,
                    500.0f, 128, AudioRolloffMode.Linear);
                break;
            case Audio.FireExtinguished_2:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_2", 1.0f, 1.0f, 1.0f, 1.0f,
                    500.0f, 128, AudioRolloffMode.Linear);
                break;
            case Audio.FireExtinguished_3:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_3", 1.0f, 1.0f, 1.0f, 1.0f,
                    500.0f, 128, AudioRolloffMode.Linear);
                break;
            case Audio.FireExtinguishing_1:
                // The isPlaying check names no clip, so while either extinguishing clip is still
                // sounding, further FireExtinguishing_1 or _2 messages are dropped. The clip does
                // not loop, so a new one can start only after the current one ends.
                if (!AudioManager.Instance.isPlaying(gameObject, "Extinguishing"))
                {
                    AudioManager.Instance.Stop(gameObject, "Extinguishing");
                    AudioManager.Instance.Play(gameObject, "Extinguishing", "Sfx_fire_extinguishing_1", 1.0f, false, 1.0f,
                        false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                }

                break;
            case Audio.FireExtinguishing_2:
                if (!AudioManager.Instance.isPlaying(gameObject, "Extinguishing"))
                {
                    AudioManager.Instance.Stop(gameObject, "Extinguishing");
                    AudioManager.Instance.Play(gameObject, "Extinguishing", "Sfx_fire_extinguishing_2", 1.0f, false, 1.0f,
                        false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                }

                break;
            case Audio.FireSpawn_1:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_fire_spawn_1", 1.0f, 1.0f, 1.0f, 1.0f, 500.0f,
                    128, AudioRolloffMode.Linear);
                break;
            case Audio.FireSpawn_2:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_fire_spawn_2", 1.0f, 1.0f, 1.0f, 1.0f, 500.0f,
                    128, AudioRolloffMode.Linear);
                break;
            case Audio.HeartWarning:

                // The exact string "Stop" in data silences the warning. Any other value, including
                // an empty one, requests the warning, which does not loop and replays only after
                // the previous play has finished.
                if (fireAudio.data == "Stop")
                {
                    AudioManager.Instance.Stop(gameObject, "Warning");
                }
                else
                {
                    if (!AudioManager.Instance.isPlaying(gameObject, "Warning", "Sfx_heat_warning"))
                    {
                        AudioManager.Instance.Stop(gameObject, "Warning");
                        AudioManager.Instance.Play(gameObject, "Warning", "Sfx_heat_warning", 1.0f, false, 1.0f, false,
                            1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                    }
                }

                break;
        }
    }

    void PlayIntro()
    {
        // StopAll clears the playing channels first, so the montage is heard alone.
        AudioManager.Instance.StopAll();
        AudioManager.Instance.Play(gameObject, "Cinematics", "Sfx_Firefighting_intro_montage_mix", 1.0f, false, 1.0f, false,
            1.0f, 500.0f, 128, AudioRolloffMode.Linear);
    }

    void OnCompleteIntro()
    {
        // Gameplay loops start only when CompleteIntro arrives; SkipCinematic by itself only stops
        // the montage.
        AudioManager.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1.0f, false, 1.0f,
            500.0f, 128, AudioRolloffMode.Linear);
        AudioManager.Instance.Play(gameObject, "Environment", "Sfx_Background_sounds_loop_1", 0.5f, true, 1.0f, false,
            1.0f, 500.0f, 128, AudioRolloffMode.Linear);
        AudioManager.Instance.Play(gameObject, "Hose", "Sfx_Water_hose_loop", 0.4f, true, 1.0f, false, 1.0f, 500.0f,
            128, AudioRolloffMode.Linear);
    }

    void PlayOutro()
    {
        AudioManager.Instance.StopAll();
        AudioManager.Instance.Play(gameObject, "Cinematics", "Sfx_Firefighting_outro_montage_mix", 1.0f, false, 1.0f, false,
            1.0f, 500.0f, 128, AudioRolloffMode.Linear);
    }

    void OnCompleteOutro()
    {
        // Stops the outro montage before the post-game music starts, which also covers the case
        // where SkipCinematic has already stopped it. The ambience switches to the second
        // background loop, and the hose loop is not restarted after PlayOutro's StopAll.
        StopCinematicsAudio();
        AudioManager.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1.0f, false, 1.0f,
            500.0f, 128, AudioRolloffMode.Linear);
        AudioManager.Instance.Play(gameObject, "Environment", "Sfx_Background_sounds_loop_2", 0.5f, true, 1.0f, false,
            1.0f, 500.0f, 128, AudioRolloffMode.Linear);
    }

    void StopCinematicsAudio()
    {
        AudioManager.Instance.Stop(gameObject, "Cinematics");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
