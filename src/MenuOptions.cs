/*
 * Runs the options menu: quality and sound choices, restoring purchases and resetting progress.
 * UpdateOptions marks the current quality and sound choice with colorActiveSettingsButton and
 * every other choice with colorInactiveSettingsButton. Each handler first applies its change to
 * the engine singleton and then calls UpdateOptions, so the highlights follow the stored state.
 * The restore-purchases panel is re-evaluated on every open from the in-app check and a remote
 * config flag. Progress reset goes through a confirm dialog before OnResetGameProgressConfirm
 * clears storage.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuOptions : Menu
{
	public Image imageQualityLow;
	public Image imageQualityMedium;
	public Image imageQualityHigh;

    public Image imageSoundOn;
    public Image imageSoundOff;

    MenuManager menuManager;
    public Color colorInactiveSettingsButton;
    public Color colorActiveSettingsButton;

	public Transform panelRestorePurchases;

    public Dialog prefabDialog;

    public override void Awake()
    {
        base.Awake();

        // Like the other menus, this needs an object named "MenuManager" in the scene.
        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();		
    }

    public override void OnMenuOpen()
    {
        base.OnMenuOpen();

        UpdateOptions();

		// The panel is hidden when in-app offers should not be shown, or when the config key
		// "Pricing/RemoveAdsInAppDisabled" is true. A missing key counts as false.
		if (!GameEngineSingleton<GameEngineInAppPurchase>.Instance.ShouldShowInApps() || GameEngineSingleton<GameEngineAppConfig>.Instance.appConfig.getBool("Pricing/RemoveAdsInAppDisabled", false))
		{
			panelRestorePurchases.gameObject.SetActive(false);
		}
		else
		{
			panelRestorePurchases.gameObject.SetActive(true);
		}
    }

    public override void OnMenuClosed()
    {
        base.OnMenuClosed();
    }

    public void UpdateOptions()
    {
		// Every choice is reset to inactive first, so the previously highlighted choice does not
		// stay lit after a change.
		imageQualityLow.color = colorInactiveSettingsButton;
		imageQualityMedium.color = colorInactiveSettingsButton;
		imageQualityHigh.color = colorInactiveSettingsButton;

        imageSoundOn.color = colorInactiveSettingsButton;
        imageSoundOff.color = colorInactiveSettingsButton;

        if (GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio)
        {
            imageSoundOff.color = colorActiveSettingsButton;
        }
        else
        {
            imageSoundOn.color = colorActiveSettingsButton;
        }

		// If the quality level is not Low, Medium or High, no quality image is highlighted.
		if (GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum() == GameEngineQuality.QualityLevel.Low)
		{
			imageQualityLow.color = colorActiveSettingsButton;
		}
		else if (GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum() == GameEngineQuality.QualityLevel.Medium)
		{
			imageQualityMedium.color = colorActiveSettingsButton;
		}
		else if (GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum() == GameEngineQuality.QualityLevel.High)
		{
			imageQualityHigh.color = colorActiveSettingsButton;
		}
    }

	/// <summary>
	/// The int from the button goes straight to SetQualityLevel. The mapping from numbers to levels
	/// belongs to GameEngineQuality.
	/// </summary>
	public void OnQualityChanged(int quality)
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click();
		GameEngineSingleton<GameEngineQuality>.Instance.SetQualityLevel(quality);
		UpdateOptions();
	}

    public void OnAudioChanged(bool muted)
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        // Sets mute to an explicit value rather than toggling it as the main menu does. Background
        // music is then stopped or started to match.
        GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio = muted;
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

	public void OnRestorePurchases()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click();
		GameEngineSingleton<GameEngineInAppPurchase>.Instance.RestorePurchases();
	}

    public void OnBackClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        menuManager.BackMenu();
    }

    public void ResetGameProgress()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        Dialog dialog = Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();
        dialog.labelHeader.text = "RESET PROGRESS";
        dialog.labelButtonLeft.text = "Cancel";
        dialog.labelButtonRight.text = "Reset";
        dialog.labelTitle.text = "Please confirm that you want to reset your progress!";
        dialog.labelText.text = string.Empty;
        // Only "Reset" gets a handler, so "Cancel" and closing the dialog leave progress
        // untouched.
        dialog.onRightButton = OnResetGameProgressConfirm;
        dialog.initialSelectedGameObject = dialog.panelButtonRight;
        dialog.onCloseIsLeft = true;
        menuManager.PushMenu(dialog);
    }

    /// <summary>
    /// Clears the stored progress, keeping the sound and quality settings and the first-install record,
    /// then reloads the reward items' state from the emptied storage.
    /// </summary>
    public void OnResetGameProgressConfirm()
    {
        // The sound and quality settings are captured before the property list is replaced, so
        // they can be reapplied afterwards.
        bool muteAllAudio = GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio;
        int qualityLevel = (int)GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum();
        GameEngineSingleton<GameEngineStorage>.Instance.plist = new GameEnginePropertyList();
        // The first-install type is copied from memory into the fresh list, so the install status
        // survives the reset.
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setString(GameEngineStorage.kKeyFirstInstallType, GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType.ToString());
        GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio = muteAllAudio;
        GameEngineSingleton<GameEngineQuality>.Instance.SetQualityLevel(qualityLevel);
        // Every reward item reloads from the emptied storage before saving, so the items match the
        // cleared progress.
        foreach (RewardItem rewardItem in GameEngineSingleton<RewardManager>.Instance.rewardItems)
        {
            rewardItem.UpdateFromStorage();
        }
        // Saving comes last, so the stored data matches everything reapplied above.
        GameEngineSingleton<GameEngineStorage>.Instance.Save();
        UpdateOptions();
    }
}
