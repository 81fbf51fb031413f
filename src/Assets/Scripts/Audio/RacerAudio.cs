/*
 * Plays the circuit race's sound. Awake finds the RacerBot and the player's Racer, registers
 * message handlers, and creates named AudioManager sources on this object and on the bot.
 * Cinematic messages stop or swap the Cinematics clip. CompleteIntro starts the music and the
 * engine start clips. CompleteCountdown, handled by OnStart, replaces those clips with engine and
 * skid loops and sets m_update. From then on, Update pitches the player's high engine and the
 * bot's engine from the player's speed ratio, and sets skid volume from the player's skid value.
 */
using UnityEngine;

public class RacerAudio : MonoBehaviour
{
	/// <summary>
	/// Only these two sources are kept as fields because Update writes their pitch directly; the
	/// rest are addressed by name.
	/// </summary>
	AudioSource m_audioSourceEngineHigh;
	AudioSource m_audioSourceAIEngine;
	/// <summary>
	/// Set only in OnStart and never cleared in this class, so the per-frame pitch and skid updates
	/// run from the end of the countdown onward.
	/// </summary>
	bool m_update;
	Racer m_racer;
	RacerBot m_racerBot;
    GameObject m_enemy;
        
    /// <summary>
    /// Values carried by the "Audio" message to PlayAudio; CompletingLap is pinned to 0 and the
    /// rest follow in declaration order.
    /// </summary>
    public enum Audio
    {
        CompletingLap = 0,
        PositionDown,
        PositionUp,
        CountDown,
        CountdownGo,
        PlayerSkidmark,
        OpponentSkidmark,
        Skidmark,
    }

   void Awake()
   {
		// The bot is found first because its GameObject hosts the AICrashed and AIEngine sources
		// created below.
		m_racerBot = FindObjectOfType (typeof(RacerBot)) as RacerBot;
		m_enemy = m_racerBot.gameObject;

		// The Racer on the object tagged Player supplies the speed, maxSpeed and skid values that
		// Update reads.
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		m_racer = player.GetComponent<Racer> ();

        // Each listener added here is removed in OnDestroy with the same message name and handler.
        Messenger<Audio,string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
        Messenger.AddListener("CompleteCountdown", OnStart);

        //create source for static audios
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Cinematics");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Music_in_Game");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "UI");

        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_enemy, "AICrashed");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "PlayerCrashed");
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Skidmark");

        //engine audio sources
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "EngineLow");
        m_audioSourceEngineHigh = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "EngineHigh");
        m_audioSourceAIEngine = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_enemy, "AIEngine");
   }   
   
   void OnDestroy()
   {
        Messenger<Audio, string>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
        Messenger.RemoveListener("CompleteCountdown", OnStart);
   }

    // Play audio
   void PlayAudio(Audio audio, string id)
   {
       switch (audio)
       {
           case Audio.CompletingLap:
               SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "UI", "Sfx_completing_a_lap");
               break;

           case Audio.CountDown:
               SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "UI", "Sfx_starting_countdown_1_2_3");
               break;

           case Audio.CountdownGo:
               SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "UI", "Sfx_starting_countdown_go");
               break;

           case Audio.PositionDown:
               SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "UI", "Sfx_position_down");
               break;

           case Audio.PositionUp:
               SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "UI", "Sfx_position_up");
               break;

           // PlayerSkidmark and Skidmark swap between two sources. The hard skid stops the soft
           // Skidmark loop before playing on PlayerCrashed, and Skidmark stops PlayerCrashed
           // before restarting the soft loop, so these two skid sounds on this object never
           // overlap.
           case Audio.PlayerSkidmark:
				SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "Skidmark");
               SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "PlayerCrashed", "Sfx_Player_HardSkid");
               break;

           // The opponent's hard skid plays on the bot's own AICrashed source, so it leaves the
           // player's skid sources untouched.
           case Audio.OpponentSkidmark:
               SingletonBehaviour<AudioManager>.Instance.Play(m_enemy, "AICrashed", "Sfx_Opponent_HardSkid");
               break;

           case Audio.Skidmark:
				SingletonBehaviour<AudioManager>.Instance.Stop(gameObject, "PlayerCrashed");
               SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop");
               break;
       }
   }

   void OnCompleteOutro()
   {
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
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Sfx_Circuit_race_intro_audio_sequence");
  }
   void PlayOutro()
   {
       //stop all
       SingletonBehaviour<AudioManager>.Instance.StopAll();
       //play outro cinematics
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Cinematics", "Sfx_Racer_outro_montage_mix");
       
   }
        
   void OnCompleteIntro()
   {		
       //start music
       SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
       //start stop motor engine
	   SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "EngineLow", "Sfx_player's_motor_start_loop", 0.3f, false);
       // The start clips go on the same EngineLow and AIEngine sources that OnStart later fills
       // with the running loops, so the countdown end replaces them there.
       SingletonBehaviour<AudioManager>.Instance.Play(m_enemy, "AIEngine", "Sfx_opponent_motor_start_loop", 0.3f, false, 1f, false, 1f, 50f);
   }

   void OnStart()
   {		
       //start vehicle engines
		SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "EngineLow", "Sfx_RaceCarEngine", 0.25f, true);
		// Both player engine sources loop, but only EngineHigh is pitched in Update; this class
		// never changes EngineLow's pitch.
		SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "EngineHigh", "sfx_Player_vehicle_engine_loop", 0.25f, true);		
       SingletonBehaviour<AudioManager>.Instance.Play(m_enemy, "AIEngine", "Sfx_opponent_vehicle_engine_loop", 0.3f, true, 1f, false, 1f, 50f);
	   SingletonBehaviour<AudioManager>.Instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1f, true, 1f, false, 0f,0f, 1);
       // Enabled last, after all the loops have been started, so Update only adjusts sources that
       // are already playing.
       m_update = true;
   }
    void Update()
    {
		if (m_update) {
			// The ratio is the player's fraction of maxSpeed: at half speed it is 0.5, giving a
			// high-engine target pitch of 1 + 2 × 0.5 = 2. Lerp with Time.deltaTime closes a small
			// part of the gap each frame, so the pitch glides. The skid volume is the Racer's skid
			// times 20; for example, 0.02 gives 0.4.
			float ratio = m_racer.speed / m_racer.maxSpeed;
			m_audioSourceEngineHigh.pitch = Mathf.Lerp(m_audioSourceEngineHigh.pitch, 1+2*ratio, Time.deltaTime);
			SingletonBehaviour<AudioManager>.Instance.Volume(gameObject, "Skidmark", m_racer.skid * 20);
			// The bot's engine pitch follows the player's ratio, not the bot's own speed, rising
			// toward 2 at full player speed.
			m_audioSourceAIEngine.pitch = Mathf.Lerp(m_audioSourceAIEngine.pitch, 1+1f*ratio, Time.deltaTime);
      }
    }
}
