using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game mode button for events that also shows overall accuracy and collected stars for its mode.
/// </summary>
public class MenuButtonGameModeEvents : MenuButtonGameMode
{
	public Progress panelProgress;
	public Stars panelStars;

	// Use this for initialization
	public override void Start () 
	{
		base.Start();
	}

	public override void OnMenuOpen()
	{
		// Base runs first, so the rewards-visited check below can still disable a button the base
		// enabled.
		base.OnMenuOpen();

		// disable if no rewards were visited and not a pro version
		if(!GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("HasVisitedRewardsMenu", false) && GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductPurchaseCount(0, null) == 0)
		{
			DisableItem();
		}
		
		// overall accuracy
		int accuracy = GameEngineSingleton<PlayerProfile>.Instance.GetOverallAccuracy(this.gameModeDefinition);
		panelProgress.SetProgress(accuracy, 1.0f);

		int collectedStars = PlayerProfile.Instance.GetOverallStars(this.gameModeDefinition);
		this.panelStars.SetStars(collectedStars);
	}
}
