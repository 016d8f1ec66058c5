using UnityEngine;

/// <summary>
/// The graphics quality level, remembered in storage and handed to QualitySettings.
/// </summary>
public class GameEngineQuality : MonoBehaviour
{
	public enum QualityLevel
	{
		Low,
		Medium,
		High
	}

	const string kKeyQualityLevel = "QualityLevel";

	void Awake()
	{
		QualitySettings.SetQualityLevel((int)GetQualityLevelEnum());
	}

	public QualityLevel GetQualityLevelEnum()
	{
		return (QualityLevel)GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt(kKeyQualityLevel, (int)QualityLevel.High);
	}

	public string GetQualityLevelName()
	{
		return GetQualityLevelEnum().ToString();
	}

	public void SetQualityLevel(int level)
	{
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt(kKeyQualityLevel, level);
		GameEngineSingleton<GameEngineStorage>.Instance.Save();
		QualitySettings.SetQualityLevel(level);
	}

	/// <summary>
	/// Low, Medium, High, then Low again.
	/// </summary>
	public void NextQualityLevel()
	{
		SetQualityLevel(((int)GetQualityLevelEnum() + 1) % 3);
	}
}
