using System;
using UnityEngine;
using Xunit;

public class MessengerTests : IDisposable
{
	public MessengerTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	[Fact]
	public void AnEventNameIsFreedForOtherArgumentsOnceItsListenersAreGone()
	{
		int received = 0;
		Callback<int> onScore = v => received += v;
		Messenger<int>.AddListener("Score", onScore);
		Messenger<int>.Broadcast("Score", 5);
		Messenger<int>.RemoveListener("Score", onScore);
		Messenger<int>.RemoveListener("Score", onScore);
		Messenger<int>.Broadcast("Score", 5);
		Assert.Equal(5, received);

		string text = null;
		Callback<string> onText = t => text = t;
		Messenger<string>.AddListener("Score", onText);
		Messenger<string>.Broadcast("Score", "ten");
		Messenger<string>.RemoveListener("Score", onText);
		Assert.Equal("ten", text);
	}

	[Fact]
	public void OnlyARequiredListenerMayBeMissing()
	{
		Messenger.Broadcast("NobodyListens");
		Messenger<bool>.Broadcast("NobodyListens", true, MessengerMode.DONT_REQUIRE_LISTENER);
		Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("NobodyListens", MessengerMode.REQUIRE_LISTENER));
	}

	[Fact]
	public void ArgumentsOfAnotherTypeThanTheListenersAreRefused()
	{
		Callback<int> onAudio = v => { };
		Messenger<int>.AddListener("Audio", onAudio);
		Assert.ThrowsAny<Exception>(() => Messenger<string>.Broadcast("Audio", "x"));
		Assert.ThrowsAny<Exception>(() => Messenger<string>.AddListener("Audio", t => { }));
		Messenger<int>.RemoveListener("Audio", onAudio);
	}
}
