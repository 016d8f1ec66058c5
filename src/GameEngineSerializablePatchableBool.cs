using System;

/// <summary>
/// A bool set in the data (defaultValue) that GameEnginePatch's plist overrides when it holds key.
/// </summary>
[Serializable]
public class GameEngineSerializablePatchableBool
{
	public string key;
	public bool defaultValue;

	public bool value
	{
		get { return string.IsNullOrEmpty(key) ? defaultValue : GameEngineSingleton<GameEnginePatch>.Instance.plist.getBool(key, defaultValue); }
	}
}
