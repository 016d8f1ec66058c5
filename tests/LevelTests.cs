/*
 * Drives the level scenes through Play's text commands ("tap", "wait" seconds, "click" an object
 * name), then checks player state, HUD labels, storage and profile after each stretch. Most tests
 * start from QuickGame, which marks the tutorial finished, rechecks rewards, stars the quick-game
 * levels listed before the chosen one and clicks through the menus until that scene is loaded. The
 * timing constants build on each other, so a test can replay a known jump up to the landing or the
 * summary and vary only its own part. Header runs such a chain and returns what the summary header
 * label shows.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>What the level scenes offer, each played through the example's commands.</summary>
public class LevelTests
{
	/// <summary>
	/// Starts from Idle with the controls shown, either after the tap that ends the opening or
	/// after a retry. Its three taps give WalkBack, Run and Fly, with 1 s and then 2.5 s between
	/// them.
	/// </summary>
	const string walkBackAndRun = "tap|wait 1|tap|wait 2.5|tap";
	/// <summary>
	/// Adds the parachute tap after 4.5 s of flight and 9 s of descent, after which the jump test
	/// finds the player Landed.
	/// </summary>
	const string landed = walkBackAndRun + "|wait 4.5|tap|wait 9";
	/// <summary>
	/// One more tap and 3 s bring up the summary, so Header on this chain reads the landing
	/// verdict.
	/// </summary>
	const string land = landed + "|tap|wait 3";

	static GameEngineGameCenter GameCenter
	{
		get { return GameEngineSingleton<GameEngineGameCenter>.Instance; }
	}

	static GameModeDefinition QuickMode
	{
		get { return Play.Profile.GetGameModeWithName("GameModeQuickGame"); }
	}

	static Player Jumper
	{
		get { return UnityEngine.Object.FindObjectOfType<Player>(); }
	}

	/// <summary>
	/// OnRewardItemUnlocked is a private static field, so it is read through reflection to count
	/// its listeners; GetValue takes null because the field is static.
	/// </summary>
	static readonly FieldInfo rewardUnlocked = typeof(RewardManager).GetField("OnRewardItemUnlocked", BindingFlags.NonPublic | BindingFlags.Static);

	/// <summary>A quick game of the level started from its list, the levels before it finished.</summary>
	static Play QuickGame(string level, params string[] setup)
	{
		Play play = new Play();
		// Extra menu commands given here, such as option changes, run from the start screen before
		// the quick game is set up.
		play.Run(setup);
		Play.Storage.setInt("TutorialFinished", 1);
		// This runs after the storage write so the check sees the finished tutorial; the pause
		// test pairs a GamesPlayed write with the same call before party mode.
		GameEngineSingleton<RewardManager>.Instance.CheckForEarnedReward();
		// Each level listed before the target gets one star, and the loop stops at the target; a
		// name missing from the list would star every level.
		foreach (LevelDefinition before in Play.Profile.quickGameLevelDefinitions)
		{
			if (before.name == level)
				break;
			Play.Profile.SetLevelStars(QuickMode, null, before, 1);
		}
		// This key picks the level the quick game menu opens on; the summary test sees it move on
		// to LevelTower after Next.
		Play.Storage.setString("QuickGame_Level", level);
		play.Run("click ButtonPlay", "click ButtonQuickGame");
		// LevelTower needs ButtonWatchVideo and half a second before ButtonNext, while the other
		// levels go straight on.
		if (level == "LevelTower")
			play.Run("click ButtonWatchVideo", "wait 0.5");
		play.Run("click ButtonNext");
		Assert.Equal(level, Application.loadedLevelName);
		return play;
	}

	/// <summary>Runs the '|'-separated commands and returns what the summary header shows.</summary>
	static string Header(Play play, string commands)
	{
		play.Run(commands.Split('|'));
		return play.Show("LabelHeader");
	}

	[Fact]
	public void TutorialShowsItsTextAfterTheOpeningAndFinishingUnlocksQuickGame()
	{
		Play play = new Play();
		Assert.Contains("scene LevelTutorial, menu none", play.Run("click ButtonPlay", "click ButtonTutorial"));
		Assert.Contains("hidden", play.Show("TutorialText"));
		Assert.True(Jumper.inputLocked);
		play.Run("wait 8");
		Assert.DoesNotContain("hidden", play.Show("TutorialText"));
		Assert.False(Jumper.inputLocked);
		play.Run("tap");
		Assert.Contains("hidden", play.Show("TutorialText"));
		Assert.Equal(PlayerState.WalkBack, Jumper.state);
		// The tap above already gave WalkBack, so the chain's leading "tap|" is cut off. It
		// resumes at "wait 1|tap|..." and ends on the summary.
		Assert.Contains("\"PERFECT LANDING\"", Header(play, land.Substring("tap|".Length)));
		Assert.Equal(1, Play.Storage.getInt("TutorialFinished"));
		Assert.True(QuickMode.unlocked);
		Assert.Contains(QuickMode.achievementID, GameCenter.unlockedAchievements);
		Assert.Contains("menu MenuGameMode", play.Run("click ButtonAction"));
		Assert.Contains("QUICK GAME\", active, alpha 1", play.Show("ButtonQuickGame"));
	}

	[Fact]
	public void OpeningFliesTheCameraUntilATapThenShowsControlsWindAndTime()
	{
		Play play = QuickGame("LevelStorm");
		Transform camera = Camera.main.transform;
		Vector3 start = camera.position;
		play.Run("wait 2.5");
		Assert.NotEqual(start, camera.position);
		Assert.Contains("inactive", play.Show("ButtonConfigureJump"));
		Assert.True(Global.global.hud.cinematicOpeningPlaying);
		play.Run("tap");
		Assert.False(Global.global.hud.cinematicOpeningPlaying);
		Assert.Contains("\"JUMP\", active", play.Show("ButtonConfigureJump"));
		Assert.Contains("\"PAUSE\", active", play.Show("ButtonPause"));
		Assert.Contains("WindPositive: active", play.Show("WindPositive"));
		Assert.Equal(0.4f, GameObject.Find("WindPositive").transform.localScale.x, 3);
		Assert.Contains("inactive", play.Show("WindNegative"));
		Assert.Contains("\"30.00\", active", play.Show("LabelTime"));
		Assert.Equal(PlayerState.Idle, Jumper.state);

		// A level loaded with no game mode selected still sets its HUD up.
		play = new Play();
		Play.Profile.selectedLevelDefinition = Play.Profile.GetLevelDefinitionByName("LevelHarbour");
		Application.LoadLevel("LevelHarbour");
		// The first tap ends the opening and the second starts the walk back, as in a quick game.
		// GamesPlayed stays 0 here, while a quick game start leaves it at 1 in the rewards test.
		play.Run("wait 0.5", "tap", "tap");
		Assert.Equal(PlayerState.WalkBack, Jumper.state);
		Assert.Equal(0, Play.Storage.getInt("GamesPlayed"));
	}

	[Fact]
	public void JumpWalksBackRunsFliesOpensTheParachuteAndLandsWithAccuracyAndStars()
	{
		Play play = QuickGame("LevelHarbour");
		play.Run("tap");
		PlayerState[] states = { PlayerState.WalkBack, PlayerState.Run, PlayerState.Fly, PlayerState.Parachute };
		string[] waits = { "wait 1", "wait 2.5", "wait 4.5", "wait 9" };
		Vector3 flown = Vector3.zero;
		// Each pass taps into the next state, checks it, then waits; the waits after Fly and
		// Parachute are the 4.5 s and 9 s of the landed chain.
		for (int i = 0; i < states.Length; i++)
		{
			play.Run("tap");
			Assert.Equal(states[i], Jumper.state);
			play.Run(waits[i]);
			// This is taken after 4.5 s of flight, just before the parachute tap; the player must
			// be past x 0 and below y 90.
			if (i == 2)
				flown = Jumper.transform.position;
		}
		Assert.True(flown.x > 0f && flown.y < 90f, "off the edge and down: " + flown);
		Assert.Equal(PlayerState.Landed, Jumper.state);
		Assert.Equal(LandingResult.Success, Jumper.finalLandingResult);
		Assert.True(Jumper.landingAccuracy > 83.5f);
		play.Run("tap", "wait 3");
		// The test expects PERFECT LANDING only at exactly 100 accuracy, and INSANE LANDING for
		// anything lower that still passed the 83.5 check.
		Assert.Contains(Jumper.landingAccuracy == 100f ? "\"PERFECT LANDING\"" : "\"INSANE LANDING\"", play.Show("LabelHeader"));
		// The percent label truncates, so an accuracy of 91.7 is expected as "91%".
		Assert.Contains("\"" + (int)Jumper.landingAccuracy + "%\"", play.Show("LabelPercent"));
		Assert.Contains("sprite StarActive", play.Show("Star2"));
	}

	[Fact]
	public void FailuresNameTheirCauseAndRetryReloads()
	{
		Play play = QuickGame("LevelHarbour");
		// Running 4 s instead of 2.5 before the take-off tap ends in OVERSTEP.
		Assert.Contains("\"OVERSTEP\"", Header(play, "tap|tap|wait 1|tap|wait 4|tap|wait 0.5"));
		Assert.Contains("\"RETRY\"", play.Show("ButtonAction"));
		Assert.Contains("menu none", play.Run("click ButtonAction"));
		Assert.Equal(PlayerState.Idle, Jumper.state);
		Assert.Contains("\"JUMP\", active", play.Show("ButtonConfigureJump"));
		// Flying 8 s without opening the parachute ends CRASHED, and this crash is not flagged as
		// didSuicide.
		Assert.Contains("\"CRASHED\"", Header(play, walkBackAndRun + "|wait 8|tap|wait 0.5"));
		Assert.False(Jumper.didSuicide);
		play.Run("click ButtonAction");
		// Holding the parachute 35 s outlasts the 30.00 s clock shown at the start, which ends in
		// TIMEOUT.
		Assert.Contains("\"TIMEOUT\"", Header(play, walkBackAndRun + "|wait 1.2|tap|wait 35|tap|wait 0.5"));
		play.Run("click ButtonAction");
		// Running 3 s, flying 4.5 s and holding the parachute 14 s ends MISSED PLATFORM.
		Assert.Contains("\"MISSED PLATFORM\"", Header(play, "tap|wait 1|tap|wait 3|tap|wait 4.5|tap|wait 14|tap|wait 0.5"));
		play.Run("click ButtonAction");
		// After the parachute opens, two more taps lead to a crash that, unlike the one above, is
		// flagged as didSuicide.
		Assert.Contains("\"CRASHED\"", Header(play, walkBackAndRun + "|wait 3|tap|wait 1|tap|wait 2|tap|wait 0.5"));
		Assert.True(Jumper.didSuicide);
		Assert.Contains("scene Menu, menu MenuGameModeQuickGame", play.Run("click ButtonBack"));
	}

	[Fact]
	public void IntermediatePlatformContinuesTheRunOrItsMissIsNamed()
	{
		Play play = QuickGame("LevelTower");
		// On LevelTower a miss of the intermediate platform is named MISSED A PLATFORM, unlike
		// MISSED PLATFORM on LevelHarbour.
		Assert.Contains("\"MISSED A PLATFORM\"", Header(play, "tap|tap|wait 1|tap|wait 3|tap|wait 5|tap|wait 8|tap|wait 0.5"));
		play.Run("click ButtonAction");
		// Its beam is off at first and turns on once the intermediate platform is reached, when it
		// becomes nextPlatform.
		LandingPlatform last = GameObject.Find("LandingPlatform").GetComponent<LandingPlatform>();
		Assert.False(last.beamGameObject.activeSelf);
		play.Run((walkBackAndRun + "|wait 3.5|tap|wait 5").Split('|'));
		Assert.Contains(", active", play.Show("TextTime"));
		// The time is parsed with the invariant culture so the decimal point reads the same on any
		// machine. The shown time must lie between the time left and the 30 s start.
		float shown = float.Parse(GameObject.Find("TextTime").GetComponent<TMPro.TextMeshPro>().text, System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(shown, Global.global.hud.timeIndicator.timeLeft, 30f);
		Assert.Same(last, Global.global.platformManager.nextPlatform);
		Assert.True(last.beamGameObject.activeSelf);
		// Continuing from the intermediate platform ends in a landing; the trailing LANDING text
		// matches both PERFECT and INSANE.
		Assert.Contains("LANDING\"", Header(play, "wait 1.6|tap|wait 2.8|tap|wait 10|tap|wait 3"));
	}

	[Fact]
	public void SummaryFadesInStatsFillsStarsSavesRecordsAndNextOpensTheNextQuickGameLevel()
	{
		Play play = QuickGame("LevelHarbour");
		// Half a second into the summary, the stats, fill and star are still fading in; 2.5 s more
		// completes them.
		play.Run(("tap|" + landed + "|tap|wait 0.5").Split('|'));
		Assert.Contains("alpha 0.", play.Show("Stats"));
		Assert.Contains("fill 0.", play.Show("Fill"));
		Assert.Contains("sprite StarInactive", play.Show("Star2"));
		play.Run("wait 2.5");
		Assert.Contains("alpha 1", play.Show("Stats"));
		int accuracy = (int)Jumper.landingAccuracy;
		// The fill is the truncated accuracy over 100 to two decimals, so an accuracy of 91 gives
		// 0.91.
		Assert.Equal(accuracy / 100f, GameObject.Find("Fill").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
		Assert.Contains("sprite StarActive", play.Show("Star2"));
		// The jump-off speed is converted with Defs.speedToKmhRatio and shown with two decimals.
		Assert.Contains("\"" + (Jumper.jumpOffSpeed * Defs.speedToKmhRatio).ToString("0.00") + " KM/H\"", play.Show("LabelJumpOffSpeed"));
		Assert.Contains(" KM/H\"", play.Show("LabelLandingSpeed"));
		Assert.Contains(" M\"", play.Show("LabelFlyHeight"));
		Assert.Contains("\"NEXT\"", play.Show("ButtonAction"));
		Assert.Contains("scene Menu, menu MenuGameModeQuickGame", play.Run("click ButtonAction"));
		Assert.Contains("page 1 of 3", play.Show("ScrollViewLevels"));
		Assert.Equal("LevelTower", Play.Storage.getString("QuickGame_Level"));

		// This is a new Play on the persistent data path; the stars and accuracy below are read
		// through its profile, so they check what was saved.
		new Play(Application.persistentDataPath);
		LevelDefinition harbour = Play.Profile.GetLevelDefinitionByName("LevelHarbour");
		Assert.Equal(3, Play.Profile.GetLevelStars(QuickMode, null, harbour));
		Assert.Equal(accuracy, Play.Profile.GetLevelAccuracy(QuickMode, null, harbour));
	}

	[Fact]
	public void RewardsInGameCountUnlockShowBubblesInTurnAndTheScoreIsSubmitted()
	{
		Play play = QuickGame("LevelHarbour");
		EventDefinition alps = Play.Profile.eventDefinitions[0];
		// With these set, one more landing makes LandingsSuccessful 2 and unlocks the events mode
		// and the second character.
		Play.Profile.SetLevelAccuracy(Play.Profile.gameModeEvents, alps, alps.levels[0], 60);
		Play.Storage.setInt("LandingsSuccessful", 1);
		Assert.Equal(1, Play.Storage.getInt("GamesPlayed"));
		play.Run(("tap|" + landed).Split('|'));
		Assert.Equal(2, Play.Storage.getInt("LandingsSuccessful"));
		Assert.True(Play.Profile.gameModeEvents.unlocked);
		Assert.True(Play.Profile.characterDefinitions[1].unlocked);
		Transform bubbles = GameObject.Find("RewardBubbles").transform;
		Assert.Equal(2, bubbles.childCount);
		// Exactly one of the two bubbles is active at first; after 3 s the first is gone and the
		// remaining one is shown.
		Assert.True(bubbles.GetChild(0).gameObject.activeSelf ^ bubbles.GetChild(1).gameObject.activeSelf);
		play.Run("wait 3");
		Assert.Equal(1, bubbles.childCount);
		Assert.True(bubbles.GetChild(0).gameObject.activeSelf);
		play.Run("tap");
		Assert.Equal(new[] { 10 }, GameCenter.submittedScores);
	}

	[Fact]
	public void HudConfigurationCyclesUnlockedOnesShowsThemAndRemembersThem()
	{
		Play play = QuickGame("LevelHarbour");
		play.Run("tap");
		// Unlocking the second of each kind gives every configure button two choices to cycle
		// through.
		Play.Profile.characterDefinitions[1].unlocked = true;
		Play.Profile.jumpDefinitions[1].unlocked = true;
		Play.Profile.parachuteDefinitions[1].unlocked = true;
		play.Run("click ButtonConfigureCharacter", "click ButtonConfigureJump");
		Assert.Equal("CharacterHero", Jumper.characterDefinition.name);
		Assert.Contains("PanelJump: active", play.Show("PanelJump"));
		Assert.Contains("\"Salto\"", play.Show("LabelJumpName"));
		play.Run("click ButtonConfigureParachute");
		Assert.Contains("\"Red canopy\"", play.Show("LabelParachuteName"));
		// With two jumps unlocked, two more clicks cycle back to Salto.
		play.Run("click ButtonConfigureJump", "click ButtonConfigureJump");
		Assert.Contains("\"Salto\"", play.Show("LabelJumpName"));
		// After 2.5 s without a click the panel closes, and the chosen character is already in
		// storage.
		play.Run("wait 2.5");
		Assert.Contains("inactive", play.Show("PanelConfiguration"));
		Assert.Equal("CharacterHero", Play.Storage.getString("ActiveCharacterDefinition"));
		// A restart from the pause menu keeps all three choices on the player.
		play.Run("click ButtonPause", "click ButtonRestart");
		Assert.Equal("CharacterHero", Jumper.characterDefinition.name);
		Assert.Equal("JumpSalto", Jumper.jumpDefinition.name);
		Assert.Equal("ParachuteRed", Jumper.parachuteDefinition.name);
	}

	[Fact]
	public void PauseResumesRestartsShowsTheOverviewAndLeavesAndPartyModeHidesRestartAndOverview()
	{
		Play play = QuickGame("LevelHarbour");
		play.Run("tap");
		Assert.Contains("menu MenuPause", play.Run("click ButtonPause"));
		// With time stopped, the tap and the 1 s wait below leave the player Idle.
		Assert.Equal(0f, Time.timeScale);
		play.Run("tap", "wait 1");
		Assert.Equal(PlayerState.Idle, Jumper.state);
		Assert.Contains("menu none", play.Run("click ButtonResume"));
		Assert.Equal(1f, Time.timeScale);
		play.Run("tap", "wait 1", "click ButtonPause", "click ButtonRestart");
		Assert.Equal(PlayerState.Idle, Jumper.state);
		Assert.Contains("\"JUMP\", active", play.Show("ButtonConfigureJump"));
		// Overview replays the opening; the next tap ends it before the player leaves for the
		// menu.
		play.Run("click ButtonPause", "click ButtonOverview");
		Assert.True(Global.global.hud.cinematicOpeningPlaying);
		Assert.Contains("scene Menu, menu MenuGameModeQuickGame", play.Run("tap", "click ButtonPause", "click ButtonBack"));

		play = new Play();
		// GamesPlayed is set to 3 and rewards are rechecked before the menus are opened for party
		// mode; both player slots are clicked before Start.
		Play.Storage.setInt("GamesPlayed", 3);
		GameEngineSingleton<RewardManager>.Instance.CheckForEarnedReward();
		play.Run("click ButtonPlay", "click ButtonParty", "click ButtonStart", "click ButtonConfigure", "click ButtonNext", "click Player1/ButtonState", "click Player2/ButtonState", "click ButtonStart", "tap");
		Assert.Contains("scene LevelHarbour, menu MenuPause", play.Run("click ButtonPause"));
		Assert.Contains("inactive", play.Show("ButtonRestart"));
		Assert.Contains("inactive", play.Show("ButtonOverview"));
		Assert.Contains("\"RESUME\", active", play.Show("ButtonResume"));
	}

	[Fact]
	public void RestartThroughTheHudLeavesOnlyTheNewHudListening()
	{
		Play play = QuickGame("LevelHarbour");
		HUD old = Global.global.hud;
		// After Retry and 0.1 s, the private event must hold a single listener, the new HUD, so
		// the old HUD no longer listens.
		play.Run("click ButtonRetry", "wait 0.1");
		Delegate[] listeners = ((Delegate)rewardUnlocked.GetValue(null)).GetInvocationList();
		Assert.Single(listeners);
		Assert.Same(Global.global.hud, listeners[0].Target);
		Assert.NotSame(old, listeners[0].Target);
	}

	[Fact]
	public void PlatformArrowShowsTheDistanceWhileOffScreenAndTheCameraZoneSwitchesTheView()
	{
		Play play = QuickGame("LevelHarbour");
		play.Run("tap");
		// Right after the opening, the distance label shows 127m and the arrow is shown; after the
		// flight both are hidden.
		Assert.Contains("\"127m\", active", play.Show("NextPlatformDistance"));
		Assert.DoesNotContain("image off", play.Show("NextPlatformArrow"));
		CameraScript camera = Camera.main.GetComponent<CameraScript>();
		CameraTriggerPoint zone = GameObject.Find("CameraTriggerZone").GetComponent<CameraTriggerPoint>();
		// The camera's offset starts more than 10 units from the trigger zone's and ends within 1
		// once the flight reaches the zone.
		Assert.True(Vector3.Distance(camera.cameraDistance, zone.distance) > 10f);
		play.Run((walkBackAndRun + "|wait 4.5|tap|wait 6").Split('|'));
		Assert.Contains("hidden", play.Show("NextPlatformDistance"));
		Assert.Contains("image off", play.Show("NextPlatformArrow"));
		Assert.True(Vector3.Distance(camera.cameraDistance, zone.distance) < 1f);
	}

	[Fact]
	public void FlagStandsWhereThePlayerSetOffOnTheNextTry()
	{
		Play play = QuickGame("LevelHarbour");
		// The sequence is the opening tap, the walk back, 1 s, then the run tap. The x taken here
		// is compared to the start platform's flag to one decimal.
		play.Run("tap", "tap", "wait 1", "tap");
		float setOff = Jumper.transform.position.x;
		play.Run("wait 1");
		// No flag is placed during the same try; after the restart it stands at the stored x and
		// z.
		Assert.Null(GameObject.Find("Flag(Clone)"));
		FlagInfo start = Global.global.platformManager.GetFlagInfoForStartPlatform();
		Assert.True(start.isAvailable);
		Assert.Equal(setOff, start.position.x, 1);
		play.Run("click ButtonPause", "click ButtonRestart");
		Vector3 flag = GameObject.Find("Flag(Clone)").transform.position;
		Assert.Equal(start.position.x, flag.x, 3);
		Assert.Equal(start.position.z, flag.z, 3);
	}

	[Fact]
	public void SceneryMovesAndHelpersDoTheirPlainWork()
	{
		// This is set to -1 first, so the 60 read later comes from the low quality option clicked
		// during setup.
		Application.targetFrameRate = -1;
		Play play = QuickGame("LevelHarbour", "click ButtonOptions", "click ButtonQualityLow", "click ButtonBack");
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(6, UnityEngine.Object.FindObjectOfType<FlockController>()._childAmount);
		Assert.Contains("children [0 SpawnMarker (inactive); 1 StartHint (inactive)]", play.Show("Markers"));
		Transform helicopter = GameObject.Find("Helicopter").transform;
		Transform plane = GameObject.Find("RotorPlane").transform;
		Material advert = GameObject.Find("AdvertBanner").GetComponent<MeshRenderer>().sharedMaterial;
		Vector3 helicopterAt = helicopter.position, planeAt = plane.position;
		Quaternion facing = plane.rotation;
		Vector2 advertShown = advert.mainTextureOffset;
		// After 3.1 s the helicopter has moved to lower x and the plane to higher x. The plane's
		// facing is unchanged then and again 0.02 s later.
		play.Run("wait 3.1");
		Assert.True(helicopter.position.x < helicopterAt.x);
		Assert.True(plane.position.x > planeAt.x);
		Assert.Equal(facing, plane.rotation);
		play.Run("wait 0.02");
		Assert.Equal(facing, plane.rotation);
		Assert.NotEqual(advertShown, advert.mainTextureOffset);
		Assert.Contains("alpha 0.", play.Show("LevelTitle"));
		// GetComponentsInChildren includes the Clouds transform itself, hence the minus one: 1 or
		// 2 clouds.
		Assert.InRange(GameObject.Find("Clouds").GetComponentsInChildren<Transform>().Length - 1, 1, 2);

		// Pause, Back, Back leaves the level for a scene whose ScrollText then scrolls right over
		// 1 s.
		play.Run("click ButtonPause", "click ButtonBack", "click ButtonBack");
		UnityEngine.UI.ScrollRect sliding = GameObject.Find("ScrollText").GetComponent<UnityEngine.UI.ScrollRect>();
		float at = sliding.horizontalNormalizedPosition;
		play.Run("wait 1");
		Assert.True(sliding.horizontalNormalizedPosition > at);
	}
}
