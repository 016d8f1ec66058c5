/*
 * Drives event and level selection for the selected game mode. The first visit shows a welcome
 * panel; later visits list the mode's events, filtered by the mode's filterEvents when that array
 * is not empty. Paging the event scroll view records the last played event and rebuilds that
 * event's level pages, and paging the level scroll view records the last played level. A level
 * stays locked unless the level before it is finished or it was unlocked by a rewarded video, and
 * VerifySelection decides whether the Next button can start the chosen level's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuGameModeEvents : Menu
{
	public Menu menuGameModeSelect;

	MenuManagerMainScene menuManager;

	public Text menuHeaderText;

	public PanelEventNode prefabEventNode;
	public PanelLevelNode prefabLevelNode;

	[HideInInspector]
	public EventDefinition selectedEvent;
	[HideInInspector]
	public LevelDefinition selectedLevel;

	[HideInInspector]
	public PanelEventNode selectedEventNode;
	[HideInInspector]
	public PanelLevelNode selectedLevelNode;

	public GameEngineSnapScrollView scrollViewEvents;
	public GameEngineSnapScrollView scrollViewLevels;

	public Button buttonNext;
	public Text buttonLabelNext;

	public Text labelEvent;
	public Text labelEventSmall;

	public Text labelLevel;
	public Text labelLevelSmall;

	public Transform panelLevelSelect;
	public Transform panelEventsSelect;
	public RectTransform panelWelcome;

	public Dialog prefabDialog;

	public GameObject prefabEventLockedNode;

	public MenuReward menuReward;

	public override void Awake()
	{
		base.Awake();

		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();

		// Subscribing here makes scrolling the selection mechanism: each page change calls back
		// with the page index and its transform.
		scrollViewEvents.onPageChange += OnEventSelected;
		scrollViewLevels.onPageChange += OnLevelSelected;
	}

	
	public override void OnMenuShow() 
	{
		base.OnMenuShow();

		// display header
		menuHeaderText.text = GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.eventsMenuTitle.ToUpper();

		// A null last played event for this mode means none has been played yet, so the welcome
		// panel is shown first.
		if(GameEngineSingleton<PlayerProfile>.Instance.GetLastPlayedEvent(GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition) == null)
		{
			// last created was null so no events were played before, so show the welcome screen
			ShowWelcome();
		}
		else
		{
			// events were played before, so show the event select screen
			ShowEvents();
		}
	}

	void ShowEvents()
	{
		// This stays 0 when the last played event is filtered out or missing, so the first page is
		// shown.
		int scrollToIndex = 0;

		this.labelEventSmall.text = "SELECT";
		this.labelLevel.text = "LEVEL";
		this.labelLevelSmall.text = "SELECT";

		this.panelWelcome.gameObject.SetActive(false);
		this.panelEventsSelect.gameObject.SetActive(true);
		this.panelLevelSelect.gameObject.SetActive(true);

		// empty the event container
		GameEngineMisc.DestroyChildGameObjects(this.scrollViewEvents.content, true, true, true);
		
		List<EventDefinition> eventDefinitions = GameEngineSingleton<PlayerProfile>.Instance.eventDefinitions;
		
		// add event definitions
		int index = 0;
		bool found;

		foreach (EventDefinition ed in eventDefinitions)
		{
			found = false;
			// An empty filter list shows every event; otherwise an event is kept only when its
			// eventName matches one in the filter.
			if(GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.filterEvents.Length > 0)
			{
				// see if this event should be displayed
				foreach(EventDefinition filterEvent in GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.filterEvents)
				{
					if(filterEvent.eventName == ed.eventName)
						found = true;

					if(found)
						break;
				}

				if(!found)
					continue;
			}
			else
			{
				found = true;
			}
			
			// The page index counts only events that got a node, because the filtered ones skip
			// the loop before index++, so it matches the scroll page order.
			PanelEventNode pan = Instantiate(this.prefabEventNode.gameObject).GetComponent<PanelEventNode>();
			pan.gameMode = GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition;
			pan.eventDefinition = ed;
			
			pan.transform.SetParent(scrollViewEvents.content, false);
			
			// see if this was the selected event
			if(ed.eventName == GameEngineSingleton<PlayerProfile>.Instance.GetLastPlayedEvent(PlayerProfile.Instance.selectedGameModeDefinition))
			{
				// selected event
				scrollToIndex = index;
			}
			
			index++;
		}


		// scroll to last played
		scrollViewEvents.RebuildContent();
		// The content is rebuilt before scrolling so the index refers to the newly added event
		// nodes.
		scrollViewEvents.ScrollTo(scrollToIndex, false);
		
		VerifySelection("PLAY", string.Empty);
	}

	void ShowWelcome()
	{
		this.labelEventSmall.text = string.Empty;
		this.labelLevel.text = string.Empty;
		this.labelLevelSmall.text = string.Empty;

		this.panelWelcome.gameObject.SetActive(true);
		this.panelEventsSelect.gameObject.SetActive(false);
		this.panelLevelSelect.gameObject.SetActive(false);

		// While the welcome panel is active, VerifySelection always makes Next interactable, so it
		// reads CONTINUE.
		VerifySelection("CONTINUE", string.Empty);
	}
	public override void OnMenuOpened()
	{
		base.OnMenuOpened();

		// Focus goes to Next only when it can be pressed, so input navigation never lands on a
		// disabled button.
		if(this.buttonNext.interactable)
			GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = buttonNext.gameObject;

	}



	public void BuildLevelNodes()
	{
		// empty the level container
		GameEngineMisc.DestroyChildGameObjects(this.scrollViewLevels.content, true, true, true);

		int scrollToIndex = 0;

		// The level container is emptied before this check, so having no event leaves an empty
		// level list.
		if (this.selectedEvent == null)
			return;

		// A locked event gets a single locked page with a rewards button in place of its levels,
		// and the Next label is cleared.
		if(this.selectedEvent.IsLocked())
		{
			PanelEventLockedNode eventLockedNode = Instantiate(this.prefabEventLockedNode).GetComponent<PanelEventLockedNode>();
			eventLockedNode.eventDefinition = this.selectedEvent;

			eventLockedNode.transform.SetParent(this.scrollViewLevels.content, false);

			eventLockedNode.buttonShowRewards.onClick.AddListener(OnShowRewardsClicked);

			this.labelLevel.text = "LOCKED";
			this.labelLevelSmall.text = string.Empty;

			this.buttonLabelNext.text = string.Empty;
		}
		else
		{
			// This starts true so the first level is always unlocked; after each level it holds
			// whether that level is finished. Example: with levels A, B and C where only A is
			// finished, A and B are unlocked and C is locked unless a video unlocked it.
			bool isUnLocked = true;
	
			this.labelLevel.text = "LEVEL";
			this.labelLevelSmall.text = "SELECT";

			this.buttonLabelNext.text = "PLAY";

			List<LevelDefinition> levelDefinitions = this.selectedEvent.levels;

			// index is the 1-based number shown on a node, while i is the 0-based page position
			// used for scrolling.
			int index = 1;
			int i = 0;
			foreach (LevelDefinition ld in levelDefinitions)
			{
				PanelLevelNode node = Instantiate(this.prefabLevelNode.gameObject).GetComponent<PanelLevelNode>();
				node.sequenceIndex = index;
				node.gameMode = GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition;
				node.eventDefinition = this.selectedEvent;
				node.levelDefinition = ld;
				
				node.transform.SetParent(this.scrollViewLevels.content, false);

				// Every node gets the video listener, locked or not; the handler works on
				// whichever node is currently selected.
				node.buttonWatchVideo.onClick.AddListener(OnLevelUnlockVideoWatchClicked);

				bool unlockedByVideo = PlayerProfile.Instance.IsLevelUnlockedByVideo(PlayerProfile.Instance.selectedGameModeDefinition, this.selectedEvent, ld);

				if(!isUnLocked && !unlockedByVideo)
				{
					node.Lock();
				}
				else
				{
					node.Unlock();

					// see if this is the last played node
					if(ld.levelName == GameEngineSingleton<PlayerProfile>.Instance.GetLastPlayedLevel(this.selectedEvent, PlayerProfile.Instance.selectedGameModeDefinition))
					{
						// Only an unlocked last played level is scrolled to; a locked one leaves
						// the view on the first page.
						scrollToIndex = i;
					}
				}
				
				index++;

				isUnLocked = PlayerProfile.Instance.IsLevelFinished(PlayerProfile.Instance.selectedGameModeDefinition, this.selectedEvent, ld);

				i = i + 1;
			}
		}


		scrollViewLevels.RebuildContent();
		scrollViewLevels.ScrollTo(scrollToIndex, false);
	}

	/// <summary>
	/// Runs as the rewarded video callback. It needs a selected level, event and level node, stores
	/// the video unlock for the node's level in this mode and event, unlocks the node and re-checks
	/// the Next button.
	/// </summary>
	public void OnRewardedInterstitialComplete()
	{
		if(this.selectedLevel == null)
			return;

		if(this.selectedEvent == null)
			return;

		if(this.selectedLevelNode == null)
			return;

		PlayerProfile.Instance.SetLevelUnlockedByVideo(PlayerProfile.Instance.selectedGameModeDefinition, this.selectedEvent, this.selectedLevelNode.levelDefinition);

		// unlock
		this.selectedLevelNode.Unlock();

		VerifySelection("PLAY", string.Empty);

	}


	public void OnLevelUnlockVideoWatchClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(OnRewardedInterstitialComplete);
	}

	/// <summary>
	/// A page without a PanelLevelNode clears selectedLevelNode but keeps the previous
	/// selectedLevel, because that field is replaced only when a level node is found.
	/// </summary>
	public void OnLevelSelected(int index, Transform selectedPage)
	{
		// Returning to the same node does nothing, which avoids a redundant refresh and a repeated
		// last played save.
		if(this.selectedLevelNode == selectedPage.GetComponent<PanelLevelNode>())
			return;

		this.selectedLevelNode = selectedPage.GetComponent<PanelLevelNode>();
		
		// update new selection
		if(this.selectedLevelNode != null)
		{
			this.selectedLevel = selectedPage.GetComponent<PanelLevelNode>().levelDefinition;
			this.selectedLevelNode.Refresh();
		}
		else
		{
			this.selectedLevelNode = null;
		}

		if(this.selectedLevel != null)
		{
			GameEngineSingleton<PlayerProfile>.Instance.SetLastPlayedLevel(this.selectedLevel, this.selectedEvent, GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition);
		}
		
		VerifySelection("PLAY", string.Empty);
	}
	
	public void OnShowRewardsClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		menuManager.ShowMenu(menuReward, true);
	}
	
	public void OnEventSelected(int index, Transform selectedPage)
	{
		// already selected, so do nothing
		if(this.selectedEventNode == selectedPage.GetComponent<PanelEventNode>())
			return;

		// update new selection
		this.selectedEventNode = selectedPage.GetComponent<PanelEventNode>();
		this.selectedEvent = selectedPage.GetComponent<PanelEventNode>().eventDefinition;
		this.selectedEventNode.Refresh();

		// Saving the event per game mode lets ShowEvents scroll back to it later and lets
		// OnMenuShow skip the welcome panel.
		GameEngineSingleton<PlayerProfile>.Instance.SetLastPlayedEvent(this.selectedEvent, GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition);

		// Selecting a new event replaces the whole level list with that event's levels.
		this.RebuildEvent();
	}
	
	public void RebuildEvent()
	{
		BuildLevelNodes();
		
		VerifySelection("PLAY", string.Empty);
	}
	
	/// <summary>
	/// ok becomes the Next label when the button is interactable and locked becomes it otherwise.
	/// The conditions are checked in order, so the null checks on level and event come before their
	/// IsLocked calls.
	/// </summary>
	void VerifySelection(string ok, string locked)
	{
		if(this.panelWelcome.gameObject.activeSelf)
		{
			this.buttonNext.interactable = true;
		}
		else
		if(this.selectedLevel == null || this.selectedEvent == null || this.selectedEvent.IsLocked() || this.selectedLevel.IsLocked() || this.selectedLevelNode.IsLocked())
		{
			this.buttonNext.interactable = false;
		}
		else
		{
			this.buttonNext.interactable = true;
		}
		
		if(this.buttonNext.interactable)
		{
			this.buttonLabelNext.text = ok;
		}
		else
		{
			this.buttonLabelNext.text = locked;
		}
	}
	
	/// <summary>
	/// On the welcome panel the first press only opens event selection; later presses start the
	/// game.
	/// </summary>
	public void OnNextClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		
		// welcome
		if(this.panelWelcome.gameObject.activeSelf)
		{
			ShowEvents();
			return;
		}
		
		// no event selected
		if(this.selectedEvent == null)
			return;
		
		// no level selected
		if(this.selectedLevel == null)
			return;
		
		GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition = this.selectedLevel;
		GameEngineSingleton<PlayerProfile>.Instance.selectedEventDefinition = this.selectedEvent;

		// The menu's own name is stored so the game returns to this menu when it ends.
		GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame = this.name;
		menuManager.StartGame(menuManager.CurrentMenu, selectedLevel.sceneName);
	}
	
	public void OnBackClicked()
	{
		this.SaveSelection();

		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		// Going back leads to the game mode selection menu.
		this.menuManager.ShowMenu(this.menuGameModeSelect, true);
	}
	
	public void OnOptionsClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
	}

	public void SaveSelection()
	{
		
	}
}
