using UnityEngine;

/// <summary>
/// Game mode button for rewards whose scroll text depends on whether a new reward is available.
/// </summary>
public class MenuButtonGameModeReward : MenuButtonGameMode 
{
	public UnityEngine.UI.Text labelScrollText;
	public RewardItem rewardItemQuickGame;

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();

		// show reward info
		if(GameEngineSingleton<RewardManager>.Instance.isNewRewardAvailable)
			this.labelScrollText.text = "YOU EARNED A NEW REWARD";
		else
			this.labelScrollText.text = "PERFORM VARIOUS TASKS TO EARN NEW REWARDS LIKE JUMPS, PARACHUTES, ...";

		// disable if the quick game reward is not unlocked and not a pro version
		if(this.rewardItemQuickGame.unlocked == false)
		{
			if(GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductPurchaseCount(0, null) == 0)
			{
				DisableItem();
			}
		}
	}
}
