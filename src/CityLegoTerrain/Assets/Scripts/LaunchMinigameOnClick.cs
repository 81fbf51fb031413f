/*
 * A grid button that launches a minigame at the difficulty it was given. The difficulty setter
 * keeps the value only when the tutorial stage is Completed or ShowVehicleUnlocked and uses 0
 * otherwise. It also names the star sprite from the stored value.
 */
using UnityEngine;

public class LaunchMinigameOnClick : UI3DButton 
{
	public JobType type;
	public UISprite spriteDifficulty;
	int m_difficulty;

	public GameObject blurImage; 

	public int difficulty
	{
		get { return m_difficulty; }
		set 
		{ 
			if (SingletonBehaviour<User>.Instance.GetTutorialStage() == TutorialStage.Completed || SingletonBehaviour<User>.Instance.GetTutorialStage() == TutorialStage.ShowVehicleUnlocked) {
			 	m_difficulty = value;
			} else {
				m_difficulty = 0;
			}
				
			string appendChar = "Star";
			if (m_difficulty + 1 > 1) {
				appendChar = "Stars";
			}

			if(spriteDifficulty)
			{
				// The sprite name is the star count plus a suffix: difficulty 0 gives "1Star" and
				// difficulty 2 gives "3Stars".
				spriteDifficulty.spriteName = (m_difficulty + 1).ToString() + appendChar;
				spriteDifficulty.MakePixelPerfect();
			}
		}
	}

	public void OnClick()
	{
		if(enabled)
		{
			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.LaunchMinigame,null, MessengerMode.DONT_REQUIRE_LISTENER);
			// Turning off the collider stops a second click from launching again while the scene
			// loads.
			collider.enabled = false;
			SingletonBehaviour<User>.Instance.Save();
			LaunchMinigame();
		}
	}

	void LaunchMinigame()
	{
		SingletonBehaviour<User>.Instance.CurrentJobType = type; 
		SingletonBehaviour<MinigameLauncher>.Instance.Launch(type, difficulty);
	}
}
