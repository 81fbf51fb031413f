/*
 * Plays all sound for a drag race between a player bike and an enemy bike. It subscribes to
 * messenger events for the intro, countdown, race start, slow motion, outro and level completion.
 * It registers named audio channels through AudioManager on itself and on both bikes, then plays
 * or removes clips as those events arrive. OnStart starts the engine loops and sets m_update,
 * after which Update cross-fades the engine and idle loops and steers engine pitch from each
 * bike's speed ratio. A late shift starts the pitch coroutine, which raises m_pitchPlayer or
 * m_pitchEnemy so that Update leaves that bike's pitch alone until the coroutine finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DragRaceAudio : MonoBehaviour 
{
	/// <summary>
	/// Event kinds carried by the "Audio" message, paired with a string that picks the bike:
	/// "Player" selects the player, and any other non-empty string selects the enemy.
	/// </summary>
	public enum AudioDragRace
	{			
		Boost,
		Shift,
		LateShift,
		ChangeGear,
		CountDown,
		CountdownGo,
		PositionDown,
		PositionUp
	}

	/// <summary>
	/// Engine and idle loop sources for both bikes, kept so that Update and pitch can read and set
	/// their volume and pitch directly.
	/// </summary>
	private AudioSource m_audioSourceEnginePlayer;
	private AudioSource m_audioSourceEngineStillPlayer;
	private AudioSource m_audioSourceEngineEnemy;
	private AudioSource m_audioSourceEngineStillEnemy;
	private DragRaceBikeController m_player;
	private DragRaceBikeController m_enemy;
	/// <summary>
	/// Set by OnStart and cleared by OnSlowMotion and OnCompleteOutro; while false, Update does no
	/// engine mixing.
	/// </summary>
	private bool m_update;

	/// <summary>
	/// True while the pitch coroutine controls that bike's engine pitch, so Update skips its own
	/// pitch smoothing for that bike.
	/// </summary>
	private bool m_pitchPlayer;
	private bool m_pitchEnemy;
	/// <summary>
	/// Elapsed seconds of the running pitch coroutine; duration is how long the wobble lasts, in
	/// seconds.
	/// </summary>
	private float m_time;
	private float duration = 1.0f;

	void Awake()
	{
		// Handlers are subscribed by event name, and OnDestroy removes each one so the messenger
		// stops calling into this component once it is destroyed.
		Messenger<AudioDragRace, string>.AddListener( "Audio", PlayAudio );
		Messenger.AddListener( "SlowMotion", OnSlowMotion );
		Messenger.AddListener( "CompleteIntro", OnCompleteIntro );
		Messenger.AddListener( "CompleteCountdown", OnStart );
		Messenger.AddListener( "SkipCinematic", StopCinematicsAudio );
		Messenger.AddListener( "CompleteOutro", OnCompleteOutro );
		Messenger.AddListener( "BeginIntro", PlayIntro );
		Messenger.AddListener( "BeginOutro", PlayOutro );
		Messenger<bool>.AddListener( "CompleteLevel", OnCompleteLevel );

		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Cinematics", false);

		// Both tagged objects must exist when Awake runs, each with a DragRaceBikeController in
		// its children; otherwise the lookups below throw.
		GameObject player = GameObject.FindGameObjectWithTag( "Player" );
		m_player = player.GetComponentInChildren<DragRaceBikeController>();

		GameObject enemy = GameObject.FindGameObjectWithTag( "Enemy" );
		m_enemy = enemy.GetComponentInChildren<DragRaceBikeController>();

		// Only the engine and idle sources are stored; every other channel is reached later by
		// name through AudioManager.
		m_audioSourceEnginePlayer = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_player.gameObject, "Engine", false);
		m_audioSourceEngineStillPlayer = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_player.gameObject, "EngineStill", false);

		m_audioSourceEngineEnemy = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_enemy.gameObject, "Engine", false);
		m_audioSourceEngineStillEnemy = SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_enemy.gameObject, "EngineStill", false);

		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Background", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "Music_in_Game", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "UI", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(this.gameObject, "EnfgineAtStart", false);


		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_player.gameObject, "Shift", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_player.gameObject, "Boost", false);

		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_enemy.gameObject, "Shift", false);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(m_enemy.gameObject, "Boost", false);

	}

	void OnDestroy()
	{
		Messenger<AudioDragRace, string>.RemoveListener( "Audio", PlayAudio );
		Messenger.RemoveListener( "SlowMotion", OnSlowMotion );
		Messenger.RemoveListener( "SkipCinematic", StopCinematicsAudio );
		Messenger.RemoveListener( "CompleteIntro", OnCompleteIntro );
		Messenger.RemoveListener( "CompleteOutro", OnCompleteOutro );
		Messenger.RemoveListener( "BeginIntro", PlayIntro );
		Messenger.RemoveListener( "BeginOutro", PlayOutro );
		Messenger<bool>.RemoveListener( "CompleteLevel", OnCompleteLevel );
		Messenger.RemoveListener( "CompleteCountdown", OnStart );
	}

	private void PlayAudio(AudioDragRace audio, string extraData)
	{
		GameObject go = null;
		AudioSource source = null;

		// With null or empty extraData, go and source stay null and the bike-specific cases below
		// do nothing.
		if(!string.IsNullOrEmpty(extraData))
		{
			go = extraData.Equals("Player")? m_player.gameObject:m_enemy.gameObject;
			source = extraData.Equals("Player")? m_audioSourceEnginePlayer:m_audioSourceEngineEnemy;
		}

		switch (audio) 
		{
			case AudioDragRace.CountDown:
				SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "UI", "Sfx_starting_countdown_1_2_3", 1.0f);
				break;
			case AudioDragRace.CountdownGo:
				SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "UI", "Sfx_starting_countdown_go" ,1.0f);
				break;
			case AudioDragRace.PositionDown:
				SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "UI", "Sfx_position_down");
				break;
			case AudioDragRace.PositionUp:
				SingletonBehaviour<AudioManager>.Instance.PlayOneShot(this.gameObject, "UI", "Sfx_position_up");
				break;
			case AudioDragRace.Boost:	
				if(go != null)
					SingletonBehaviour<AudioManager>.Instance.PlayOneShot(go, "Boost", "Sfx_boost", 0.6f, 1.0f, 1.0f, 1.0f, 50.0f, 128, AudioRolloffMode.Linear, false);
				break;			
			case AudioDragRace.Shift:
				if(go != null)
					SingletonBehaviour<AudioManager>.Instance.PlayOneShot(go, "Shift", "Sfx_gear_change_1", 0.6f, 1.0f, 1.0f, 1.0f, 50.0f, 128, AudioRolloffMode.Linear, false);
				break;
			case AudioDragRace.LateShift:
				if(go != null)
				{
					SingletonBehaviour<AudioManager>.Instance.PlayOneShot(go, "Shift", "Sfx_Player_HardSkid", 0.6f, 1.0f, 1.0f, 1.0f, 50.0f, 128, AudioRolloffMode.Linear, false);
					// Started by name so that the coroutine receives extraData; it wobbles that
					// bike's engine pitch for duration seconds.
					StartCoroutine( "pitch", extraData );
				}
				break;
			case AudioDragRace.ChangeGear:
				// Snaps the engine pitch back to 1 on a gear change; Update then lerps it toward
				// its speed-based target again.
				if(source != null)
					source.pitch = 1.0f;
				break;			
			default:
				break;
		}
	}

	private void OnStart()
	{	
		// Both engine loops start together when the countdown completes, and setting m_update
		// afterwards lets Update fade them against the idle loops started in OnCompleteIntro.
		SingletonBehaviour<AudioManager>.Instance.Play(m_player.gameObject, "Engine", "Sfx_engine_loop", 0.5f, true, 0.0f, false, 1.0f, 50.0f, 128, AudioRolloffMode.Linear, false);
		SingletonBehaviour<AudioManager>.Instance.Play(m_enemy.gameObject, "Engine", "Sfx_engine_loop", 0.5f, true, 0.0f, false, 1.0f, 50.0f, 128, AudioRolloffMode.Linear, false);

		m_update = true;
	}

	private void OnCompleteOutro()
	{
		// Ends race sound: stops coroutines and per-frame mixing, removes every bike channel and
		// the start-sound channel, then starts looping music and crowd sound on this object.
		StopAllCoroutines();
		StopCinematicsAudio();
		m_update = false;

		SingletonBehaviour<AudioManager>.Instance.Remove(m_player.gameObject, "Boost");
		SingletonBehaviour<AudioManager>.Instance.Remove(m_player.gameObject, "Shift");
		SingletonBehaviour<AudioManager>.Instance.Remove(m_player.gameObject, "Engine");
		SingletonBehaviour<AudioManager>.Instance.Remove(m_player.gameObject, "EngineStill");

		SingletonBehaviour<AudioManager>.Instance.Remove(m_enemy.gameObject, "Boost");
		SingletonBehaviour<AudioManager>.Instance.Remove(m_enemy.gameObject, "Shift");
		SingletonBehaviour<AudioManager>.Instance.Remove(m_enemy.gameObject, "Engine");
		SingletonBehaviour<AudioManager>.Instance.Remove(m_enemy.gameObject, "EngineStill");

		SingletonBehaviour<AudioManager>.Instance.Remove(this.gameObject, "EnfgineAtStart");
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);

		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Background", "Sfx_crowd_loop", 0.3f, true);		
	}

	private void OnCompleteLevel(bool success)
	{
		// Only a failed level runs the cleanup here; on success the cleanup waits for the
		// "CompleteOutro" message.
		if(!success)
		{
			OnCompleteOutro();
		}
	}

	private void StopCinematicsAudio()
	{
		SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Cinematics");
	}

	private void PlayIntro()
	{
		// Stops whatever the cinematics channel holds before starting the intro clip on it.
		SingletonBehaviour<AudioManager>.Instance.Stop(this.gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Cinematics","Montage_intro_GV_audio", 0.5f);
	}

	private void PlayOutro()
	{
		// Stops any pitch coroutine and calls StopAll before the outro clip starts.
		StopAllCoroutines();
		SingletonBehaviour<AudioManager>.Instance.StopAll();
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "Cinematics","Montage_outro_GV_audio", 0.5f);
	}

	private void OnCompleteIntro()
	{
		// Plays the start clip and begins both idle loops, the player's at 0.7 and the enemy's at
		// 0.5, which match the idle targets Update fades toward.
		SingletonBehaviour<AudioManager>.Instance.Play(this.gameObject, "EnfgineAtStart", "Sfx_start_1", 0.5f);
		SingletonBehaviour<AudioManager>.Instance.Play(m_player.gameObject, "EngineStill", "Sfx_engine_still_loop_1", 0.7f, true, 1.0f, false, 1.0f, 50.0f, 128, AudioRolloffMode.Linear, false);
		SingletonBehaviour<AudioManager>.Instance.Play(m_enemy.gameObject, "EngineStill", "Sfx_engine_still_loop_1", 0.5f, true, 1.0f, false, 1.0f, 50.0f, 128, AudioRolloffMode.Linear, false);
	}

	/// <summary>
	/// Each frame it lerps the pitch toward 1 plus PingPong(Time.time * 25, 0.5), a value bouncing
	/// between 0 and 0.5 once every 0.04 seconds. The lerp factor is m_time, so the pitch follows
	/// the wobble more tightly as time passes: at m_time 0.1 it closes 10% of the gap, at 0.9 it
	/// closes 90%.
	/// </summary>
	IEnumerator pitch(string data)
	{		
		
		AudioSource source = data.Equals("Player") ? m_audioSourceEnginePlayer:m_audioSourceEngineEnemy;
		if(data.Equals("Player"))		
			m_pitchPlayer = true;		
		else		
			m_pitchEnemy = true;		
			
		m_time = 0f;

		while(m_time < duration)
		{
			m_time += Time.deltaTime;			
			source.pitch = Mathf.Lerp(source.pitch, 1.0f + Mathf.PingPong(Time.time * 25, 0.5f), m_time);
			yield return 0;
		}	

		// Clears the flag so that Update resumes smoothing this bike's pitch from wherever the
		// wobble left it.
		if(data.Equals("Player"))		
			m_pitchPlayer = false;		
		else		
			m_pitchEnemy = false;		
	}
	
	private void OnSlowMotion()
	{
		// Stops every sound, the per-frame mixing and any running pitch coroutine.
		SingletonBehaviour<AudioManager>.Instance.StopAll();
		m_update = false;
		StopAllCoroutines();
	}

	void Update()
	{
		if(m_update)
		{
			// If the speed ratio is negative, the engine loop fades out and the idle loop fades
			// toward 0.7; from 0 upward, the engine loop fades toward 0.7 and the idle loop fades
			// out. A lerp factor of Time.deltaTime closes only that fraction of the gap each
			// frame, about 1.7% at 60 fps.
			float speed = (m_player.Speed / m_player.MaxSpeed);

			if(speed < 0)
			{
				SingletonBehaviour<AudioManager>.Instance.Volume(m_player.gameObject, "Engine", Mathf.Lerp(m_audioSourceEnginePlayer.volume, 0, Time.deltaTime));
				SingletonBehaviour<AudioManager>.Instance.Volume(m_player.gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStillPlayer.volume, 0.7f, Time.deltaTime));
			}
			else
			{			
				SingletonBehaviour<AudioManager>.Instance.Volume(m_player.gameObject, "Engine", Mathf.Lerp(m_audioSourceEnginePlayer.volume, 0.7f, Time.deltaTime));
				SingletonBehaviour<AudioManager>.Instance.Volume(m_player.gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStillPlayer.volume, 0, Time.deltaTime));
			}

			if(!m_pitchPlayer)
				m_audioSourceEnginePlayer.pitch = Mathf.Lerp(m_audioSourceEnginePlayer.pitch, 0.5f + speed, Time.deltaTime);

			speed = (m_enemy.Speed / m_enemy.MaxSpeed);

			// The enemy gets the same mix, with engine and idle targets of 0.5 instead of 0.7.
			if(speed < 0)
			{
				SingletonBehaviour<AudioManager>.Instance.Volume(m_enemy.gameObject, "Engine", Mathf.Lerp(m_audioSourceEngineEnemy.volume, 0, Time.deltaTime));
				SingletonBehaviour<AudioManager>.Instance.Volume(m_enemy.gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStillEnemy.volume, 0.5f, Time.deltaTime));
			}
			else
			{			
				SingletonBehaviour<AudioManager>.Instance.Volume(m_enemy.gameObject, "Engine", Mathf.Lerp(m_audioSourceEngineEnemy.volume, 0.5f, Time.deltaTime));
				SingletonBehaviour<AudioManager>.Instance.Volume(m_enemy.gameObject, "EngineStill", Mathf.Lerp(m_audioSourceEngineStillEnemy.volume, 0, Time.deltaTime));
			}

			if(!m_pitchEnemy)
				m_audioSourceEngineEnemy.pitch = Mathf.Lerp(m_audioSourceEngineEnemy.pitch, 0.8f + speed, Time.deltaTime);
		}
	}
}
