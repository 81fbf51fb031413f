using UnityEngine;

/// <summary>
/// A button that loads the level levelName through SceneManager when clicked (the city's garage and city buttons,
/// the tutorial's minigame markers).
/// </summary>
public class LoadLevelOnClick : MonoBehaviour
{
    public string levelName;
    public bool loadingScreen = true;

    public void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(levelName))
            return;

        Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
        if (collider)
            collider.enabled = false;
        SingletonBehaviour<User>.Instance.Save();
        SingletonBehaviour<SceneManager>.Instance.LoadLevel(levelName, "", loadingScreen);
    }
}
