using System;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the first scene and no more: the levels' contents that Unity would load from scene files
/// (the boot objects of "Preloader", the loading screen of "Loading", the atlas swapper of "SwapAtlases"),
/// then steps the engine until SceneManager has taken the game to "City_Mobile".
/// </summary>
public static class Boot
{
	public const string FirstLevel = "Preloader";
	public const string HubLevel = "City_Mobile";

	public static void RegisterLevels()
	{
		Engine.Levels[FirstLevel] = BuildPreloader;
		Engine.Levels["Loading"] = BuildLoading;
		Engine.Levels["SwapAtlases"] = () => new GameObject("SwapAtlases").AddComponent<SwapAtlases>();
	}

	// The first scene: the preloader and the animation whose frame event broadcasts "Preload".
	static void BuildPreloader()
	{
		new GameObject("PreLoader").AddComponent<PreLoaderMobile>();

		GameObject intro = new GameObject("Intro");
		intro.SetActive(false);
		Animation animation = intro.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "Intro", length = 2f };
		BroadcastOnAnimationFrame broadcaster = intro.AddComponent<BroadcastOnAnimationFrame>();
		broadcaster.callback = "Preload";
		broadcaster.frame = 30;
		intro.SetActive(true);
	}

	// The loading screen: a status label and the progress bar (marker, bar texture, slider).
	static void BuildLoading()
	{
		GameObject root = new GameObject("UILoading");
		root.SetActive(false);
		root.tag = "UI";
		UILoading loading = root.AddComponent<UILoading>();
		loading.statusLabel = Child(root, "Status").AddComponent<UILabel>();

		GameObject bar = Child(root, "ProgressBar");
		bar.AddComponent<UISlider>();
		LoadingProgress progress = bar.AddComponent<LoadingProgress>();
		progress.marker = Child(bar, "Marker");
		progress.loadingBar = Child(bar, "Bar");
		progress.loadingBar.AddComponent<UITexture>().width = 400;
		root.SetActive(true);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Starts the first level and steps until the hub is loaded and the loading screen gone; reports each level and progress value.</summary>
	public static bool Run(int maxFrames, Action<string> onLevel, Action<float> onProgress)
	{
		RegisterLevels();
		Application.LoadLevel(FirstLevel);
		string level = null;
		float progress = -1f;
		for (int frame = 0; frame < maxFrames; frame++)
		{
			Engine.Step(0.02f);
			if (Application.loadedLevelName != level)
			{
				level = Application.loadedLevelName;
				onLevel(level);
			}
			UISlider slider = UnityEngine.Object.FindObjectOfType(typeof(UISlider)) as UISlider;
			if (slider != null && slider.value != progress)
			{
				progress = slider.value;
				onProgress(progress);
			}
			if (level == HubLevel && UnityEngine.Object.FindObjectOfType(typeof(UILoading)) == null)
			{
				return true;
			}
		}
		return false;
	}
}
