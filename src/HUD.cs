/*
 * In-game HUD controller that prepares the round in Awake and reacts to UI buttons. Awake resets
 * audio, subscribes to RewardManager's static unlock event, restarts reward tracking and shows the
 * party player's slot. Unlocked rewards become hidden bubbles, and Update shows them one at a time
 * from a queue. Configuration buttons stay hidden until the opening cinematic ends; each configure
 * button cycles the player through the unlocked character, jump or parachute definitions in
 * PlayerProfile. Start caches Global.global, which the pause, restart and summary handlers use.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Audio;

public class HUD : MonoBehaviour
{
    public Transform[] partyPlayer = new Transform[4];

    private Global global;
    public Button buttonConfigureCharacter;
    public Button buttonConfigureJump;
    public Button buttonConfigureParachute;
    public Button buttonPause;

    public ConfigurationPanel panelConfiguration;
    public PlatformIndicatorPanel platformIndicator;
    public TimeIndicator timeIndicator;

    public GameObject windIndicatorBox;
    public GameObject windIndicatorPositive;
    public GameObject windIndicatorNegative;

    public MenuPause menuPause;
    public MenuSummary menuSummary;

    public bool cinematicOpeningPlaying;
    private Player player;
    public bool gameReady;

    public RewardBubble rewardBubblePrefab;
    public RewardItem editorTestReward;
    public Text[] labelPartyPlayerName;
    public List<RewardBubble> rewardBubbles;
	public RewardBubble activeRewardBubble;
	public AudioMixerSnapshot defaultAudioSnapshot;

	public Transform rewardBubbleCanvas;

    void Awake()
    {
		defaultAudioSnapshot.TransitionTo (0.0f);

        rewardBubbles = new List<RewardBubble>();

        this.gameReady = false;

        GameEngineSingleton<GameEngineAudio>.Instance.StopBackgroundMusic();

        player = FindObjectOfType<Player>();

        this.panelConfiguration.gameObject.SetActive(false);

        this.SetupWindIndicator();

        // The event is static, so it outlives this HUD; UnregisterCallbacks removes the handler,
        // and OnRestartClicked calls it before reloading the scene.
        RewardManager.OnRewardItemUnlocked += this.OnRewardItemUnlocked;

        // Reward tracking is restarted before any condition is counted for this game.
        GameEngineSingleton<RewardManager>.Instance.StartNewGame();

        // Every non-tutorial game counts toward GamesPlayed; nothing is counted when no game mode
        // is selected.
        if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null && GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.gameMode != GameMode.Tutorial)
        {
            GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.GamesPlayed, null);
        }

        // All party slots are hidden first, so in party mode only the current player's slot,
        // chosen by its index, ends up visible.
        foreach (Transform child in this.partyPlayer)
        {
            child.gameObject.SetActive(false);
        }

        if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null)
        {
            if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.isPartyMode)
            {
                this.partyPlayer[GameEngineSingleton<PlayerProfile>.Instance.partyPlayer.index].gameObject.SetActive(true);
                this.labelPartyPlayerName[GameEngineSingleton<PlayerProfile>.Instance.partyPlayer.index].text = GameEngineSingleton<PlayerProfile>.Instance.partyPlayer.playerName;
                GameEngineSingleton<PlayerProfile>.Instance.partyPlayers[GameEngineSingleton<PlayerProfile>.Instance.partyPlayer.index].accuracyRound = 0;
                //reset the score while it lands the first time
            }

            if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.gameMode == GameMode.Tutorial)
            {
                GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.TutorialStarted, null);
            }
        }


        // Configuration buttons and panel stay hidden until PlayCinematicOpening(false) reveals
        // them.
        this.ShowConfigurationControls(false);
    }

    public void UnregisterCallbacks() {
        RewardManager.OnRewardItemUnlocked -= this.OnRewardItemUnlocked;
    }

    public void ShowRewardBubble(RewardItem reward)
    {
        // Bubbles are created inactive under the reward canvas, keeping their prefab-local
        // placement because worldPositionStays is false, and wait in rewardBubbles until Update
        // shows them.
        RewardBubble bubble = Instantiate(this.rewardBubblePrefab.gameObject, Vector3.zero, Quaternion.identity).GetComponent<RewardBubble>();
        bubble.transform.SetParent(this.rewardBubbleCanvas, false);

        bubble.rewardItem = reward;
        bubble.gameObject.SetActive(false);

        this.rewardBubbles.Add(bubble);
    }

    public void Update()
    {
        // Only one bubble shows at a time: the oldest queued bubble is activated when
        // activeRewardBubble is null, and this class only assigns that field, never clears it.
        if (this.rewardBubbles.Count > 0 && this.activeRewardBubble == null)
        {
            this.activeRewardBubble = this.rewardBubbles[0];
            this.rewardBubbles.RemoveAt(0);
            this.activeRewardBubble.gameObject.SetActive(true);
            this.activeRewardBubble.Show();

            return;
        }
    }

    public void OnRewardItemUnlocked(RewardItem rewardItem)
    {
        this.ShowRewardBubble(rewardItem);
    }

    public void PlayCinematicOpening(bool show)
    {
        // Starting hides the configuration controls and hands the cinematic to the main camera's
        // CameraScript; finishing marks the game ready, shows the controls and notifies every
        // TutorialText in the scene.
        if (show)
        {
            this.cinematicOpeningPlaying = true;
            this.ShowConfigurationControls(false);

            Camera.main.GetComponent<CameraScript>().PlayCinematicOpening();
        }
        else
        {

            this.gameReady = true;
            this.cinematicOpeningPlaying = false;
            this.ShowConfigurationControls(true);

            TutorialText[] tutorialTexts = FindObjectsOfType<TutorialText>();
            foreach (TutorialText tutorialText in tutorialTexts) { 
                tutorialText.OnCinematicOpenDone();
            }

        }
    }

    public void DoneCinematicOpening()
    {
        this.PlayCinematicOpening(false);
    }

    public void AbortCinematicOpening()
    {
        // This method sets no HUD state itself; gameReady and the controls change only through
        // PlayCinematicOpening(false).
        Camera.main.GetComponent<CameraScript>().AbortCinematicOpening();
    }

    public void ShowPauseButton(bool show)
    {
        buttonPause.gameObject.SetActive(show);
    }

    // Use this for initialization
    public void Start()
    {
        // Global.global is cached here, so the pause, restart and summary handlers need Start to
        // have run.
        GameEngineSingleton<GameEngine>.Initialize();
        global = Global.global;
    }

    public void OnPauseClicked()
    {
        // A click while already paused is ignored, with no sound and no second pause menu.
        if (global.isPaused)
        {
            return;
        }
		GameEngineSingleton<GameEngineAudio>.Instance.Click (false);
        global.Pause();
        global.menuManager.ShowMenu(this.menuPause, true, -1f);
    }

    public void OnRestartClicked()
    {
        // The static reward handler is removed before the reload so the event does not keep
        // calling this HUD after the scene changes.
        UnregisterCallbacks();
        global.Restart();
        this.platformIndicator.Restart();
        this.timeIndicator.Restart();
    }

    public void OnQualityClicked()
    {
        // Advances to the next quality level and logs its name.
        GameEngineSingleton<GameEngineQuality>.Instance.NextQualityLevel();
        Debug.Log("set quality: " + GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelName());
    }

    public void OnConfigureCharacterClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click (false);
        CharacterDefinition currentDefinition = null;

        // The search starts after the current definition; IndexOf gives -1 for a definition not in
        // the list, so the search then starts at 0. Example with A unlocked, B locked and C
        // unlocked, where C is current: index 3 is past the end and is set to -1, the increment
        // makes it 0, and A is chosen. The loop ends only on an unlocked entry, so the list needs
        // at least one.
        for (int nextCharacterDefinitionIndex = GameEngineSingleton<PlayerProfile>.Instance.characterDefinitions.IndexOf(this.player.characterDefinition) + 1; ; nextCharacterDefinitionIndex++)
        {
            if (nextCharacterDefinitionIndex < GameEngineSingleton<PlayerProfile>.Instance.characterDefinitions.Count)
            {
                currentDefinition = GameEngineSingleton<PlayerProfile>.Instance.characterDefinitions[nextCharacterDefinitionIndex];

                if (currentDefinition.unlocked)
                {
                    break; // we got a valid next character, we're done
                }
            }
            else // if we are at the end of the list, start over with the first one
            {
                nextCharacterDefinitionIndex = -1;
            }
        }

        // Unlike the jump and parachute handlers, this one does not open the configuration panel.
        this.player.characterDefinition = currentDefinition;
        this.player.ApplyCharacterDefinition();
        GameEngineSingleton<PlayerProfile>.Instance.SetLastActiveCharacterDefinition(this.player.characterDefinition);
    }

    public void OnConfigureParachuteClicked()
    {
		GameEngineSingleton<GameEngineAudio>.Instance.Click (false);
        ParachuteDefinition currentDefinition = null;

        // Same cyclic search as the character handler, over parachute definitions.
        for (int nextParachuteDefinitionIndex = GameEngineSingleton<PlayerProfile>.Instance.parachuteDefinitions.IndexOf(this.player.parachuteDefinition) + 1; ; nextParachuteDefinitionIndex++)
        {
            if (nextParachuteDefinitionIndex < GameEngineSingleton<PlayerProfile>.Instance.parachuteDefinitions.Count)
            {
                currentDefinition = GameEngineSingleton<PlayerProfile>.Instance.parachuteDefinitions[nextParachuteDefinitionIndex];

                if (currentDefinition.unlocked)
                {
                    break; // we got a valid next parachute, we're done
                }
            }
            else // if we are at the end of the list, start over with the first one
            {
                nextParachuteDefinitionIndex = -1;
            }
        }

        this.player.parachuteDefinition = currentDefinition;
        this.player.ApplyParachuteDefinition();
        // The configuration panel is opened and given the player so it can reflect the new
        // parachute.
        this.panelConfiguration.gameObject.SetActive(true);
        this.panelConfiguration.ParachuteChanged(this.player);
        GameEngineSingleton<PlayerProfile>.Instance.SetLastActiveParachuteDefinition(this.player.parachuteDefinition);
    }

    public void OnConfigureJumpClicked()
    {
		GameEngineSingleton<GameEngineAudio>.Instance.Click (false);
        JumpDefinition currentDefinition = null;

        // Same cyclic search over jump definitions.
        for (int nextJumpDefinitionIndex = GameEngineSingleton<PlayerProfile>.Instance.jumpDefinitions.IndexOf(this.player.jumpDefinition) + 1; ; nextJumpDefinitionIndex++)
        {
            if (nextJumpDefinitionIndex < GameEngineSingleton<PlayerProfile>.Instance.jumpDefinitions.Count)
            {
                currentDefinition = GameEngineSingleton<PlayerProfile>.Instance.jumpDefinitions[nextJumpDefinitionIndex];

                if (currentDefinition.unlocked)
                {
                    break; // we got a valid next jump, we're done
                }
            }
            else // if we are at the end of the list, start over with the first one
            {
                nextJumpDefinitionIndex = -1;
            }
        }

        this.player.jumpDefinition = currentDefinition;
        this.player.ApplyJumpDefinition();
        this.panelConfiguration.gameObject.SetActive(true);
        this.panelConfiguration.JumpChanged(this.player);
        GameEngineSingleton<PlayerProfile>.Instance.SetLastActiveJumpDefinition(this.player.jumpDefinition);
    }

    public void ShowConfigurationControls(bool show)
    {
        this.buttonConfigureJump.gameObject.SetActive(show);
        this.buttonConfigureCharacter.gameObject.SetActive(show);
        this.buttonConfigureParachute.gameObject.SetActive(show);

        // Hiding also closes the configuration panel, but showing does not reopen it; the
        // parachute and jump handlers open it on demand.
        if (!show)
        {
            this.panelConfiguration.gameObject.SetActive(false);
        }
    }

    private void SetupWindIndicator()
    {
        // Wind comes from the selected level; its sign picks the bar and its magnitude sets the
        // bar length.
        float windSpeed = GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition.windSpeed;

        this.ShowWindIndicator(windSpeed);

        if (windSpeed != 0)
        {
            // The absolute speed goes through GameEngineMath.ScaleValueWithSource with source
            // bounds 0 and 100 and target bounds 0 and 1; the result becomes the bar's x scale.
            float normalizedWindSpeed = GameEngineMath.ScaleValueWithSource(Mathf.Abs(windSpeed), 0, 100f, 0f, 1f);

            if (windSpeed > 0)
            {
                this.windIndicatorPositive.transform.localScale = new Vector3(normalizedWindSpeed, 1f, 1f);
            }
            else
            {
                // The negative bar's x scale is negated, so it is mirrored; if a -30 wind maps to
                // 0.3, the scale is -0.3.
                this.windIndicatorNegative.transform.localScale = new Vector3(-normalizedWindSpeed, 1f, 1f);
            }
        }
    }

    public void ShowSummary()
    {
        // A summary that is already open is not shown again.
        if (this.menuSummary.IsOpen)
        {
            return;
        }

        global.menuManager.ShowMenu(this.menuSummary, true, -1f);
    }



    private void ShowWindIndicator(float windSpeed)
    {
        // Zero wind hides the box and both bars; any other value shows the box and only the bar
        // matching its sign.
        if (windSpeed == 0)
        {
            this.windIndicatorBox.SetActive(false);
        }
        else
        {
            this.windIndicatorBox.SetActive(true);
        }

        if (windSpeed > 0)
        {
            this.windIndicatorPositive.SetActive(true);
        }
        else
        {
            this.windIndicatorPositive.SetActive(false);
        }

        if (windSpeed < 0)
        {
            this.windIndicatorNegative.SetActive(true);
        }
        else
        {
            this.windIndicatorNegative.SetActive(false);
        }
    }
}
