/*
 * A popup that shows the player's current jump and parachute reward names and sprites.
 * ParachuteChanged or JumpChanged reveals its sub-panel and calls Changed, which restores full
 * opacity. One second later, FadeOut starts the fade in Update. 1.3 s after that, Close hides both
 * panels and the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigurationPanel : MonoBehaviour {
	
	public Text labelJumpName;
	public Text labelParachuteName;	
	
	public Image imageParachute;
	public Image imageJump;
	
	public RectTransform panelParachute;
	public RectTransform panelJump;
	
	private CanvasGroup canvasGroup;
		
	public float fadeValue;
	
	public void Awake() {
		canvasGroup = GetComponent<CanvasGroup>();
		panelJump.gameObject.SetActive(false);
		panelParachute.gameObject.SetActive(false);
	}
	
	public void ParachuteChanged(Player player) {
		panelParachute.gameObject.SetActive(true);
		Changed(player);
	}
	
	public void JumpChanged(Player player) {
		panelJump.gameObject.SetActive(true);
		Changed(player);
	}
	
	public void Changed(Player player) {
		fadeValue = 0;
		canvasGroup.alpha = 1;
		
		labelJumpName.text = player.jumpDefinition.rewardText;
		labelParachuteName.text = player.parachuteDefinition.rewardText;		
		imageParachute.sprite = player.parachuteDefinition.rewardSprite;	
		imageJump.sprite = player.jumpDefinition.rewardSprite;
		
		// Cancelling the pending calls means a new change during the countdown restarts it instead
		// of fading early.
		CancelInvoke("FadeOut");
		CancelInvoke("Close");
		Invoke("FadeOut", 1);
	}
	
	public void FadeOut() {
		fadeValue = 1;
		Invoke("Close", 1.3f);
	}
	
	public void Update() {
		// With fadeValue at 0 the alpha holds; at 1 it drops by deltaTime each frame and reaches
		// zero in about a second.
		canvasGroup.alpha -= fadeValue * Time.deltaTime;
	}
	
	public void Close() {
		panelJump.gameObject.SetActive(false);
		panelParachute.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
