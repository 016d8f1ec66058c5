/*
 * Shared game constants: input-action and leaderboard enums, focus-flash settings, UI colors, star
 * thresholds, recording length and a speed conversion factor.
 */
using UnityEngine;

public class Defs {
	
	public enum Leaderboard {
		OverallAccuracy,
	};
	
	/// <summary>
	/// The members carry explicit numbers, so their values don't depend on their order.
	/// </summary>
	public enum GameEngineInputActionID {
		UICancel = 5,
		UISubmit = 6,
		
		Action = 2,
		Pause = 10,
		
		SwitchCharacter = 12,
		
		SwitchParachute = 16,
		SwitchJump = 15,
	};

	public const string kGameConfigurationPrefab = "";
	public const string kGameEngineAnalyticsPrefab = "";
	public const string kGameEngineInAppPurchasePrefab = "";
	
	public const float kGameEngineFocusDefaultFlashMin = 0.3f;
	public const float kGameEngineFocusDefaultFlashSpeed = 6.0f;
	public const float kGameEngineFocusDefaultFlashMultiplier = 0.3f;
	public static Color kGameEngineFocusDefaultColorNormal = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public static Color kGameEngineFocusDefaultColorFocus = Color.red;
	/// <summary>
	/// Channels are 0–255 values divided by 255. colorBlue alone has alpha 215/255 (about 84%); the
	/// three-argument colors are opaque.
	/// </summary>
	public static Color colorGreen = new Color(170.0f/255.0f, 189.0f/255.0f, 97.0f/255f);
	public static Color colorYellow = new Color(249.0f/255.0f, 146.0f/255.0f, 54.0f/255f);
	public static Color colorGray = new Color(107.0f/255.0f, 107.0f/255.0f, 107.0f/255f);
	public static Color colorRed = new Color(1f, 0f, 0f);
	public static Color colorRedLight = new Color(127f/255, 41f/255f, 41f/255f);
	public static Color colorBlue = new Color(30f/255f, 40f/255f, 46f/255f, 215f/255f);
	
	    
	/// <summary>
	/// A score of 83.5 or more gives 3 stars, 41.75 or more gives 2, and anything lower gives 1.
	/// For example, 50 gives 2.
	/// </summary>
	public static int PercentToStars(float percent) {
		if (percent >= 83.5f) {
			return 3;
		}
		else if (percent >= 41.75f) {
			return 2;
		}
		return 1;
	}
		
	public static int recordTimeInSeconds = 10;
	/// <summary>
	/// Static initializers run in the order they are written, so this is 10 × 60 = 600. Later
	/// changes to recordTimeInSeconds don't update it.
	/// </summary>
	public static int recordFrames = recordTimeInSeconds * 60;	
	
	public static string kNoAdsShowCalls = "ProDialogTries";
	

    // converts game units to a kmh estimation
    public static float speedToKmhRatio = 4.14f;
}
