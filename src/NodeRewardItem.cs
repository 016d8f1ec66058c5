/*
 * Shows one row of the rewards list. SetRewardItem binds a RewardItem: it fills in the texts and
 * preview, hides every action button and then shows at most one way to unlock or toggle the item.
 * It also sets the unlock text and the target progress and keeps gamepad focus on a visible
 * button. Update animates the progress bar toward the target at 50 percent per second, then fades
 * the bar out once an unlocked item reaches 100. The social, rating and video handlers set item
 * state and refresh later, and the activate toggle turns off other items that share the group tag.
 * Awake caches the full bar width and the components that SetRewardItem uses, so it must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeRewardItem : MonoBehaviour
{
	public Image imagePreview;

	public Text labelName;
	public Text labelDescription;

	public Text labelUnlock;

	public Image imageProgressBar;
	public Image imageProgressFrame;

    public Sprite spriteRewardOn;
    public Sprite spriteRewardOff;

    public Button buttonWatchVideo;
    public Button buttonRewardOnOffState;
    public Button buttonForFocusNavigation;
    public Button buttonLikeTwitter;
    public Button buttonLikeFacebook;
    public Button buttonRate;

    public Text labelVideosLeft;
    public Text labelImageText;

    public Button[] actionButtons;

    public delegate void onUnlockedDelegate();
    /// <summary>
    /// Raised by UpdateAllItems. MenuReward hooks it to its own UpdateItems to rebind all rows.
    /// </summary>
    public onUnlockedDelegate onUnlocked;

    [HideInInspector]
    public RewardItem rewardItem;

    [HideInInspector]
    public MenuReward rewardMenu;

    [HideInInspector]
    float maxProgressWidth;
    [HideInInspector]
    float progress;
    [HideInInspector]
    float setProgress;

    /// <summary>
    /// Set to true once the finished bar should fade. It is cleared on rebind or when the fade
    /// ends.
    /// </summary>
    bool fadeOut;

    CanvasGroup canvasProgressBar;

    Image image;

    public void Awake()
    {
        maxProgressWidth = imageProgressBar.rectTransform.rect.width;
        canvasProgressBar = imageProgressFrame.GetComponent<CanvasGroup>();
        image = GetComponent<Image>();
    }

	public void SetRewardItem(RewardItem item)
	{
        // Every per-bind state is reset here, because a node is rebound on each refresh: the fade
        // is cancelled, alpha is restored and the frame is shown again.
        image.color = item.rewardNodeColorOverride;
        fadeOut = false;
        canvasProgressBar.alpha = 1.0f;
		rewardItem = item;
		imageProgressFrame.gameObject.SetActive(true);
		labelName.text = item.rewardText.ToUpper();
		labelDescription.text = item.rewardDescription;
        // The image text stays hidden unless the item has a sprite and non-empty image text.
        // Without a sprite, the previous preview sprite is kept.
        labelImageText.gameObject.SetActive(false);

        if (item.rewardSprite != null)
		{
			imagePreview.sprite = item.rewardSprite;

            if (!string.IsNullOrEmpty(item.rewardImageText))
            {
                labelImageText.text = item.rewardImageText;
                labelImageText.color = item.rewardImageTextColor;
                labelImageText.gameObject.SetActive(true);
            }
		}

        // All action buttons are hidden first, then the chain below shows at most one. Its
        // priority is unlocked, then the social pages, then rating, then videos.
        foreach (Button button in actionButtons)
        {
            button.gameObject.SetActive(false);
        }

        if (item.unlocked)
        {
            // An unlocked item shows only the on/off button, and only when the item is
            // activatable.
            if (item.rewardIsActivatable)
            {
                buttonRewardOnOffState.gameObject.SetActive(true);
                UpdateActiveState();
            }
        }
        else if (item.unlockableByFacebook)
        {
            // On an Android TV the social and rate buttons stay hidden, which leaves such items
            // without an action button.
            if (GameEngineSingleton<GameEngineDevice>.Instance.IsAndroidTV())
            {
                buttonLikeFacebook.gameObject.SetActive(false);
            }
            else
            {
                buttonLikeFacebook.gameObject.SetActive(true);
            }
        }
        else if (item.unlockableByTwitter)
        {
            if (GameEngineSingleton<GameEngineDevice>.Instance.IsAndroidTV())
            {
                buttonLikeTwitter.gameObject.SetActive(false);
            }
            else
            {
                buttonLikeTwitter.gameObject.SetActive(true);
            }
        }
        else if (item.unlockableByRating)
        {
            if (GameEngineSingleton<GameEngineDevice>.Instance.IsAndroidTV())
            {
                buttonRate.gameObject.SetActive(false);
            }
            else
            {
                buttonRate.gameObject.SetActive(true);
            }
        }
        else if (item.rewardUnlockableByVideos > 0 && GameEngine.buildConfiguration.videosSupported && GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType == GameEngineStorage.InstallType.FREE)
        {
            buttonWatchVideo.gameObject.SetActive(true);
            // For example, 3 videos left gives "3 VIDEOS LEFT", while exactly 1 uses the singular
            // text.
            if (item.videosToWatchLeft == 1)
            {
                labelVideosLeft.text = "1 VIDEO LEFT";
            }
            else
            {
                labelVideosLeft.text = string.Empty + item.videosToWatchLeft + " VIDEOS LEFT";
            }
        }

        // An item without conditions has nothing to measure, so its progress frame is hidden.
        if (item.conditions.Length == 0)
        {
            imageProgressFrame.gameObject.SetActive(false);
        }



		labelUnlock.text = GameEngineSingleton<RewardManager>.Instance.GetUnlockTextForRewardItem(item);

        // The bar is reset to zero width, so Update animates it from empty up to the new progress
        // on every bind.
        setProgress = 0.0f;
        imageProgressBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0.0f);
		progress = GameEngineSingleton<RewardManager>.Instance.GetUnlockProgressForRewardItem(item);

        // The focus-only button is shown when no other action button is visible, so the row still
        // has a focus target.
        bool hasVisibleActiveActionButton = false;
        foreach (Button actionButton in actionButtons)
        {
            if (actionButton == buttonForFocusNavigation)
            {
                continue;
            }

            if (actionButton.gameObject.activeSelf)
            {
                hasVisibleActiveActionButton = true;
                break;
            }
        }

        if (!hasVisibleActiveActionButton)
        {
            buttonForFocusNavigation.gameObject.SetActive(true);
        }

        // If the currently selected object is one of this row's buttons and was just hidden, focus
        // moves to the first active button in actionButtons order. The outer loop stops after that
        // one move.
        bool inputOnLostActionButton = false;

        foreach (Button actionButton in actionButtons)
        {
            if (inputOnLostActionButton)
            {
                break;
            }

            if (GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject == actionButton.gameObject && !GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject.activeSelf)
            {
                foreach (Button fallbackButton in actionButtons)
                {
                    if (fallbackButton.gameObject.activeSelf)
                    {
                        inputOnLostActionButton = true;
                        GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = fallbackButton.gameObject;
                        break;
                    }
                }
            }
        }
	}

    public void UpdateActiveState()
    {
        if (rewardItem.active)
        {
            buttonRewardOnOffState.image.sprite = spriteRewardOn;
        }
        else
        {
            buttonRewardOnOffState.image.sprite = spriteRewardOff;
        }
    }

	private void Update()
	{
        if (progress != setProgress)
        {
            // At 60 frames per second this adds about 0.83 per frame, so going from 0 to 100 takes
            // 2 seconds. The value is clamped so it never passes the target.
            setProgress += 50.0f * Time.deltaTime;

            if (setProgress > progress)
            {
                setProgress = progress;
            }

            // For example, a full width of 300 and a drawn progress of 40 give a width of 120.
            float w = maxProgressWidth / 100.0f * setProgress;

            imageProgressBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
        }
        else if (fadeOut)
        {
            // Alpha falls by 1 per second, so the fade lasts about a second before the frame is
            // hidden.
            canvasProgressBar.alpha -= Time.deltaTime;

            if (canvasProgressBar.alpha <= 0)
            {
                canvasProgressBar.alpha = 0;
                imageProgressFrame.gameObject.SetActive(false);
                fadeOut = false;
            }
        }
        else if (imageProgressFrame.gameObject.activeSelf && progress == 100.0f && rewardItem.unlocked)
        {
            fadeOut = true;
        }
	}

    /// <summary>
    /// Called by name through Invoke from the click handlers below.
    /// </summary>
    private void UpdateAllItems()
    {
        if (onUnlocked != null)
        {
            onUnlocked();
        }
    }
	
	public void OnLikeFacebook()
	{
        // Sets likedFacebook on every item that has a LikeFacebook condition, not only on this
        // row's item.
        foreach (RewardItem item in GameEngineSingleton<RewardManager>.Instance.rewardItems)
        {
            foreach (RewardCondition condition in item.conditions)
            {
                if (condition.rewardConditionType == RewardConditionType.LikeFacebook)
                {
                    item.likedFacebook = true;
                }
            }
        }
		GameEngineSingleton<GameEngineAudio>.Instance.Click();
		Application.OpenURL("https://www.facebook.com/Zendator");

        // After 3 seconds, onUnlocked lets the menu rebind all rows so the new state shows.
        Invoke("UpdateAllItems", 3.0f);
	}
	
	public void OnLikeTwitter()
	{
        foreach (RewardItem item in GameEngineSingleton<RewardManager>.Instance.rewardItems)
        {
            foreach (RewardCondition condition in item.conditions)
            {
                if (condition.rewardConditionType == RewardConditionType.LikeTwitter)
                {
                    item.likedTwitter = true;
                }
            }
        }
		GameEngineSingleton<GameEngineAudio>.Instance.Click();
		Application.OpenURL("https://www.twitter.com/zendator");

        Invoke("UpdateAllItems", 3.0f);
	}
	
	public void OnRateApp()
	{
        foreach (RewardItem item in GameEngineSingleton<RewardManager>.Instance.rewardItems)
        {
            foreach (RewardCondition condition in item.conditions)
            {
                if (condition.rewardConditionType == RewardConditionType.RateApp)
                {
                    // As with the social buttons, this marks every item that has a RateApp
                    // condition.
                    item.rated = true;
                }
            }
        }
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineSingleton<GameEngine>.Instance.AskToRateApp(true);

        Invoke("UpdateAllItems", 3.0f);
	}

    public void OnVideoWatched()
    {
        // Callback passed to ShowRewardedVideo. It counts one video and rebinds only this row,
        // which updates the videos-left label and the progress.
        rewardItem.videosWatched += 1;
        SetRewardItem(rewardItem);
    }

    public void OnVideoWatchClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(OnVideoWatched);
    }

    public void OnActivateClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        // The item is toggled and its icon redrawn. Only turning an item on affects other items.
        rewardItem.active = !rewardItem.active;
        UpdateActiveState();

        // For example, if items A and B share the tag "skin" and B is active, activating A sets B
        // inactive and redraws B's row. Items with an empty tag never affect each other.
        if (rewardItem.active && !string.IsNullOrEmpty(rewardItem.rewardGroupTag))
        {
            foreach (RewardItem item in GameEngineSingleton<RewardManager>.Instance.rewardItems)
            {
                if (item == rewardItem)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(item.rewardGroupTag) && item.rewardGroupTag == rewardItem.rewardGroupTag)
                {
                    if (item.active)
                    {
                        item.active = false;
                        rewardMenu.UpdateItemActiveState(item);
                    }
                    else
                    {
                        item.active = false;
                    }
                }
            }
        }
    }
}
