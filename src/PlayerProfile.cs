/*
 * Holds the game's definition lists (events, levels, modes, jumps, parachutes, characters,
 * rewards) and reads and writes player progress in the GameEngineStorage plist. Progress keys are
 * built by joining a prefix, the game mode's gameSettingsStorageKeyPrefix, an event segment and
 * the level name, so each getter must build exactly the same string as its setter. The event and
 * overall totals loop over eventDefinitions and call the per-level getters. It also ranks party
 * players by accuracy and keeps one flag slot per landing platform, with slot 0 for the start
 * platform. Awake initializes the RewardManager singleton.
 */
using System.Collections.Generic;
using UnityEngine;

[Prefab("PlayerProfile")]
public class PlayerProfile : GameEngineSingleton<PlayerProfile> {
    public List<EventDefinition> eventDefinitions;

    public List<LevelDefinition> levelDefinitions;

    /// <summary>
    /// Searched by GetNextLevel when no event is given, and by GetQuickGameLevelByName.
    /// </summary>
    public List<LevelDefinition> quickGameLevelDefinitions;

    public List<GameModeDefinition> gameModeDefinitions;

    public List<JumpDefinition> jumpDefinitions;

    public List<ParachuteDefinition> parachuteDefinitions;

    public List<CharacterDefinition> characterDefinitions;

    public List<RewardItem> rewardDefinitions;

    [HideInInspector()]
    public string returnToMenuAfterGame;

    /// <summary>
    /// Filled by CreateFlagInfos: index 0 is the start platform's entry, followed by one entry per
    /// landing platform.
    /// </summary>
    public List<FlagInfo> flagInfos = new List<FlagInfo>();

    [HideInInspector()]
    public GameModeDefinition selectedGameModeDefinition;

    [HideInInspector()]
    public EventDefinition selectedEventDefinition;

    [HideInInspector()]
    public LevelDefinition selectedLevelDefinition;

    /// <summary>
    /// Scanned by both ranking methods; disabled players and players with lastRoundPlayed 0 are
    /// skipped there.
    /// </summary>
    public PartyPlayer[] partyPlayers;

    public PartyPlayer partyPlayer;

    /// <summary>
    /// Used as the mode when GetOverallAccuracy receives null.
    /// </summary>
    public GameModeDefinition gameModeEvents;

    public bool showCinematicCameraOpening = true;

    public void ApplyPatch() {

    }

    void Awake() {
        ApplyPatch();

        // Initializes the reward manager
        GameEngineSingleton<RewardManager>.Initialize();
    }

    void OnApplicationPause(bool pauseState) {

    }

    void OnApplicationFocus(bool focusState) {

    }

    void OnApplicationQuit() {

    }

    public void SetLastPlayedEvent(EventDefinition eventDefinition, GameModeDefinition gameMode) {
        // gameMode must be non-null. With prefix "P" the key is "P.EventLastPlayed", and it stores
        // the event's eventName.
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setString(gameMode.gameSettingsStorageKeyPrefix + ".EventLastPlayed", eventDefinition.eventName);
    }

    public string GetLastPlayedEvent(GameModeDefinition gameMode) {
        // Returns null when nothing has been stored for this mode.
        return GameEngineSingleton<GameEngineStorage>.Instance.plist.getString(gameMode.gameSettingsStorageKeyPrefix + ".EventLastPlayed", null);
    }

    public void SetLastPlayedLevel(LevelDefinition levelDefinition, EventDefinition eventDefinition, GameModeDefinition gameMode) {
        // A null event writes the literal segment "NoEvent", whereas the stars, accuracy and video
        // keys use an empty segment. Example: prefix "P", event "E1", level "L3" gives
        // "P.E1.LevelLastPlayed", which stores "L3".
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setString(gameMode.gameSettingsStorageKeyPrefix + "." + (eventDefinition == null ? "NoEvent" : eventDefinition.eventName) + ".LevelLastPlayed", levelDefinition.levelName);
    }

    public string GetLastPlayedLevel(EventDefinition eventDefinition, GameModeDefinition gameMode) {
        return GameEngineSingleton<GameEngineStorage>.Instance.plist.getString(gameMode.gameSettingsStorageKeyPrefix + "." + (eventDefinition == null ? "NoEvent" : eventDefinition.eventName) + ".LevelLastPlayed", null);
    }

