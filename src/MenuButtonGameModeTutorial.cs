
/// <summary>
/// A game mode button that launches the tutorial level directly: after the base click handling it
/// stores the mode and tutorial level in the profile, records the current menu as the place to
/// return to, and starts the tutorial scene.
/// </summary>
public class MenuButtonGameModeTutorial : MenuButtonGameMode 
{
	public RewardItem rewardQuickGame;
	public LevelDefinition levelDefinitionTutorial;
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
	}

	public override void OnClicked()
	{
		base.OnClicked();

		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		playerProfile.selectedGameModeDefinition = this.gameModeDefinition;
		playerProfile.selectedLevelDefinition = this.levelDefinitionTutorial;
		
		// The current menu's name is stored so the game can come back to this same menu
		// afterwards.
		playerProfile.returnToMenuAfterGame = menuManager.CurrentMenu.name;
		menuManager.StartGame(menuManager.CurrentMenu, levelDefinitionTutorial.sceneName);
	}

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();

		// disable if the quick game is unlocked, no rewards were visited and not a pro version
		if(this.rewardQuickGame.unlocked && GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("HasVisitedRewardsMenu", false) == false)
		{
			// This branch runs only when the quick game reward is unlocked and the rewards menu
			// was never visited; a purchase then keeps the button enabled.
			if(GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductPurchaseCount(0, null) == 0)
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
			EnableItem();
		}
	}


}
