/*
 * Runs the rewards menu. Each open rebuilds the list under scrollRect's content from a sorted copy
 * of RewardManager's items, creating one NodeRewardItem per reward, and then clears the new-reward
 * flag. The first node's buttons become initialSelectables so controller focus has a starting
 * point. The purchase handler is added on open and removed in OnMenuClose. A purchase rebinds
 * every node one second later. Nodes call back into UpdateItems when their onUnlocked fires, and
 * into UpdateItemActiveState when activating one item turns off another in the same group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuReward : Menu
{
	public NodeRewardItem prefabNodeRewardItem;
	public GameEngineScrollView scrollView;
    public ScrollRect scrollRect;

    public Menu menuGameModeSelect;

    MenuManager menuManager;
        
    public override void Awake()
    {
        base.Awake();
        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
    }

    /// <summary>
    /// Orders locked before unlocked, then active before inactive, then activatable before not. For
    /// example, a locked item compared with an unlocked one returns -1 whatever their other flags
    /// are. Full ties return 0, and because List.Sort is not stable, tied items may not keep their
    /// definition order.
    /// </summary>
    public int SortRewardItems(RewardItem item1, RewardItem item2)
    {
        if (!item1.unlocked && item2.unlocked)
        {
            return -1;
        }
        else if (item1.unlocked && !item2.unlocked)
        {
            return 1;
        }


        if (item1.active && !item2.active)
        {
            return -1;
        }
        else if (!item1.active && item2.active)
        {
            return 1;
        }


        if (item1.rewardIsActivatable && !item2.rewardIsActivatable)
        {
            return -1;
        }
        else if (!item1.rewardIsActivatable && item2.rewardIsActivatable)
        {
            return 1;
        }

        return 0;
    }

    public override void OnMenuOpen()
    {
        // Marks the menu as visited in storage on every open. The flag is written to disk only by
        // the Save in OnBackClicked.
        GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("HasVisitedRewardsMenu", true);

        base.OnMenuOpen();

        // Old nodes are destroyed before rebuilding, so opening the menu again does not duplicate
        // the rows.
        GameEngineMisc.DestroyChildGameObjects(scrollRect.content.transform);

		// Sorted on a copy, so the reward manager keeps its definition order.
		List<RewardItem> rewards = new List<RewardItem>(GameEngineSingleton<RewardManager>.Instance.rewardItems);
		rewards.Sort(SortRewardItems);

        bool first = true;		

		foreach (RewardItem reward in rewards)
		{			
			NodeRewardItem nodeRewardItem = Instantiate(prefabNodeRewardItem.gameObject, Vector3.zero, Quaternion.identity).GetComponent<NodeRewardItem>();
			nodeRewardItem.rewardMenu = this;
			// Passing false keeps the prefab's local layout values instead of its world position.
			nodeRewardItem.transform.SetParent(scrollRect.content, false);				
			nodeRewardItem.SetRewardItem(reward);
            // Any node's unlock makes every node rebind, since one unlock can change other rows'
            // order-independent state.
            nodeRewardItem.onUnlocked += UpdateItems;            

            // Only the first node in sorted order sets initialSelectables. With no rewards, the
            // previous initialSelectables stay as they were.
            if (first)
            {                
                initialSelectables = new List<Selectable>();
                initialSelectables.Add(nodeRewardItem.buttonWatchVideo);
                initialSelectables.Add(nodeRewardItem.buttonRewardOnOffState);
                initialSelectables.Add(nodeRewardItem.buttonForFocusNavigation);
                first = false;
            }
		}

		GameEngineSingleton<RewardManager>.Instance.isNewRewardAvailable = false;

        GameEngineInAppPurchase.productPurchasedEvent += OnProductPurchased;
    }
	
	public override void OnMenuOpened()
	{		
		base.OnMenuOpened();

		// A normalized vertical position of 1.0 is the top of the list.
		scrollView.verticalNormalizedPosition = 1.0f;
	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click();		
		// Saving on back persists the visited flag and any reward changes made in this menu.
		GameEngineSingleton<GameEngineStorage>.Instance.Save();
		menuManager.ShowMenu(previousMenu);
	}
	
    /// <summary>
    /// A type of -1 zeroes every RewardConditionType counter in storage and clears unlocked, active
    /// and videos watched on every item. Any other value is cast to RewardConditionType and counted
    /// once through AccountForReward. Either way, every node is rebound afterwards.
    /// </summary>
    public void Simulate(int type)
    {
        if (type == -1)
        {
            foreach (string conditionName in System.Enum.GetNames(typeof(RewardConditionType)))
            {
                GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt(conditionName, 0);
            }

            foreach (RewardItem rewardItem in GameEngineSingleton<RewardManager>.Instance.rewardItems)
            {
                rewardItem.unlocked = false;
                rewardItem.active = false;
                rewardItem.videosWatched = 0;
            }
        }
        else
        {
            GameEngineSingleton<RewardManager>.Instance.AccountForReward((RewardConditionType)type);
        }

        // Assumes every child of the content holds a NodeRewardItem, which is true for the nodes
        // built in OnMenuOpen.
        foreach (Transform child in scrollRect.content.transform)
		{
            NodeRewardItem nodeRewardItem = child.GetComponent<NodeRewardItem>();
			nodeRewardItem.SetRewardItem(nodeRewardItem.rewardItem);
		}
    }

    public void UpdateItemActiveState(RewardItem item)
    {
        foreach (Transform child in scrollRect.content.transform)
        {
            NodeRewardItem nodeRewardItem = child.GetComponent<NodeRewardItem>();
            if (nodeRewardItem.rewardItem == item)
            {
                nodeRewardItem.UpdateActiveState();
            }
        }
    }

    public override void OnMenuClose()
    {
        base.OnMenuClose();
        GameEngineInAppPurchase.productPurchasedEvent -= OnProductPurchased;
    }

    public void UpdateItems()
    {
        foreach (Transform child in scrollRect.content.transform)
        {
            NodeRewardItem nodeRewardItem = child.GetComponent<NodeRewardItem>();
            nodeRewardItem.SetRewardItem(nodeRewardItem.rewardItem);
        }
    }

    public void OnProductPurchased(string productId)
    {
        // Invoke looks the method up by name, so this string must match UpdateItems. The refresh
        // runs one second after the purchase event.
        Invoke("UpdateItems", 1.0f);
    }
}
