/*
 * Plays the diver-rescue minigame's sound through AudioManager, using six named sources that Awake
 * creates on this object. Intro and outro montages play on "Cinematics", led by the "BeginIntro",
 * "BeginOutro" and "CompleteIntro"/"CompleteOutro" messages. "Audio" messages carry a sound kind
 * plus an extra string, where "Stop" ends the boat-engine or cage-drop loops. Finishing the intro
 * starts the music and the engine. Finishing the outro removes the engine, drop and action sources
 * before the music restarts. OnDestroy removes all seven listeners.
 */
using UnityEngine;

public class DiverRescueAudio : MonoBehaviour
{
	public enum AudioDiverRescue {
		Engine,
		Pickup,
		Drop,
		Splash,
		Warning
	};

	/// <summary>
	/// Set to true when the intro finishes and back to false when "CompleteLevel" arrives.
	/// </summary>
	private bool m_update = false;

	void Awake() {
		Messenger<AudioDiverRescue, string>.AddListener ("Audio", PlayAudio);
		Messenger.AddListener ("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener ("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener ("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener ("BeginIntro", PlayIntro);
		Messenger.AddListener ("BeginOutro", PlayOutro);
		Messenger<bool>.AddListener ("CompleteLevel", OnCompleteLevel);

		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Music_in_Game");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Background_Music_in_Game");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Engine");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Drop");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Action");
	}

	void OnDestroy() {
		Messenger<AudioDiverRescue, string>.RemoveListener ("Audio",PlayAudio);
		Messenger.RemoveListener ("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener ("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener ("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener ("BeginIntro", PlayIntro);
		Messenger.RemoveListener ("BeginOutro", PlayOutro);
		Messenger<bool>.RemoveListener ("CompleteLevel", OnCompleteLevel);
	}

	void PlayAudio (AudioDiverRescue audio, string extraData) {
		switch(audio) {
			case AudioDiverRescue.Engine:
				// "Stop" ends the engine loop. Any other value, including null, starts the loop
				// only if it isn't already playing. Repeated Engine messages therefore leave a
				// running loop alone.
				if(extraData == "Stop") {
					SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Engine");
				} else {
					if(!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "Engine")) {
						SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Engine",
							"Sfx_Boat_Engine_Loop", 0.4f, true);
					}
				}
				break;
			case AudioDiverRescue.Drop:
				// Same rule as the engine: "Stop" ends the cage-drop loop, and any other value
				// starts it only when it is silent.
				if(extraData == "Stop") {
					SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Drop");
				} else {
					if(!SingletonBehaviour<AudioManager>.Instance.isPlaying(gameObject, "Drop")) {
						SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Drop",
						"Sfx_Cage_Drop_Loop_1", 0.3f, true);
					}
				}
				break;
			case AudioDiverRescue.Pickup:
				// Pickup, splash and warning are one-shots on the shared Action source. They use
				// fixed volumes: 0.6, 0.6 and 0.2.
				SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "Action",
					"Sfx_Diver_Pickup_2", 0.6f);
				break;
			case AudioDiverRescue.Splash:
				SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "Action",
					"Sfx_Cage_Splash", 0.6f);
				break;
			case AudioDiverRescue.Warning:
				SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "Action",
					"Sfx_Shark_Warning", 0.2f);
				break;
			default:
				break;
		}		
	}

	void OnCompleteOutro() {
		StopCinematicsAudio ();
		// The outro's StopAll has already silenced these sources. Here they are removed from
		// AudioManager so that only the music sources go on playing on this object.
		SingletonBehaviour<AudioManager>.Instance.Remove (gameObject, "Engine");
		SingletonBehaviour<AudioManager>.Instance.Remove (gameObject, "Drop");
		SingletonBehaviour<AudioManager>.Instance.Remove (gameObject, "Action");
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Background_Music_in_Game",
			"sfx_background_sounds_loop", 0.2f, true);
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Music_in_Game",
			"DS_Music_Ingame_4_Loop", 0.5f, true);
	}

	void StopCinematicsAudio() {
		SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Cinematics");
	}

	void PlayIntro() {
		SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Cinematics",
			"MONTAGE_INTRO_DEEP_SEA_version_2");
	}

	void PlayOutro() {
		// Stops every source before the outro montage. This includes the music and engine loops
		// begun after the intro.
		SingletonBehaviour<AudioManager>.Instance.StopAll ();
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Cinematics",
			"DPS_Micro_Montage_Outro_Audio");
	}

	void OnCompleteLevel(bool success) {
		m_update = false;
	}

	void OnCompleteIntro() {
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Background_Music_in_Game",
			"sfx_background_sounds_loop", 0.2f, true);
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Music_in_Game",
			"DS_Music_Ingame_4_Loop", 0.5f, true);
		m_update = true;
		// A null extraData is not "Stop", so this starts the boat engine loop as play begins.
		PlayAudio (AudioDiverRescue.Engine, null);
	}

	void Update () {
	}
}
