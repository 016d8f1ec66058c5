/*
 * Shows a percentage as label text and as an image fill amount, either at once or animated by
 * iTween from 0 to the target. iTween calls UpdatePercent by name on each step and OnComplete at
 * the end. UpdatePercent also passes the value to an optional callback and plays a countdown tick
 * at a throttled rate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------------------------------------------------------
// Progress
//--------------------------------------------------------------------------------------------------
public class Progress : MonoBehaviour {
    public Text labelPercent;
    public Image fillImage;
    public Action<int> onProgressChanged;
    public AudioClip audioCountdown;
    public AudioClip audioCountdownDone;

    /// <summary>
    /// Frame time added up since the last tick sound played.
    /// </summary>
    float timeSinceLastCountdownSound;       
    int lastPercentShown;
    //--------------------------------------------------------------------------------------------------
    public void Awake() {
        labelPercent.text = "0%";
        fillImage.fillAmount = 0;
        timeSinceLastCountdownSound = 0f;
        // Set to -1 so that the first percent shown, even 0, counts as a change.
        lastPercentShown = -1;
    }
    //--------------------------------------------------------------------------------------------------
    public void SetProgress(int progress, float time = 0f, Action<int> onProgressChanged_ = null) {
        // Replaces any earlier callback, and an omitted argument clears it.
        onProgressChanged = onProgressChanged_;
        // The immediate path never calls OnComplete, so the done sound plays only for animated
        // progress.
        if(time == 0f) {
            UpdatePercent(progress);
        }
        else {
            // Stops a running tween so that two animations don't both drive UpdatePercent.
            iTween.Stop(gameObject);
            // The animation always starts from 0, not from the current value. The method names are
            // passed as strings, so renaming UpdatePercent or OnComplete silently stops the
            // callbacks.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", progress, "time", time, "onupdate", "UpdatePercent", "oncomplete", "OnComplete", "easetype", iTween.EaseType.easeOutQuad));
        }
    }
    //--------------------------------------------------------------------------------------------------
    public void UpdatePercent(int percent) {
        timeSinceLastCountdownSound += Time.deltaTime;
        labelPercent.text = string.Empty + percent + "%";
        // Maps 0 to 100 onto the 0 to 1 fill range, so 45 gives 0.45.
        fillImage.fillAmount = 0.01f * percent;
        if(onProgressChanged != null) {
            onProgressChanged(percent);
        }
        if(audioCountdown != null) {
            // A tick plays only after more than 0.08 s has built up and the percent has changed.
            if(timeSinceLastCountdownSound > 0.08f && lastPercentShown != percent) {
                GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(audioCountdown, true);
                timeSinceLastCountdownSound = 0f;
            }
        }
        // Updated even when no sound played, so a repeated value never ticks.
        lastPercentShown = percent;
    }
    //--------------------------------------------------------------------------------------------------
    public void OnComplete() {
        if(audioCountdownDone != null) {
            GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(audioCountdownDone, true);
        }
    }
    //--------------------------------------------------------------------------------------------------
}
