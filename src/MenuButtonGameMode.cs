/*
 * A menu button that stores its game mode in the player profile and opens a target menu when
 * clicked, and that shows, dims or hides itself whenever its parent menu opens, based on a reward
 * item's lock state. Start must run before any click or OnMenuOpen, because it fetches the
 * profile, the manager found by the object name "MenuManager", the button and the canvas group.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonGameMode : MonoBehaviour
{
	protected PlayerProfile playerProfile;
	protected Button button;

	protected MenuManagerMainScene menuManager;

	public Menu menuToOpen;
	public GameModeDefinition gameModeDefinition;

	public RewardItem lockedByRewardItem;
	public bool hideIfLocked;
	public bool disableIfLocked;

	CanvasGroup canvasGroup;

	// Use this for initialization
	public virtual void Start () 
	{
		playerProfile = GameEngineSingleton<PlayerProfile>.Instance;
		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();

		button = GetComponent<Button>();
		button.onClick.AddListener(OnClicked);
		
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public virtual void OnClicked () 
	{
		if(menuToOpen != null)
		{
			playerProfile.selectedGameModeDefinition = this.gameModeDefinition;

			GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
			menuManager.ShowMenu(menuToOpen, true, -1);
		}
	}


	public virtual void OnMenuOpen()
	{
		if(lockedByRewardItem != null)
		{
			// The button counts as locked only while the reward is still locked and can be earned;
			// an unearnable reward leaves it enabled.
			if(!lockedByRewardItem.unlocked && lockedByRewardItem.isRewardable)
			{
				DisableItem();
			}
			else
			{
				EnableItem();
			}
		}
		else
		{
			// A subclass may still disable it after this on its own conditions.
			EnableItem();
		}
	}

	/// <summary>
	/// When neither hideIfLocked nor disableIfLocked is set, nothing changes. Hiding also restores
	/// full alpha and interactivity, so the button looks normal once it is shown again.
	/// </summary>
	public void DisableItem()
	{
		if(this.hideIfLocked)
		{
			this.gameObject.SetActive(false);

			this.canvasGroup.alpha = 1.0f;
			this.canvasGroup.interactable = true;
		}
		else if(this.disableIfLocked)
		{
			this.canvasGroup.alpha = 0.3f;
			this.canvasGroup.interactable = false;

			this.gameObject.SetActive(true);
		}
	}

	public void EnableItem()
	{
		if(this.hideIfLocked)
		{
			this.gameObject.SetActive(true);

			this.canvasGroup.alpha = 1.0f;
			this.canvasGroup.interactable = true;
		}
		else if(this.disableIfLocked)
		{
			this.canvasGroup.alpha = 1.0f;
			this.canvasGroup.interactable = true;

			this.gameObject.SetActive(true);
		}
	}
}
