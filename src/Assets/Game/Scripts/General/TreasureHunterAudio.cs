/*
 * Plays sound for the submarine game by listening for Messenger events and driving named channels
 * that AudioManager creates on this GameObject. Awake subscribes the handlers, registers the
 * channels and finds the PhysicSubmarine. PlayAudio maps each cue to one-shots, looping clips
 * stopped by extraData "Stop", or random voice lines. After the intro completes, Update crossfades
 * between a still-engine loop and a moving-engine loop and bends the engine pitch from the
 * submarine's speed. Completing the level or the outro turns this off and removes the gameplay
 * channels.
 */
using System;
using UnityEngine;


public class TreasureHunterAudio : MonoBehaviour
{
	/// <summary>
	/// Fish has a case in PlayAudio that plays nothing.
	/// </summary>
	public enum AudioTreasureHunter
	{
		Engine,
		EngineStill,
		HitCage,
		AirBonus,
		AirWarning,
		OpenChest,
		Sonar,
		HitSand,
		HitWall,
		HitWallLoop,
		Shark,
		Fish,
		Humming,
		Looping,
		Picture,
		Harms
	}

	/// <summary>
	/// These are kept from AddAudioSource so Update can read the current volume and set pitch
	/// directly, while volume changes still go through AudioManager.Volume.
	/// </summary>
	AudioSource m_audioSourceEngine;
	AudioSource m_audioSourceEngineStill;
	/// <summary>
	/// Gates the engine crossfade in Update. OnCompleteIntro sets it and OnCompleteLevel clears it.
	/// </summary>
	bool m_update = false;
	/// <summary>
	/// Looked up once in Awake. Its rigidbody speed drives engine volume and pitch.
	/// </summary>
	PhysicSubmarine m_submarine;

