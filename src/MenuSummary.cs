/*
 * Shows the end-of-jump summary screen and records the result. OnMenuOpen branches on the landing
 * result. A successful landing fades in the flight stats, saves improved level stars and accuracy,
 * accounts for rewards, sets the header and submits a score. It then animates the accuracy bar,
 * whose callback OnProgressChanged lights stars one by one with a rising chime. A failed landing
 * shows a fail image and a cause header instead. The button handlers reset the time scale,
 * unregister HUD callbacks and load either the menu scene or the current scene again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;

public class MenuSummary : Menu
{
	public Button buttonAction;
	public Button buttonRestart;
	public Button buttonBack;

	public Text labelHeader;
	public Text labelAction;
	public Image imageFail;

	/// <summary>
	/// Taken from Global.player on each open, so every later handler reads the jump that just
	/// ended.
	/// </summary>
	Player player;

	public AudioClip audioSmash;

	public Progress panelProgress;
	public Stars panelStars;

	public Text labelJumpOffSpeedValue;
	public Text labelMaximumSpeedValue;
	public Text labelFlyHeightValue;
	public Text labelLandingSpeedValue;

	public CanvasGroup canvasGroupsStats;

	public AudioSource audioStar;

	/// <summary>
	/// Pitch for the next star chime; it starts at 1.0 on each open and grows by 0.1 per star.
	/// </summary>
	float starPitch;

	/// <summary>
	/// Highest star count already chimed during the current bar animation, so each tier plays its
	/// sound once.
	/// </summary>
	int starsShown;

	public override void Start()
	{
		base.Start();
	}

	public override void OnMenuOpen()
    {
		base.OnMenuOpen();

		player = Global.player;

		starPitch = 1.0f;
		starsShown = 0;

        // In party mode the current player's round accuracy is cleared first, so a failed round is
        // stored as zero; only the success branch below writes a real value.
        if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null &&
           GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.isPartyMode)
        {
            GameEngineSingleton<PlayerProfile>.Instance.partyPlayers[GameEngineSingleton<PlayerProfile>.Instance.partyPlayer.index].accuracyRound = 0;
        }

		if (player.finalLandingResult == LandingResult.Success)
		{
			canvasGroupsStats.gameObject.SetActive(true);
			// Stats start fully transparent and fade in.
			canvasGroupsStats.alpha = 0.0f;
			canvasGroupsStats.DOFade(1.0f, 1.0f);

			// Speeds are converted with Defs.speedToKmhRatio, and every value is shown with two
			// decimals.
			labelFlyHeightValue.text = "" + player.flyingHeight.ToString("0.00") + " M";

			labelJumpOffSpeedValue.text = "" + (player.jumpOffSpeed * Defs.speedToKmhRatio).ToString("0.00") + " KM/H";

			labelMaximumSpeedValue.text = "" + (player.highestSpeed * Defs.speedToKmhRatio).ToString("0.00") + " KM/H";

			labelLandingSpeedValue.text = "" + (player.landingSpeed * Defs.speedToKmhRatio).ToString("0.00") + " KM/H";

			imageFail.gameObject.SetActive(false);
			panelProgress.gameObject.SetActive(true);
			panelStars.gameObject.SetActive(true);

			// Order matters: level stars are saved before event rewards are counted, and all of
			// this runs before the bar animation starts.
			UpdateLevelStats();

			RewardEventStars();

			SetSuccessMessage();

			SubmitScore();

			labelAction.text = "NEXT";

			// Stars are cleared before the bar starts, so they count up from zero as the bar fills
			// rather than showing the final count at once.
			starsShown = 0;
			panelStars.SetStars(0);
			panelProgress.SetProgress((int)player.landingAccuracy, 2.0f, OnProgressChanged);

            // The party player's round accuracy is truncated to an int and added to their running
            // total, which PartyPlayer.accuracy divides by rounds played.
            if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null &&
               GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.isPartyMode)
			{
				Debug.Log("accuracy "+ player.landingAccuracy +" for plyer: "+ GameEngineSingleton<PlayerProfile>.Instance.partyPlayer.index);
				GameEngineSingleton<PlayerProfile>.Instance.partyPlayers[GameEngineSingleton<PlayerProfile>.Instance.partyPlayer.index].accuracyRound = (int)player.landingAccuracy;
				GameEngineSingleton<PlayerProfile>.Instance.partyPlayers[GameEngineSingleton<PlayerProfile>.Instance.partyPlayer.index].accuracyTotal += (int)player.landingAccuracy;
			}
		}
		else
		{
			canvasGroupsStats.gameObject.SetActive(false);
			imageFail.gameObject.SetActive(true);
			panelProgress.gameObject.SetActive(false);
			panelStars.gameObject.SetActive(false);

			// The first flag that holds picks the header, so an overstep outranks a timeout, a
			// timeout outranks a missed platform, and so on. If no flag holds, the header text is
			// left unchanged.
			if (player.hasOverstepped)
			{
				labelHeader.text = "OVERSTEP";
			}
			else 
			if (player.hasTimeout)
			{
				labelHeader.text = "TIMEOUT";
			}
			else 
			if (player.hasMissedIntermediate)
			{
				labelHeader.text = "MISSED A PLATFORM";
			}
			else 
			if (player.finalLandingResult == LandingResult.Fail)
			{
				labelHeader.text = "MISSED PLATFORM";
			}
			else 
			if (player.hasCollided)
			{
				labelHeader.text = "CRASHED";
			}

			labelAction.text = "RETRY";
		}

		// In party mode both the restart and next/retry buttons are hidden, so the back button is
		// the only way to leave.
		if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null &&
			GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.isPartyMode)
		{	
			buttonRestart.gameObject.SetActive(false);
			buttonAction.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Maps the bar's current percent to a star count and plays a chime only when the count goes
	/// up. For example, calls at 40, 70 and 95 percent that give 1, 2 and 3 stars play pitches 1.0,
	/// 1.1 and 1.2. A jump straight from 0 to 2 stars plays one chime and sets starsShown to 2.
	/// </summary>
	public void OnProgressChanged(int progress)
	{
		int stars = Defs.PercentToStars(progress);

		if (stars > starsShown)
		{
			audioStar.pitch = starPitch;
			audioStar.Play();

			starPitch += 0.1f;
			starsShown = stars;
		}
		
		panelStars.SetStars(stars);
	}

	public void OnBackToMenuClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		StartCoroutine(LoadMenu());
	}

	/// <summary>
	/// On success the next level in the current mode and event is remembered and the menu is
	/// loaded. On failure the current scene is loaded again, which acts as a retry.
	/// </summary>
	public void OnActionClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		if (player.finalLandingResult == LandingResult.Success)
		{
			LevelDefinition levelDefinition = GameEngineSingleton<PlayerProfile>.Instance.GetNextLevel(GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition,
																										GameEngineSingleton<PlayerProfile>.Instance.selectedEventDefinition,
																										GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition);
			// When there is no next level, nothing is stored, but the menu is still loaded.
			if (levelDefinition != null)
			{
				// A quick game stores it where the quick-game list restores its selection from.
				if (GameEngineSingleton<PlayerProfile>.Instance.selectedEventDefinition == null)
				{
					GameEngineSingleton<GameEngineStorage>.Instance.plist.setString("QuickGame_Level", levelDefinition.name);
				}
				else
				{
					GameEngineSingleton<PlayerProfile>.Instance.SetLastPlayedLevel(levelDefinition, 
                                                                               GameEngineSingleton<PlayerProfile>.Instance.selectedEventDefinition, GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition);
				}

			}

			Global.global.hud.UnregisterCallbacks();

			// Time.timeScale is global and is not reset by a scene load, so it is set back to
			// normal speed before leaving.
			Time.timeScale = 1.0f;
			Application.LoadLevel("Menu");
		}
		else
		{
			Global.global.hud.UnregisterCallbacks();

			Time.timeScale = 1.0f;
			Application.LoadLevel(Application.loadedLevelName);
		}
	}

	public override void OnMenuClosed()
    {
		base.OnMenuClosed();
    }
	
	public void OnRestartClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);

		Time.timeScale = 1.0f;

		Global.global.hud.UnregisterCallbacks();
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Waits one frame after the click before resetting time and loading the menu scene.
	/// </summary>
	IEnumerator LoadMenu()
	{
		yield return null;
		Time.timeScale = 1.0f;

		Global.global.hud.UnregisterCallbacks();
		Application.LoadLevel("Menu");
	}

	/// <summary>
	/// Event rewards apply only inside an event and outside the tutorial. Star tiers are
	/// cumulative: 2 event stars account for bronze, silver and finished. Any other star count
	/// accounts for none of these, but OverallAccuracy is still accounted.
	/// </summary>
	void RewardEventStars()
	{
		PlayerProfile playerProfile = GameEngineSingleton<PlayerProfile>.Instance;
		if (playerProfile.selectedEventDefinition == null)
		{
			return;
		}

		if (playerProfile.selectedGameModeDefinition != null &&
			playerProfile.selectedGameModeDefinition.gameMode != GameMode.Tutorial)
		{
			switch (playerProfile.GetEventStars(playerProfile.selectedGameModeDefinition, playerProfile.selectedEventDefinition))
			{
				case 1:
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinishedWithBronze, playerProfile.selectedEventDefinition.eventName);
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinished, playerProfile.selectedEventDefinition.eventName);

					break;

				case 2:
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinishedWithBronze, playerProfile.selectedEventDefinition.eventName);
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinishedWithSilver, playerProfile.selectedEventDefinition.eventName);
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinished, playerProfile.selectedEventDefinition.eventName);

					break;

				case 3:
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinishedWithBronze, playerProfile.selectedEventDefinition.eventName);
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinishedWithSilver, playerProfile.selectedEventDefinition.eventName);
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinishedWithGold, playerProfile.selectedEventDefinition.eventName);
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.EventFinished, playerProfile.selectedEventDefinition.eventName);
					break;
			}

			GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.OverallAccuracy);
		}
	}

	/// <summary>
	/// Reads the same player object as the player field. A result of 3 stars gives PERFECT only at
	/// exactly 100 accuracy, so 99.5 gives INSANE. A result of zero stars leaves the header as it
	/// was.
	/// </summary>
	void SetSuccessMessage()
	{
		int stars = Defs.PercentToStars(Global.player.landingAccuracy);

		switch (stars)
		{
			default:
				break;

			case 3:
				if (player.landingAccuracy == 100.0f)
				{
					labelHeader.text = "PERFECT LANDING";
				}
				else
				{
					labelHeader.text = "INSANE LANDING";

				}
				break;

			case 2:
				labelHeader.text = "GOOD LANDING";
				break;

			case 1:
				labelHeader.text = "NARROW LANDING";
				break;
		}
	}

	/// <summary>
	/// Stars and accuracy are saved only when they beat the stored values, and level rewards are
	/// accounted only when stars improve. Going from 1 saved star to 3 saves 3 and accounts gold,
	/// silver and bronze again, because the tiers are cumulative.
	/// </summary>
	void UpdateLevelStats()
	{
		PlayerProfile playerProfile = GameEngineSingleton<PlayerProfile>.Instance;

		int playerStarsForLevel = Defs.PercentToStars(Global.player.landingAccuracy);
		int levelStarsSaved = playerProfile.GetLevelStars(playerProfile.selectedGameModeDefinition, playerProfile.selectedEventDefinition, playerProfile.selectedLevelDefinition);

		if (playerStarsForLevel > levelStarsSaved)
		{
			playerProfile.SetLevelStars(playerProfile.selectedGameModeDefinition,
										playerProfile.selectedEventDefinition,
										playerProfile.selectedLevelDefinition,
										playerStarsForLevel);

			if (playerProfile.selectedGameModeDefinition != null &&
				playerProfile.selectedGameModeDefinition.gameMode != GameMode.Tutorial &&
				playerProfile.selectedLevelDefinition != null)
			{
				switch (playerStarsForLevel)
				{
					case 3:
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LevelFinishedWithGold, playerProfile.selectedLevelDefinition.levelName);
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LevelFinishedWithSilver, playerProfile.selectedLevelDefinition.levelName);
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LevelFinishedWithBronze, playerProfile.selectedLevelDefinition.levelName);
						break;

					case 2:
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LevelFinishedWithSilver, playerProfile.selectedLevelDefinition.levelName);
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LevelFinishedWithBronze, playerProfile.selectedLevelDefinition.levelName);
						break;

					case 1:					
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LevelFinishedWithBronze, playerProfile.selectedLevelDefinition.levelName);
						break;
				}
			}
		}

		int levelAccuracySaved = playerProfile.GetLevelAccuracy(playerProfile.selectedGameModeDefinition, playerProfile.selectedEventDefinition, playerProfile.selectedLevelDefinition);

		// The comparison uses the raw float, but the saved value is truncated. A stored 87 against
		// a new 87.4 therefore saves 87 again.
		if (Global.player.landingAccuracy > levelAccuracySaved)
		{
			playerProfile.SetLevelAccuracy(playerProfile.selectedGameModeDefinition,
											playerProfile.selectedEventDefinition,
											playerProfile.selectedLevelDefinition,
											(int)Global.player.landingAccuracy);
		}
	}

	/// <summary>
	/// Submits the profile's overall accuracy, not this landing's, and only on builds that support
	/// leaderboards.
	/// </summary>
	void SubmitScore()
	{
		if (GameEngine.buildConfiguration.leaderboardsSupported)
		{
			int overallAccuracy = GameEngineSingleton<PlayerProfile>.Instance.GetOverallAccuracy();
			GameEngineSingleton<GameEngineGameCenter>.Instance.SubmitScore(overallAccuracy, 0);
		}
	}
}
