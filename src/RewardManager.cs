/*
 * Keeps the list of rewardable items from the player profile and unlocks them when stored event
 * counters reach their required values. Awake fills the list and registers for purchases. Gameplay
 * code calls StartNewGame at the start of a run and AccountForReward for each event.
 * AccountForReward adds one to a counter in storage, keyed by condition type plus optional key,
 * then reruns CheckForEarnedReward. RewardUnlocked is the single unlock path: it sets the item's
 * flags, notifies listeners and saves storage; purchases reach it through OnProductPurchased.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardManager : GameEngineSingleton<RewardManager>
{
	/// <summary>
	/// Holds only items that are rewardable and have a conditions list, so later loops can walk
	/// conditions without a null check.
	/// </summary>
	public List<RewardItem> rewardItems = null;
	private PlayerProfile playerProfile = null;
	
	/// <summary>
	/// Static, so subscribers do not need a reference to the instance; it is raised after the
	/// item's flags are set, so handlers already see it as unlocked.
	/// </summary>
	public static event System.Action<RewardItem> OnRewardItemUnlocked = null;
	
	// Setters/Getters
	
	public bool isNewRewardAvailable
	{
		// Persisted in storage rather than in a field, so the flag survives restarts;
		// RewardUnlocked sets it to true.
		get { return GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("NewRewardAvailable",false); }
		set { GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("NewRewardAvailable",value); }
	}
	
	void Awake()
	{
		// Every definition list is passed through the same filter, so each list's element type
		// must derive from RewardItem.
		rewardItems = new List<RewardItem>();
		playerProfile = GameEngineSingleton<PlayerProfile>.Instance;

		foreach (GameModeDefinition gameModeDefinition in playerProfile.gameModeDefinitions)
		{
			AddRewardItem(gameModeDefinition);
		}

		foreach (JumpDefinition jumpDefinition in playerProfile.jumpDefinitions)
		{
			AddRewardItem(jumpDefinition);
		}

		foreach (CharacterDefinition characterDefinition in playerProfile.characterDefinitions)
		{
			AddRewardItem(characterDefinition);
		}

		foreach (ParachuteDefinition parachuteDefinition in playerProfile.parachuteDefinitions)
		{
			AddRewardItem(parachuteDefinition);
		}

		foreach (RewardItem rewardItem in playerProfile.rewardDefinitions)
		{
			AddRewardItem(rewardItem);
		}

		// Only purchases reported after this subscription can unlock items through
		// OnProductPurchased.
		GameEngineInAppPurchase.productPurchasedEvent += OnProductPurchased;
	}
	
	void AddRewardItem(RewardItem rewardItem)
	{
		if (!rewardItem.isRewardable)
		{
			return;
		}
		
		if(rewardItem.conditions == null)
		{
			return;
		}
		
		// Restores the item's saved state before it is listed, so an item unlocked in an earlier
		// session is skipped by CheckForEarnedReward.
		rewardItem.UpdateFromStorage();
		
		foreach(RewardCondition rewardCondition in rewardItem.conditions)
		{
			// With a zero baseline, a per-game condition compares the full stored total until
			// StartNewGame takes a snapshot.
			rewardCondition.valueOnGameStart = 0;
		}
		
		rewardItems.Add(rewardItem);
	}


	public void StartNewGame()
	{
		foreach (RewardItem rewardItem in rewardItems)
		{
			foreach(RewardCondition rewardCondition in rewardItem.conditions)
			{
				if (rewardCondition.perGame)
				{
					// Snapshots the running total as the baseline, so only events counted during
					// this run count toward a per-game condition. The key must match the one
					// AccountForReward builds.
					rewardCondition.valueOnGameStart = GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt(rewardCondition.rewardConditionType.ToString() + (rewardCondition.optionalKey == null ? string.Empty : rewardCondition.optionalKey), 0);
				}
				else
				{
					rewardCondition.valueOnGameStart = 0;
				}
			}
		}
	}
	
	public void AccountForReward(RewardConditionType type , string optionalKey = null)
	{
		// The key is the enum name with optionalKey appended, so one counter per type is kept per
		// event or level key.
		GameEngineSingleton<GameEngineStorage>.Instance.plist.addInt(type.ToString() + (optionalKey == null ? string.Empty : optionalKey), 1);	
		CheckForEarnedReward();
	}
	
	/// <summary>
	/// Reads only the key without an optional suffix, so counters recorded with an optionalKey are
	/// not included here.
	/// </summary>
	public int RewardCount(RewardConditionType type)
	{
		return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt(type.ToString(), 0);
	}
	
	public void CheckForEarnedReward ()
	{
		foreach (RewardItem rewardItem in rewardItems)
		{
			if (rewardItem.unlocked)
			{
				continue;
			}
			
			// Conditions are alternatives: the first one met unlocks the item and break skips the
			// rest.
			foreach(RewardCondition rewardCondition in rewardItem.conditions)
			{
				int count = GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt(rewardCondition.rewardConditionType.ToString() + (rewardCondition.optionalKey == null ? string.Empty : rewardCondition.optionalKey), 0);
				
				if (rewardCondition.perGame) //If it's per game, it has to be reached in that particular game
				{
					// Example: baseline 10, three more events raise the count to 13, and 13 - 10
					// >= 3 meets a per-game requirement of 3.
					if (count - rewardCondition.valueOnGameStart >= rewardCondition.valueRequired)
					{
						RewardUnlocked(rewardItem);
						break;
					}
				}
				else //Otherwise it has to have been reached at all
				{
					if (count >= rewardCondition.valueRequired)
					{
						RewardUnlocked(rewardItem);
						break;
					}
				}
			}
		}
	}

	void RewardUnlocked (RewardItem rewardItem , bool byPlaying = true)
	{
		Debug.Log("Reward Unlocked: " + rewardItem.name);

		rewardItem.unlocked = true;
		rewardItem.justUnlocked = true;
		// Set even when the unlock came from a purchase.
		isNewRewardAvailable = true;

		//If it's a product, make it active right away
		if (rewardItem.rewardActivatedOnUnlock)
		{
			rewardItem.active = true;
		}
		
		//Any listeners?
		if(OnRewardItemUnlocked != null)
		{
			OnRewardItemUnlocked(rewardItem);
		}
		
		//Game Center
		if (byPlaying && rewardItem.achievementID != -1)
		{
			// byPlaying is false for purchase unlocks, so those never report an achievement; an ID
			// of -1 means the item has none.
			GameEngineSingleton<GameEngineGameCenter>.Instance.UnlockAchievement(rewardItem.achievementID);
		}
		
		// Saves after each unlock, so one check that unlocks several items saves once for each.
		GameEngineSingleton<GameEngineStorage>.Instance.Save();
	}
	
	/// <summary>
	/// Plural labels shown after a "current / required" count. Types without a case here, such as
	/// LikeFacebook, LikeTwitter and RateApp, give an empty string.
	/// </summary>
	public string GetRewardConditionTypeText(RewardCondition rewardCondition)
	{
		switch(rewardCondition.rewardConditionType)
		{
			case RewardConditionType.GamesPlayed:
				return "Games played";
			case RewardConditionType.LandingsSuccessful:
				return "Successful landings";
			case RewardConditionType.LandingsPerfect:
				return "Perfect landings";
			case RewardConditionType.LandingsGold:
				return "Three star landings";
			case RewardConditionType.LandingsBronze:
				return "One star landings";
			case RewardConditionType.LandingsSilver:
				return "Two star landings";
			case RewardConditionType.LandingsMiss:
				return "Missed landings";
			case RewardConditionType.Crashes:
				return "Crashes";
			case RewardConditionType.HorribleCrashes:
				return "Horrible crashes";
			case RewardConditionType.TutorialStarted:
				return "Tutorial played";
			case RewardConditionType.TutorialFinished:
				return "Tutorial finished";
			case RewardConditionType.EventFinished:
				return "Finish event \"" + rewardCondition.optionalKey + "\"";
			case RewardConditionType.EventFinishedWithGold:
				return "Finish event \"" + rewardCondition.optionalKey + "\" with three stars";
			case RewardConditionType.EventFinishedWithSilver:
				return "Finish event \"" + rewardCondition.optionalKey + "\" with two stars";
			case RewardConditionType.EventFinishedWithBronze:
				return "Finish event \"" + rewardCondition.optionalKey + "\" with one star";
			case RewardConditionType.LevelFinishedWithGold:
				return "Three star landing in level \"" + rewardCondition.optionalKey + "\"";
			case RewardConditionType.LevelFinishedWithSilver:
				return "Two star landing in level \"" + rewardCondition.optionalKey + "\"";
			case RewardConditionType.LevelFinishedWithBronze:
				return "One star landing in level \"" + rewardCondition.optionalKey + "\"";
			case RewardConditionType.OverallAccuracy:
				return "Percent overall accuracy";
			case RewardConditionType.StormLandings:
				return "Stormy landings";
			case RewardConditionType.MultipleLandingsSuccessful:
				return "Multiple platform landings";
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Imperative phrases used when only one occurrence is required; unlike the plural version,
	/// this one covers LikeFacebook, LikeTwitter and RateApp.
	/// </summary>
	public string GetRewardConditionTypeTextSingle(RewardCondition rewardCondition)
	{
		switch(rewardCondition.rewardConditionType)
		{
			case RewardConditionType.GamesPlayed:
				return "Play a game";
			case RewardConditionType.LandingsSuccessful:
				return "Land successfully";
			case RewardConditionType.LandingsPerfect:
				return "Perform a perfect landing";
			case RewardConditionType.LandingsGold:
				return "Perform a three star landing";
			case RewardConditionType.LandingsBronze:
				return "Perform a one star landing";
			case RewardConditionType.LandingsSilver:
				return "Perform a two star landing";
			case RewardConditionType.LandingsMiss:
				return "Land out of area"; 
			case RewardConditionType.Crashes:
				return "Crash";
			case RewardConditionType.HorribleCrashes:
				return "Perform a horrible crash";
			case RewardConditionType.TutorialStarted:
				return "Play the Tutorial";
			case RewardConditionType.TutorialFinished:
				return "Finish the Tutorial";
			case RewardConditionType.LikeFacebook:
				return "Like us on Facebook";
			case RewardConditionType.LikeTwitter:
				return "Follow us on Twitter";
			case RewardConditionType.RateApp:
				return "Rate 5 stars";
			case RewardConditionType.EventFinished:
				return "Finish event \"" + rewardCondition.optionalKey + "\"";
			case RewardConditionType.EventFinishedWithGold:
				return "Finish event \"" + rewardCondition.optionalKey + "\" with three stars";
			case RewardConditionType.EventFinishedWithSilver:
				return "Finish event \"" + rewardCondition.optionalKey + "\" with two stars";
			case RewardConditionType.EventFinishedWithBronze:
				return "Finish event \"" + rewardCondition.optionalKey + "\" with one star";
			case RewardConditionType.LevelFinishedWithGold:
				return "Three star landing in level \"" + rewardCondition.optionalKey + "\"";
			case RewardConditionType.LevelFinishedWithSilver:
				return "Two star landing in level \"" + rewardCondition.optionalKey + "\"";
			case RewardConditionType.LevelFinishedWithBronze:
				return "One star landing in level \"" + rewardCondition.optionalKey + "\"";
			case RewardConditionType.OverallAccuracy:
				return "Overall accuracy of 1 or more";
			case RewardConditionType.StormLandings:
				return "Land under stormy conditions";
			case RewardConditionType.MultipleLandingsSuccessful:
				return "Land on multiple platforms";
			default:
				return string.Empty;
		}
	}
	
	/// <summary>
	/// Describes only the first condition, since the loop breaks after one pass; an empty
	/// conditions list gives an empty string.
	/// </summary>
	public string GetUnlockTextForRewardItem(RewardItem rewardItem)
	{
		string unlockText = string.Empty;
		
		foreach(RewardCondition rewardCondition in rewardItem.conditions)
		{
			string rewardConditionTypeText = string.Empty;
			
			if(rewardCondition.valueRequired > 1)
			{
				rewardConditionTypeText = GetRewardConditionTypeText(rewardCondition);
				// Example: valueCurrent 2 and valueRequired 5 for LandingsPerfect give "2 / 5
				// Perfect landings".
				unlockText += string.Empty + rewardCondition.valueCurrent + " / " + rewardCondition.valueRequired + " " + rewardConditionTypeText ;
			}
			else
			{
				rewardConditionTypeText = GetRewardConditionTypeTextSingle(rewardCondition);	
				unlockText += rewardConditionTypeText;
			}
			
			break;
		}
		
		return unlockText;
	}
	
	/// <summary>
	/// Returns a percentage on a 0–100 scale, and unlocked items always report 100.
	/// </summary>
	public float GetUnlockProgressForRewardItem(RewardItem rewardItem)
	{
		if (rewardItem.unlocked)
		{
			return 100;
		}
		
		float bestProgress = 0f;
		
		foreach(RewardCondition rewardCondition in rewardItem.conditions)
		{
			// Conditions are alternatives, so the one closest to being met counts.
			// Example: 100 / 4 * 1 = 25. A valueRequired of 0 divides by zero and gives infinity
			// or NaN.
			bestProgress = Mathf.Max(bestProgress, 100f / rewardCondition.valueRequired * rewardCondition.valueCurrent);
		}
		
		return bestProgress;
	}

	public void OnProductPurchased(string productId)
	{
		// Only purchases whose product index is 0 trigger this; any other product leaves the
		// rewards unchanged.
		if(GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductIndex(productId) == 0)
		{
			foreach (RewardItem rewardItem in rewardItems)
			{
				if(rewardItem.unlocked)
				{
					continue;
				}
			
				// The install type chosen at first install decides which of the two flags applies
				// to the item.
				if(GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType == GameEngineStorage.InstallType.FREE)
				{
					if (rewardItem.unlocksOnBecomeAProIfFree)
					{
						RewardUnlocked(rewardItem, false);
					}
				}

				if(GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType == GameEngineStorage.InstallType.PAID)
				{
					if (rewardItem.unlocksOnBecomeAProIfPaid)
					{
						RewardUnlocked(rewardItem, false);
					}
				}
			}
		}
	}
}