    /// <summary>
    /// Finds the level's index in the event's list, or in quickGameLevelDefinitions when the event
    /// is null, and returns the following entry. It returns null when the level is absent or last.
    /// Example: a list of 3 with the level at index 2 gives 2 + 1 &gt;= 3, so null.
    /// </summary>
    public LevelDefinition GetNextLevel(GameModeDefinition gameMode, EventDefinition eventDefinition, LevelDefinition levelDefinition) {
        // if event is set, check in the events array, else in quick game array
        if(eventDefinition != null) {
            int currentEventLevelIndex = eventDefinition.levels.IndexOf(levelDefinition);
            if(currentEventLevelIndex == -1) {
                return null;
            }
            if(currentEventLevelIndex + 1 >= eventDefinition.levels.Count) {
                return null;
            }
            return eventDefinition.levels[currentEventLevelIndex + 1];
        }
        else {
            int currentQuickGameLevelIndex = quickGameLevelDefinitions.IndexOf(levelDefinition);
            if(currentQuickGameLevelIndex == -1) {
                return null;
            }
            if(currentQuickGameLevelIndex + 1 >= quickGameLevelDefinitions.Count) {
                return null;
            }
            return quickGameLevelDefinitions[currentQuickGameLevelIndex + 1];
        }
    }

    /// <summary>
    /// Compares the definition's name, not the levelName used in storage keys, and returns the
    /// first match or null.
    /// </summary>
    public LevelDefinition GetQuickGameLevelByName(string name) {
        foreach(LevelDefinition level in quickGameLevelDefinitions) {
            if(level.name == name) {
                return level;
            }
        }
        return null;
    }

    public void ResetEvent(EventDefinition eventDefinition) {
    }

    public bool IsLevelFinished(GameModeDefinition gameMode, EventDefinition eventDefinition, LevelDefinition levelDefinition) {
        // A level counts as finished once at least one star is stored; a level never stored reads
        // the default 0.
        return GetLevelStars(gameMode, eventDefinition, levelDefinition) >= 1;
    }

    public bool IsLevelUnlockedByVideo(GameModeDefinition gameMode, EventDefinition eventDefinition, LevelDefinition levelDefinition) {
        // The key is "VideoUnlocked.<prefix>.<event>.<level>"; with a null event it becomes, for
        // example, "VideoUnlocked.P..L3". The default is false.
        return GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("VideoUnlocked." + gameMode.gameSettingsStorageKeyPrefix + "." + (eventDefinition == null ? string.Empty : eventDefinition.eventName) + "." + levelDefinition.levelName, false);
    }

    public void SetLevelUnlockedByVideo(GameModeDefinition gameMode, EventDefinition eventDefinition, LevelDefinition levelDefinition) {
        // Writes the plist without calling Save, unlike SetLevelStars and SetLevelAccuracy.
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("VideoUnlocked." + gameMode.gameSettingsStorageKeyPrefix + "." + (eventDefinition == null ? string.Empty : eventDefinition.eventName) + "." + levelDefinition.levelName, true);
    }

    /// <summary>
    /// Looks up the stored jump by name. It falls back to index 0 when nothing is stored or no
    /// definition carries that name, so jumpDefinitions must hold at least one entry. The parachute
    /// and character getters below follow the same pattern.
    /// </summary>
    public JumpDefinition GetLastActiveJumpDefinition() {
        string lastActiveJump = GameEngineSingleton<GameEngineStorage>.Instance.plist.getString("ActiveJumpDefinition", null);
        if(lastActiveJump == null) {
            return jumpDefinitions[0];
        }
        foreach(JumpDefinition definition in jumpDefinitions) {
            if(definition.name == lastActiveJump) {
                return definition;
            }
        }
        return jumpDefinitions[0];
    }

    public void SetLastActiveJumpDefinition(JumpDefinition definition) {
        // Stores definition.name, the same value the getter compares against.
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setString("ActiveJumpDefinition", definition.name);
    }

    public ParachuteDefinition GetLastActiveParachuteDefinition() {
        string lastActiveParachute = GameEngineSingleton<GameEngineStorage>.Instance.plist.getString("ActiveParachuteDefinition", null);
        if(lastActiveParachute == null) {
            return parachuteDefinitions[0];
        }
        foreach(ParachuteDefinition definition in parachuteDefinitions) {
            if(definition.name == lastActiveParachute) {
                return definition;
            }
        }
        return parachuteDefinitions[0];
    }

