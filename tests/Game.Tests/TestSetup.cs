using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the player starts it: the start (Boot) plays the first scene, whose preloader sets the bundles the game
/// depends on, and SceneManager loads them before the hub (once a launch); a level is then loaded through SceneManager,
/// as the game's buttons load it.
/// </summary>
public static class Launch
{
	public static void Level(string level, System.Action build = null)
	{
		if (build != null)
			UnityEngine.Engine.Levels[level] = build;
		if (!SceneManager.Exists)
			Assert.True(Boot.Run(3000, name => { }, progress => { }));
		if (UnityEngine.Application.loadedLevelName == level) return;
		SceneManager.Instance.LoadLevel(level);
		for (int i = 0; i < 100 && (UnityEngine.Application.loadedLevelName != level || UnityEngine.Object.FindObjectOfType<UILoading>() != null); i++)
			UnityEngine.Engine.Step();
	}
}
