using UnityEngine;

public class GameEngine : MonoBehaviour
{
	public static GameEngineBuildConfiguration buildConfiguration = new GameEngineBuildConfiguration();

	/// <summary>
	/// The current screen, set by the game.
	/// </summary>
	public string location;

	/// <summary>
	/// No affiliate program is set up, so the link is returned as it is.
	/// </summary>
	public string MakeAffiliateLink(string url)
	{
		return url;
	}

	/// <summary>
	/// Opens the store page at once; there is no question asked before.
	/// </summary>
	public void AskToRateApp(bool skipQuestion)
	{
		Application.OpenURL(buildConfiguration.appStoreURL);
	}
}
