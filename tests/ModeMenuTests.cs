/*
 * Plays the game-mode menus through Play's commands after writing counters straight into storage,
 * then checks locks, music, saved choices and the level that loads. Reached writes a counter and
 * runs the reward check, so unlocks happen without playing a level. The rewards list puts locked
 * rows before unlocked ones, so its order changes as items unlock. RowItem and Row therefore find
 * a row by the item's name rather than by a fixed position.
 */
using UnityEngine;
using Xunit;

/// <summary>What the game-mode menus offer (select, quick game, events, party, rewards), played through the example's commands.</summary>
public class ModeMenuTests
{
	/// <summary>A fresh game with a counter reached and the rewards checked, as after playing.</summary>
	static Play Reached(string counter, int value)
	{
		Play play = new Play();
		Play.Storage.setInt(counter, value);
		// The check runs after the write so that it sees the new counter value.
		GameEngineSingleton<RewardManager>.Instance.CheckForEarnedReward();
		return play;
	}

	static GameModeDefinition Mode(string name)
	{
		return Play.Profile.GetGameModeWithName(name);
	}

	static RewardItem RowItem(int index)
	{
		// Reads the reward item behind the index-th row of the open rewards menu; a MenuReward
		// must be in the scene and a row must exist at that index.
		return Object.FindObjectOfType<MenuReward>().scrollRect.content.GetChild(index).GetComponent<NodeRewardItem>().rewardItem;
	}

	/// <summary>The path of the rewards list row showing the item.</summary>
	static string Row(string item)
	{
		int i = 0;
		// Scans from the top until the names match, so the item must be in the list.
		while (RowItem(i).name != item)
			i++;
		return "ScrollViewRewards/Content/" + i + "/";
	}

	[Fact]
	public void GameModeSelectLocksButtonsAndPlaysItsMusic()
	{
		Play play = new Play();
		Assert.Contains("playing MusicMenu", play.Show("GameEngineAudio"));
		play.Run("click ButtonPlay");
		Assert.Contains("playing MusicGameMode", play.Show("GameEngineAudio"));
		// On a fresh game the party button is hidden, and events, quick game and rewards are
		// dimmed to alpha 0.3 and cannot be clicked.
		Assert.Contains(", inactive", play.Show("ButtonParty"));
		Assert.Contains("alpha 0.3 not interactable", play.Show("ButtonEvents"));
		Assert.Contains("alpha 0.3 not interactable", play.Show("ButtonQuickGame"));
		Assert.Contains("alpha 0.3 not interactable", play.Show("ButtonRewards"));
		Assert.Contains("menu MenuMain", play.Run("click ButtonBack"));

		// Finishing the tutorial and three games, followed by a reward check, opens party and
		// rewards; the party menu switches to its own music.
		Play.Storage.setInt("TutorialFinished", 1);
		Play.Storage.setInt("GamesPlayed", 3);
		GameEngineSingleton<RewardManager>.Instance.CheckForEarnedReward();
		play.Run("click ButtonPlay", "click ButtonParty");
		Assert.Contains("playing MusicParty", play.Show("GameEngineAudio"));
		play.Run("click ButtonBack");
		Assert.Contains("\"PARTY\", active, alpha 1", play.Show("ButtonParty"));
		Assert.Contains(", alpha 1", play.Show("ButtonRewards"));
	}

	[Fact]
	public void QuickGameLevelsOpenInTurnOrByVideoAndNextStartsTheSavedOne()
	{
		Play play = Reached("TutorialFinished", 1);
		// After the tutorial, page 1 holds Tower, still locked, so Next cannot start it.
		play.Run("click ButtonPlay", "click ButtonQuickGame", "page ScrollViewLevels 1");
		Assert.Contains("not interactable", play.Show("ButtonNext"));
		// Watching the video unlocks Tower: its lock panel hides and Next becomes clickable.
		play.Run("click ScrollViewLevels/Content/1/ButtonWatchVideo", "wait 0.1");
		Assert.Contains("PanelLocked (inactive)", play.Show("ScrollViewLevels/Content/1"));
		Assert.DoesNotContain("not interactable", play.Show("ButtonNext"));
		// Page 2 is Storm, which stays locked because Tower is not finished.
		play.Run("page ScrollViewLevels 2");
		Assert.Contains("not interactable", play.Show("ButtonNext"));

		// One star finishes Tower. Leaving from page 1 saves Tower as the quick-game level, and on
		// return Storm's lock panel is hidden and Next loads Tower.
		Play.Profile.SetLevelStars(Mode("GameModeQuickGame"), null, Play.Profile.GetLevelDefinitionByName("LevelTower"), 1);
		play.Run("page ScrollViewLevels 1", "click ButtonBack");
		Assert.Equal("LevelTower", Play.Storage.getString("QuickGame_Level"));
		play.Run("click ButtonQuickGame");
		Assert.Contains("page 1 of 3", play.Show("ScrollViewLevels"));
		Assert.Contains("PanelLocked (inactive)", play.Show("ScrollViewLevels/Content/2"));
		play.Run("click ButtonNext", "wait 0.1");
		Assert.Equal("LevelTower", Application.loadedLevelName);
	}

