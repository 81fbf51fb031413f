/*
 * Turns game events broadcast through Messenger into sound on named channels created on this
 * GameObject via AudioManager. Awake subscribes the handlers and registers ten channels, and
 * OnDestroy unsubscribes the same handlers. PlayAudio maps each AudioTrain cue to a clip on one
 * channel. Brief cues play as one-shots. Continuous actions start a looping clip that runs until
 * the same cue arrives with extraData "Stop". Intro and outro events play a montage on
 * "Cinematics", and finishing either one starts the in-game music and station background loops.
 */
using UnityEngine;

public class TrainAudio : MonoBehaviour
{
	/// <summary>
	/// Each value has its own case in PlayAudio. The string sent alongside is only read by the
	/// crane motion, forklift and time warning cues.
	/// </summary>
	public enum AudioTrain
	{
		Truck_Coming,
		Truck_Going,
		Cow_Load,
		Cow_Unload,
		Cursor_Selection,
		Forklift_Load,
		Forklift_Unload,
		Forklift_Moving_Fast,
		Forklift_Moving_Slow,
		Crane_Load_Unload,
		Crane_Moving_Up_Down,
		Crane_Moving_Left_Right,
		Crane_Stop,
		Strike,
		Success,
		Time_Warning,
		Train_Coming,
		Train_Going
	}
	
	void Awake ()
	{
		// Every subscription here has a matching RemoveListener in OnDestroy with the same key and
		// signature.
		Messenger<AudioTrain, string>.AddListener ("Audio", PlayAudio);
		
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);
		
		Messenger.AddListener("MissMatch", OnFail);
		Messenger.AddListener("Match", OnSuccess);
		
		// Channels are identified by this GameObject plus a name, and every Play, Stop and
		// isPlaying call below uses one of these ten names.
		AudioManager.Instance.AddAudioSource (this.gameObject, "Cinematics", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Background", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Music_in_Game", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Cow", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Crane", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Train", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Forklift", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Truck", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "UI", false);
		AudioManager.Instance.AddAudioSource (this.gameObject, "Warning", false);

	}
	
	void OnDestroy()
	{
		Messenger<AudioTrain, string>.RemoveListener("Audio", PlayAudio);		
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
		
		Messenger.RemoveListener("MissMatch", OnFail);
		Messenger.RemoveListener("Match", OnSuccess);
	}
	
