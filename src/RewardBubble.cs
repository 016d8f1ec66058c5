/*
 * Fills a reward popup from rewardItem when Show is called, using RewardManager for the unlock
 * text. OnFullyVisible then plays the attached AudioSource, and OnAnimationDone destroys the popup
 * 0.1 s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardBubble : MonoBehaviour {
    public Text rewardText;
    public Text rewardCondition;
    public Image rewardImage;
    public RewardItem rewardItem;
    public Text labelImageText;

    public void Show() {
        // rewardItem must be assigned before Show is called.
        rewardText.text = rewardItem.rewardText;
        rewardCondition.text = GameEngineSingleton<RewardManager>.Instance.GetUnlockTextForRewardItem(rewardItem);
        rewardImage.sprite = rewardItem.rewardSprite;

        // Hidden first, so an item without image text leaves the label hidden.
        labelImageText.gameObject.SetActive(false);
        if(!string.IsNullOrEmpty(rewardItem.rewardImageText)) {
            labelImageText.text = rewardItem.rewardImageText;
            labelImageText.color = rewardItem.rewardImageTextColor;
            labelImageText.gameObject.SetActive(true);
        }
    }

    public void OnFullyVisible() {
        GetComponent<AudioSource>().Play();
    }

    public void OnAnimationDone() {
        GameObject.Destroy(gameObject, 0.1f);
    }
}
