/*
 * Gathers every LandingPlatform at startup, sorts them from highest to lowest, and tracks which
 * one the player should reach next. Touching a platform moves the target to the next untouched
 * platform further down the sorted list. It also answers queries for untouched intermediate
 * platforms below a height, and passes flag positions to and from the PlayerProfile singleton.
 * Awake must sort before creating flag infos and before computing hasIntermediatePlatforms,
 * because the flag indices and the search order both depend on the sorted list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LandingPlatformComparer: IComparer<LandingPlatform> {
	public int Compare(LandingPlatform p1, LandingPlatform p2) {
		if (p1.transform.position.y == p2.transform.position.y) {
			return 0;
		}
		else {
			// Returning 1 when p1 is lower puts higher platforms first, so platforms[0] is the
			// topmost.
			return (p1.transform.position.y < p2.transform.position.y) ? 1 : -1;
		}
	}
}

public class PlatformManager : MonoBehaviour {

	[System.NonSerialized]
	public List<LandingPlatform> platforms = new List<LandingPlatform>();
	public LandingPlatform nextPlatform;
	public GameObject prefabFlag;

	private GameObject flag;

	public bool hasIntermediatePlatforms;

// Event

	private void Awake() {
		platforms.AddRange(FindObjectsOfType<LandingPlatform>());
		platforms.Sort(new LandingPlatformComparer());
		// An empty scene list makes this indexing throw.
		nextPlatform = platforms[0];
		GameEngineSingleton<PlayerProfile>.Instance.CreateFlagInfos(platforms);
		CheckStartFlag();
		// A huge reference height with forceFind set tests whether any untouched intermediate
		// platform exists at all; the gate flag is still false here.
		hasIntermediatePlatforms = (null != GetLowerUntouchedIntermediatePlatform(100000000f, true));
	}

// Publics

	public int GetPlatformCount() {
		return platforms.Count;
	}

	public void TouchedPlatform(LandingPlatform platform) {
		if (!platform.isTouched) {
			platform.isTouched = true;
			bool foundNextPlatform = false;
			int index = platforms.IndexOf(platform);
			if (index != -1) {
				// The search only looks later in the list. For example, with A, B, C where B is
				// already touched, touching A skips B and targets C. If no untouched platform
				// follows, nextPlatform stays unchanged.
				while (++index < platforms.Count) {
					if (!platforms[index].isTouched) {
						foundNextPlatform = true;
						break;
					}
				}
			}
			if (foundNextPlatform) {
				nextPlatform = platforms[index];
			}
		}
	}

	public void Restart() {
		foreach (LandingPlatform platform in platforms) {
			platform.Restart();
		}
		nextPlatform = platforms[0];
	}

	public LandingPlatform GetLowerUntouchedIntermediatePlatform(float referenceY, bool forceFind = false) {
		if (hasIntermediatePlatforms || forceFind) {
			int count = platforms.Count;
			// In descending order, the first match is the highest untouched intermediate platform
			// below referenceY.
			for (int i = 0; i < count; i++) {
				LandingPlatform platform = platforms[i];
				if (platform.isIntermediate && !platform.isTouched) {
					if (platform.gameObject.transform.position.y < referenceY) {
						return platform;
					}
				}
			}
		}
		return null;
	}

	public float GetLowerUntouchedIntermediatePlatformY(float referenceY) {
		LandingPlatform platform = GetLowerUntouchedIntermediatePlatform(referenceY, false);
		if (platform != null) {
		 	return platform.gameObject.transform.position.y;
		}
		return -1f;
	}

	public FlagInfo GetFlagInfoForStartPlatform() {
		return GameEngineSingleton<PlayerProfile>.Instance.GetFlagInfo(0, false);
	}

	public void SetLastFlagPositionForPlatform(LandingPlatform platform, Vector3 position) {
		// A null platform stands for the start position, stored in slot 0 with the false flag.
		if (platform == null) {
			GameEngineSingleton<PlayerProfile>.Instance.SetFlagPosition(0, false, position);
		}
		else {
			GameEngineSingleton<PlayerProfile>.Instance.SetFlagPosition(platforms.IndexOf(platform), true, position);
		}
	}

// Utils

	private void CheckStartFlag() {
		int count = GameEngineSingleton<PlayerProfile>.Instance.GetFlagInfoCount();
		for (int i = 0; i < count; i++) {
			FlagInfo flagInfo = GameEngineSingleton<PlayerProfile>.Instance.GetFlagInfo(i, false);
			// A flag object is spawned for each flag info marked available, at its saved position.
			if (flagInfo.isAvailable) {
				Instantiate(prefabFlag, flagInfo.position, Quaternion.identity);
			}
		}
	}
}
