/*
 * Describes a reward as a ScriptableObject together with its unlock state. unlocked and active are
 * cached in private fields and mirrored to plist keys built from the asset name. Video count,
 * social likes and rating live only in the plist, and setting them can unlock the item.
 * UpdateFromStorage refills the cached fields. The unlockableBy checks inspect only the first
 * condition.
 */
using UnityEngine;

[System.Serializable]
public class RewardItem : ScriptableObject {

    [Header("Reward Definition")]
    public bool isRewardable;
    public Sprite rewardSprite;
    public string rewardText;
    public string rewardDescription;
    public string rewardImageText;
    public Color rewardImageTextColor;
    public int rewardUnlockableByVideos;
    public bool rewardIsActivatable;
    public bool rewardActivatedOnUnlock;
    public string rewardGroupTag;
    public Color rewardNodeColorOverride;
    public bool justUnlocked;
    public bool alwaysUnlocked;
    public bool isAmazonUnlocked;
    public RewardCondition[] conditions;
    /// <summary>
    /// The getters read only this cache, so it stays false until UpdateFromStorage or the setter
    /// assigns it.
    /// </summary>
    private bool unlocked_;
    private bool active_;

    public bool unlocksOnBecomeAProIfFree = true;
    public bool unlocksOnBecomeAProIfPaid = true;
    public int achievementID = -1;

    public bool unlocked {
        get {
            // alwaysUnlocked overrides the stored flag for reads, but the setter still writes
            // whatever value it receives.
            if(alwaysUnlocked) {
                return true;
            }
            return unlocked_;
        }
        set {
            unlocked_ = value;
            // The key is "ItemUnlocked_" plus the asset name, so renaming the asset loses its
            // stored state.
            GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("ItemUnlocked_" + name, value);
        }
    }

    public bool active {
        get {
            return active_;
        }
        set {
            active_ = value;
            GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("ItemActive_" + name, value);
        }
    }

    public int videosToWatchLeft {
        get {
            int videosWatched = GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("ItemVideos_" + name, 0);
            // Clamped at 0: with 3 videos required and 5 watched, 3 - 5 = -2 becomes 0.
            videosWatched = rewardUnlockableByVideos - videosWatched;
            if(videosWatched < 0) {
                videosWatched = 0;
            }
            return videosWatched;
        }
    }

    public int videosWatched {
        get {
            return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("ItemVideos_" + name, 0);
        }
        set {
            GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("ItemVideos_" + name, value);
            // Unlocks once the count reaches the requirement; an item requiring 0 videos is never
            // unlocked this way, and a lower count never locks it again.
            if(value >= this.rewardUnlockableByVideos && this.rewardUnlockableByVideos > 0) {
                this.unlocked = true;
            }
        }
    }

    public bool likedFacebook {
        get {
            return GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("ItemFacebook_" + name, false);
        }
        set {
            GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("ItemFacebook_" + name, value);
            // Setting true unlocks the item; setting false clears the flag but leaves it unlocked.
            if(value) {
                this.unlocked = true;
            }
        }
    }

    public bool likedTwitter {
        get {
            return GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("ItemTwitter_" + name, false);
        }
        set {
            GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("ItemTwitter_" + name, value);
            if(value) {
                this.unlocked = true;
            }
        }
    }

    public bool rated {
        get {
            return GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("ItemRate_" + name, false);
        }
        set {
            GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("ItemRate_" + name, value);
            if(value) {
                this.unlocked = true;
            }
        }
    }

    public void UpdateFromStorage() {
        // Going through the setters writes the loaded values straight back to the same keys.
        this.unlocked = GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("ItemUnlocked_" + name, false);
        this.active = GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("ItemActive_" + name, false);
    }

    public bool unlockableByFacebook {
        get {
            if(conditions == null || conditions.Length == 0) {
                return false;
            }
            // Only the first condition is examined, so a Facebook condition placed later doesn't
            // count.
            if(conditions[0].rewardConditionType == RewardConditionType.LikeFacebook) {
                return true;
            }
            return false;
        }
    }

    public bool unlockableByTwitter {
        get {
            if(conditions == null || conditions.Length == 0) {
                return false;
            }
            if(conditions[0].rewardConditionType == RewardConditionType.LikeTwitter) {
                return true;
            }
            return false;
        }
    }

    public bool unlockableByRating {
        get {
            if(conditions == null || conditions.Length == 0) {
                return false;
            }
            if(conditions[0].rewardConditionType == RewardConditionType.RateApp) {
                return true;
            }
            return false;
        }
    }
}
