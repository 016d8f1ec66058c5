using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDefinition : ScriptableObject
{
	public string eventName;
	public List<LevelDefinition> levels = new List<LevelDefinition>();
	public Sprite spriteLogo;
	/// <summary>
	/// Rewards that must all be unlocked before the event can be played.
	/// </summary>
	public RewardItem[] lockedByRewardItem = new RewardItem[0];

	public bool IsLocked()
	{
		foreach (RewardItem rewardItem in lockedByRewardItem)
		{
			if (!rewardItem.unlocked)
			{
				return true;
			}
		}
		return false;
	}
}
