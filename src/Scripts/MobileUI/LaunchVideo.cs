/*
 * Broadcasts InitVideo with videoName on each click, and once automatically on the first start,
 * after setting and saving the TrailerVideo preference.
 */
using UnityEngine;

/**
 *
 * Starts a video player
 */

[RequireComponent(typeof(BoxCollider))]
public class LaunchVideo : MonoBehaviour
{
  const string SAVE_KEY = "TrailerVideo";

  public string videoName = string.Empty;

  void Start()
  {
    bool played = PlayerPrefs.GetInt(SAVE_KEY, (int)0) == 1;

    if (!played)
    {
      PlayerPrefs.SetInt(SAVE_KEY, (int)1);
      PlayerPrefs.Save();
      OnClick();
    }
  }

  void OnClick()
  { 
    Messenger<string>.Broadcast ("InitVideo", videoName, MessengerMode.DONT_REQUIRE_LISTENER);
  }
  
}
