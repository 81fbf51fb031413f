/*
 * While the object exists it listens for InitVideo and plays the named video full screen on black,
 * stopping when the user gives input.
 */
using UnityEngine;

public class VideoPlayer : MonoBehaviour
{
	void Awake()
	{
		Messenger<string>.AddListener("InitVideo", OnInitVideo);
	}

	void OnDestroy()
	{
		Messenger<string>.RemoveListener("InitVideo", OnInitVideo);
	}

	void OnInitVideo(string videoName)
	{
		Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
	}
}