	[Fact]
	public void EventsWelcomeThenFilteredListsWithLocksAndRememberedChoice()
	{
		// In the rewards test the events button stays dimmed until the rewards menu has been
		// opened, so the visited flag is set here first.
		Play play = Reached("LandingsSuccessful", 2);
		Play.Storage.setBool("HasVisitedRewardsMenu", true);
		play.Run("click ButtonPlay", "click ButtonEvents");
		// The first visit shows a welcome panel whose Next reads CONTINUE; the list after it holds
		// Alps and Canyon but not City.
		Assert.StartsWith("PanelWelcome: active", play.Show("PanelWelcome"));
		Assert.Contains("\"CONTINUE\"", play.Show("ButtonNext"));
		play.Run("click ButtonNext");
		string events = play.Show("ScrollViewEvents/Content");
		Assert.Contains("ALPS", events);
		Assert.Contains("CANYON", events);
		Assert.DoesNotContain("CITY", events);
		// Page 1 of the Alps levels is locked, so Next is disabled.
		play.Run("page ScrollViewEventLevels 1");
		Assert.Contains("not interactable", play.Show("ButtonNext"));

		play.Run("page ScrollViewEvents 1");
		// Canyon's first level asks for Alps to be finished. Its rewards link opens MenuReward,
		// and coming back keeps Canyon selected.
		Assert.Contains("Finish event \"Alps\"", play.Show("ScrollViewEventLevels/Content/0/Condition1/LabelText"));
		Assert.Contains("menu MenuReward", play.Run("click ButtonShowRewards"));
		play.Run("click ButtonBack");
		Assert.Contains("page 1 of 2", play.Show("ScrollViewEvents"));

		EventDefinition alps = Play.Profile.eventDefinitions[0];
		// One star on the first Alps level opens the second. The chosen event and level pages
		// reopen together with PLAY, and Next loads Summit.
		Play.Profile.SetLevelStars(Mode("GameModeEvents"), alps, alps.levels[0], 1);
		play.Run("page ScrollViewEvents 0", "page ScrollViewEventLevels 1", "click ButtonBack", "click ButtonEvents");
		Assert.Contains("page 1 of 2", play.Show("ScrollViewEventLevels"));
		Assert.Contains("\"PLAY\"", play.Show("ButtonNext"));
		play.Run("click ButtonNext", "wait 0.1");
		Assert.Equal("LevelSummit", Application.loadedLevelName);
	}

	[Fact]
	public void PartyRoundRanksPlayersAndResetClearsIt()
	{
		Play play = Reached("GamesPlayed", 3);
		// Start with no players set up shows the not-configured label; configuring and then Next
		// lands on Harbour.
		play.Run("click ButtonPlay", "click ButtonParty", "click ButtonStart");
		Assert.Contains(", active", play.Show("LabelNotConfigured"));
		play.Run("click ButtonConfigure", "click ButtonNext");
		Assert.Contains("\"Harbour\"", play.Show("LabelLevelName"));
		// Names are saved with zero-based keys, so the Player1 row writes Player0Name.
		play.Run("click Player1/ButtonState", "click Player2/ButtonState", "type Player1/InputName ANNA");
		Assert.Equal("ANNA", Play.Storage.getString("Player0Name"));

		// After two simulated plays the label reads round 2, the two enabled players rank 1st and
		// 2nd, and exactly one round win is counted between them.
		play.Run("click ButtonSimulate", "click ButtonSimulate");
		Assert.Contains("\"Round 2\"", play.Show("LabelRound"));
		string ranks = play.Show("Player1/Content/LabelRankRound") + play.Show("Player2/Content/LabelRankRound");
		Assert.Contains("\"1st\"", ranks);
		Assert.Contains("\"2nd\"", ranks);
		Assert.Equal(1, Play.Profile.partyPlayers[0].wonRounds + Play.Profile.partyPlayers[1].wonRounds);

		// Reset asks first. The right button confirms it, which clears the round number, the rank
		// labels and the wins, and Start then loads Harbour.
		Assert.Contains("menu Dialog", play.Run("click ButtonReset"));
		play.Run("click ButtonRight");
		Assert.Contains("\"Round 1\"", play.Show("LabelRound"));
		Assert.Contains("\"\"", play.Show("Player1/Content/LabelRankRound"));
		Assert.Equal(0, Play.Profile.partyPlayers[0].wonRounds + Play.Profile.partyPlayers[1].wonRounds);
		play.Run("click ButtonStart", "wait 0.1");
		Assert.Equal("LevelHarbour", Application.loadedLevelName);
	}

