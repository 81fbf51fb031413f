using System;
using UnityEngine;
using Xunit;

public class AudioTests : IDisposable
{
	public AudioTests() { Engine.Reset(); }
	public void Dispose() { Engine.Reset(); }

	// The scene's AudioManager with the clips set in its inspector.
	static AudioManager Manager(params string[] clips)
	{
		GameObject go = new GameObject("AudioManager");
		go.SetActive(false);
		AudioManager manager = go.AddComponent<AudioManager>();
		manager.clip = Array.ConvertAll(clips, name => new AudioClip { name = name });
		go.SetActive(true);
		return manager;
	}

	static AudioSource Source(GameObject target, string name)
	{
		return AudioManager.Instance.GetAudioSource(target, name);
	}

	static string Clip(GameObject target, string name)
	{
		AudioSource source = Source(target, name);
		return source.isPlaying && source.clip != null ? source.clip.name : null;
	}

	// ---------------------------------------------------------------- job 1: the audio manager

	[Fact]
	public void AClipIsPlayedByNameOnASourceAddedToAnObject()
	{
		AudioManager manager = Manager("Sfx_Music_in_game_loop");
		GameObject car = new GameObject("Car");
		manager.AddAudioSource(car, "Music_in_Game");

		Assert.True(manager.Play(car, "Music_in_Game", "sfx_music_in_game_loop", 0.4f, true));
		Engine.Run(10);

		AudioSource source = Source(car, "Music_in_Game");
		Assert.Equal("Sfx_Music_in_game_loop", Clip(car, "Music_in_Game"));
		Assert.Equal(0.4f, source.volume);
		Assert.True(source.loop);
		Assert.True(manager.isPlaying(car, "Music_in_Game", "Sfx_Music_in_game_loop"));
		Assert.False(manager.Play(car, "Engine", "Sfx_Music_in_game_loop"));
		Assert.False(manager.Play(car, "Music_in_Game", "Sfx_unknown"));
	}

	[Fact]
	public void AOneShotPlaysAtOnceAndADelayedClipAfterItsDelay()
	{
		AudioManager manager = Manager("Sfx_Landing", "Sfx_cargo_drop");
		manager.AddAudioSource(null, "Event");
		manager.AddAudioSource(null, "Rope");

		Assert.True(manager.PlayOneShot(null, "Event", "Sfx_Landing", 0.5f));
		Assert.True(manager.PlayWithDelay(null, "Rope", "Sfx_cargo_drop", 0.5f));
		Assert.True(manager.isPlaying(null, "Event"));
		Assert.Null(Source(manager.gameObject, "Event").clip);
		Assert.False(manager.isPlaying(null, "Rope"));

		Engine.Run(30);
		Assert.Equal("Sfx_cargo_drop", Clip(manager.gameObject, "Rope"));
	}

	[Fact]
	public void PauseHoldsEverySourceUntilResume()
	{
		AudioManager manager = Manager("Sfx_engine_loop", "Sfx_boost");
		manager.AddAudioSource(null, "Engine");
		manager.AddAudioSource(null, "Boat");
		manager.Play(null, "Engine", "Sfx_engine_loop", 1f, true);
		Engine.Run(5);

		manager.Pause();
		Assert.False(manager.isPlaying(null, "Engine"));
		Assert.True(manager.Play(null, "Boat", "Sfx_boost"));
		Assert.False(manager.isPlaying(null, "Boat"));

		manager.Resume();
		Assert.True(manager.isPlaying(null, "Engine"));
		Assert.False(manager.isPlaying(null, "Boat"));
	}

	[Fact]
	public void MuteIsKeptInTheUserAndGivesTheVolumesBack()
	{
		AudioManager manager = Manager("Sfx_engine_loop");
		manager.AddAudioSource(null, "Engine");
		manager.Play(null, "Engine", "Sfx_engine_loop", 0.6f, true);

		manager.Mute(true);
		Assert.True(User.Instance.mute);
		Assert.Equal(0f, Source(manager.gameObject, "Engine").volume);
		manager.Volume(null, "Engine", 1f);
		Assert.Equal(0f, Source(manager.gameObject, "Engine").volume);

		manager.Mute(false);
		Assert.False(manager.IsMute());
		Assert.Equal(0.6f, Source(manager.gameObject, "Engine").volume);
		manager.Volume(null, "Engine", 0.3f);
		Assert.Equal(0.3f, Source(manager.gameObject, "Engine").volume);
	}

	[Fact]
	public void AManagerOfAMutedUserPlaysSilently()
	{
		User.Instance.mute = true;
		AudioManager manager = Manager("Sfx_engine_loop");
		manager.AddAudioSource(null, "Engine");

		manager.Play(null, "Engine", "Sfx_engine_loop", 0.6f, true);
		Assert.True(manager.isPlaying(null, "Engine"));
		Assert.Equal(0f, Source(manager.gameObject, "Engine").volume);
	}
}
