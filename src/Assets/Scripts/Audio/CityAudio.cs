/*
 * Plays the city screen's sound through AudioManager, using five named sources that Awake creates
 * on this object. Start begins the looping music and two ambient layers. Each "Audio" message
 * carries a sound kind and an id string, and PlayAudio turns that pair into a one-shot or a loop.
 * Update keeps this object at the camera and crossfades the two ambient layers by zoom. The
 * message listener is removed in OnDestroy.
 */
using UnityEngine;

public class CityAudio : MonoBehaviour
{
	public enum Audio {
		PurchaseNeighborhood,
		LaunchMinigame,	
		SelectBuilding,
		SelectEmpty,
		Contruction,
		Decoration,
		RewindBrick
	};

	/// <summary>
	/// Main camera transform; Update copies its position to this object every frame.
	/// </summary>
	private Transform cam = null;
	/// <summary>
	/// Zoom component on the main camera; its targetZoom sets the ambient volumes in Update.
	/// </summary>
	private CameraZoom m_zoom = null;

	void Awake() {
		Messenger<Audio, string>.AddListener ("Audio", PlayAudio);

		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "UI");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Music");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "Brick");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "BGClose");
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource (gameObject, "BGFar");

		cam = Camera.main.transform;
		if(cam) {
			m_zoom = cam.GetComponent<CameraZoom> ();
		}
	}

	void Start ()
	{
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Music", 
			"sfx_Music_city_background_loop", 0.4f, true);
		// Both ambient layers start at volume 1 here, but Update overrides their volumes from the
		// zoom on every frame.
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "BGClose", 
			"Sfx_City_background_sounds_close_loop", 1f, true, 1f, false, 1f, 130.0f);
		SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "BGFar", 
			"Sfx_City_background_sounds_far_loop", 1f, true, 1f, false, 120.0f, 170.0f);
	}

	void OnDestroy() {
		Messenger<Audio, string>.RemoveListener ("Audio", PlayAudio);
	}

	void PlayAudio(Audio audio, string id) {
		switch (audio) {
		case Audio.PurchaseNeighborhood:
			BuildingUnlocked (id);
			break;
		case Audio.LaunchMinigame:
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI", 
				"Sfx_mini_Game_indicator_selected");
			break;
		case Audio.SelectEmpty:
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI", 
				"Sfx_empty_lot_selected");
			break;
		case Audio.Contruction:
			// Construction and rewind share the Brick source. "Stop" only silences it; any other
			// id stops the source first and then starts this clip, which ends whatever the other
			// kind left playing.
			if ("Stop" == id) {
				SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Brick");
			} else {
				SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Brick");
				SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Brick", 
					"Sfx_brick_by_brick_construction");
			}
			break;
		case Audio.Decoration:
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI", 
				"Sfx_decoration_placed");
			break;
		case Audio.RewindBrick:
			if ("Stop" == id) {
				SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Brick");
			} else {
				SingletonBehaviour<AudioManager>.Instance.Stop (gameObject, "Brick");
				SingletonBehaviour<AudioManager>.Instance.Play (gameObject, "Brick",
					"Sfx_rewind_brick_by_brick");
			}
			break;
		case Audio.SelectBuilding:
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI", "Sfx_building_selected");
			break;
		default:
			break;
		}
	}

	void Update() {
		transform.position = cam.position;
		// Both layers are capped at 0.6 and fade opposite ways. For targetZoom 0.3, BGClose gets
		// 0.3 and BGFar gets 0.7, clamped to 0.6. For 0.8, BGClose is clamped to 0.6 and BGFar
		// gets 0.2.
		SingletonBehaviour<AudioManager>.Instance.Volume (gameObject, "BGClose",
			Mathf.Clamp (m_zoom.targetZoom, 0.0f, 0.6f));
		SingletonBehaviour<AudioManager>.Instance.Volume (gameObject, "BGFar", 
			Mathf.Clamp(1.0f -m_zoom.targetZoom, 0.0f, 0.6f));
	}

	void BuildingUnlocked(string id) {
		// Four landmark ids each have their own unlock clip. Any other id goes to the default case
		// and plays the generic neighborhood clip; a null id also lands there.
		switch(id) {
		case "A01":
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI",
				"Sfx_landmark_unlocked_airport");
			break;
		case "C01":
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI",
				"Sfx_landmark_unlocked_stadium");
			break;
		case "H01":
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI",
				"Sfx_landmark_unlocked_coast_guard");
			break;
		case "P01":
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI",
				"Sfx_landmark_unlocked_thief_raid");
			break;
		default:
			SingletonBehaviour<AudioManager>.Instance.PlayOneShot (gameObject, "UI",
				"Sfx_neighborhood_unlocked");
			break;
		}
	}
}
