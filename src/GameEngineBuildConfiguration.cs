using UnityEngine;

/// <summary>
/// Features of this build: the free mobile edition, with every feature on.
/// </summary>
public class GameEngineBuildConfiguration
{
	public bool videosSupported = true;
	public bool inAppSupported = true;
	public bool leaderboardsSupported = true;
	public bool moreGamesSupported = true;
	public bool audioSettingSupported = true;
	public string appStoreURL = "market://details?id=" + Application.identifier;
}
