/*
 * Drives the demolition minigame's sound from messages, playing clips on five named AudioManager
 * sources that Awake creates on this object. "BeginIntro" starts the intro montage, and
 * "CompleteIntro" then starts the game music and the idle engine loop. "Audio" messages play hits
 * and vehicle-movement clips, and "RotationVolume" sets how loud the movement source is.
 * "BeginOutro" stops all audio before the outro montage, and "CompleteOutro" brings the music
 * back. OnDestroy removes the same eight listeners that Awake adds.
 */
using UnityEngine;

public class DemolitionAudio : MonoBehaviour
{
	public enum AudioDemolition {
		MoveForward,
		MoveBackward,
		StopEngine,
		Rotate,
		Swing,
		HitBig,
		HitSmall
	};

	void Awake() {
		Messenger<AudioDemolition>.AddListener ("Audio", PlayAudio);
		// Lets another component set the movement source's loudness directly, which is how the
		// rotation loop becomes audible.
		Messenger<float>.AddListener ("RotationVolume", SetRotationVolume);
		Messenger.AddListener ("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener ("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener ("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener ("BeginIntro", PlayIntro);
		Messenger.AddListener ("BeginOutro", PlayOutro);
		Messenger<Collectable>.AddListener ("OnAutoCollect", OnAutoCollectStud);

		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Music_in_Game");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Hit");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Engine_Still");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Engine_Move");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Cinematics");
	}

	void OnDestroy() {
		Messenger<Collectable>.RemoveListener ("OnAutoCollect", OnAutoCollectStud);
		Messenger<float>.RemoveListener ("RotationVolume", SetRotationVolume);
		Messenger<AudioDemolition>.RemoveListener ("Audio",PlayAudio);
		Messenger.RemoveListener ("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener ("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener ("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener ("BeginIntro", PlayIntro);
		Messenger.RemoveListener ("BeginOutro", PlayOutro);
	}

	void OnAutoCollectStud(Collectable collectable) {
		// Forwards an auto-collected stud to UI audio as a StudCollected sound. It uses
		// DONT_REQUIRE_LISTENER mode.
		Messenger<UIAudio.Audio>.Broadcast ("UI_Audio", UIAudio.Audio.StudCollected, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void SetRotationVolume (float rot) {
		SingletonBehaviour<AudioManager>.Instance.Volume(gameObject, "Engine_Move", Mathf.Clamp01(rot));
	}

	void PlayAudio (AudioDemolition state) {
		switch(state) {
		case AudioDemolition.HitBig:
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "Hit", 
				"Sfx_hit_hard", 0.7f);
			break;
		case AudioDemolition.HitSmall:
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "Hit", 
				"Sfx_hit_medium", 0.7f);
			break;
		case AudioDemolition.MoveForward:
			// Forward, backward, swing and rotate all play on the single Engine_Move source. Only
			// one movement clip is requested at a time, and its loudness is shared with
			// SetRotationVolume and StopEngine.
			SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Engine_Move",
				"Sfx_wrecking_ball_forward", 0.6f, true);
			break;
		case AudioDemolition.MoveBackward:
			SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Engine_Move",
				"Sfx_wrecking_ball_rewind", 0.6f, true);
			break;
		case AudioDemolition.Swing:
			SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Engine_Move",
				"Sfx_swing_for_hit", 0.6f, true);
			break;
		case AudioDemolition.Rotate:
			// The rotation loop starts at volume 0, so it stays silent until a "RotationVolume"
			// message raises it. That value is clamped to 0..1, so 1.5 becomes 1.
			SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Engine_Move",
				"Sfx_vehicle_rotating_loop", 0.0f, true);
			break;
		case AudioDemolition.StopEngine:
			// StopEngine does not stop the movement clip; it only sets its volume to 0.
			SingletonBehaviour<AudioManager>.Instance.Volume (gameObject, "Engine_Move", 
				0.0f);
			break;
		}		
	}

	void OnCompleteOutro() {
		StopCinematicsAudio ();
		// After the outro the music returns at 0.6, louder than the 0.4 used after the intro.
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Music_in_Game", 
			"Sfx_Music_in_game_loop", 0.6f, true);
	}

	void StopCinematicsAudio() {
		SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Cinematics");
	}

	void PlayIntro() {
		SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Cinematics",
			"Montage_intro_demolition_audio");
	}

	void PlayOutro() {
		// Stopping everything first also silences the music and engine loops started after the
		// intro. Only the outro montage is then playing.
		SingletonBehaviour<AudioManager>.Instance.StopAll ();
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Cinematics",
			"Montage_outro_demolition_audio");
	}

	void OnCompleteIntro() {
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Music_in_Game", 
			"Sfx_Music_in_game_loop", 0.4f, true);
		// The idle engine loop runs on its own source, separate from Engine_Move. Volume changes
		// to the movement source therefore leave it unchanged.
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Engine_Still", 
			"Sfx_wrecking_ball_engine_loop", 0.6f, true);
	}

	void Update () {
	}
}