	void PlayAudio(AudioTrain audio, string extraData)
	{
		switch(audio)
		{
		case AudioTrain.Train_Coming:
			// Checking for this specific clip keeps repeated Train_Coming events from stacking
			// copies of the same sound.
			if(!AudioManager.Instance.isPlaying(gameObject, "Train", "Sfx_train_coming"))
			{
				AudioManager.Instance.PlayOneShot(gameObject, "Train", "Sfx_train_coming", 0.3f);
			}
			break;
		case AudioTrain.Train_Going:
			if(!AudioManager.Instance.isPlaying(gameObject, "Train", "Sfx_train_going"))
			{
				AudioManager.Instance.PlayOneShot(gameObject, "Train", "Sfx_train_going", 0.3f);
			}
			break;
		case AudioTrain.Cow_Load:
			AudioManager.Instance.PlayOneShot(gameObject, "Cow", "Sfx_cow_load", 0.35f);
			break;
		case AudioTrain.Cow_Unload:
			AudioManager.Instance.PlayOneShot(gameObject, "Cow", "Sfx_cow_unload",0.35f);
			break;
		case AudioTrain.Crane_Stop:
			AudioManager.Instance.PlayOneShot(gameObject, "Crane", "Sfx_mechanical_crane_stop_horizontally",0.4f);
			break;
		// All three crane motion cues share the "Crane" channel, and this isPlaying check names no
		// clip. While any crane loop runs, a request for a different one is ignored until a "Stop"
		// arrives for any of them.
		case AudioTrain.Crane_Load_Unload:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Crane");
			}
			else if(!AudioManager.Instance.isPlaying(gameObject, "Crane"))
			{
				AudioManager.Instance.Play(gameObject, "Crane", "Sfx_mechanical_crane_load_unload", 0.4f, true);
			}
			break;
		case AudioTrain.Crane_Moving_Left_Right:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Crane");
			}
			else if(!AudioManager.Instance.isPlaying(gameObject, "Crane"))
			{
				AudioManager.Instance.Play(gameObject, "Crane", "Sfx_mechanical_crane_moving_horizontally_loop", 0.4f, true);
			}
			break;
		case AudioTrain.Crane_Moving_Up_Down:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Crane");
			}
			else if(!AudioManager.Instance.isPlaying(gameObject, "Crane"))
			{
				AudioManager.Instance.Play(gameObject, "Crane", "Sfx_mechanical_crane_moving_vertically_loop", 0.4f, true);
			}
			break;
		case AudioTrain.Cursor_Selection:
			AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_zoom_direction_click");
			break;
		// The forklift cues follow the crane pattern on the "Forklift" channel, so a "Stop" sent
		// with any of the four ends whichever forklift loop is playing.
		case AudioTrain.Forklift_Load:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Forklift");
			}
			else if(!AudioManager.Instance.isPlaying(gameObject, "Forklift"))
			{
				AudioManager.Instance.Play(gameObject, "Forklift", "Sfx_forklift_loading_cargo_loop",1, true);
			}
			break;
		case AudioTrain.Forklift_Moving_Fast:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Forklift");
			}
			else if(!AudioManager.Instance.isPlaying(gameObject, "Forklift"))
			{
				AudioManager.Instance.Play(gameObject, "Forklift", "Sfx_forklift_moving_fast_loop",1, true);
			}
			break;
		case AudioTrain.Forklift_Moving_Slow:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Forklift");
			}
			else if(!AudioManager.Instance.isPlaying(gameObject, "Forklift"))
			{
				AudioManager.Instance.Play(gameObject, "Forklift", "Sfx_forklift_moving_slow_loop", 1, true, -3);
			}
			break;
		case AudioTrain.Forklift_Unload:
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Forklift");
			}
			else if(!AudioManager.Instance.isPlaying(gameObject, "Forklift"))
			{
				AudioManager.Instance.Play(gameObject, "Forklift", "Sfx_forklift_unloading_cargo_loop", 1, true,-3);
			}
			break;
		case AudioTrain.Truck_Coming:
			AudioManager.Instance.PlayOneShot(gameObject, "Truck", "Sfx_Cargo_truck_coming",0.2f);
			break;
		case AudioTrain.Truck_Going:
			AudioManager.Instance.PlayOneShot(gameObject, "Truck", "Sfx_Cargo_truck_going",0.2f);
			break;
		case AudioTrain.Strike:
			AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_neighborhood_too_expensive");
			break;
		case AudioTrain.Success:
			AudioManager.Instance.PlayOneShot(gameObject, "UI", "Sfx_success_load_unload", 0.5f, 1f, 2f);
			break;
		case AudioTrain.Time_Warning:
			// The warning loops until the sender passes "Stop". Any other extraData, including
			// null, starts it only when the channel is idle.
			if(extraData == "Stop")
			{
				AudioManager.Instance.Stop(gameObject, "Warning");
			}
			else if(!AudioManager.Instance.isPlaying(gameObject, "Warning"))
			{
				AudioManager.Instance.Play(gameObject, "Warning", "Sfx_timer_warning_loop", 1, true);
			}
			break;

		}
	}
	
	/// <summary>
	/// Stops the outro montage, then starts the same music and background loops that
	/// OnCompleteIntro starts.
	/// </summary>
	void OnCompleteOutro()
	{
		StopCinematicsAudio();
		AudioManager.Instance.Play(gameObject, "Music_in_Game", "Music_Train_ingame_loop_2", 0.4f, true);
		AudioManager.Instance.Play(gameObject, "Background", "Sfx_trainstation_background_sounds_loop", 0.3f, true);
		
	}
	
	void StopCinematicsAudio()
	{
		AudioManager.Instance.Stop(gameObject, "Cinematics");
	}
	
	/// <summary>
	/// Clears whatever the Cinematics channel holds before starting the intro montage, which is
	/// played with the flag false, unlike the looping clips.
	/// </summary>
	void PlayIntro()
	{
		AudioManager.Instance.Stop(gameObject, "Cinematics");	
		AudioManager.Instance.Play(gameObject, "Cinematics", "Sfx_train_intro_montage_audio", 1, false);
	}
	
	/// <summary>
	/// Unlike PlayIntro, this calls StopAll instead of stopping only the Cinematics channel before
	/// the outro montage starts.
	/// </summary>
	void PlayOutro()
	{
		AudioManager.Instance.StopAll();
		AudioManager.Instance.Play(gameObject, "Cinematics", "Sfx_train_outro_montage_audio", 1, false);
		
	}
	
	/// <summary>
	/// Unlike OnCompleteOutro, this leaves the Cinematics channel alone. Cutting the intro montage
	/// short is left to the SkipCinematic handler.
	/// </summary>
	void OnCompleteIntro()
	{
		AudioManager.Instance.Play(gameObject, "Music_in_Game", "Music_Train_ingame_loop_2", 0.4f, true);
		AudioManager.Instance.Play(gameObject, "Background", "Sfx_trainstation_background_sounds_loop", 0.3f, true);
	}
	
	/// <summary>
	/// Wired to "MissMatch". It passes null extraData, which the Strike case never reads.
	/// </summary>
	void OnFail()
	{
		PlayAudio(AudioTrain.Strike,null);
	}
	
	/// <summary>
	/// Wired to "Match", and the Success case likewise ignores the null extraData.
	/// </summary>
	void OnSuccess()
	{
		PlayAudio(AudioTrain.Success, null);
	}
	
	void Update () 
	{
	
	}
}
