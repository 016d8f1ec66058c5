using System;

/// <summary>
/// An int set in the data (defaultValue) that GameEnginePatch's plist overrides when it holds key.
/// </summary>
[Serializable]
public class GameEngineSerializablePatchableInt
{
	public string key;
	public int defaultValue;

	public int value
	{
		get { return string.IsNullOrEmpty(key) ? defaultValue : GameEngineSingleton<GameEnginePatch>.Instance.plist.getInt(key, defaultValue); }
	}
}
