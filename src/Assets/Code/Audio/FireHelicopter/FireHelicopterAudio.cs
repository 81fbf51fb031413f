/*
 * Drives the helicopter firefighting minigame's sound through Messenger events, in the same
 * pattern as the ground firefighting audio. Cinematic begin and complete events switch between the
 * montage tracks and the music, ambience and helicopter engine loops, while "Audio" messages
 * carrying an AudioData select fire, water and refill effects. Awake creates every named channel
 * on this object and registers six listeners, which OnDestroy removes. Only the burning loop is
 * placed on the object named in the message; every other effect plays on this component's own
 * object.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class FireHelicopterAudio : MonoBehaviour
    {
        public enum AudioType {
            Burning,
            Extinguishing,
            Extinguish,
            NoWater,
            Refill
        }

        /// <summary>
        /// This is the payload of the "Audio" event. gameObject is where the burning loop is
        /// attached, and data defaults to an empty string when the sender omits it.
        /// </summary>
        public struct AudioData
        {
            public AudioType type;
            public GameObject gameObject;
            public string data;

            public AudioData(AudioType type, GameObject gameObject, string data = "")
            {
                this.type = type;
                this.gameObject = gameObject;
                this.data = data;
            }
        }

        void Awake()
        {
            Messenger<AudioData>.AddListener("Audio", OnAudio);
            Messenger.AddListener("SkipCinematic", OnSkipCinematic);
            Messenger.AddListener("BeginIntro", OnBeginIntro);
            Messenger.AddListener("CompleteIntro", OnCompleteIntro);
            Messenger.AddListener("BeginOutro", OnBeginOutro);
            Messenger.AddListener("CompleteOutro", OnCompleteOutro);

            AudioManager.Instance.AddAudioSource(gameObject, "Cinematics", false);  //Audio cutscenes
            AudioManager.Instance.AddAudioSource(gameObject, "Music_in_Game", false);   //Audio música fondo
            AudioManager.Instance.AddAudioSource(gameObject, "Environment", false); //Audio ambientación del mapa
            AudioManager.Instance.AddAudioSource(gameObject, "UI", false);  //Audio UI

            AudioManager.Instance.AddAudioSource(gameObject, "Extinguishing", false);   //Audio fuego está siendo extinguido
            AudioManager.Instance.AddAudioSource(gameObject, "Extinguished", false);    //Audio fuego fue extinguido
            AudioManager.Instance.AddAudioSource(gameObject, "Helicopter", false);  //Audio de helicoptero
            AudioManager.Instance.AddAudioSource(gameObject, "NoWater", false); //Audio solo puede tomar agua en helipuerto
            AudioManager.Instance.AddAudioSource(gameObject, "Refill", false);  //Audio está rellenando el helicoptero con agua
        }

        void OnDestroy()
        {
            Messenger<AudioData>.RemoveListener("Audio", OnAudio);
            Messenger.RemoveListener("SkipCinematic", OnSkipCinematic);
            Messenger.RemoveListener("BeginIntro", OnBeginIntro);
            Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
            Messenger.RemoveListener("BeginOutro", OnBeginOutro);
            Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        }

        void OnAudio(AudioData data)
        {
            switch (data.type)
            {
                // Each fire gets its own "Burning" source on its object, requested on every
                // message. The loop starts only when that clip is not already playing there, so
                // repeated messages for one fire keep a single loop at the low volume of 0.05.
                case AudioType.Burning:
                    AudioManager.Instance.AddAudioSource(data.gameObject, "Burning", false);
                    if (!AudioManager.Instance.isPlaying(data.gameObject, "Burning", "sfx_fire_burning_loop_3d"))
                    {
                        AudioManager.Instance.Stop(data.gameObject, "Burning");
                        AudioManager.Instance.Play(data.gameObject, "Burning", "sfx_fire_burning_loop_3d", 0.05f, true,
                            1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                    }
                    break;

                case AudioType.Extinguishing:
                    // Integer Random.Range excludes its upper bound, so this picks one of three
                    // clips, "sfx_fire_extinguishing_1" to "_3". There is no isPlaying check here,
                    // so every message issues a new Play on the channel.
                    var sfx = "sfx_fire_extinguishing_" + Random.Range(1, 4);
                    AudioManager.Instance.Play(gameObject, "Extinguishing", sfx, 0.5f, false, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                    break;
                case AudioType.Extinguish:
                    // Range(1, 3) yields only 1 or 2, so the choice is between two extinguished
                    // clips.
                    var sfx2 = "sfx_fire_extinguished_" + Random.Range(1, 3);
                    AudioManager.Instance.Play(gameObject, "Extinguished", sfx2, 0.5f, false, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                    break;
                case AudioType.NoWater:
                    // NoWater and Refill each play once, without looping, on channels kept
                    // separate from the extinguishing cues.
                    AudioManager.Instance.Play(gameObject, "NoWater", "Sfx_neighborhood_too_expensive", 0.5f, false, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                    break;
                case AudioType.Refill:
                    AudioManager.Instance.Play(gameObject, "Refill", "sfx_fuel_going_up", 0.5f, false, 1.0f, false, 1.0f,
                        500.0f, 128, AudioRolloffMode.Linear);
                    break;
            }
        }

        void OnSkipCinematic()
        {
            AudioManager.Instance.Stop(gameObject, "Cinematics");
        }

        void OnBeginIntro()
        {
            // Clears the playing channels, including the engine and music loops, before the intro
            // montage plays.
            AudioManager.Instance.StopAll();
            AudioManager.Instance.Play(gameObject, "Cinematics", "Montage_Intro_Chopper_Lego_Audio", 1.0f, false, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
        }

        void OnCompleteIntro()
        {
            // The helicopter engine loop starts together with the music and ambience once the
            // intro is done; SkipCinematic alone only stops the montage.
            AudioManager.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
            AudioManager.Instance.Play(gameObject, "Environment", "Sfx_Background_sounds_loop_1", 0.5f, true, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
            AudioManager.Instance.Play(gameObject, "Helicopter", "sfx_helicopter_engine_moving_loop", 0.5f, true, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
        }

        void OnBeginOutro()
        {
            AudioManager.Instance.StopAll();
            AudioManager.Instance.Play(gameObject, "Cinematics", "Montage_Outro_Chopper_Lego_Audio", 1.0f, false, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
        }

        void OnCompleteOutro()
        {
            // After the outro the engine loop is not restarted, because OnBeginOutro's StopAll has
            // already stopped it, and the ambience switches to the second background loop.
            AudioManager.Instance.Stop(gameObject, "Cinematics");
            AudioManager.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
            AudioManager.Instance.Play(gameObject, "Environment", "Sfx_Background_sounds_loop_2", 0.5f, true, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
