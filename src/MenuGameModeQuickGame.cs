/*
 * Lists the quick game levels for either quick game or party mode, choosing the header and a
 * storage key from the selected mode's party flag. The chosen level is saved under that key plus
 * "_Level" and restored on the next show. Levels unlock in a chain: each one needs the previous
 * level finished or a rewarded video unlock, and Next stays disabled while a level still needs
 * videos. Next starts the level's scene, or in party mode opens the party mode menu instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuGameModeQuickGame : Menu
{
	public Menu menuGameModeSelect;

	MenuManagerMainScene menuManager;

	public GameEngineSnapScrollView scrollViewLevels;
	public Transform panelLevelNodes;
	public PanelLevelNode prefabPanelLevelNode;
	public LevelDefinition levelSelected;
	public PanelLevelNode levelSelectedNode;

	public Button buttonNext;

	public Menu menuGameSettings;

	public MenuGameModePartyMode menuGameModePartyMode;

	public string storageKey;

	public Text labelHeader;

	public override void Awake()
	{
		base.Awake();

		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManagerMainScene>();

		// Scrolling the level view is what changes the selection, through OnLevelChanged.
		scrollViewLevels.onPageChange += this.OnLevelChanged;
	}
	
	public override void OnMenuShow() 
	{
		// party mode has a partyMode flag enabled
		if(GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.isPartyMode)
		{
			this.labelHeader.text = "PARTY MODE";
			// The key keeps the saved choices apart: party mode stores under "PartyMode_Level" and
			// quick game under "QuickGame_Level". OnMenuShow must run before SaveSelection so the
			// key is set.
			this.storageKey = "PartyMode";
		}
		else
		{
			this.labelHeader.text = "QUICK GAME";
			storageKey = "QuickGame";
		}


		// The selection is cleared before the rebuild so no reference to a destroyed node
		// survives.
		levelSelected = null;
		levelSelectedNode = null;


		// rebuild everything
		BuildLevelNodes(this.scrollViewLevels, this.panelLevelNodes);
		
		// see if a level was saved
		LevelDefinition restoreLevelDefinition = GameEngineSingleton<PlayerProfile>.Instance.GetQuickGameLevelByName(GameEngineSingleton<GameEngineStorage>.Instance.plist.getString(storageKey + "_Level"));
		
		// if a level was saved, scroll to it
		if(restoreLevelDefinition != null)
		{
			levelSelected = restoreLevelDefinition;
		}
		
		int index = 0;
		if(levelSelected != null)
		{
			// Nodes are matched by levelName in child order, so index is the page to scroll to. If
			// the saved level has no node, levelSelectedNode stays null and Next remains disabled.
			foreach(Transform tran in this.panelLevelNodes)
			{
				if(tran.GetComponent<PanelLevelNode>().levelDefinition.levelName == levelSelected.levelName)
				{
					this.scrollViewLevels.ScrollTo(index , false);
					levelSelectedNode = tran.GetComponent<PanelLevelNode>();
					break;
				}
				
				index = index + 1;
			}
		}

		if(levelSelectedNode == null)
		{
			this.scrollViewLevels.ScrollTo(0, false);
		}

		VerifySelection();
	}

	
	
	void VerifySelection()
	{
		// The video check uses quick game mode. Example: with 2 required videos and 1 watched, the
		// level still needs a video, so Next stays disabled even though its node was unlocked.
		if(levelSelected == null || levelSelectedNode == null || levelSelected.RequiresVideoWatchToUnlock(false, true) || levelSelected.IsLocked() || (levelSelectedNode != null && levelSelectedNode.IsLocked()))
		{
			buttonNext.interactable = false;
		}
		else
		{
			buttonNext.interactable = true;
		}
	}
	
	public void BuildLevelNodes(GameEngineSnapScrollView scrollView, Transform panelLevelNodes)
	{
		// empty the container
		GameEngineMisc.DestroyChildGameObjects(panelLevelNodes, true, true, true);
		
		List<LevelDefinition> levelDefinitions = GameEngineSingleton<PlayerProfile>.Instance.quickGameLevelDefinitions;
		
		// Same chain rule as the event levels: the first level is open and each later one needs
		// the previous level finished or a video unlock, stored with a null event.
		bool isUnLocked = true;
		
		int index = 1;
		foreach (LevelDefinition ld in levelDefinitions)
		{
			PanelLevelNode node = Instantiate(this.prefabPanelLevelNode.gameObject).GetComponent<PanelLevelNode>();
			node.sequenceIndex = index;
			node.gameMode = GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition;
			node.eventDefinition = null;
			node.levelDefinition = ld;
			
			node.transform.SetParent(panelLevelNodes, false);

			// The delegate is assigned, not added, so each node calls exactly one handler.
			node.onWatchVideoClicked = OnLevelUnlockVideoWatchClicked;

			bool unlockedByVideo = PlayerProfile.Instance.IsLevelUnlockedByVideo(PlayerProfile.Instance.selectedGameModeDefinition, null, ld);

			if(!isUnLocked && !unlockedByVideo)
			{
				node.Lock();
			}
			else
			{
				node.Unlock();

			}
			
			index++;
		
			isUnLocked = PlayerProfile.Instance.IsLevelFinished(PlayerProfile.Instance.selectedGameModeDefinition, null, ld);
		}
		
		scrollView.RebuildContent();
	}

	public void OnRewardedInterstitialComplete()
	{
		if(this.levelSelected == null)
			return;

		if(this.levelSelectedNode == null)
			return;

		// The unlock is stored and the level's watched video counter is raised, so
		// RequiresVideoWatchToUnlock turns false once the count reaches the required number.
		PlayerProfile.Instance.SetLevelUnlockedByVideo(PlayerProfile.Instance.selectedGameModeDefinition, null, this.levelSelected);
		this.levelSelected.IncWatchedVideos();

		// unlock
		this.levelSelectedNode.Unlock();

		VerifySelection();
	}


	public void OnLevelUnlockVideoWatchClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(OnRewardedInterstitialComplete);
	}

	public void UpdateWatchVideo(LevelDefinition levelDefinition)
	{
		foreach(Transform tran in this.panelLevelNodes)
		{
			PanelLevelNode node = tran.GetComponent<PanelLevelNode>();

			if(node.levelDefinition.name == levelDefinition.name)
				break;
		}
	}

	/// <summary>
	/// A null page clears the selection without saving it; a real page becomes the new selection
	/// and is saved right away, so reopening the menu restores it.
	/// </summary>
	public void OnLevelChanged(int index, Transform selectedPage)
	{
		if(selectedPage == null)
		{
			// no item selected, clear selection
			levelSelected = null;
			levelSelectedNode = null;
		}
		else
		{
			// an item is selected, set selection
			PanelLevelNode node = selectedPage.GetComponent<PanelLevelNode>();

			// set current level
			this.levelSelected = node.levelDefinition;
			this.levelSelectedNode = node;

			// refresh the node
			this.levelSelectedNode.Refresh();

			// save new selection
			this.SaveSelection();
		}

		VerifySelection();
	}
	
	public void OnNextClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		// The selection is saved before the null check, so an empty selection also clears the
		// stored level.
		SaveSelection();
		
		if(levelSelectedNode == null || levelSelected == null)
			return;
		
		GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition = levelSelected;
		GameEngineSingleton<PlayerProfile>.Instance.selectedEventDefinition = null;
		
		GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame = this.name;
		
		// see if this is part of party mode, if so, follow a different path
		if(GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.isPartyMode)
		{
			menuManager.ShowMenu(this.menuGameModePartyMode, true);
		}
		else
		{
			menuManager.StartGame(menuManager.CurrentMenu, levelSelected.sceneName);
		}
	}
	
	public void OnBackClicked()
	{
		SaveSelection();
		
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		// In party mode, going back returns to the party mode menu instead of mode selection.
		if(GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.isPartyMode)
		{
			menuManager.ShowMenu(this.menuGameModePartyMode, true);
		}
		else
		{
			menuManager.ShowMenu(this.menuGameModeSelect, true);
		}
	}

	public void OnOptionsClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
	}

	/// <summary>
	/// The second if is the body of the first, so it returns only when a node exists and is locked.
	/// A null levelSelected stores null under the key, which clears the saved level.
	/// </summary>
	public void SaveSelection()
	{
		// never save locked levels
		if(this.levelSelectedNode != null)
		if(this.levelSelectedNode.IsLocked())
			return;

		GameEngineSingleton<GameEngineStorage>.Instance.plist.setString(storageKey + "_Level", this.levelSelected == null ? null : this.levelSelected.name);
	}
}
