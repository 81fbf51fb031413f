using UnityEngine;

/// <summary>
/// Plays the interface sounds that the game broadcasts with Messenger&lt;UIAudio.Audio&gt; "UI_Audio".
/// </summary>
public class UIAudio : MonoBehaviour
{
	public enum Audio
	{
		CountDown,
		CountDownGo,
		FailureJingle,
		GenericSelection,
		NoStud,
		PieceCollected,
		StudCollected,
		SucessJingle,
		UnlockedElement,
	}

	void Awake()
	{
		Messenger<Audio>.AddListener("UI_Audio", PlayAudio);
		SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "UI");
	}

	void OnDestroy()
	{
		Messenger<Audio>.RemoveListener("UI_Audio", PlayAudio);
	}

	void PlayAudio(Audio audio)
	{
		SingletonBehaviour<AudioManager>.Instance.PlayOneShot(gameObject, "UI", GetClipName(audio));
	}

	public static string GetClipName(Audio audio)
	{
		switch (audio)
		{
		case Audio.CountDown:
			return "Sfx_starting_countdown_1_2_3";
		case Audio.CountDownGo:
			return "Sfx_starting_countdown_go";
		case Audio.FailureJingle:
			return "Sfx_failure_jingle";
		case Audio.GenericSelection:
			return "Sfx_generic_selection";
		case Audio.NoStud:
			return "Sfx_no_stud";
		case Audio.PieceCollected:
			return "Sfx_piece_collected";
		case Audio.StudCollected:
			return "Sfx_stud_collected";
		case Audio.SucessJingle:
			return "Sfx_success_jingle";
		case Audio.UnlockedElement:
			return "Sfx_unlocked_element";
		}
		return null;
	}
}
