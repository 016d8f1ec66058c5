/*
 * Runs the main menu. Awake starts background music, shows the main backdrop and hides buttons
 * that the build or device does not support. OnMenuShow restores the normal background on every
 * show after the first, refreshes the sound icons, and honours a pending return-to-menu request
 * stored in PlayerProfile. For that request it jumps straight to the matching menu in backToMenus
 * and deactivates itself. The button handlers cover play, more games, the audio toggle, the store
 * link and a quit confirmation. All navigation goes through the MenuManagerMainScene component
 * that Awake finds by object name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuMain : Menu
{
    public Dialog prefabDialog;

    public Image imageSoundOn;
    public Image imageSoundOff;

    public GameEngineMoreGamesMenu menuMoreGames;

    public MenuGameMode menuGameMode;

    MenuManagerMainScene menuManager;

    public Background background;

    /// <summary>
    /// Lists the menus a finished game can return to. Each is matched by GameObject name against
    /// PlayerProfile.returnToMenuAfterGame.
    /// </summary>
    public Menu[] backToMenus;

	public Button buttonPlay;
	public Button buttonMoreGames;
	public Button buttonAudio;

    /// <summary>
    /// Set to true while the quit dialog is pushed, and cleared by either of its buttons.
    /// </summary>
    public bool quitDialogOpen;

    /// <summary>
    /// Skips ShowNormal on the first OnMenuShow, so the background set up in Awake is used for the
    /// first display.
    /// </summary>
    bool firstShow = true;

    public override void Awake()
    {
        // Make sure GameEngineSingleton doesn't get collected at some point
        GameEngineSingleton<GameEngine>.Initialize();
        GameEngineSingleton<GameEnginePatch>.Initialize();
        base.Awake();

        // GameObject.Find returns null when no object named "MenuManager" exists. In that case
        // GetComponent throws, so the scene must contain that object with a MenuManagerMainScene
        // component.
        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();

        GameEngineSingleton<GameEngineAudio>.Instance.PlayBackgroundMusic();
        GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.volume = 1.0f;
        
        background.backgroundMain.gameObject.SetActive(true);
        background.background.gameObject.SetActive(false);

        // The more-games button is hidden when the build lacks it or the device is an Android TV.
        if (!GameEngine.buildConfiguration.moreGamesSupported || GameEngineSingleton<GameEngineDevice>.Instance.IsAndroidTV())
        {
            buttonMoreGames.gameObject.SetActive(false);
        }

        if (!GameEngine.buildConfiguration.audioSettingSupported)
        {
            buttonAudio.gameObject.SetActive(false);
        }
    }

    public override void OnMenuShow()
    {
        if (!firstShow)
        {
            background.ShowNormal();
        }

        firstShow = false;

        base.OnMenuShow();

        UpdateOptions();

        PlayerProfile playerProfile = GameEngineSingleton<PlayerProfile>.Instance;

        // The request is cleared whether or not a menu matches, so the redirect happens at most
        // once. For example, if the value is "MenuReward" and a backToMenus entry has that name,
        // that menu opens on the plain background instead of this one.
        if (playerProfile.returnToMenuAfterGame != string.Empty)
        {
            foreach (Menu back in backToMenus)
            {
                if (back.name == playerProfile.returnToMenuAfterGame)
                {
                    playerProfile.returnToMenuAfterGame = null;
                    background.backgroundMain.gameObject.SetActive(false);
                    background.background.gameObject.SetActive(true);
                    menuManager.ShowMenu(back);
                    // The main menu is deactivated because the other menu replaces it.
                    gameObject.SetActive(false);
                    return;
                }
            }
            playerProfile.returnToMenuAfterGame = null;
        }
    }

    public override void OnMenuClosed()
    {        
        base.OnMenuClosed();
    }

    public override void OnMenuOpen()
    {
        base.OnMenuOpen();
    }

    public override void OnMenuOpened()
    {
        base.OnMenuOpened();
    }

    public void OnDownloadNewVersion()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        string url = GameEngine.buildConfiguration.appStoreURL;

        // A null or empty store URL makes the button do nothing apart from the click sound.
        if (url == null || url == string.Empty)
        {
            return;
        }

        // Open store links as web links in the editor
        if (Application.isEditor && url.Contains("market://"))
        {
            url = url.Replace("market://", "https://play.google.com/store/apps/");
        }

        // The URL always passes through MakeAffiliateLink before it is opened.
        Application.OpenURL(GameEngineSingleton<GameEngine>.Instance.MakeAffiliateLink(url));        
    }

    public void UpdateOptions()
    {
        // Exactly one of the two icons is enabled, and it follows the mute flag.
        imageSoundOn.enabled = !GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio;
        imageSoundOff.enabled = (GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio);
    }

    public void OnMoreGamesClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        menuManager.PushMenu(menuMoreGames);
    }

    public void OnAudioClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        // Toggles mute, redraws the icons, then stops or starts the music to match the new state.
        GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio = !GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio;
        UpdateOptions();

        if (GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio)
        {
            GameEngineSingleton<GameEngineAudio>.Instance.StopBackgroundMusic();
        }
        else
        {
            GameEngineSingleton<GameEngineAudio>.Instance.PlayBackgroundMusic();
        }
    }

    public void OnPlayClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        // The background is blurred before the game-mode menu opens. OnMenuShow restores it when
        // this menu shows again.
        background.ShowBlurred();
        menuManager.ShowMenu(menuGameMode);
    }

    public void OnBackClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
    }

    public void OnAskQuit()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();

        Dialog dialog = Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();
        
        dialog.labelTitle.text = "Exit Stickman Base Jumper?";
        dialog.labelText.text = "Are you sure you want to close Stickman Base Jumper?";

        dialog.labelButtonLeft.text = "QUIT";
        dialog.onLeftButton = OnQuit;

        dialog.labelButtonRight.text = "ABORT";
        dialog.onRightButton = OnQuitCancel;

        // The right "ABORT" button gets initial focus, so the default choice cancels the quit.
        dialog.initialSelectedGameObject = dialog.panelButtonRight;

        quitDialogOpen = true;

        menuManager.PushMenu(dialog);
    }

    public void OnQuit()
    {
        quitDialogOpen = false;
        // The flag is cleared before Application.Quit, which has no effect in the editor.
        Application.Quit();
    }

    public void OnQuitCancel()
    {
        quitDialogOpen = false;
    }
}
