// Stand-in for the ad network service: no ads here; a rewarded video counts as watched to the end.
using System;
using UnityEngine;

public class GameEngineAds : MonoBehaviour
{
	public bool adsDisabledPermanently;
	public bool adsDisabledTemporarly;

	private Action rewardedVideoCallback;
	private int rewardedVideoFrame;

	/// <summary>
	/// The callback runs on the next frame, when the video would have ended.
	/// </summary>
	public void ShowRewardedVideo(Action callback)
	{
		rewardedVideoCallback = callback;
		rewardedVideoFrame = Time.frameCount;
	}

	private void Update()
	{
		if (rewardedVideoCallback != null && Time.frameCount > rewardedVideoFrame)
		{
			Action callback = rewardedVideoCallback;
			rewardedVideoCallback = null;
			callback();
		}
	}
}