    public void SetLastActiveParachuteDefinition(ParachuteDefinition definition) {
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setString("ActiveParachuteDefinition", definition.name);
    }

    public CharacterDefinition GetLastActiveCharacterDefinition() {
        string lastActiveCharacter = GameEngineSingleton<GameEngineStorage>.Instance.plist.getString("ActiveCharacterDefinition", null);
        if(lastActiveCharacter == null) {
            return characterDefinitions[0];
        }
        foreach(CharacterDefinition definition in characterDefinitions) {
            if(definition.name == lastActiveCharacter) {
                return definition;
            }
        }
        return characterDefinitions[0];
    }

    public void SetLastActiveCharacterDefinition(CharacterDefinition definition) {
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setString("ActiveCharacterDefinition", definition.name);
    }

    public int GetLevelStars(GameModeDefinition gameMode, EventDefinition eventDefinition, LevelDefinition levelDefinition) {      
        // A null level reads as 0 stars and leaves storage untouched.
        if(levelDefinition == null) {
            return 0;
        }

        // The key is "Stars.<prefix>.<event or empty>.<level>", matching SetLevelStars.
        return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("Stars." + gameMode.gameSettingsStorageKeyPrefix + "." + (eventDefinition == null ? string.Empty : eventDefinition.eventName) + "." + levelDefinition.levelName, 0);
    }

    public void SetLevelStars(GameModeDefinition gameMode, EventDefinition eventDefinition, LevelDefinition levelDefinition, int stars) {
        if(levelDefinition == null) {
            return;
        }

        GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("Stars." + gameMode.gameSettingsStorageKeyPrefix + "." + (eventDefinition == null ? string.Empty : eventDefinition.eventName) + "." + levelDefinition.levelName, stars);
        // Saved straight away, so a new star count reaches storage without waiting for another
        // write.
        GameEngineSingleton<GameEngineStorage>.Instance.Save();
    }

    public int GetLevelAccuracy(GameModeDefinition gameMode, EventDefinition eventDefinition, LevelDefinition levelDefinition) {
        if(levelDefinition == null) {
            return 0;
        }

        // Same key layout as the stars key, but with the "Accuracy." prefix.
        return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("Accuracy." + gameMode.gameSettingsStorageKeyPrefix + "." + (eventDefinition == null ? string.Empty : eventDefinition.eventName) + "." + levelDefinition.levelName, 0);
    }

    public void SetLevelAccuracy(GameModeDefinition gameMode, EventDefinition eventDefinition, LevelDefinition levelDefinition, int accuracy) {
        if(levelDefinition == null) {
            return;
        }

        GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("Accuracy." + gameMode.gameSettingsStorageKeyPrefix + "." + (eventDefinition == null ? string.Empty : eventDefinition.eventName) + "." + levelDefinition.levelName, accuracy);
        GameEngineSingleton<GameEngineStorage>.Instance.Save();
    }

    public int GetEventStars(GameModeDefinition gameMode, EventDefinition eventDefinition) {
        // Starts at 3 and keeps the lowest level value, so the event scores its weakest level.
        // Stars of 3, 1 and 2 give 1; an event with no levels returns 3.
        int stars = 3;

        foreach(LevelDefinition level in eventDefinition.levels) {
            int levelStars = GetLevelStars(gameMode, eventDefinition, level);
            if(levelStars < stars) {
                stars = levelStars;
            }
        }

        return stars;
    }

    public int GetEventAccuracy(GameModeDefinition gameMode, EventDefinition eventDefinition) {
        int accuracy = 0;

        foreach(LevelDefinition level in eventDefinition.levels) {
            accuracy += GetLevelAccuracy(gameMode, eventDefinition, level);
        }

        // Integer division truncates: accuracies 90, 85 and 70 sum to 245, and 245 / 3 gives 81.
        return accuracy / eventDefinition.levels.Count;
    }

