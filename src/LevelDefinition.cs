using UnityEngine;
#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif
#if UNITY_ANALYTICS
using UnityEngine.Analytics;
#endif

[System.Serializable]
public class LevelDefinition : ScriptableObject
{
	public string levelName;
	public string sceneName;

	public Sprite logo;

	public int sortNo;

	public CharacterDefinition characterDefinitionForced;

	public ParachuteDefinition parachuteDefinitionForced;

	[Range(-100, 100)]
	public float windSpeed;

	public float time;

	[Range(0.0f,1.0f)]
	public float cameraModifierIntensityHorizontal;

	public GameEngineSerializablePatchableInt requiredVideosToUnlockWhenFree;
	public GameEngineSerializablePatchableInt requiredVideosToUnlockWhenPaid;

	public GameEngineSerializablePatchableBool videoLockedForQuickGame;
	public GameEngineSerializablePatchableBool videoLockedForSeason;

	public bool IsLocked()
	{
		return false;
	}

	public bool RequiresVideoWatchToUnlock(bool seasonMode, bool quickGameMode)
	{
		// if videos are not supported, return false (no video watch required to unlock)
		if (!GameEngine.buildConfiguration.videosSupported)
			return false;

		if(seasonMode && !this.videoLockedForSeason.value)
			return false;
		
		if(quickGameMode && !this.videoLockedForQuickGame.value)
			return false;

		// get the default required value
		int requiredVideos = this.requiredVideosToUnlockWhenPaid.value;

		// check the app install type
		if(GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType == GameEngineStorage.InstallType.FREE)
		{
			// app is free, so get the correct required value
			requiredVideos = this.requiredVideosToUnlockWhenFree.value;
		}

		// check if the product was purchased
		if(GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductPurchaseCount(0, null) > 0)
		{
			return false;
		}

		// check rewarded video watching is not disabled
		if(GameEngineSingleton<GameEngineAppConfig>.Instance.appConfig.getBool("Pricing/VideoWatchRewardedDisabled", false))
		{
			return false;
		}

		// get the watched count
		if(GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("WatchedVideos_" + this.name, 0) < requiredVideos)
			return true;


		return false;
	}

	public int GetWatchedVideos()
	{
		return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("WatchedVideos_" + this.name, 0);
	}

	public int GetVideosToWatchLeft()
	{
		int requiredVideos = this.requiredVideosToUnlockWhenPaid.value;

		// check the app install type
		if(GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType == GameEngineStorage.InstallType.FREE)
		{
			// app is free, so get the correct required value
			requiredVideos = this.requiredVideosToUnlockWhenFree.value;
		}

		if(requiredVideos <= 0)
			return 0;

		int v = requiredVideos - GetWatchedVideos();

		if(v < 0)
			v = 0;

		return v;
	}

	public void IncWatchedVideos()
	{
		GameEngineSingleton<GameEngineStorage>.Instance.plist.addInt("WatchedVideos_" + this.name, 1);
	}
}
