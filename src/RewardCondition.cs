using UnityEngine;

[System.Serializable]
public class RewardCondition {
    public RewardConditionType rewardConditionType;
    public bool perGame;
    public string optionalKey;
    public int valueRequired;
    [ReadOnly()]
    public int valueOnGameStart = 0;

    public int valueCurrent {
        get {
            switch(rewardConditionType) {
                case RewardConditionType.OverallAccuracy:
                // Overall accuracy is computed live from the profile, using the default game mode,
                // instead of being read from storage.
                return GameEngineSingleton<PlayerProfile>.Instance.GetOverallAccuracy(null);
                default:
                break;
            }

            // The key is the enum member's name plus optionalKey, as RewardManager counts it, so
            // renaming a member resets that counter to 0.
            return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt(rewardConditionType.ToString() + (optionalKey == null ? string.Empty : optionalKey), 0);
        }
    }
}
