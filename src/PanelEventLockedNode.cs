/*
 * Fills a locked-event card with the unlock conditions that are still unmet when its event is
 * assigned. The five arrays are parallel, one entry per condition slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEventLockedNode : MonoBehaviour
{
	public Image backgroundImage;
	public Button buttonShowRewards;
	public Text[] unlockConditionsHeader;
	public Text[] unlockConditionsText;
	public Image[] unlockConditionsImage;
	public Text[] unlockConditionsImageText;
	public GameObject[] unlockConditionsPanel;

	EventDefinition eventDefinition_;

	public EventDefinition eventDefinition
	{
		get
		{
			return eventDefinition_;
		}
		// All slots are hidden first. Then each still-locked reward item fills the next slot in
		// order, and unlocked items are skipped. Filling stops when the slots run out: with 3
		// slots and 5 items, one of them unlocked, the first 3 locked items are shown. The image
		// caption stays hidden unless the item has non-empty caption text.
		set
		{
			eventDefinition_ = value;

			for (int i = 0; i < unlockConditionsPanel.Length; i++)
			{
				unlockConditionsPanel[i].SetActive(false);
			}

			int index = 0;

			foreach (RewardItem rewardItem in eventDefinition.lockedByRewardItem)
			{
				if (rewardItem.unlocked)
				{
					continue;
				}

				unlockConditionsPanel[index].SetActive(true);
				unlockConditionsHeader[index].text = rewardItem.rewardText;
				unlockConditionsText[index].text = GameEngineSingleton<RewardManager>.Instance.GetUnlockTextForRewardItem(rewardItem);
				unlockConditionsImage[index].sprite = rewardItem.rewardSprite;
				unlockConditionsImageText[index].gameObject.SetActive(false);
                
				if (!string.IsNullOrEmpty(rewardItem.rewardImageText))
				{
					unlockConditionsImageText[index].text = rewardItem.rewardImageText;
					unlockConditionsImageText[index].color = rewardItem.rewardImageTextColor;
					unlockConditionsImageText[index].gameObject.SetActive(true);
				}



				index++;

				if (index >= unlockConditionsPanel.Length)
				{
					break;
				}
			}
		}
	}

}
