/*
 * Plays sound for a driving level. It subscribes to messenger events, registers named audio
 * channels on its own object, and finds the Rigidbody and PhysicsVehicleSkidmarks on the "Player"
 * object. OnBeginDriveIntro starts music, a low and a high engine loop and a skid loop, seeds the
 * engine pitches and sets m_update. Update then drives both engine pitches from speed and the skid
 * volume from skid intensity until OnCompleteLevel clears m_update. The "Audio" and "Boost"
 * messages trigger one-shot effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmergencyCallAudio : MonoBehaviour
{
	private AudioSource m_audioSourceHi;
	private AudioSource m_audioSourceLow;
	private AudioSource m_audioSourceSkidmark;
	/// <summary>
	/// Set by OnBeginDriveIntro and cleared by OnCompleteLevel; while false, Update does nothing.
	/// </summary>
	private bool m_update;

	private Rigidbody m_rigidbody;
	private PhysicsVehicleSkidmarks m_physicsVehicleSkidmarks;

	void Awake()
	{
		// Every handler subscribed here is removed in OnDestroy.
		Messenger<AudioPoliceEmergnecy, string>.AddListener( "Audio", PlayAudio );
		Messenger.AddListener( "BeginDriveIntro", OnBeginDriveIntro );
		Messenger.AddListener( "SkipCinematic", StopCinematicsAudio );
		Messenger.AddListener( "CompleteOutro", OnCompleteOutro );
		Messenger.AddListener( "BeginIntro", PlayIntro );
		Messenger.AddListener( "BeginOutro", PlayOutro );
		Messenger<bool>.AddListener( "CompleteLevel", OnCompleteLevel );	
		Messenger.AddListener( "Boost", OnBoost );

		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Cinematics", false);


		m_audioSourceLow = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "EngineLow", false);		
		m_audioSourceHi = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "EngineHigh", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Skidmark", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Music_in_Game", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Truck", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "UI", false);


		// Rigidbody and PhysicsVehicleSkidmarks must sit on the "Player" object itself, because
		// Update reads both every frame while m_update is set.
		GameObject player = GameObject.FindGameObjectWithTag( "Player" );
		m_rigidbody = player.GetComponent<Rigidbody>();
		m_physicsVehicleSkidmarks = player.GetComponent<PhysicsVehicleSkidmarks>();
	}

	void OnDestroy()
	{
		Messenger<AudioPoliceEmergnecy, string>.RemoveListener( "Audio", PlayAudio );
		Messenger.RemoveListener( "BeginDriveIntro", OnBeginDriveIntro );
		Messenger.RemoveListener( "SkipCinematic", StopCinematicsAudio );
		Messenger.RemoveListener( "CompleteOutro", OnCompleteOutro );
		Messenger.RemoveListener( "BeginIntro", PlayIntro );
		Messenger.RemoveListener( "BeginOutro", PlayOutro );
		Messenger<bool>.RemoveListener( "CompleteLevel", OnCompleteLevel );
		Messenger.RemoveListener( "Boost", OnBoost );
	}

	/// <summary>
	/// The id argument is not read; OnBoost passes null.
	/// </summary>
	private void PlayAudio(AudioPoliceEmergnecy audio, string id)
	{
		switch (audio) 
		{
			case AudioPoliceEmergnecy.HittingCar:
					SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Truck","Sfx_Hitting_a_car" );
			break;
			case AudioPoliceEmergnecy.HittingSidewalk:
					// A sidewalk hit plays only while the Truck channel is idle, so repeated
					// contacts do not restart the clip.
					if(!SingletonBehaviour<AudioManager>.Instance.isPlaying(this.gameObject, "Truck"))
						SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Truck","Sfx_Hitting_sidewalk", 1);
			break;
			case AudioPoliceEmergnecy.Boost:
					SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "Truck","Sfx_stud_boost");
			break;
			case AudioPoliceEmergnecy.Stud:
					SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "UI","Sfx_stud_collected" );
			break;
			default:
			break;
		}
	}
	
	private void OnCompleteOutro()
	{
		StopCinematicsAudio();
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
	}
	private void StopCinematicsAudio()
	{
		SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Cinematics");
	}

	private void PlayIntro()
	{
		SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Cinematics", "Sfx_Emergency_intro_video_audio_mix");
	}

	private void PlayOutro()
	{
		// Removes the Truck channel, calls StopAll, then starts the outro mix on the cinematics
		// channel.
		SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Truck");
		SingletonBehaviour<AudioManager>.Instance.StopAll();
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Cinematics", "Sfx_Emergency_outro_audio_mix");
	}

	private void OnBeginDriveIntro()
	{
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "EngineLow", "Sfx_player's _vehicle_engine_low_rpm_loop", 0.6f, true);
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "EngineHigh", "Sfx_Player's_vehicle_engine", 0.6f, true, 0);
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1.0f, true);
		
		// Seeds both pitches from the current speed ratio, velocity magnitude divided by 15. At 0
		// the low loop is at 1 and the high loop at 0; at 7.5 both are at 0.5; at 15 the low loop
		// is at 0 and the high loop at 1.
		m_audioSourceLow.pitch = 1.0f - (m_rigidbody.velocity.magnitude/15.0f);		
		m_audioSourceHi.pitch = (m_rigidbody.velocity.magnitude/15.0f);
		m_update = true;
	}

	private void OnCompleteLevel(bool success)
	{
		// Runs on success and on failure alike.
		m_update = false;
		SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "Truck");
	}

	void Update()
	{
		if(m_update)
		{						
			// Above a magnitude of 15 the ratio exceeds 1, so the low loop's pitch target drops
			// below 0; each lerp closes a Time.deltaTime fraction of the gap per frame.
			float speed = (m_rigidbody.velocity.magnitude/15.0f);

			m_audioSourceLow.pitch = Mathf.Lerp(m_audioSourceLow.pitch, 1.0f - speed, Time.deltaTime);		
			m_audioSourceHi.pitch = Mathf.Lerp(m_audioSourceHi.pitch, speed, Time.deltaTime);

			// Skid volume is set directly each frame to ten times the skid intensity, with no
			// smoothing.
			SingletonBehaviour<AudioManager>.Instance.Volume(this.gameObject, "Skidmark", m_physicsVehicleSkidmarks.Intensity*10.0f);
		}
	}

	/// <summary>
	/// Routes the plain "Boost" message to the same one-shot that an "Audio" Boost event plays.
	/// </summary>
	private void OnBoost()
	{
		PlayAudio(AudioPoliceEmergnecy.Boost, null);
	}
}
