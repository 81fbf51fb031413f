/*
 * Drives the police chase's sound through the AudioManager singleton in response to Messenger
 * events. Awake subscribes the handlers, registers named audio channels on this object and on the
 * TrackBot, and finds the GameTimer and the CaptureBehaviour vehicle's Rigidbody and skidmarks.
 * Cinematic events swap the intro, outro and music clips, and BeginDriveIntro starts the engine,
 * skid, siren and AI loops and sets m_update. While m_update is set, Update eases engine pitch
 * toward a value from speed, sets skid volume and starts the timer warning. CompleteLevel clears
 * the flag and OnDestroy removes the subscriptions.
 */
using UnityEngine;

public class PoliceChaseAudio : MonoBehaviour
{
    /// <summary>
    /// Seconds of GameTimer.remaining below which Update starts the timer warning clip.
    /// </summary>
    public float WarningTimer = 20f;
    
    AudioSource m_audioSourceHi;
    AudioSource m_audioSourceLow;
    /// <summary>
    /// Gates all of Update's work; set true in OnBeginDriveIntro and false in OnCompleteLevel.
    /// </summary>
    bool m_update;
    Rigidbody m_rigidbody;
    PhysicsVehicleSkidmarks m_physicsVehicleSkidmarks;
    GameTimer m_gameTimer;
    TrackBot m_enemy;
   
   void Awake()
   {
        Messenger<AudioPoliceEmergnecy,string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
        Messenger.AddListener("Boost", OnBoost);
        // A TrackBot must be in the scene: if none is found this is null, and the
        // m_enemy.gameObject access below throws.
        m_enemy = FindObjectOfType(typeof(TrackBot)) as TrackBot;

        //create source static
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Music_in_Game");
        // Only the two engine channels keep their AudioSource, because OnBeginDriveIntro and
        // Update set its pitch directly.
        m_audioSourceLow = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "EngineLow");
        m_audioSourceHi = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "EngineHigh");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Skidmark");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "TimerWarnning");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "PoliceCar");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "UI");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Sirene");

        // The AI channel is registered on the enemy's object, so its engine loop plays from there.
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_enemy.gameObject, "AI");

        m_gameTimer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
        var captureBehaviour = FindObjectOfType(typeof(CaptureBehaviour)) as CaptureBehaviour;
        // A CaptureBehaviour must exist, or this line throws; its Rigidbody speed drives pitch and
        // its skidmark Intensity drives skid volume.
        m_rigidbody = captureBehaviour.GetComponent<Rigidbody>();
        m_physicsVehicleSkidmarks = captureBehaviour.GetComponent<PhysicsVehicleSkidmarks>();
    }
   
   void OnDestroy()
   {
        // Removes the same eight listeners Awake adds, with matching event names and signatures; a
        // listener added there needs a removal here.
        Messenger<AudioPoliceEmergnecy, string>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
        Messenger.RemoveListener("Boost", OnBoost);
   }

    // Play audio
    void PlayAudio(AudioPoliceEmergnecy audio, string id)
    {
        switch (audio)
        {
            case AudioPoliceEmergnecy.HittingCar:                
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "PoliceCar", "Sfx_Hitting_a_car");
            break;

            case AudioPoliceEmergnecy.HittingSidewalk:
                // A sidewalk hit starts only when the PoliceCar channel is idle, so repeated hits
                // do not restart it; the other cases call PlayOneShot without this check.
                if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "PoliceCar"))
                {
                    SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "PoliceCar", "Sfx_Hitting_sidewalk");
                }
                break;

            case AudioPoliceEmergnecy.Boost:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "PoliceCar", "Sfx_stud_boost");
            break;

            case AudioPoliceEmergnecy.Stud:
                SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
            break;

        }
    }

   void OnCompleteOutro()
   {
       // Clears the cinematic channel before the in-game music loop starts at volume 0.4.
       StopCinematicsAudio();
       //start music
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
   }

   void StopCinematicsAudio()
   {
       //stop cinematics
       SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Cinematics");
   }

   void PlayIntro()
   {
        //stop cinematics
        SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Cinematics");
        //play intro cinematics
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Sfx_Police_chase_intro_sequence_audio");
   }

   void PlayOutro()
   {
       //stop all
       SingletonBehaviour<AudioManager>.Instance.StopAll();
       // After StopAll, the Sirene and PoliceCar channels are removed from this object; the outro
       // clip then plays on the Cinematics channel, which is kept.
       SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "Sirene");
       SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "PoliceCar");
       //play outro cinematics
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Sfx_Police_chase_outro_sequence_audio");
   }

   void OnBeginDriveIntro()
   {
       //slowcar start
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
       SingletonBehaviour<AudioManager>.Instance.Play(m_enemy.gameObject, "AI", "Sfx_other_vehicle's_engine_loop", 1f, true, 1f, false, 0f,20f);       
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "EngineLow", "Sfx_Police_LoRPM", 0.25f, true);
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "EngineHigh", "Sfx_Police_HiRPM", 0.25f, true, 0f);
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1f, true);
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Sirene", "Sfx_sirene_loop_2", 0.05f, true);

        // Seeds both pitches from the current speed with 20 as the divisor: at speed 5 the low
        // layer gets 0.75 and the high 0.25; at speed 20 they get 0 and 1.
        m_audioSourceLow.pitch = 1 - (m_rigidbody.velocity.magnitude / 20);
        m_audioSourceHi.pitch = (m_rigidbody.velocity.magnitude / 20);

        m_update = true;
      
   }

   void OnCompleteLevel(bool success)
   {
       // Stops Update's pitch, skid and warning work before the PoliceCar channel is removed and
       // the warning is stopped.
       m_update = false;
       SingletonBehaviour<AudioManager>.Instance.Remove(gameObject, "PoliceCar");
	   SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "TimerWarnning");
   }

    void Update()
    {
        if (m_update)
        {
            float ratio = m_rigidbody.velocity.magnitude / 20;
            // Lerp by Time.deltaTime moves each pitch a fraction of the remaining gap per frame:
            // at 60 fps a pitch of 0.5 aiming at 0.8 becomes about 0.505, so pitch eases rather
            // than jumps. Skid volume below is Intensity times 10.
            m_audioSourceLow.pitch = Mathf.Lerp(m_audioSourceLow.pitch, 1-ratio, Time.deltaTime);
            m_audioSourceHi.pitch = Mathf.Lerp(m_audioSourceHi.pitch, ratio, Time.deltaTime);

            //skidmark volume
            SingletonBehaviour<AudioManager>.Instance.Volume(gameObject, "Skidmark", m_physicsVehicleSkidmarks.Intensity * 10f);

            //chase warnning
            if (m_gameTimer.remaining < WarningTimer)
            {
                // Checked each frame so the warning clip is started once instead of restarted on
                // every frame that remaining stays below WarningTimer.
                if (!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "TimerWarnning"))
                {
                    SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "TimerWarnning", "Sfx_timer_warning_loop");
                }
            }
        }
    }

    void OnBoost()
    {
	   // Reuses PlayAudio's Boost case; the null id is never read there.
	   PlayAudio(AudioPoliceEmergnecy.Boost, null);
    }
}
