/*
 * Runs a hot-seat party mode menu in which a list of players take turns on one stored level, round
 * by round, with progress kept in the storage plist under the PartyMode_ keys. On open,
 * InitializeStorage loads the current round and last player, and SelectNextPlayer picks who plays
 * next; once every enabled player has played, it also closes the round and counts round wins and
 * losses. UpdatePlayers and Validate redraw the player rows and the start button from that state
 * after each click. OnStartClicked hands the active player and level to the PlayerProfile
 * singleton and starts the game scene, while SimulateWin runs the same bookkeeping with a random
 * score instead of a game.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGameModePartyMode : Menu
{
    private MenuManagerMainScene menuManager;
    public MenuGameModeQuickGame menuQuickGameMode;
    public Menu menuGameModeSelect;
    /// <summary>
    /// IsConfigurationValid writes this as a side effect, and UpdateConfiguration and
    /// OnStartClicked read it right after calling that check.
    /// </summary>
    [HideInInspector]
    public LevelDefinition levelSelected;

    public GameObject panelInfo;
    public GameObject panelOverview;

    public Button buttonConfigure;
    public Button buttonNext;
    public Text buttonNextLabel;

    public PartyModePlayer[] players;

    public Text labelNotConfigured;
    public GameObject panelConfiguration;
    public Text buttonConfigureLabel;
    public Button buttonReset;
    public Text labelGamesPlayed;
    public Text labelLeader;
    public Text labelLoser;

    /// <summary>
    /// A player counts as done for a round once lastRoundPlayed equals currentRound; UpdatePlayers
    /// treats a lastRoundPlayed of 0 as never played.
    /// </summary>
    private int currentRound = 0;
    /// <summary>
    /// Slot in players of the last player sent into a game, or -1 when none is stored.
    /// </summary>
    private int lastPlayedPlayer = -1;
    public PartyModePlayer activePlayer;
    /// <summary>
    /// Set when a round has just closed; it keeps the last round's ranks and winner and loser
    /// markers visible, and tells the next start to zero every player's round accuracy before play.
    /// </summary>
    public bool clearRoundOnStart = false;

    public Dialog prefabDialog;

    public Text levelNameLabel;
    public Image levelImage;

    public AudioClip audioClipBackgroundMusic;

    public override void Awake()
    {
        base.Awake();
        // Found by object name, so the scene needs an object called MenuManager that holds
        // MenuManagerMainScene.
        this.menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();
    }

    /// <summary>
    /// Rebuilds the turn state from storage. A stored last player is made active only so
    /// SelectNextPlayer can move on from it: if that player already played this round, the next
    /// unplayed one takes over, or else the round closes. The stored index must lie inside players.
    /// </summary>
    private void InitializeStorage()
    {
        activePlayer = null;
        currentRound = GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("PartyMode_CurrentRound", 1);
        lastPlayedPlayer = GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("PartyMode_LastPlayedPlayer", -1);

        if (lastPlayedPlayer != -1)
        {
            activePlayer = players[lastPlayedPlayer];
            SelectNextPlayer();
        }
        else
            SelectFirstPlayer();

    }

    /// <summary>
    /// Scans cyclically from the slot after index for an enabled player who has not played
    /// currentRound, and returns that slot or -1. The start slot itself is never tested; with four
    /// players and index 2 it checks 3, 0 and 1, reaches 2 again and returns -1.
    /// </summary>
    private int FindNextPlayer(int index)
    {
        int startIndex = index;

        while (true)
        {
            index++;
            if (index >= players.Length) index = 0;
            if (index == startIndex) return -1;

            if (players[index].player.isEnabled && players[index].player.lastRoundPlayed < currentRound)
                return index;
        }
    }
    /// <summary>
    /// True when no enabled player is still missing from currentRound, which includes the case
    /// where no player is enabled.
    /// </summary>
    private bool IsRoundComplete()
    {
        foreach (PartyModePlayer _player in players)
        {
            if (_player.player.isEnabled && _player.player.lastRoundPlayed < currentRound)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Picks the lowest-index enabled player yet to play this round, or null when there is none.
    /// </summary>
    private void SelectFirstPlayer()
    {
        foreach (PartyModePlayer _player in players)
        {
            if (_player.player.isEnabled && _player.player.lastRoundPlayed < currentRound)
            {
                activePlayer = _player;
                return;
            }
        }

        activePlayer = null;
    }
    private int CountPlayersActive()
    {
        int count = 0;
        foreach (PartyModePlayer _player in players)
        {
            if (_player.player.isEnabled) count++;
        }

        return count;
    }
    /// <summary>
    /// Moves the turn on only when the active player has finished this round or was disabled, and
    /// at least two players are enabled. If FindNextPlayer finds nobody and the round is complete,
    /// the round number goes up and is stored, the round results are counted and the first player
    /// of the new round is chosen. Afterwards a null active player is refilled, and fewer than two
    /// enabled players always leaves no one active.
    /// </summary>
    private void SelectNextPlayer()
    {

        if (activePlayer != null && CountPlayersActive() > 1)
        {

            if ((activePlayer.player.lastRoundPlayed == currentRound)||(!activePlayer.player.isEnabled))
            {
                int nextPlayer = FindNextPlayer(activePlayer.index);
                if (nextPlayer != -1)
                {
                    activePlayer = players[nextPlayer];
                } else
                {
                    if (IsRoundComplete())
                    {
                        // Example: in round 1 with three enabled players who have all played, the
                        // round moves to 2, and SelectFirstPlayer then finds the first enabled
                        // player again because every lastRoundPlayed is now below 2.
                        currentRound++;
                        GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("PartyMode_CurrentRound", currentRound);

                        int worst = GetWorstRankInRound();

                        foreach (PartyModePlayer player in players)
                        {
                            // Round rank 1 earns a won round; the worst != 1 guard means that a
                            // round where everyone shares rank 1 gives nobody a lost round.
                            if (GameEngineSingleton<PlayerProfile>.Instance.ComputeRankingRound(player.player) == 1) player.player.wonRounds++;
                            if (worst != 1 && GameEngineSingleton<PlayerProfile>.Instance.ComputeRankingRound(player.player) == worst) player.player.lostRounds++;

                            clearRoundOnStart = true;
                        }
                        
                        UpdateStats();
                        SelectFirstPlayer();
                    }
                }
            }
        }

        if (activePlayer == null)
        {
            SelectFirstPlayer();
        }

        if (CountPlayersActive() < 2)
        {
            activePlayer = null;
        }


    }

    public override void OnMenuOpen()
    {
        base.OnMenuOpen();

        // start background music
        if (audioClipBackgroundMusic != null)
        {
            // The clip is swapped and restarted only when it differs, so reopening the menu does
            // not restart music that is already playing.
            if (GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip != audioClipBackgroundMusic)
            {
                GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip = audioClipBackgroundMusic;
                GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.Play();
            }
        }

        // Storage is read on every open, so the state includes games finished since the menu was
        // last shown.
        InitializeStorage();
        if (!IsConfigurationValid())
        {
            ShowPanelInfo();
        } else
        {
            ShowPanelOverview();
        }

        Validate();
    }

    public override void OnMenuOpened()
    {
        base.OnMenuOpened();

        // Focus goes to Next on the info panel and to Configure otherwise, and a usable Next
        // button then takes focus in either case.
        if (panelInfo.activeSelf)
            GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = this.buttonNext.gameObject;
        else
           GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = this.buttonConfigure.gameObject;

        if (buttonNext.interactable) GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = this.buttonNext.gameObject;
    }

    /// <summary>
    /// Looks up the stored PartyMode_Level by name and caches it in levelSelected. A missing name,
    /// an unknown level or a level for which RequiresVideoWatchToUnlock(false, true) returns true
    /// leaves it null and fails the check.
    /// </summary>
    public bool IsConfigurationValid()
    {
        levelSelected = GameEngineSingleton<PlayerProfile>.Instance.GetQuickGameLevelByName(GameEngineSingleton<GameEngineStorage>.Instance.plist.getString("PartyMode_Level", null));
        if (levelSelected != null)
            if (levelSelected.RequiresVideoWatchToUnlock(false, true))
                levelSelected = null;

        if (levelSelected == null) return false;

        return true;
    }

    public bool IsPlayerConfigurationValid()
    {
        // Party mode needs at least two enabled players.
        if (CountPlayersActive() < 2) return false;
        return true;
    }


    public void ShowPanelInfo()
    {
        panelInfo.SetActive(true);
        panelOverview.SetActive(false);

        buttonNext.gameObject.SetActive(true);
        // On the info panel START only leads on to the overview; see OnStartClicked.
        buttonNextLabel.text = "START";
        GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = this.buttonNext.gameObject;
    }
    
    /// <summary>
    /// Highest round rank number among enabled players, with 1 as the result when no player is
    /// enabled.
    /// </summary>
    public int GetWorstRankInRound()
    {
        int worstRank = 1;

        foreach (PartyModePlayer player in players)
        {
            if (!player.player.isEnabled) continue;
            if (GameEngineSingleton<PlayerProfile>.Instance.ComputeRankingRound(player.player)>worstRank) worstRank = GameEngineSingleton<PlayerProfile>.Instance.ComputeRankingRound(player.player);
        }

        return worstRank;
    }

    /// <summary>
    /// The first pass gives every row a dimmed, unranked look with its state button off. The second
    /// pass fills the rows in only when a level is configured, so without a level no player can be
    /// toggled.
    /// </summary>
    public void UpdatePlayers()
    {
        foreach (PartyModePlayer player in players)
        {
            player.inputName.text = player.player.playerName;
            
            player.labelRank.text = string.Empty;
            player.labelRankRound.text = string.Empty;
            player.labelGoals.text = string.Empty;
            player.labelGoalsRound.text = string.Empty;

            player.labelEnable.text = string.Empty;
            player.imageBackground.color = new Color(1, 1, 1, 0.3f);
            player.canvasGroupContent.alpha = 0.5f;
            player.buttonState.interactable = false;
            player.buttonNext.gameObject.SetActive(false);
            player.imageTrophy.gameObject.SetActive(false);
            player.imageTrophyLoser.gameObject.SetActive(false);

            player.imageLoserRound.gameObject.SetActive(false);
            player.imageWinnerRound.gameObject.SetActive(false);

        }

        if (IsConfigurationValid())
        {
            int ranking;
            foreach (PartyModePlayer player in players)
            {
                player.buttonState.interactable = true;
                if (player.player.isEnabled)
                {
                    player.imageBackground.color = new Color(1, 1, 1, 1);
                    player.canvasGroupContent.alpha = 1;
                    player.labelEnable.text = "DISABLE";
                    player.labelGoalsRound.gameObject.SetActive(true);

                    ranking = GameEngineSingleton<PlayerProfile>.Instance.ComputeRankingTotal(player.player);
                    // Only ranks 1 to 4 get a label; any other value keeps the empty text set in
                    // the first pass.
                    switch (ranking)
                    {
                        case 1: player.labelRank.text = "1st"; break;
                        case 2: player.labelRank.text = "2nd"; break;
                        case 3: player.labelRank.text = "3rd"; break;
                        case 4: player.labelRank.text = "4th"; break;
                    }
                    // A player who has never played shows no total rank.
                    if (player.player.lastRoundPlayed == 0) player.labelRank.text = string.Empty;
                    ranking = GameEngineSingleton<PlayerProfile>.Instance.ComputeRankingRound(player.player);
                    switch (ranking)
                    {
                        case 1: player.labelRankRound.text = "1st"; break;
                        case 2: player.labelRankRound.text = "2nd"; break;
                        case 3: player.labelRankRound.text = "3rd"; break;
                        case 4: player.labelRankRound.text = "4th"; break;
                    }

                    // Round rank and round accuracy stay hidden until the player has played this
                    // round, except right after a round closed, when the last round's results stay
                    // on screen.
                    if (player.player.lastRoundPlayed < currentRound && !clearRoundOnStart) 
                    {
                        player.labelRankRound.text = string.Empty;
                        player.labelGoalsRound.gameObject.SetActive(false);
                    }

                    player.imageLoserRound.gameObject.SetActive(false);
                    player.imageWinnerRound.gameObject.SetActive(false);

                    // ranking still holds the round rank from above, so the markers show the round
                    // that just closed.
                    if (clearRoundOnStart)
                    {
                        // Rank 1 is checked first, so when everyone ties all are winners.
                        if (ranking == 1)
                        {
                            player.imageWinnerRound.gameObject.SetActive(true);
                        } else if (ranking == GetWorstRankInRound())
                        {
                            player.imageLoserRound.gameObject.SetActive(true);
                        }
                    }
                    player.labelGoals.text = "ACCURACY  " + player.player.accuracy + "%";
                    player.labelGoalsRound.text = string.Empty + player.player.accuracyRound + "%";
                    if (player.player.lastRoundPlayed == 0)
                        player.labelGoals.text = string.Empty;

                    // WAITING marks players who are done this round, the active player gets NEXT
                    // and a green row, and any other enabled player can be picked with SELECT.
                    if (player.player.lastRoundPlayed == currentRound)
                    {
                        player.buttonNext.gameObject.SetActive(true);
                        player.labelNext.text = "WAITING"; 
                    } else if (player != activePlayer)
                    {
                        player.buttonNext.gameObject.SetActive(true);
                        player.labelNext.text = "SELECT";
                    }
                    else if (player == activePlayer)
                    {
                        player.buttonNext.gameObject.SetActive(true);
                        player.labelNext.text = "NEXT";
                        player.imageBackground.color = new Color(0, 1, 0, 1);
                    }

                    if (player.player.wonRounds > 0)
                    {
                        player.imageTrophy.gameObject.SetActive(true);
                        player.labelTrophy.text = string.Empty+player.player.wonRounds;
                    }
                    if (player.player.lostRounds > 0)
                    {
                        player.imageTrophyLoser.gameObject.SetActive(true);
                        player.labelTrophyLoser.text = string.Empty + player.player.lostRounds;
                    }


                }
                else
                {
                    player.labelEnable.text = "ENABLE";
                }
            }
        }

    }


    /// <summary>
    /// Toggles a player on or off and repairs the turn. Disabling the active player passes the turn
    /// on, and a null active player is refilled, which also picks someone once a second player is
    /// enabled. The input focus is saved and put back so the redraw does not move it.
    /// </summary>
    public void OnPlayerStateChanged(int index)
    {
        GameObject selectedGameObject = GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject;
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        
        players[index].player.isEnabled = !players[index].player.isEnabled;
        
        if ((players[index] == activePlayer)&&(!players[index].player.isEnabled))
        {
            SelectNextPlayer();
        }

        if (activePlayer == null)
        {
            SelectNextPlayer();
        }

        UpdatePlayers();
        Validate();
        GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = selectedGameObject;
    }

    /// <summary>
    /// Hands the turn to the given player only if that player is enabled and has not played this
    /// round; otherwise the rows are just redrawn.
    /// </summary>
    public void OnPlayerNextClicked(int index)
    {
        GameObject selectedGameObject = GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject;
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        if ((players[index].player.isEnabled)&&(players[index].player.lastRoundPlayed<currentRound))
        {
            activePlayer = players[index];
        }

        UpdatePlayers();
        Validate();
        GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = selectedGameObject;
    }


    public void UpdateConfiguration()
    {
        // This call sets levelSelected, whose name and logo are read below.
        if (!IsConfigurationValid())
        {
            labelNotConfigured.gameObject.SetActive(true);
            panelConfiguration.SetActive(false);
            buttonConfigureLabel.text = "CONFIGURE";
            buttonReset.gameObject.SetActive(false);
        } else
        {
            labelNotConfigured.gameObject.SetActive(false);
            panelConfiguration.SetActive(true);
            buttonConfigureLabel.text = "CHANGE";
            buttonReset.gameObject.SetActive(true);
            
            levelNameLabel.text = levelSelected.levelName;
            levelImage.sprite = levelSelected.logo;
        }
    }

    public void UpdateStats()
    {
        // Leader and loser labels are always cleared here.
        labelGamesPlayed.text = "Round " + currentRound;
        labelLeader.text = string.Empty;
        labelLoser.text = string.Empty;
    }

    public void ShowPanelOverview()
    {
        panelInfo.SetActive(false);
        panelOverview.SetActive(true);
        buttonNextLabel.text = "START";
        // Each of these redraws one part of the overview from the current state.
        UpdateConfiguration();
        UpdateStats();
        UpdatePlayers();
        GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = this.buttonConfigure.gameObject;
    }

    public void OnConfigureClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

        menuManager.ShowMenu(menuQuickGameMode, true, -1f);
    }

    /// <summary>
    /// Opens a confirmation dialog on the menu stack with focus on the Reset button; only the right
    /// button runs OnResetConfirm.
    /// </summary>
    public void OnResetClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        Dialog dialog = Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();
        dialog.labelHeader.text = "RESET STATS";
        dialog.labelButtonLeft.text = "Cancel";
        dialog.labelButtonRight.text = "Reset";
        dialog.labelTitle.text = "Please confirm that you want to reset the stats!";
        dialog.labelText.text = string.Empty;
        dialog.onRightButton = OnResetConfirm;
        dialog.initialSelectedGameObject = dialog.panelButtonRight;
        menuManager.PushMenu(dialog);
    }

    /// <summary>
    /// Removing the round and last-player keys makes InitializeStorage fall back to round 1 and no
    /// last player. Each player's own data is reset, but the PartyMode_Level key is kept, so the
    /// level setting stays.
    /// </summary>
    public void OnResetConfirm()
    {
        GameEngineSingleton<GameEngineStorage>.Instance.plist.Remove("PartyMode_CurrentRound");
        GameEngineSingleton<GameEngineStorage>.Instance.plist.Remove("PartyMode_LastPlayedPlayer");

        foreach (PartyModePlayer player in players)
        {
            player.player.Reset();
        }
        clearRoundOnStart = false;
        InitializeStorage();
        ShowPanelOverview();
        Validate();
    }

    public void OnBackClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        menuManager.ShowMenu(menuGameModeSelect, true, -1f);
    }

    /// <summary>
    /// On the info panel this only moves to the overview. Otherwise it makes the same checks as
    /// Validate and passes the menu name, the party player and the level to PlayerProfile for the
    /// game scene. The active player is marked as having played this round and its index is stored
    /// before the game runs, so the next InitializeStorage moves the turn on.
    /// </summary>
    public void OnStartClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
        if (panelInfo.activeSelf)
        {
            ShowPanelOverview();
        }
        else
        {
            if ((IsConfigurationValid()) && (IsPlayerConfigurationValid()) && (activePlayer!=null))
            {
                GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame = this.name;
                GameEngineSingleton<PlayerProfile>.Instance.partyPlayer = activePlayer.player;
                GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition = levelSelected;
                GameEngineSingleton<PlayerProfile>.Instance.selectedEventDefinition = null;
                activePlayer.player.lastRoundPlayed = currentRound;
                GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("PartyMode_LastPlayedPlayer", activePlayer.index);

                // First start after a round closed: every player's round accuracy is zeroed and
                // toPlay is set again.
                if (clearRoundOnStart)
                {
                    foreach (PartyModePlayer player in players)
                    {
                        player.player.accuracyRound = 0;
                        player.player.toPlay = true;
                    }
                }
                clearRoundOnStart = false;
                GameEngineSingleton<GameEngineStorage>.Instance.Save();
                
                activePlayer.player.toPlay = false;

                menuManager.StartGame(menuManager.CurrentMenu, levelSelected.sceneName);
            }
        }
    }

    /// <summary>
    /// On the info panel Next is always usable; on the overview it needs a valid level, two or more
    /// enabled players and an active player.
    /// </summary>
    public void Validate()
    {
        buttonNext.interactable = false;
        if (panelInfo.activeSelf)
        {
            buttonNext.interactable = true;
            return;
        }

        if ((IsConfigurationValid()) && (IsPlayerConfigurationValid()) && (activePlayer!=null))
        {
            buttonNext.interactable = true;
            return;
        }
    }

    /// <summary>
    /// Plays out the active player's turn without loading a scene. It applies the same round reset
    /// as OnStartClicked, then adds a random score from 0 to 99 to round and total accuracy, since
    /// Random.Range with int bounds excludes the upper one. Storage is then saved and reloaded
    /// through InitializeStorage, which moves the turn on. With two players in round 1, B's reload
    /// finds nobody left, closes round 1 and starts round 2 with the first enabled player.
    /// </summary>
    public void SimulateWin()
    {
        if (activePlayer == null) return;
        GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

        if (clearRoundOnStart)
        {
            foreach (PartyModePlayer player in players)
            {
                player.player.accuracyRound = 0;
                player.player.toPlay = true;
            }
        }
        clearRoundOnStart = false;
        
        activePlayer.player.toPlay = false;
        activePlayer.player.lastRoundPlayed = currentRound;
        int goals = Random.Range(0, 100);
        activePlayer.player.accuracyRound += goals;
        activePlayer.player.accuracyTotal += goals;
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("PartyMode_LastPlayedPlayer", activePlayer.index);
        GameEngineSingleton<GameEngineStorage>.Instance.Save();
        InitializeStorage();

        if (!IsConfigurationValid())
        {
            ShowPanelInfo();
        }
        else
        {
            ShowPanelOverview();
        }

        Validate();
    }

}
