/*
 * A game mode selection menu that clears the profile's return-to-menu target, switches the
 * background music to its standard clip, and tells every listed game mode button to refresh its
 * lock state whenever the menu opens.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuGameMode : Menu
{
	public Menu menuMain;

	MenuManager menuManager;

	public AudioClip audioClipStandard;
	public MenuButtonGameMode[] menuButtonGameModes;

	public override void Awake()
	{
		base.Awake();

		this.menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
	}

	public override void OnMenuOpen() 
	{
		base.OnMenuOpen();

		// reset the return to menu after game flag
		GameEngineSingleton<PlayerProfile>.Instance.returnToMenuAfterGame = null;

		// Comparing the clip first avoids restarting music that is already playing this clip.
		if(GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip != this.audioClipStandard)
		{
			GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip = this.audioClipStandard;
			GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.Play();
		}

		// notify menu buttons of open
		foreach(MenuButtonGameMode menuButtonGameMode in menuButtonGameModes)
		{
			// The buttons refresh only through this call, so a button missing from the array never
			// updates its lock state.
			menuButtonGameMode.OnMenuOpen();
		}
	}
	
	
	
	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		this.menuManager.ShowMenu(menuMain, true);
	}
	
	public void OnOptionsClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
	}
}