	void Awake ()
	{
		Messenger<AudioTreasureHunter, string>.AddListener ("Audio", PlayAudio);

		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);

		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);

		Messenger<bool>.AddListener ("CompleteLevel", OnCompleteLevel);
				
		// Only Cinematics and Music_in_Game pass false here. The other channels use
		// AddAudioSource's default.
		AudioManager.Instance.AddAudioSource (this.gameObject, "Cinematics",false);
		m_audioSourceEngine = AudioManager.Instance.AddAudioSource (this.gameObject, "Engine");
		m_audioSourceEngineStill = AudioManager.Instance.AddAudioSource (this.gameObject, "EngineStill");
		AudioManager.Instance.AddAudioSource (this.gameObject, "Music_in_Game", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Air");
		AudioManager.Instance.AddAudioSource (this.gameObject, "Voice");
		AudioManager.Instance.AddAudioSource (this.gameObject, "Actions");
		AudioManager.Instance.AddAudioSource (this.gameObject, "Hit");

		AudioManager.Instance.AddAudioSource (this.gameObject, "Harms");

		m_submarine = FindObjectOfType(typeof(PhysicSubmarine)) as PhysicSubmarine;
	}

	void OnDestroy()
	{
		Messenger<AudioTreasureHunter, string>.RemoveListener ("Audio", PlayAudio);		
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
		Messenger<bool>.RemoveListener ("CompleteLevel", OnCompleteLevel);
	}

	void PlayAudio(AudioTreasureHunter audio, string extraData)
	{
		switch(audio)
		{
		case AudioTreasureHunter.Engine:
			if(!AudioManager.Instance.isPlaying(gameObject, "Engine", "Sfx_engine_loop"))
			{
				AudioManager.Instance.Play(gameObject, "Engine", "Sfx_engine_loop",1,true);
			}
			break;
		case AudioTreasureHunter.EngineStill:
			if(!AudioManager.Instance.isPlaying(gameObject, "EngineStill", "Sfx_engine_still_loop"))
			{
				AudioManager.Instance.Play(gameObject, "EngineStill", "Sfx_engine_still_loop",1,true);
			}
			break;
		case AudioTreasureHunter.HitCage:
			AudioManager.Instance.PlayOneShot(gameObject, "Hit", "Sfx_cage_impact");
			break;
		case AudioTreasureHunter.AirBonus:
			AudioManager.Instance.PlayOneShot(gameObject, "Actions", "Sfx_air_bonus");
			break;
		case AudioTreasureHunter.AirWarning:
			// The air warning loops at 0.8 volume until a "Stop" arrives. Repeats with any other
			// extraData are ignored while that clip plays.
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Air");
			}
			else if( !AudioManager.Instance.isPlaying(gameObject, "Air","Sfx_air_almost_out_loop_2") )
			{
				AudioManager.Instance.Play(gameObject, "Air", "Sfx_air_almost_out_loop_2",0.8f,true);
			}
			break;
		case AudioTreasureHunter.Harms:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Harms");
			}
			else if( !AudioManager.Instance.isPlaying(gameObject, "Harms","Sfx_Robot_arm_1") )
			{
				AudioManager.Instance.Play(gameObject, "Harms", "Sfx_Robot_arm_1",0.6f,true);
			}
			break;
		case AudioTreasureHunter.OpenChest:
			AudioManager.Instance.PlayOneShot(gameObject, "Actions", "Sfx_opening_chest");
			break;
		case AudioTreasureHunter.Sonar:
			AudioManager.Instance.PlayOneShot(gameObject, "Actions", "Sfx_sonar_2",0.5f);
			break;
		case AudioTreasureHunter.Picture:
			AudioManager.Instance.PlayOneShot(gameObject, "Actions", "sfx_underwaterCamera");
			break;

		case AudioTreasureHunter.HitSand:
			// The three hit cues share the "Hit" channel with the HitCage one-shot. A "Stop" on
			// any of them stops the whole channel, not just the named clip.
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Hit");
			}
			else if( !AudioManager.Instance.isPlaying(gameObject, "Hit", "Sfx_Heavy_objects_dropped"))
			{
				AudioManager.Instance.Play(gameObject, "Hit", "Sfx_Heavy_objects_dropped", 1, false);
			}
			break;
		case AudioTreasureHunter.HitWall:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Hit");
			}
			else if( !AudioManager.Instance.isPlaying(gameObject, "Hit", "Sfx_sand_impact"))
			{
				AudioManager.Instance.Play(gameObject, "Hit", "Sfx_sand_impact", 1, false);
			}
			break;
		case AudioTreasureHunter.HitWallLoop:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Hit");
			}
			else if( !AudioManager.Instance.isPlaying(gameObject, "Hit", "Sfx_wall_impact_scratch_loop"))
			{
				AudioManager.Instance.Play(gameObject, "Hit", "Sfx_wall_impact_scratch_loop",1,false);
			}
			break;
		case AudioTreasureHunter.Shark:
			// Voice lines interrupt each other: the current line is stopped and a random variant
			// is started. Random.Range with ints excludes the upper bound, so this picks variant 1
			// to 5.
			if(AudioManager.Instance.isPlaying(gameObject, "Voice"))
			{
				AudioManager.Instance.Stop(gameObject, "Voice");
			}
			AudioManager.Instance.Play(gameObject, "Voice", "VO_Encounters_sharks_"+UnityEngine.Random.Range(1,6), 1,false);
			break;
		case AudioTreasureHunter.Fish:
			break;
		case AudioTreasureHunter.Humming:
			if(AudioManager.Instance.isPlaying(gameObject, "Voice"))
			{
				AudioManager.Instance.Stop(gameObject, "Voice");
			}
			// Range(1,3) yields 1 or 2, so there are two humming variants, and the Woohoo lines
			// below work the same way.
			AudioManager.Instance.Play(gameObject, "Voice", "VO_Humming_"+UnityEngine.Random.Range(1,3),0.7f, false);
			break;
		case AudioTreasureHunter.Looping:
			if(AudioManager.Instance.isPlaying(gameObject, "Voice"))
			{
				AudioManager.Instance.Stop(gameObject, "Voice");
			}
			AudioManager.Instance.Play(gameObject, "Voice", "Vo_Woohoo_"+UnityEngine.Random.Range(1,3), 1,false);
			break;
		}
	}
	
	/// <summary>
	/// Removes every gameplay channel, keeping only Cinematics and Music_in_Game, then starts the
	/// in-game music loop again.
	/// </summary>
	void OnCompleteOutro()
	{		
		StopCinematicsAudio();

		AudioManager.Instance.Remove(gameObject, "Air");
		AudioManager.Instance.Remove(gameObject, "Actions");
		AudioManager.Instance.Remove(gameObject, "Hit");
		AudioManager.Instance.Remove(gameObject, "Harms");
		AudioManager.Instance.Remove(gameObject, "Voice");
		AudioManager.Instance.Remove(gameObject, "EngineStill");
		AudioManager.Instance.Remove(gameObject, "Engine");

		AudioManager.Instance.Play(gameObject, "Music_in_Game", "Music_ingame_deep_sea_loop", 0.35f, true);
	}
	
	void StopCinematicsAudio()
	{
		AudioManager.Instance.Stop(gameObject, "Cinematics");
	}
	
	void PlayIntro()
	{
		AudioManager.Instance.Stop(gameObject, "Cinematics");	
		AudioManager.Instance.Play(gameObject, "Cinematics", "sfx_Intro_deep_sea_audio_montage", 1, false);
	}
	
	void PlayOutro()
	{
		AudioManager.Instance.StopAll ();
		AudioManager.Instance.Play(gameObject, "Cinematics", "sfx_Outro_Deep_Sea_Audio_Montage",1,false);
	}

	/// <summary>
	/// Clearing m_update first means Update no longer touches the engine sources once their
	/// channels are removed. The success flag is not read.
	/// </summary>
	void OnCompleteLevel(bool success)
	{
		m_update = false;
		AudioManager.Instance.Remove (gameObject, "Air");
		AudioManager.Instance.Remove (gameObject, "Actions");
		AudioManager.Instance.Remove (gameObject, "Hit");
		AudioManager.Instance.Remove (gameObject, "Voice");
		AudioManager.Instance.Remove (gameObject, "EngineStill");
		AudioManager.Instance.Remove (gameObject, "Engine");
	}

	void OnCompleteIntro()
	{
		AudioManager.Instance.Play (gameObject, "Music_in_Game", "Music_ingame_deep_sea_loop", 0.35f, true);	

		// Both engine loops start together. Engine begins at volume 0, so it only fades in once
		// Update sees the submarine moving. Its pitch is seeded from the current speed, so 3 units
		// per second gives 0.2.
		AudioManager.Instance.Play (gameObject, "EngineStill", "Sfx_engine_still_loop", 1, true, 1, false, 1, 500, 256);
		AudioManager.Instance.Play (gameObject, "Engine", "Sfx_engine_loop",0,true, 1, false, 1, 500, 256);
		m_audioSourceEngine.pitch = m_submarine.rigidbody.velocity.magnitude/15;
		m_update = true;
	}
	void Update ()
	{
		if(m_update)
		{
			// The target pitch is speed over 15, clamped to 0 to 1 further down. A speed of 7.5
			// gives 0.5, and any speed from 15 up gives 1.
			float val = m_submarine.rigidbody.velocity.magnitude/15;

			// Below a speed of 2 the still-engine loop takes over, and at 2 or above the
			// moving-engine loop does. Each Lerp moves the volume a deltaTime fraction of the way
			// each frame. For example, volume 1 with deltaTime 0.02 fading toward 0 becomes 0.98.
			if(m_submarine.rigidbody.velocity.magnitude < 2 )
			{
				AudioManager.Instance.Volume(gameObject, "Engine", Mathf.Lerp(m_audioSourceEngine.volume, 0, Time.deltaTime));
				AudioManager.Instance.Volume(gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStill.volume, 1, Time.deltaTime));
			}
			else
			{
				AudioManager.Instance.Volume(gameObject, "Engine", Mathf.Lerp(m_audioSourceEngine.volume, 1, Time.deltaTime));
				AudioManager.Instance.Volume(gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStill.volume, 0, Time.deltaTime));
			}
			
			// Pitch eases toward the clamped target at the same per-frame rate, so speed changes
			// bend the engine tone gradually instead of jumping.
			m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, Mathf.Clamp01(val), Time.deltaTime);
		}
		
			
	}
}
