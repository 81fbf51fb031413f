/*
 * Routes the game's sound requests to the shared AudioManager. Awake registers message handlers
 * and creates six named audio channels on this object. Gameplay sends the "Audio" message, and
 * PlayAudio maps each AudioEnum value to a clip, a channel and playback settings. The intro and
 * outro handlers swap between cinematic audio and the looping music and environment channels. When
 * the intro completes, looping 3D sources are also added to the drop zone and to every storm.
 * Channels must exist before the manager will play on them, which is why they are created in
 * Awake.
 */
using UnityEngine;


    public class CGRAudio : MonoBehaviour
    {
        public enum AudioEnum
        {
            TornadoHit, MiniFigRescued, MiniFigDropOffSafe, RescueWireDown, RescueWireup, StudCollected,
            FuelFilled, FuelWarning, HelicopterEngineLoop, HelicopterEngineMoving
        }

        DropZone m_boat;
        StormAction[] m_storms;


        /// <summary>
        /// Looks up scene objects once and caches them, because OnCompleteIntro needs them later.
        /// The six channels created here are each a separate AudioSource on this object. If a
        /// channel with the same name already exists on this object, AddAudioSource returns it
        /// rather than adding another.
        /// </summary>
        void Awake()
        {
            m_boat = FindObjectOfType(typeof(DropZone)) as DropZone;
            m_storms = FindObjectsOfType(typeof(StormAction)) as StormAction[];
            Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
            Messenger.AddListener("CompleteIntro", OnCompleteIntro);
            Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
            Messenger.AddListener("CompleteOutro", OnCompleteOutro);
            Messenger.AddListener("BeginIntro", PlayIntro);
            Messenger.AddListener("BeginOutro", PlayOutro);

        AudioManager.Instance.AddAudioSource(gameObject, "Cinematics", false);
        AudioManager.Instance.AddAudioSource(gameObject, "Music_in_Game", false);
        AudioManager.Instance.AddAudioSource(gameObject, "Environment", false);
        AudioManager.Instance.AddAudioSource(gameObject, "UI", false);
        AudioManager.Instance.AddAudioSource(gameObject, "Engine", false);
        AudioManager.Instance.AddAudioSource(gameObject, "Fuel", false);
    }

        /// <summary>
        /// Removes exactly the handlers that Awake added, so a destroyed instance is not left
        /// registered with Messenger.
        /// </summary>
        void OnDestroy()
        {
            Messenger<AudioEnum, string>.RemoveListener("Audio", PlayAudio);
            Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
            Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
            Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
            Messenger.RemoveListener("BeginIntro", PlayIntro);
            Messenger.RemoveListener("BeginOutro", PlayOutro);
        }

        /// <summary>
        /// Only FuelWarning reads extraData; every other case ignores it. Any enum value without a
        /// case, such as StudCollected, plays nothing.
        /// </summary>
        void PlayAudio(AudioEnum audio, string extraData)
        {
            switch (audio)
            {
                // Both engine cases share the "Engine" channel, so starting one loop replaces the
                // other clip. The clip-aware isPlaying check stops repeated requests from
                // restarting the same loop from its beginning on every call.
                case AudioEnum.HelicopterEngineLoop:
                if (!AudioManager.Instance.isPlaying(gameObject, "Engine", "Sfx_helicopter_engine_still_loop"))
                        AudioManager.Instance.Play(gameObject, "Engine", "Sfx_helicopter_engine_still_loop", 0.4f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Linear);
                    break;
                case AudioEnum.HelicopterEngineMoving:
                if (!AudioManager.Instance.isPlaying(gameObject, "Engine", "Sfx_helicopter_engine_moving_loop"))
                    AudioManager.Instance.Play(gameObject, "Engine", "Sfx_helicopter_engine_moving_loop", 0.4f, true, 1f, false, 1f, 500f, 128, AudioRolloffMode.Linear);
                break;

                // "Stop" silences the warning loop. Any other value starts it only if the Fuel
                // channel is idle, so repeated warnings never restart it.
                case AudioEnum.FuelWarning:
                    if (extraData == "Stop")
                    {
                    AudioManager.Instance.Stop(gameObject, "Fuel");
                    }
                    else if (!AudioManager.Instance.isPlaying(gameObject, "Fuel"))
                    {
                    AudioManager.Instance.Play(gameObject, "Fuel", "Sfx_helicopter_running_out_of_fuel", 0.4f, true);
                    }
                    break;
                // The one-shot sounds all use the "UI" channel through PlayOneShot, which leaves
                // that channel's clip unchanged and lets the sounds overlap.
                case AudioEnum.FuelFilled:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_fuel_going_up", 0.8f);
                    break;
                case AudioEnum.TornadoHit:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_tornado_hit", 1f);
                    break;
                case AudioEnum.RescueWireup:
                // Here 1.5 is the delay in seconds and 1 is the volume. Unlike the other UI
                // sounds, this one sets the clip on the UI channel and calls Play on it after the
                // delay.
                AudioManager.Instance.PlayWithDelay(gameObject, "UI", "Sfx_minifig_rescue_wire_up", 1.5f, 1f);
                    break;
                case AudioEnum.RescueWireDown:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_minifig_rescue_wire_down", 1f);
                    break;
                case AudioEnum.MiniFigDropOffSafe:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_minifig_dropped_off_safely", 0.8f);
                    break;
                case AudioEnum.MiniFigRescued:
                AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_minifig_rescued", 0.8f);
                    break;
            }
        }

        void PlayIntro()
        {
        // Stopping first makes a repeated BeginIntro restart the cinematic from its start.
        AudioManager.Instance.Stop(gameObject, "Cinematics");
        AudioManager.Instance.Play(gameObject, "Cinematics", "Sfx_Coast_guard_rescue_intro_sequence_audio");
        }

        /// <summary>
        /// Relies on m_boat having been found in Awake. If it is null, the boat step throws before
        /// any storm gets its sound. The boat and storm loops use a min distance of 0 and max
        /// distances of 50 and 80, so they fade linearly with listener distance.
        /// </summary>
        void OnCompleteIntro()
        {
        AudioManager.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        AudioManager.Instance.Play(gameObject, "Environment", "Sfx_background_sounds_loop", 0.5f, true);

        AudioManager.Instance.AddAudioSource(m_boat.transform.gameObject, "Boat", false);
        AudioManager.Instance.Play(m_boat.transform.gameObject, "Boat", "Sfx_rescue_boat_engine_loop", 1f, true, 1f, false, 0f, 50f, 150, AudioRolloffMode.Linear);

        // Each storm gets its own "Storm" channel, so every tornado is heard from its own
        // position.
        foreach(StormAction s in m_storms)
        {
            AudioManager.Instance.AddAudioSource(s.transform.gameObject, "Storm", false);
            AudioManager.Instance.Play(s.transform.gameObject, "Storm", "Sfx_tornado_ambient_sound_loop", 0.8f, true, 1f, false, 0f, 80f, 150, AudioRolloffMode.Linear);
        }
    }

        void PlayOutro()
        {
        // StopAll silences every channel the manager knows about, including the boat and storm
        // loops. OnCompleteOutro restarts only music and environment, so those loops stay stopped.
        AudioManager.Instance.StopAll();
        AudioManager.Instance.Play(gameObject, "Cinematics", "Sfx_Coast_guard_rescue_outro_audio_sequence");
        }

        void OnCompleteOutro()
        {
            // Clears any remaining cinematic audio before the in-game loops come back.
            StopCinematicsAudio();
        AudioManager.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        AudioManager.Instance.Play(gameObject, "Environment", "Sfx_background_sounds_loop", 0.5f, true);
        }

        void StopCinematicsAudio()
        {
        AudioManager.Instance.Stop(gameObject, "Cinematics");
    }

        void Update()
        {
            
        }
    }
