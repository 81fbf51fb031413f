/*
 * Plays the space level's sound. Awake registers message handlers and creates named AudioManager
 * sources on this object for cinematics, music, collisions, character voice, thrusters and air.
 * The "Audio" message drives PlayAudio: looping effects start only when their source is idle and
 * stop when the extra data is the string "Stop", while collision hits play at once. Intro and
 * outro messages swap the Cinematics clip, and completing either one starts the in-game music
 * loop. PlayOutro stops all audio and removes the effect sources before its clip starts.
 */
using UnityEngine;

public class SpaceAudio : MonoBehaviour
{
    bool m_update;

   public enum AudioSpace
   {
       Thrusters,
       RockOnRock,
       RockOnPlastic,
       RockOnAstronaut,
       CharacterSound,
       AirWarning
   }

   void Awake()
   {
        // Each listener added here is removed in OnDestroy with the same message name and handler.
        Messenger<AudioSpace,string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);

        //create source static
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Music_in_Game");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Collisions");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Character");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Thrusters");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Air");
    }
   
   void OnDestroy()
   {
        Messenger<AudioSpace, string>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
   }

    // Play audio
    void PlayAudio(AudioSpace audio, string extraData)
    {
        switch (audio)
        {
            case AudioSpace.Thrusters:
                // Any extraData other than "Stop", including null, starts the loop. The isPlaying
                // guard keeps repeated start messages from restarting a loop that is already
                // running.
                if (extraData == "Stop")
                {
                    SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Thrusters");
                }
                else
                {
                    if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "Thrusters"))
                        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Thrusters", "Sfx_Thrusters_Loop_1", 0.4f, true);
                }
            break;

            case AudioSpace.RockOnRock:
                // Collision clips play on every message with no guard, all through the shared
                // Collisions source.
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "Collisions", "Sfx_Rock_On_Rock2", 0.5f);
            break;

            case AudioSpace.RockOnPlastic:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "Collisions", "Sfx_Rock_On_Plastic", 0.5f);
            break;

            case AudioSpace.RockOnAstronaut:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "Collisions", "Sfx_Rock_On_Astronaut", 0.5f);
            break;

            case AudioSpace.CharacterSound:
                if (extraData == "Stop")
                {
                    SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Character");
                }
                else
                {
                    // Random.Range with int arguments excludes its upper bound, so the clip suffix
                    // is 1 to 5; a new voice is picked only when the Character source is idle.
                    if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "Character"))
                        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Character", "Sfx_Characters_sounds_" + Random.Range(1, 6), 0.6f, true);
                }
            break;

            case AudioSpace.AirWarning:
                // Air follows the same start and stop rule, but its isPlaying check also passes
                // the loop's clip name.
                if (extraData == "Stop")
                {
                    SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Air");
                }
                else
                {
                    if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "Air", "Sfx_air_almost_out_loop"))
                        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Air", "Sfx_air_almost_out_loop", 0.8f, true);
                }
            break;
        }
    }

    void OnCompleteOutro()
    {
       // This starts the same music clip, with the same arguments, that OnCompleteIntro uses.
       StopCinematicsAudio();
       //start music
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Music_in_Game", "Lego_Space_Ingame_Music_Version2_loop2", 1f, true);
    }
   //stop cinematic
   void StopCinematicsAudio()
   {
       //stop cinematics
       SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Cinematics");
   }
   //play intro cinmatics
   void PlayIntro()
   {
        //stop cinematics
        SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Cinematics");
        //play intro cinematics
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Montage_Intro_Space_Audio");
   }
   //play outro cinmatics
   void PlayOutro()
   {
        //stop all
        SingletonBehaviour<AudioManager>.Instance.StopAll();
        // After StopAll, the four effect sources are removed, so of the sources created in Awake
        // only Cinematics and Music_in_Game remain, for the outro clip and the music that
        // OnCompleteOutro starts.
        SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "Collisions");
        SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "Character");
        SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "Thrusters");
        SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "Air");
       //play outro cinematics
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Montage_Audio_Outro_Space");
   }

   void OnCompleteLevel(bool success)
   {
       m_update = false;
   }

   //start music
   void OnCompleteIntro()
   {
       //start music
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Music_in_Game", "Lego_Space_Ingame_Music_Version2_loop2", 1f, true);
       m_update = true;
   }
   void Update()
   {
   }
}
