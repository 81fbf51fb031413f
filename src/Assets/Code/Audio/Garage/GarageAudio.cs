/*
 * Plays showroom sounds on request through the two-argument "GarageAudio" Messenger event. The
 * first argument selects rotation or music, and the string argument controls the rotation cue. The
 * channels are created in Awake, and the listener is removed in OnDestroy.
 */
using UnityEngine;

public class GarageAudio : MonoBehaviour
{
    public enum Audio
    {
        Rotation,
        Music
    }

    void Awake()
    {
        Messenger<Audio, string>.AddListener("GarageAudio", OnPlay);

        AudioManager.Instance.AddAudioSource(gameObject, "Music_in_Game", false);   //Audio música fondo
        AudioManager.Instance.AddAudioSource(gameObject, "UI", false);  //Audio UI
    }

    void OnDestroy()
    {
        Messenger<Audio, string>.RemoveListener("GarageAudio", OnPlay);
    }

    void OnPlay(Audio audio, string data)
    {
        switch (audio)
        {
            case Audio.Rotation:
                // The string "Stop" silences the "UI" channel; any other value starts the rotation
                // clip once, without looping.
                if (data == "Stop")
                {
                    AudioManager.Instance.Stop(gameObject, "UI");
                }
                else
                {
                    AudioManager.Instance.Play(gameObject, "UI", "Sfx_vehicle_rotation", 1.0f,
                        false, 1.0f, false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
                }
            break;
            case Audio.Music:
                AudioManager.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_showroom_loop", 0.4f, true, 1.0f,
                    false, 1.0f, 500.0f, 128, AudioRolloffMode.Linear);
            break;
        }
    }
}
