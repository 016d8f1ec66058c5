[System.Serializable]
public class GameModeDefinition : RewardItem
{
	public GameMode gameMode;
	public bool isPartyMode;
	public string eventsMenuTitle;
	/// <summary>
	/// The events the events menu lists in this mode (matched by name); empty lists them all.
	/// </summary>
	public EventDefinition[] filterEvents = new EventDefinition[0];
	/// <summary>
	/// Keeps this mode's saved stars, accuracy and last played entries apart from other modes.
	/// </summary>
	public string gameSettingsStorageKeyPrefix;
}
