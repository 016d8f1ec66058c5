using UnityEngine;

/// <summary>
/// The more-games menu: the cross-promotion server is not part of this project, so it lists
/// nothing and only closes.
/// </summary>
public class GameEngineMoreGamesMenu : GameEngineMenu
{
	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click();
		GameObject.Find("MenuManager").GetComponent<GameEngineMenuManager>().PopMenu();
	}
}
