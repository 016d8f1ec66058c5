/*
 * Drives the Menu scene through Play's typed commands (click, show, menu, wait) and checks the
 * results on the audio, quality, storage, profile and store singletons and on Application's
 * fields. Each test starts a fresh game in a new save folder. Passing an existing folder to Play
 * starts the game again over that save, which is how these tests check that a choice was
 * remembered.
 */
using UnityEngine;
using Xunit;

/// <summary>What the Menu scene offers, each played through the example's commands.</summary>
public class MenuTests
{
	static GameEngineAudio Audio
	{
		get { return GameEngineSingleton<GameEngineAudio>.Instance; }
	}

	[Fact]
	public void StartShowsMainMenuWithMusic()
	{
		Play play = new Play();
		// A fresh start opens the main menu with the background music playing and not muted.
		Assert.Equal("scene Menu, menu MenuMain", play.Run("menu").Trim());
		Assert.True(Audio.audioSourceBackground.isPlaying);
		Assert.False(Audio.audioSourceBackground.mute);
	}

	[Fact]
	public void SoundOffFromMainMenuAndOnFromOptionsIsRemembered()
	{
		Play play = new Play();
		// The main menu's audio button mutes at once, and its image then shows as off.
		play.Run("click ButtonAudio");
		Assert.True(Audio.audioSourceBackground.mute);
		Assert.Contains("image off", play.Show("ImageSoundOn"));
		play.Run("click ButtonOptions", "click ButtonSoundOff");
		Assert.True(Audio.audioSourceBackground.mute);
		play.Run("click ButtonSoundOn");
		Assert.False(Audio.audioSourceBackground.mute);
		// The test ends muted so that the restart below shows the last choice was saved.
		play.Run("click ButtonSoundOff", "click ButtonBack");

		// A Play on the same folder starts the game again over the saved data; the object itself
		// is not kept.
		new Play(Application.persistentDataPath);
		Assert.True(Audio.audioSourceBackground.mute);
	}

	[Fact]
	public void QuitPromptAbortsOrQuits()
	{
		Play play = new Play();
		play.Run("click ButtonQuit");
		Assert.Contains("menu Dialog", play.Run("menu"));
		// In the quit dialog the right button cancels, leaving the main menu and Host.quit false,
		// while the left button confirms the quit.
		play.Run("click ButtonRight");
		Assert.Contains("menu MenuMain", play.Run("menu"));
		Assert.False(Host.quit);
		play.Run("click ButtonQuit", "click ButtonLeft");
		Assert.True(Host.quit);
	}

	[Fact]
	public void StoreLinkOpensTheStore()
	{
		Play play = new Play();
		play.Run("click ButtonNewVersion");
		Assert.Equal("market://details?id=" + Application.identifier, Application.lastOpenedURL);
	}

	[Fact]
	public void MoreGamesOpensAndCloses()
	{
		Play play = new Play();
		play.Run("click ButtonMoreGames");
		Assert.Contains("menu MenuMoreGames", play.Run("menu"));
		play.Run("click ButtonBack");
		Assert.Contains("menu MenuMain", play.Run("menu"));
	}

	[Fact]
	public void BecomeAProEndsUnpaid()
	{
		Play play = new Play();
		// The right button leaves the offer without buying, so no purchase is counted, IsAPro
		// stays false and the button stays active.
		play.Run("click ButtonNoAds", "click ButtonRight");
		Assert.Contains("menu MenuMain", play.Run("menu"));
		Assert.Equal(0, GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductPurchaseCount(0, null));
		Assert.False(Menu.IsAPro);
		Assert.Contains("active", play.Show("ButtonNoAds"));
		play.Run("click ButtonOptions", "click ButtonRestorePurchases");
		Assert.Equal(0, GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductPurchaseCount(0, null));

		// With ads disabled permanently, the reloaded Menu shows the button inactive once the
		// short wait has run.
		GameEngineSingleton<GameEngineAds>.Instance.adsDisabledPermanently = true;
		Application.LoadLevel("Menu");
		play.Run("wait 0.1");
		Assert.Contains("inactive", play.Show("ButtonNoAds"));
	}

	[Fact]
	public void LeaderboardsShowFromTheHeader()
	{
		Play play = new Play();
		play.Run("click ButtonLeaderboards");
		Assert.Equal(1, GameEngineSingleton<GameEngineGameCenter>.Instance.leaderboardsShown);
	}

	[Fact]
	public void OptionsQualityIsHighlightedAndRememberedAndResetAsks()
	{
		Play play = new Play();
		play.Run("click ButtonOptions", "click ButtonQualityLow");
		Assert.Equal(GameEngineQuality.QualityLevel.Low, GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum());
		// Low quality is Unity quality level 0, and the chosen button carries the 0.67 colour that
		// the others lack.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Contains("color 0.67", play.Show("ButtonQualityLow"));
		Assert.DoesNotContain("color 0.67", play.Show("ButtonQualityHigh"));

		play.Run("click ButtonSoundOff");
		Play.Storage.setInt("GamesPlayed", 3);
		Play.Profile.GetGameModeWithName("GameModeQuickGame").unlocked = true;
		play.Run("click ButtonResetProgress");
		Assert.Contains("menu Dialog", play.Run("menu"));
		// Close cancels the reset and leaves GamesPlayed at 3; only the dialog's right button
		// confirms it.
		play.Run("click ButtonClose");
		Assert.Contains("menu MenuOptions", play.Run("menu"));
		Assert.Equal(3, Play.Storage.getInt("GamesPlayed"));
		play.Run("click ButtonResetProgress", "click ButtonRight");
		// The confirmed reset zeroes the games count and locks quick game again.
		Assert.Equal(0, Play.Storage.getInt("GamesPlayed"));
		Assert.False(Play.Profile.GetGameModeWithName("GameModeQuickGame").unlocked);
		// The settings and the install record stay, and options shows them at once, again and after a restart.
		Assert.Equal("FREE", Play.Storage.getString("AppFirstInstallType"));
		// Checked three times: straight after the reset, after leaving and reopening options, and
		// after a restart on the same save.
		System.Action settingsKept = () =>
		{
			Assert.Contains("color 0.67", play.Show("ButtonQualityLow"));
			Assert.Contains("color 0.67", play.Show("ButtonSoundOff"));
			Assert.DoesNotContain("color 0.67", play.Show("ButtonSoundOn"));
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Assert.True(Audio.audioSourceBackground.mute);
		};
		settingsKept();
		play.Run("click ButtonBack", "click ButtonOptions");
		settingsKept();
		play = new Play(Application.persistentDataPath);
		play.Run("click ButtonOptions");
		settingsKept();
		Assert.Equal(0, Play.Storage.getInt("GamesPlayed"));
		Assert.False(Play.Profile.GetGameModeWithName("GameModeQuickGame").unlocked);
	}
}