    public int GetOverallAccuracy(GameModeDefinition gameMode = null) {
        int accuracy = 0;
        int nbChecked = 0;

        // With no mode given, the average uses gameModeEvents keys.
        if(gameMode == null) {
            gameMode = gameModeEvents;
        }

        foreach(EventDefinition eventDefinition in eventDefinitions) {
            foreach(LevelDefinition level in eventDefinition.levels) {
                accuracy += GetLevelAccuracy(gameMode, eventDefinition, level);
                nbChecked++;
            }
        }

        // Without this guard, an empty eventDefinitions list would divide by zero.
        if(nbChecked == 0) {
            return 0;
        }

        return accuracy / nbChecked;
    }

    public int GetOverallStars(GameModeDefinition gameMode) {
        // The minimum over every level of every event: one unplayed level makes the result 0, and
        // an empty list returns 3.
        int stars = 3;
        foreach(EventDefinition levelPack in eventDefinitions) {
            foreach(LevelDefinition level in levelPack.levels) {
                int levelStars = GetLevelStars(gameMode, levelPack, level);
                if(levelStars < stars) {
                    stars = levelStars;
                }
            }
        }
        return stars;
    }

    public int ComputeRankingTotal(PartyPlayer thisPlayer) {
        // The rank is 1 plus the number of enabled players who have played and have strictly
        // higher total accuracy, so tied players share a rank. Example: other players at 90 and 80
        // with this player at 80 give rank 2. This player never counts itself, because its
        // accuracy is not above its own.
        int rank = 1;
        int thisPlayerAccuracy = thisPlayer.accuracy;

        foreach(PartyPlayer player in partyPlayers) {
            if(player.lastRoundPlayed > 0 && (player.accuracy > thisPlayerAccuracy && player.isEnabled)) {
                rank++;
            }
        }

        return rank;
    }

    public int ComputeRankingRound(PartyPlayer thisPlayer) {
        int rank = 1;
        // Like ComputeRankingTotal, but on accuracyRound, and it counts only players whose toPlay
        // is false; the thisPlayer clause never adds to the rank, because a player's accuracy is
        // not above its own.
        int thisPlayerAccuracy = thisPlayer.accuracyRound;

        foreach(PartyPlayer player in partyPlayers) {
            if(player.lastRoundPlayed > 0 && (player.accuracyRound > thisPlayerAccuracy && player.isEnabled && (!player.toPlay || player == thisPlayer))) {
                rank++;
            }
        }

        return rank;
    }

    public void ResetFlagInfos() {
        // Emptying the list lets the next CreateFlagInfos call rebuild it.
        flagInfos.Clear();
    }

    public void CreateFlagInfos(List<LandingPlatform> platforms) {
        // Builds the list only when it is empty, so repeated calls keep the stored positions. With
        // 4 platforms the list gets 5 entries: the start entry, made with FlagInfo(true), followed
        // by 4 defaults.
        if(flagInfos.Count == 0) {
            flagInfos.Add(new FlagInfo(true));
            for(int i = 0; i < platforms.Count; i++) {
                flagInfos.Add(new FlagInfo());
            }
        }
    }

    public FlagInfo GetFlagInfo(int platformIndex, bool excludeStartPlatform) {
        // Shifts the index past the start slot, so platform 0 maps to slot 1.
        if(excludeStartPlatform) {
            platformIndex++;
        }

        // An index past the end returns null instead of throwing; a negative index is not checked.
        if(platformIndex >= flagInfos.Count) {
            return null;
        }

        return flagInfos[platformIndex];
    }

    public void SetFlagPosition(int platformIndex, bool excludeStartPlatform, Vector3 position) {
        if(excludeStartPlatform) {
            platformIndex++;
        }

        // Unlike GetFlagInfo, there is no bounds check here, so an index outside the list throws
        // ArgumentOutOfRangeException.
        FlagInfo flagInfo = flagInfos[platformIndex];
        flagInfo.isAvailable = true;
        flagInfo.position = position;
    }

    public int GetFlagInfoCount() {
        return flagInfos.Count;
    }

    public GameModeDefinition GetGameModeWithName(string name) {
        // Returns the first mode whose name matches, or null.
        foreach(GameModeDefinition modeDefinition in gameModeDefinitions) {
            if(modeDefinition.name == name) {
                return modeDefinition;
            }
        }
        return null;
    }

    public LevelDefinition GetLevelDefinitionByName(string name) {
        // Searches levelDefinitions, not the quick-game list, and returns the first name match or
        // null.
        foreach(LevelDefinition definition in levelDefinitions) {
            if(definition.name == name) {
                return definition;
            }
        }
        return null;
    }
}
