/*
 * Drives a scene change. It swaps to a loading or transition scene, makes sure the target scene's
 * asset bundles and shared dependencies are loaded, then loads the target scene asynchronously.
 * Meanwhile it feeds progress, status text and a remaining-time estimate to the loading UI.
 * LoadLevel resolves the bundle and starts LoadLevelRoutine, which in bundle builds runs
 * UpdateUILoadingForBundles alongside the downloads. The bundle phase fills the first 90% of the
 * progress bar and the scene load fills the last 10%. m_bundle remembers which scene bundle is
 * loaded between calls, so an unchanged bundle is neither unloaded nor reloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Lorrorio.Core;
using Lorrorio.Unity.BuildTools;

/// <summary>
/// SceneManager.
/// </summary>
public class SceneManager : IndestructibleSingletonBehaviour<SceneManager>
{
// CONSTANTS
	private const float BUNDLE_PROGRESS_BAR_AMT		= 0.9f;
	/// <summary>
	/// The two shares sum to 1: bundle work covers 0 to 0.9 of the bar and scene loading covers 0.9
	/// to 1.
	/// </summary>
	private const float SCENE_PROGRESS_BAR_AMT		= 0.1f;
// SCENE BUNDLES
	private string m_bundle							= string.Empty;
	/// <summary>
	/// Bundles loaded ahead of the scene bundle; only assigned when the app uses bundles.
	/// </summary>
	private string[] m_dependencies					= new string[0];
	/// <summary>
	/// Scene name to bundle name cache, filled by SetBundleForScene and by LoadLevel's lookup.
	/// </summary>
	private Dictionary<string, string> m_sceneBundles = new Dictionary<string, string>();
// PREVIOUS LEVEL
	private string m_previousLevel					= string.Empty;
// PUBLIC MEMBERS:
	public string previousLevel						{ get { return m_previousLevel; } }
// LOADING TIME
	private UILoadingTime m_loadingTime;
	/// <summary>
	/// Seconds accumulated by both progress loops and used for the remaining-time estimate.
	/// </summary>
	private float m_time;
	
	
	public void SetDependencies (string[] dependencies)
	{
		// In builds without bundles the call is ignored, so m_dependencies stays empty there.
		if (BuildInfo.AppNeedsBundles) {
			m_dependencies = dependencies;
		}
	}
	
	public void SetBundleForScene(string scene, string bundle)
	{
		// A repeated scene name overwrites its mapping instead of making Add throw.
		if (m_sceneBundles.ContainsKey(scene)) {
			m_sceneBundles[scene] = bundle;
		} else {
			m_sceneBundles.Add(scene, bundle);
		}
	}
	
	public void LoadLevel (string level, string bundle = "", bool loadingScreen = true, bool reverse = false)
	{
		// An empty bundle is taken from the cache, or else asked of AssetBundleController and then
		// cached, so later loads of the same level skip that lookup.
		if (string.IsNullOrEmpty(bundle)) {
			if (m_sceneBundles.ContainsKey(level)) {
				bundle = m_sceneBundles[level];
			} else {
				bundle = AssetBundleController.GetBundleName(level);
				SetBundleForScene(level, bundle);
			}
		}
		StartCoroutine(LoadLevelRoutine(level, bundle, loadingScreen, reverse));
	}
	
	public void ShowLoading(bool e)
	{
		// Shows or hides the first object tagged UI, if there is one.
		GameObject go = GameObject.FindGameObjectWithTag("UI");
		if (go != null) {
			go.SetActive(e);
		}
	}

	private IEnumerator LoadLevelRoutine (string level, string bundle = "", bool loadingScreen = true, bool reverse = false)
	{
		// Captured before leaving, so it names the scene the player came from; it becomes the
		// title when the level has no job.
		m_previousLevel = Application.loadedLevelName;
		
		string loadingScene = "Loading";
		if (loadingScreen) {
			Application.LoadLevel(loadingScene); // Just loading screen and not transition
		} else {
			Application.LoadLevel("ArcticTransition");
		}
		
		// Add swap atlases into every level as secondary, non destroyed scene for loading scenes
		Application.LoadLevelAdditive("SwapAtlases");
		
		// The loading scene's objects are only found once a frame has passed after
		// Application.LoadLevel.
		yield return null;
		
		// Set Loading Scene Title
		JobType job = Job.GetTypeFromLevelName(level);
		UILoading loading = FindObjectOfType(typeof(UILoading)) as UILoading;
		if (loading) {
			if (job == JobType.UNKNOWN) {
				loading.SetLoading(m_previousLevel);
			} else {
				loading.SetLoading(job);
			}
		}

		SceneTransitionController sceneTransitionController = FindObjectOfType(typeof(SceneTransitionController)) as SceneTransitionController;
		if (sceneTransitionController) {
			sceneTransitionController.StartLoading(reverse);
		}
		
		yield return new WaitForEndOfFrame();

		// BUNDLES
		if (BuildInfo.AppNeedsBundles) {
			m_loadingTime = FindObjectOfType(typeof(UILoadingTime)) as UILoadingTime;
			// Start download & unpack process for bundles
			while (SingletonBehaviour<AssetBundleController>.Instance.manifest == null) {
				yield return null; // Wait for valid manifest file
			}
			
			// Unload Scene Bundle
			if (m_bundle != bundle && !string.IsNullOrEmpty(m_bundle)) {
				SingletonBehaviour<AssetBundleController>.Instance.UnloadBundle(m_bundle, true);
				m_bundle = string.Empty;
			}
			
			List<string> required = new List<string>(m_dependencies);
			// required is what the progress coroutine tracks: the dependencies plus the new scene
			// bundle.
			if (m_bundle != bundle && !string.IsNullOrEmpty(bundle)) {
				required.Add(bundle);
			}
			// Started by name so the matching StopCoroutine string call below can end its endless
			// loop.
			StartCoroutine("UpdateUILoadingForBundles", required.ToArray());	// Download progress
			// Dependencies load one after another, each awaited before the next starts.
			for (int i = 0; i < m_dependencies.Length; i++) {
				yield return StartCoroutine( SingletonBehaviour<AssetBundleController>.Instance.LoadBundle(m_dependencies[i]) );
			}
			if (m_bundle != bundle && !string.IsNullOrEmpty(bundle)) {
				yield return StartCoroutine( SingletonBehaviour<AssetBundleController>.Instance.LoadBundle(bundle) );
				m_bundle = bundle;
			}
			StopCoroutine("UpdateUILoadingForBundles");
		}

		if (loading) {
			// Get rid of loading scene audio listener
			AudioListener listener = loading.GetComponentInChildren<AudioListener>();
			if (null != listener) {
				Destroy(listener);
			}

			// Keeps the loading UI alive through the scene replacement below; it is destroyed by
			// hand at the end.
			DontDestroyOnLoad(loading.gameObject);
		}

		if (sceneTransitionController) {
			DontDestroyOnLoad(sceneTransitionController.gameObject);
		}
		
		// Load Scene
		AsyncOperation async = Application.LoadLevelAsync(level);
		while (!async.isDone) {
			if (loading) {
				// Scene load progress
				float progress = async.progress * SCENE_PROGRESS_BAR_AMT + BUNDLE_PROGRESS_BAR_AMT;

				loading.SetProgress(progress);
				loading.SetStatus("loading " + bundle);
				if (this.m_loadingTime != null) {
					m_time += Time.deltaTime;
					float convert = progress * 100; // progress as a percent (0-100)
					// Simplifies to m_time / progress - m_time, the time left if the rate holds: 3
					// s elapsed at 0.6 gives 300 / 60 - 3 = 2 s.
					float result = ((100 * m_time) / convert) - m_time; // Calculate loading time
					m_loadingTime.SetTime(result);
				}
			}
			yield return 0;
		}
		if (loading) {
			loading.ShowIntro(false);
			loading.SetProgress(1);
			
			// Add swap atlases into every level as secondary, non destroyed scene for loading scenes
			Application.LoadLevelAdditive("SwapAtlases");
		}
		yield return new WaitForEndOfFrame();
		yield return 0;
		SceneTransition sceneTransition = FindObjectOfType(typeof(SceneTransition)) as SceneTransition;
		if (sceneTransition) {
			// Tells the transition to play its outro; nothing fails if no component handles the
			// message.
			sceneTransition.SendMessage("OnBeginOutro", SendMessageOptions.DontRequireReceiver);
		}
		if (BuildInfo.AppNeedsBundles) {
			for (int i=0; i < m_dependencies.Length; i++) {
				// Only these two dependencies are released once the scene is up; the others stay
				// loaded.
				if (m_dependencies[i].Equals("core.unity3d") || m_dependencies[i].Equals("buildings.unity3d")) {
					SingletonBehaviour<AssetBundleController>.Instance.UnloadBundle(m_dependencies[i]);
				}
			}
		}
		if (loading) {
			Destroy(loading.gameObject);
		}

		// Without bundles, unused assets are freed and a garbage collection is forced after the
		// switch.
		if (!BuildInfo.AppNeedsBundles) {
			yield return Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}
	
	/// <summary>
	/// Polls once per frame until stopped by name from LoadLevelRoutine; ends at once if no
	/// UILoading exists.
	/// </summary>
	private IEnumerator UpdateUILoadingForBundles (string[] bundles)
	{
		if (BuildInfo.AppNeedsBundles) {
			UILoading loading = FindObjectOfType(typeof(UILoading)) as UILoading;
			if (!loading)
				yield break;
			for(;;) {
				float progress = SingletonBehaviour<AssetBundleController>.Instance.GetProgressForBundles (bundles);
				// Scales bundle progress into the first 90% of the bar.
				loading.SetProgress(progress * BUNDLE_PROGRESS_BAR_AMT);
				if (this.m_loadingTime != null) {
					m_time += Time.deltaTime;
					float convert = progress * BUNDLE_PROGRESS_BAR_AMT * 100; // progress as a percent (0-100)
					float result = ((100 * m_time) / convert) - m_time; // Calculate loading time
					m_loadingTime.SetTime(result);
				}
				// Shows the name of the first bundle found in LOADING state, if any.
				foreach (KeyValuePair<string, AssetBundleRef> pair in SingletonBehaviour<AssetBundleController>.Instance.bundles) {
					if (pair.Value.state == BundleDownloadState.LOADING) {	// Loading if LOADING
						loading.SetStatus("downloading " + pair.Value.name);
						break;
					}
				}
				yield return 0;
			}
		}
	}
}
