using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : IDisposable
{
	public StartTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	[Fact]
	public void TheStartGoesThroughTheLoadingScreenToTheHub()
	{
		List<string> levels = new List<string>();
		List<float> progress = new List<float>();

		Assert.True(Boot.Run(3000, levels.Add, progress.Add));

		Assert.Equal(new[] { "Preloader", "Loading", "City_Mobile" }, levels);
		Assert.Contains(0.9f, progress);
		Assert.Equal(1f, progress[progress.Count - 1]);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(30, Application.targetFrameRate);
		// the bundles the factories read stay loaded; core and buildings are unloaded once the hub is in
		Assert.Equal(new[] { "characters.unity3d", "city_mobile.unity3d", "gamesvehicles.unity3d", "garagevehicles.unity3d", "sharedvehicles.unity3d", "trafficvehicles.unity3d" },
			new SortedSet<string>(AssetBundleController.Instance.bundles.Keys));
		Assert.All(AssetBundleController.Instance.bundles.Values, bundle => Assert.NotNull(bundle.assetBundle));
	}
}
