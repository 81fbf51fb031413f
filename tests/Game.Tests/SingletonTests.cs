using System;
using UnityEngine;
using Xunit;

public class SingletonTests : IDisposable
{
	public SingletonTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	[Fact]
	public void AnIndestructibleSingletonOutlivesLevelsAndAnyCopy()
	{
		SceneManager first = SceneManager.Instance;
		GameObject copy = new GameObject("copy");
		copy.AddComponent<SceneManager>();

		Application.LoadLevel("Next");
		Engine.Step();

		Assert.True(first != null);
		Assert.True(copy == null);
		Assert.Same(first, SceneManager.Instance);
	}
}
