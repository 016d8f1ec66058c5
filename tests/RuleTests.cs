/*
 * Checks the rules behind menus and levels by calling the game's own code. Most tests create a
 * fresh Play only for clean singletons and a new save folder, then set profile fields or storage
 * keys directly and read the results back. LandAt is the one path that loads a level and flies a
 * real jump. Platforms builds landing platforms and a PlatformManager in code through Host.Build.
 * Several tests start a second Play on the same folder to prove that values were written to disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the menus and levels rest on, each group of cases through the game's own code.</summary>
public class RuleTests
{
	static RewardManager Rewards
	{
		get { return GameEngineSingleton<RewardManager>.Instance; }
	}

	[Fact]
	public void PercentToStarsThresholds()
	{
		// Three stars from 83.5 up, two from 41.75 (half of 83.5) up, and one below that, even for
		// zero and negative values. The smallest step on each side shows that both thresholds are
		// inclusive.
		Assert.Equal(3, Defs.PercentToStars(100f));
		Assert.Equal(3, Defs.PercentToStars(83.5f));
		Assert.Equal(2, Defs.PercentToStars(83.49f));
		Assert.Equal(2, Defs.PercentToStars(41.75f));
		Assert.Equal(1, Defs.PercentToStars(41.74f));
		Assert.Equal(1, Defs.PercentToStars(0f));
		Assert.Equal(1, Defs.PercentToStars(-5f));
	}

	/// <summary>
	/// A quick game of Harbour up to the open parachute; the jumper is then put above the landing
	/// platform's centre plus offsetX and lands there.
	/// </summary>
	static Player LandAt(float offsetX)
	{
		Play play = new Play();
		PlayerProfile profile = Play.Profile;
		// Choosing mode, level and no event by hand replaces the menus, and the opening cinematic
		// is turned off.
		profile.selectedGameModeDefinition = profile.GetGameModeWithName("GameModeQuickGame");
		profile.selectedEventDefinition = null;
		profile.selectedLevelDefinition = profile.GetLevelDefinitionByName("LevelHarbour");
		profile.showCinematicCameraOpening = false;
		Application.LoadLevel("LevelHarbour");
		try
		{
			// The taps and waits carry the jumper to an open parachute, which the next assert
			// requires before the jumper is moved.
			play.Run("wait 0.5", "tap", "wait 0.5", "tap", "wait 1", "tap", "wait 0.5", "tap", "wait 0.2");
			Player player = Global.player;
			Assert.Equal(PlayerState.Parachute, player.state);
			LandingPlatform platform = UnityEngine.Object.FindObjectOfType<LandingPlatform>();
			// An extent of 24 gives a half-width of 12, the edge used in the accuracy test.
			Assert.Equal(24f, platform.GetHorizontalExtent());
			// The jumper is dropped from height 16, falling at 3, above the chosen offset, and the
			// three-second wait lets it land.
			player.transform.position = new Vector3(platform.GetWorldPositionX() + offsetX, 16f, 0f);
			player.body.velocity = new Vector3(0f, -3f, 0f);
			play.Run("wait 3");
			Assert.Equal(LandingResult.Success, player.finalLandingResult);
			return player;
		}
		finally
		{
			// Leaves the static reward event, as every way out of a level does.
			Global.global.hud.UnregisterCallbacks();
		}
	}

	[Fact]
	public void LandingAccuracyFallsFromTheCentreToTheHalfWidth()
	{
		// An offset of 0.3 is inside the 0.5 radius that still scores 100.
		Assert.Equal(100f, LandAt(0.3f).landingAccuracy);
		// 0.5 to 12 (half of 24) maps 100 to 0.1: 6 from the centre gives 52.2, two stars.
		Player inside = LandAt(-6f);
		// Traced: (6 − 0.5) / (12 − 0.5) ≈ 0.478 of the range, and 100 − 0.478 × 99.9 ≈ 52.22,
		// which lies between 41.75 and 83.5.
		Assert.Equal(52.2217f, inside.landingAccuracy, 3);
		Assert.Equal(2, Defs.PercentToStars(inside.landingAccuracy));
		// Beyond the half-width the map clamps at 0.1 and the accuracy is floored at 1.
		Assert.Equal(1f, LandAt(12.1f).landingAccuracy);
	}

	[Fact]
	public void EarnedRewardsCountPerGameKeyedAndFirstConditionMet()
	{
		// Only fresh storage and a fresh profile are needed; rewards are then driven by direct
		// calls.
		new Play();
		PlayerProfile profile = Play.Profile;
		GameEnginePropertyList plist = Play.Storage;
		RewardItem hero = profile.characterDefinitions[1];
		RewardItem events = profile.GetGameModeWithName("GameModeEvents");
		RewardItem salto = profile.jumpDefinitions[1];
		RewardItem alps = profile.rewardDefinitions[0];
		RewardItem party = profile.GetGameModeWithName("GameModeParty");

		// Per game (one landing in this game) against total (two landings in all).
		plist.setInt("LandingsSuccessful", 1);
		// After StartNewGame this game's count starts from zero, so the stored total of 1 unlocks
		// neither hero nor events. The next landing makes one this game and two in all, which
		// unlocks both but not salto.
		Rewards.StartNewGame();
		Rewards.CheckForEarnedReward();
		Assert.False(hero.unlocked);
		Assert.False(events.unlocked);
		Rewards.AccountForReward(RewardConditionType.LandingsSuccessful);
		Assert.True(hero.unlocked);
		Assert.True(events.unlocked);
		Assert.False(salto.unlocked);

		// Keyed counters: only "EventFinishedAlps" counts for the Alps reward, also per game.
		Rewards.AccountForReward(RewardConditionType.EventFinished, "Canyon");
		// A finish with no key leaves Alps locked, and the Canyon finish counts only under
		// EventFinishedCanyon, as the later read of 1 shows.
		Rewards.AccountForReward(RewardConditionType.EventFinished);
		Assert.False(alps.unlocked);
		// Made per game, the Alps condition ignores the stored 2 after StartNewGame. One Alps
		// finish in this game unlocks it and raises the total to 3.
		alps.conditions[0].perGame = true;
		plist.setInt("EventFinishedAlps", 2);
		Rewards.StartNewGame();
		Rewards.CheckForEarnedReward();
		Assert.False(alps.unlocked);
		Rewards.AccountForReward(RewardConditionType.EventFinished, "Alps");
		Assert.True(alps.unlocked);
		Assert.Equal(3, plist.getInt("EventFinishedAlps"));
		Assert.Equal(1, plist.getInt("EventFinishedCanyon"));

		// Conditions are alternatives: any one met unlocks (chuteRed by its second), and an item unlocks once.
		RewardItem chuteRed = profile.parachuteDefinitions[1];
		// Salto now unlocks on a crash in this game, and party and the red parachute on any crash;
		// GamesPlayed is set to 3 as well.
		RewardCondition crash = new RewardCondition { rewardConditionType = RewardConditionType.Crashes, valueRequired = 1 };
		RewardCondition crashInGame = new RewardCondition { rewardConditionType = RewardConditionType.Crashes, valueRequired = 1, perGame = true };
		salto.conditions = new RewardCondition[] { crashInGame, new RewardCondition { rewardConditionType = RewardConditionType.LandingsSuccessful, valueRequired = 2 } };
		party.conditions = new RewardCondition[] { party.conditions[0], crash };
		chuteRed.conditions = new RewardCondition[] { chuteRed.conditions[0], crash };
		plist.setInt("GamesPlayed", 3);
		List<RewardItem> unlocked = new List<RewardItem>();
		Action<RewardItem> record = unlocked.Add;
		// The handler is attached only around the two calls and is removed in finally, so later
		// tests do not record into this list.
		RewardManager.OnRewardItemUnlocked += record;
		try
		{
			Rewards.AccountForReward(RewardConditionType.Crashes);
			Rewards.CheckForEarnedReward();
		}
		finally
		{
			RewardManager.OnRewardItemUnlocked -= record;
		}
		// Each item is reported once and in this order, although both AccountForReward and
		// CheckForEarnedReward ran.
		Assert.Equal(new RewardItem[] { party, salto, chuteRed }, unlocked);
	}

	[Fact]
	public void RewardItemsUnlockByVideosLikesAndRating()
	{
		new Play();
		PlayerProfile profile = Play.Profile;
		RewardItem salto = profile.jumpDefinitions[1];
		RewardItem chuteRed = profile.parachuteDefinitions[1];
		RewardItem redTrail = profile.rewardDefinitions[2];
		RewardItem goldStar = profile.rewardDefinitions[3];

		// Salto needs two videos. At 2 it unlocks, extra videos leave 0 to watch, and setting the
		// count back to 0 does not lock it again.
		Assert.Equal(2, salto.videosToWatchLeft);
		salto.videosWatched = 1;
		Assert.False(salto.unlocked);
		Assert.Equal(1, salto.videosToWatchLeft);
		salto.videosWatched = 2;
		Assert.True(salto.unlocked);
		salto.videosWatched = 5;
		Assert.Equal(0, salto.videosToWatchLeft);
		salto.videosWatched = 0;
		Assert.True(salto.unlocked);
		// No video count set: videos never unlock.
		chuteRed.videosWatched = 3;
		Assert.False(chuteRed.unlocked);

		// A like unlocks only the items that accept that network, and, as with videos, the unlock
		// holds after the like is cleared.
		Assert.True(chuteRed.unlockableByFacebook);
		Assert.False(chuteRed.unlockableByTwitter);
		chuteRed.likedFacebook = false;
		Assert.False(chuteRed.unlocked);
		chuteRed.likedFacebook = true;
		Assert.True(chuteRed.unlocked);
		chuteRed.likedFacebook = false;
		Assert.True(chuteRed.unlocked);

		Assert.True(redTrail.unlockableByTwitter);
		Assert.False(redTrail.unlockableByRating);
		redTrail.likedTwitter = true;
		Assert.True(redTrail.unlocked);

		Assert.True(goldStar.unlockableByRating);
		Assert.False(goldStar.unlocked);
		// Rating unlocks the gold star and saves it under ItemUnlocked_RewardGoldStar; the blue
		// trail is expected to be unlocked as well at this point.
		goldStar.rated = true;
		Assert.True(goldStar.unlocked);
		Assert.True(Play.Storage.getBool("ItemUnlocked_RewardGoldStar"));
		Assert.True(profile.rewardDefinitions[1].unlocked);
	}

	[Fact]
	public void LevelsOpenInChainOrByVideo()
	{
		Play play = new Play();
		PlayerProfile profile = Play.Profile;
		GameModeDefinition quick = profile.GetGameModeWithName("GameModeQuickGame");
		GameModeDefinition party = profile.GetGameModeWithName("GameModeParty");
		LevelDefinition harbour = profile.quickGameLevelDefinitions[0];
		LevelDefinition tower = profile.quickGameLevelDefinitions[1];
		LevelDefinition storm = profile.quickGameLevelDefinitions[2];
		// Finishing the tutorial opens quick game. The lock string has one letter per level node,
		// L for locked and o for open.
		Rewards.AccountForReward(RewardConditionType.TutorialFinished);
		play.Run("click ButtonPlay", "click ButtonQuickGame");
		MenuGameModeQuickGame menu = UnityEngine.Object.FindObjectOfType<MenuGameModeQuickGame>();
		Func<string> locks = () =>
		{
			string s = string.Empty;
			foreach (Transform node in menu.panelLevelNodes)
				s += node.GetComponent<PanelLevelNode>().IsLocked() ? "L" : "o";
			return s;
		};
		Action reopen = () => play.Run("click MenuGameModeQuickGame/ButtonBack", "click ButtonQuickGame");
		Assert.Equal("oLL", locks());

		// Zero stars do not finish a level, and stars in another mode or in an event leave Tower
		// locked; only a quick-game star on Harbour opens it.
		profile.SetLevelStars(quick, null, harbour, 0);
		Assert.False(profile.IsLevelFinished(quick, null, harbour));
		profile.SetLevelStars(party, null, harbour, 1);
		profile.SetLevelStars(quick, profile.eventDefinitions[0], harbour, 1);
		reopen();
		Assert.Equal("oLL", locks());
		profile.SetLevelStars(quick, null, harbour, 1);
		Assert.True(profile.IsLevelFinished(quick, null, harbour));
		reopen();
		Assert.Equal("ooL", locks());
		// A video unlock is stored per mode, so Storm opens in quick game but not in party.
		profile.SetLevelUnlockedByVideo(quick, null, storm);
		Assert.True(profile.IsLevelUnlockedByVideo(quick, null, storm));
		Assert.False(profile.IsLevelUnlockedByVideo(party, null, storm));
		reopen();
		Assert.Equal("ooo", locks());

		// Tower is video locked for quick game only, one video when free.
		Assert.True(tower.RequiresVideoWatchToUnlock(false, true));
		Assert.False(tower.RequiresVideoWatchToUnlock(true, false));
		Assert.False(harbour.RequiresVideoWatchToUnlock(false, true));
		// Tower needs one video and Harbour none. After one video the lock goes; a second raises
		// the watched count to 2 while the videos left stay at 0.
		Assert.Equal(1, tower.GetVideosToWatchLeft());
		Assert.Equal(0, harbour.GetVideosToWatchLeft());
		tower.IncWatchedVideos();
		Assert.False(tower.RequiresVideoWatchToUnlock(false, true));
		Assert.Equal(0, tower.GetVideosToWatchLeft());
		tower.IncWatchedVideos();
		Assert.Equal(2, tower.GetWatchedVideos());
		Assert.Equal(0, tower.GetVideosToWatchLeft());
	}

	[Fact]
	public void ProfileKeysHoldStarsAccuracyAndLastPlayed()
	{
		new Play();
		string folder = Application.persistentDataPath;
		PlayerProfile profile = Play.Profile;
		GameModeDefinition quick = profile.GetGameModeWithName("GameModeQuickGame");
		GameModeDefinition events = profile.GetGameModeWithName("GameModeEvents");
		EventDefinition alps = profile.eventDefinitions[0];
		LevelDefinition harbour = profile.quickGameLevelDefinitions[0];
		LevelDefinition summit = alps.levels[1];

		// Keys join kind, mode, event and level with dots, and a null event leaves an empty part.
		// Reading with another mode or event returns 0.
		profile.SetLevelStars(quick, null, harbour, 2);
		profile.SetLevelAccuracy(events, alps, summit, 77);
		Assert.Equal(2, Play.Storage.getInt("Stars.QuickGame..Harbour"));
		Assert.Equal(77, Play.Storage.getInt("Accuracy.Events.Alps.Summit"));
		Assert.Equal(0, profile.GetLevelStars(events, null, harbour));
		Assert.Equal(0, profile.GetLevelAccuracy(events, null, summit));

		profile.SetLastPlayedLevel(harbour, null, quick);
		profile.SetLastPlayedLevel(summit, alps, events);
		profile.SetLastPlayedEvent(alps, events);
		// The last-played key writes NoEvent for a null event. Asking the events mode with no
		// event gives null, because only the Alps entry was set for that mode.
		Assert.Equal("Harbour", Play.Storage.getString("QuickGame.NoEvent.LevelLastPlayed"));
		Assert.Equal("Summit", profile.GetLastPlayedLevel(alps, events));
		Assert.Null(profile.GetLastPlayedLevel(null, events));
		Assert.Equal("Alps", profile.GetLastPlayedEvent(events));

		// Stars and accuracy are saved as they are set.
		new Play(folder);
		profile = Play.Profile;
		// Definitions are looked up again from the restarted profile before reading.
		Assert.Equal(2, profile.GetLevelStars(profile.GetGameModeWithName("GameModeQuickGame"), null, profile.quickGameLevelDefinitions[0]));
		Assert.Equal(77, profile.GetLevelAccuracy(profile.GetGameModeWithName("GameModeEvents"), profile.eventDefinitions[0], profile.eventDefinitions[0].levels[1]));
	}

	[Fact]
	public void EventAndOverallStarsAndAccuracy()
	{
		new Play();
		PlayerProfile profile = Play.Profile;
		GameModeDefinition quick = profile.GetGameModeWithName("GameModeQuickGame");
		GameModeDefinition events = profile.GetGameModeWithName("GameModeEvents");
		EventDefinition alps = profile.eventDefinitions[0];
		EventDefinition canyon = profile.eventDefinitions[1];

		Assert.Equal(0, profile.GetEventStars(events, alps));
		Assert.Equal(0, profile.GetOverallAccuracy());
		profile.SetLevelStars(events, alps, alps.levels[0], 3);
		profile.SetLevelStars(events, alps, alps.levels[1], 2);
		// Event values are level averages rounded down: stars (3 + 2) / 2 = 2.5 give 2, and
		// accuracy (70 + 85) / 2 = 77.5 gives 77.
		Assert.Equal(2, profile.GetEventStars(events, alps));
		profile.SetLevelAccuracy(events, alps, alps.levels[0], 70);
		profile.SetLevelAccuracy(events, alps, alps.levels[1], 85);
		Assert.Equal(77, profile.GetEventAccuracy(events, alps));

		// Overall: the six event levels, with the events mode when none is given.
		Assert.Equal(25, profile.GetOverallAccuracy());
		// 155 over six levels is 25.8, read as 25. In quick mode only Canyon's 60 counts, 60 / 6 =
		// 10, and an accuracy reward condition reads the same 25.
		Assert.Equal(25, profile.GetOverallAccuracy(events));
		profile.SetLevelAccuracy(quick, canyon, canyon.levels[0], 60);
		Assert.Equal(10, profile.GetOverallAccuracy(quick));
		Assert.Equal(25, profile.GetOverallAccuracy());
		Assert.Equal(25, new RewardCondition { rewardConditionType = RewardConditionType.OverallAccuracy }.valueCurrent);

		Assert.Equal(0, profile.GetOverallStars(events));
		// Every event level but Summit gets 3 stars: 15 / 6 = 2.5, which rounds down to 2.
		foreach (EventDefinition e in profile.eventDefinitions)
		{
			foreach (LevelDefinition level in e.levels)
			{
				if (level != alps.levels[1])
					profile.SetLevelStars(events, e, level, 3);
			}
		}
		Assert.Equal(2, profile.GetOverallStars(events));
	}

	[Fact]
	public void PartyRankingSharesTiesAndSkipsDisabledPlayers()
	{
		new Play();
		PlayerProfile profile = Play.Profile;
		PartyPlayer[] p = profile.partyPlayers;
		// With no rounds played, accuracy is 0.
		Assert.Equal(0, p[0].accuracy);
		int[] totals = { 160, 80, 90, 100 };
		int[] rounds = { 2, 1, 2, 1 };
		int[] roundAccuracy = { 70, 95, 60, 99 };
		for (int i = 0; i < 4; i++)
		{
			p[i].isEnabled = i != 3;
			p[i].accuracyTotal = totals[i];
			p[i].lastRoundPlayed = rounds[i];
			p[i].accuracyRound = roundAccuracy[i];
			p[i].toPlay = false;
		}
		// Accuracy is the total divided by the rounds played: 160 / 2 = 80, 90 / 2 = 45, then 250
		// / 3 = 83.3, read as 83.
		Assert.Equal(80, p[0].accuracy);
		Assert.Equal(45, p[2].accuracy);
		p[2].accuracyTotal = 250;
		p[2].lastRoundPlayed = 3;
		Assert.Equal(83, p[2].accuracy);

		// Total: p0 and p1 tie at 80 behind p2 at 83; p3 (100) is disabled.
		Assert.Equal(2, profile.ComputeRankingTotal(p[0]));
		Assert.Equal(2, profile.ComputeRankingTotal(p[1]));
		Assert.Equal(1, profile.ComputeRankingTotal(p[2]));
		// Asked about itself, the disabled p3 with 100 ranks 1.
		Assert.Equal(1, profile.ComputeRankingTotal(p[3]));
		p[2].lastRoundPlayed = 0;
		// With no rounds played p2 no longer ranks ahead, and p0 shares first place with p1.
		Assert.Equal(1, profile.ComputeRankingTotal(p[0]));

		// Round: p1 (95) still waiting to play is left out; p0 (70) is ahead of p2 (60).
		p[2].lastRoundPlayed = 3;
		p[1].toPlay = true;
		Assert.Equal(1, profile.ComputeRankingRound(p[0]));
		Assert.Equal(2, profile.ComputeRankingRound(p[2]));
		p[1].toPlay = false;
		// Once p1 counts, its 95 ranks first; a tie at 70 puts p0 and p2 both second.
		Assert.Equal(2, profile.ComputeRankingRound(p[0]));
		p[2].accuracyRound = 70;
		Assert.Equal(2, profile.ComputeRankingRound(p[2]));
	}

	[Fact]
	public void ScreenBordersIntersect()
	{
		bool hit;
		// The diagonals of a 10 by 10 square cross at (5, 5), and a segment that ends exactly
		// there still hits.
		Assert.Equal(new Vector2(5f, 5f), ScreenBorders.Intersects(Vector2.zero, new Vector2(10f, 10f), new Vector2(0f, 10f), new Vector2(10f, 0f), out hit));
		Assert.True(hit);
		Assert.Equal(new Vector2(5f, 5f), ScreenBorders.Intersects(Vector2.zero, new Vector2(5f, 5f), new Vector2(0f, 10f), new Vector2(10f, 0f), out hit));
		Assert.True(hit);
		// Parallel segments do not hit, and neither do collinear overlapping ones.
		ScreenBorders.Intersects(Vector2.zero, new Vector2(10f, 0f), new Vector2(0f, 5f), new Vector2(10f, 5f), out hit);
		Assert.False(hit);
		ScreenBorders.Intersects(Vector2.zero, new Vector2(10f, 0f), new Vector2(5f, 0f), new Vector2(15f, 0f), out hit);
		Assert.False(hit);
		// The lines cross at (5, 5), beyond the end of segment a, then before the start of segment b.
		ScreenBorders.Intersects(Vector2.zero, new Vector2(4f, 4f), new Vector2(0f, 10f), new Vector2(10f, 0f), out hit);
		Assert.False(hit);
		ScreenBorders.Intersects(Vector2.zero, new Vector2(10f, 10f), new Vector2(6f, 4f), new Vector2(10f, 0f), out hit);
		Assert.False(hit);

		// The 1280x720 screen with an indent of 10.
		ScreenBorders borders = new ScreenBorders(10f);
		Vector2 centre = new Vector2(640f, 360f);
		// From the centre, the upward segment meets the top at 720 − 10 = 710 and never reaches
		// the bottom border; the rightward one meets x = 1280 − 10 = 1270.
		Assert.Equal(new Vector2(640f, 710f), borders.GetIntersection(BorderType.Top, centre, new Vector2(640f, 1000f), out hit));
		Assert.True(hit);
		borders.GetIntersection(BorderType.Bottom, centre, new Vector2(640f, 1000f), out hit);
		Assert.False(hit);
		Assert.Equal(new Vector2(1270f, 360f), borders.GetIntersection(BorderType.Right, centre, new Vector2(2000f, 360f), out hit));
		Assert.True(hit);
	}

	[Fact]
	public void TimeLabelShowsSecondsAndHundredths()
	{
		new Play();
		LevelDefinition level = Play.Profile.GetLevelDefinitionByName("LevelHarbour");
		// The indicator reads the selected level's time. Built in code with only its label, it
		// starts at 30.00 for Harbour.
		Play.Profile.selectedLevelDefinition = level;
		TimeIndicator time = null;
		Host.Build(() =>
		{
			time = Ui.Panel(null, "TimeIndicator").AddComponent<TimeIndicator>();
			time.label = Ui.Text(time.gameObject, "LabelTime");
		});
		Assert.Equal("30.00", time.label.text);
		// Digits are cut, not rounded: 12.345 shows 12.34 and 9.999 shows 9.99. Values under 10
		// are padded with a space, and 123.5 keeps only its last two digits, 23.50.
		string[] expected = { "12.34", " 9.99", " 5.00", " 0.05", " 0.00", "23.50" };
		float[] seconds = { 12.345f, 9.999f, 5f, 0.05f, 0f, 123.5f };
		for (int i = 0; i < seconds.Length; i++)
		{
			level.time = seconds[i];
			time.Restart();
			Assert.Equal(expected[i], time.label.text);
		}
	}

	/// <summary>A PlatformManager over platforms at the given heights, made in that order; intermediate above 10.</summary>
	static PlatformManager Platforms(params float[] heights)
	{
		PlatformManager manager = null;
		Host.Build(() =>
		{
			foreach (float y in heights)
			{
				LandingPlatform platform = Ui.Add<LandingPlatform>(null, "Platform" + y);
				// Setting x equal to y makes each platform easy to identify.
				platform.transform.position = new Vector3(y, y, 0f);
				platform.isIntermediate = y > 10f;
				platform.beamGameObject = Ui.Child(platform.gameObject, "Beam");
				platform.textTime = Ui.Add<TMPro.TextMeshPro>(platform.gameObject, "TextTime");
				platform.materialLandingArea = Ui.Material("LandingArea");
			}
			// The manager is added after the platforms, and its flag prefab is made from a plain
			// object that carries a Flag.
			manager = Ui.Add<PlatformManager>(null, "PlatformManager");
			GameObject flag = new GameObject("Flag");
			flag.AddComponent<Flag>();
			manager.prefabFlag = Host.MakePrefab(flag);
		});
		return manager;
	}

	[Fact]
	public void PlatformsSortTopDownAndTouchingMovesToTheNextUntouched()
	{
		new Play();
		PlatformManager manager = Platforms(10f, 50f, 30f);
		List<LandingPlatform> p = manager.platforms;
		// Made in the order 10, 50, 30, the platforms come back sorted from the top, and the top
		// one is next.
		Assert.Equal(new float[] { 50f, 30f, 10f }, p.Select(x => x.transform.position.y).ToArray());
		Assert.Same(p[0], manager.nextPlatform);
		Assert.True(manager.hasIntermediatePlatforms);
		// The lookup gives the highest untouched intermediate platform below the given height, or
		// −1. Below 100 that is 50, below 40 it is 30, and below 20 only the non-intermediate 10
		// is left.
		Assert.Equal(50f, manager.GetLowerUntouchedIntermediatePlatformY(100f));
		Assert.Equal(30f, manager.GetLowerUntouchedIntermediatePlatformY(40f));
		Assert.Equal(-1f, manager.GetLowerUntouchedIntermediatePlatformY(20f));

		manager.TouchedPlatform(p[0]);
		Assert.True(p[0].isTouched);
		Assert.Same(p[1], manager.nextPlatform);
		Assert.Equal(30f, manager.GetLowerUntouchedIntermediatePlatformY(100f));
		// Touching the bottom platform out of turn leaves 30 as next. Touching 30 when every
		// platform is touched keeps it as next, and no intermediate platform remains.
		manager.TouchedPlatform(p[2]);
		Assert.Same(p[1], manager.nextPlatform);
		manager.TouchedPlatform(p[1]);
		Assert.Same(p[1], manager.nextPlatform);
		Assert.Equal(-1f, manager.GetLowerUntouchedIntermediatePlatformY(100f));

		// Restart clears every touch and points back at the top platform.
		manager.Restart();
		Assert.Same(p[0], manager.nextPlatform);
		Assert.DoesNotContain(p, x => x.isTouched);
	}

	[Fact]
	public void FlagInfosKeepWherePlayersSetOff()
	{
		Play play = new Play();
		PlayerProfile profile = Play.Profile;
		PlatformManager manager = Platforms(10f, 50f);
		// Two platforms give three infos, the first being the start. The third entry is read both
		// as (1, true) and as (2, false), and (2, true) lies past the end.
		Assert.Equal(3, profile.GetFlagInfoCount());
		Assert.True(profile.GetFlagInfo(0, false).isStart);
		Assert.False(profile.GetFlagInfo(0, true).isStart);
		Assert.Null(profile.GetFlagInfo(2, true));
		Assert.False(manager.GetFlagInfoForStartPlatform().isAvailable);

		Vector3 start = new Vector3(-5f, 100f, 0f);
		Vector3 low = new Vector3(12f, 10f, 0f);
		// A null platform stores the start position; platforms[1] is the platform at 10 after
		// sorting.
		manager.SetLastFlagPositionForPlatform(null, start);
		manager.SetLastFlagPositionForPlatform(manager.platforms[1], low);
		Assert.Equal(start, manager.GetFlagInfoForStartPlatform().position);
		Assert.True(profile.GetFlagInfo(1, true).isAvailable);
		Assert.Equal(low, profile.GetFlagInfo(2, false).position);
		Assert.False(profile.GetFlagInfo(0, true).isAvailable);

		// The next try of the level keeps the infos and puts a flag at each.
		profile.CreateFlagInfos(manager.platforms);
		Assert.Equal(3, profile.GetFlagInfoCount());
		// A new manager with no platforms places a flag at each saved position. After a second,
		// each flag has risen 0.25 to 0.75 above its spot.
		Platforms();
		Flag[] flags = UnityEngine.Object.FindObjectsOfType<Flag>();
		Assert.Equal(new Vector3[] { start, low }, flags.Select(f => f.transform.position).OrderBy(v => v.x).ToArray());
		play.Run("wait 1");
		foreach (Flag flag in flags)
		{
			// A negative x marks the start flag.
			float lift = flag.transform.position.y - (flag.transform.position.x < 0f ? start.y : low.y);
			Assert.InRange(lift, 0.25f, 0.75f);
		}

		// Resetting empties the list, and the start lookup then returns null.
		profile.ResetFlagInfos();
		Assert.Equal(0, profile.GetFlagInfoCount());
		Assert.Null(manager.GetFlagInfoForStartPlatform());
	}

	[Fact]
	public void PropertyListSurvivesSaveAndANewStart()
	{
		new Play();
		string folder = Application.persistentDataPath;
		GameEnginePropertyList plist = Play.Storage;
		// A key and value with tab, newline, carriage return and backslashes check that the save
		// format keeps them.
		string odd = "tab\there\nline \\ back\\t\r";
		plist.setInt("Count", -42);
		plist.setBool("Flag", true);
		plist.setBool("Off", false);
		plist.setString("Name", "PLAYER 1");
		plist.setString(odd, odd);
		// An empty string is stored as a value, while setting null removes the key so that the
		// default comes back.
		plist.setString("Empty", string.Empty);
		plist.setString("Gone", "x");
		plist.setString("Gone", null);
		// addInt adds to the stored value, −42 + 2 = −40, and a missing key starts from 0.
		plist.addInt("Count", 2);
		plist.addInt("New", 3);
		GameEngineSingleton<GameEngineStorage>.Instance.Save();
		// Written after Save, this value is lost on the restart, so the default 7 is read.
		plist.setInt("Unsaved", 1);

		new Play(folder);
		plist = Play.Storage;
		Assert.Equal(-40, plist.getInt("Count"));
		Assert.Equal(3, plist.getInt("New"));
		Assert.True(plist.getBool("Flag"));
		Assert.False(plist.getBool("Off", true));
		Assert.Equal("PLAYER 1", plist.getString("Name"));
		Assert.Equal(odd, plist.getString(odd));
		Assert.Equal(string.Empty, plist.getString("Empty", "default"));
		Assert.Equal("default", plist.getString("Gone", "default"));
		Assert.Equal(7, plist.getInt("Unsaved", 7));
		// A fresh install is recorded as FREE.
		Assert.Equal(GameEngineStorage.InstallType.FREE, GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType);
	}

	[Fact]
	public void PurchaseStaysUnpaid()
	{
		new Play();
		GameEngineInAppPurchase store = GameEngineSingleton<GameEngineInAppPurchase>.Instance;
		GameModeDefinition party = Play.Profile.GetGameModeWithName("GameModeParty");
		LevelDefinition tower = Play.Profile.quickGameLevelDefinitions[1];
		// Asking to buy records no purchase: the count stays 0, party stays locked and Tower still
		// needs a video.
		store.PurchaseProduct(0);
		Assert.Equal(0, store.GetProductPurchaseCount(0, null));
		Assert.False(Menu.IsAPro);
		Assert.False(party.unlocked);
		Assert.True(tower.RequiresVideoWatchToUnlock(false, true));

		// Only a recorded paid purchase unlocks the rewards and the video-locked levels.
		store.RecordPurchaseForTest(0);
		// RecordPurchaseForTest counts one purchase, which unlocks party and lifts Tower's video
		// lock.
		Assert.Equal(1, store.GetProductPurchaseCount(0, null));
		Assert.True(party.unlocked);
		Assert.False(tower.RequiresVideoWatchToUnlock(false, true));
	}
}
