using UnityEngine;
using Xunit;

/// <summary>The Menu scene's jobs, each played through the example's commands.</summary>
public class MenuJobTests
{
	[Fact]
	public void StartShowsMainMenuWithMusic()
	{
		Play play = new Play();
		Assert.Equal("scene Menu, menu MenuMain", play.Run("menu").Trim());
		AudioSource music = GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground;
		Assert.True(music.isPlaying);
		Assert.False(music.mute);
	}
}