	[Fact]
	public void PartyRoundWhereAllTieShowsOnlyWinners()
	{
		Play play = Reached("GamesPlayed", 3);
		play.Run("click ButtonPlay", "click ButtonParty", "click ButtonStart", "click ButtonConfigure", "click ButtonNext");
		play.Run("click Player1/ButtonState", "click Player2/ButtonState", "click ButtonSimulate", "click ButtonSimulate");
		// Equal round accuracy is written directly and UpdatePlayers redraws the rows, so both
		// rows show the winner image and neither shows the loser image.
		Play.Profile.partyPlayers[0].accuracyRound = 50;
		Play.Profile.partyPlayers[1].accuracyRound = 50;
		Object.FindObjectOfType<MenuGameModePartyMode>().UpdatePlayers();
		foreach (string row in new string[] { "Player1", "Player2" })
		{
			Assert.Contains(": active", play.Show(row + "/ImageWinnerRound"));
			Assert.Contains("inactive", play.Show(row + "/ImageLoserRound"));
		}
	}

	[Fact]
	public void RewardsListLockedFirstUnlocksAndActivatesOnePerGroup()
	{
		// The tutorial and two landings unlock events, yet its button stays dimmed until the
		// rewards menu has been visited.
		Play play = Reached("TutorialFinished", 1);
		Play.Storage.setInt("LandingsSuccessful", 2);
		GameEngineSingleton<RewardManager>.Instance.CheckForEarnedReward();
		play.Run("click ButtonPlay");
		Assert.Contains("alpha 0.3", play.Show("ButtonEvents"));
		play.Run("click ButtonRewards");
		// Nine rows; the loop checks that once an unlocked row appears, every row after it is
		// unlocked too.
		Assert.Contains("9 NodeRewardItem", play.Show("ScrollViewRewards/Content"));
		for (int i = 1; i < 10; i++)
		{
			Assert.True(!RowItem(i - 1).unlocked || RowItem(i).unlocked, "locked rows first");
		}

		string salto = Row("JumpSalto");
		play.Run("wait 2");
		// After the wait the label reads 2 of 3 landings and the bar width is 133.3, which is two
		// thirds of 200.
		Assert.Contains("\"2 / 3 Successful landings\"", play.Show(salto + "LabelUnlock"));
		Assert.Contains("width 133.3", play.Show(salto + "ProgressBar"));
		// Salto needs two videos: the first leaves one to watch, and the second unlocks it.
		play.Run("click " + salto + "ButtonWatchVideo");
		Assert.Contains("\"1 VIDEO LEFT\"", play.Show(salto + "ButtonWatchVideo"));
		play.Run("click " + salto + "ButtonWatchVideo");
		Assert.True(Play.Profile.jumpDefinitions[1].unlocked);

		string red = Row("RewardTrailRed");
		string blue = Row("RewardTrailBlue");
		// The Twitter share unlocks the red trail after the wait. Activating blue then turns red
		// off, one active item per group, and red's button shows the off sprite.
		play.Run("click " + red + "ButtonTwitter", "wait 3.1");
		Assert.Contains("twitter", Application.lastOpenedURL);
		play.Run("click " + red + "ButtonActivate");
		Assert.True(Play.Profile.rewardDefinitions[2].active);
		play.Run("click " + blue + "ButtonActivate");
		Assert.True(Play.Profile.rewardDefinitions[1].active);
		Assert.False(Play.Profile.rewardDefinitions[2].active);
		Assert.Contains("sprite RewardOff", play.Show(red + "ButtonActivate"));

		// Facebook unlocks the red parachute and rating unlocks the gold star; each opens its own
		// page.
		play.Run("click " + Row("ParachuteRed") + "ButtonFacebook");
		Assert.Contains("facebook", Application.lastOpenedURL);
		play.Run("click " + Row("RewardGoldStar") + "ButtonRate");
		Assert.StartsWith("market://", Application.lastOpenedURL);
		Assert.True(Play.Profile.rewardDefinitions[3].unlocked);
		// Leaving the rewards menu lights the events button, and the visited flag survives a
		// restart.
		play.Run("click ButtonBack");
		Assert.Contains("alpha 1", play.Show("ButtonEvents"));
		new Play(Application.persistentDataPath);
		Assert.True(Play.Storage.getBool("HasVisitedRewardsMenu"));
	}
}
