using UnityEngine;

/// <summary>
/// Base of components that adapt to the graphics quality; OnQuality is called once, at Start,
/// with the current level.
/// </summary>
public abstract class GameEngineOnQuality : MonoBehaviour
{
	public abstract void OnQuality(GameEngineQuality.QualityLevel qualityLevel);

	void Start()
	{
		OnQuality(GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum());
	}
}
