/*
 * Cross-fades between two UI images. ShowBlurred or ShowNormal activates the incoming image at
 * alpha 0 and sets its flag. Update then raises that image's alpha and lowers the other's until
 * the incoming one reaches 1. At that point it snaps both alphas and hides the outgoing image.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background : MonoBehaviour {
	public Image backgroundMain;
	public Image background;
	public float speed = 3;
	public bool showBlurred = false;
	public bool showNormal = false;
	
	public void ShowBlurred() {
		showBlurred = true;
		showNormal = false;
		
		background.gameObject.SetActive(true);
		// The incoming image starts fully transparent, so the fade always begins from 0, whatever
		// its previous alpha was.
		background.color = new Color(1,1,1,0);
	}
	
	public void ShowNormal() {
		showBlurred = false;
		showNormal = true;
		
		backgroundMain.gameObject.SetActive(true);
		backgroundMain.color = new Color(1,1,1,0);
	}
	
	public void Update() {
		if (showBlurred) {
			float alpha = background.color.a;
			float alphaMain = backgroundMain.color.a;
			
			// Alpha moves by speed per second; at the default of 3, a full fade takes about a
			// third of a second.
			alpha += Time.deltaTime * speed;
			alphaMain -= Time.deltaTime * speed;
			
			background.color = new Color(1,1,1,alpha);
			backgroundMain.color = new Color(1,1,1,alphaMain);
			
			// Update can overshoot past 1, so the colors are set to exact values here before the
			// outgoing image is deactivated.
			if (alpha >= 1) {
				background.color = new Color(1,1,1,1);
				backgroundMain.color = new Color(1,1,1,0);
				backgroundMain.gameObject.SetActive(false);
				showBlurred = false;
			}
		}
		else if (showNormal) {
			float alphaMain = backgroundMain.color.a;
			float alpha = background.color.a;
			
			alphaMain += Time.deltaTime * speed;
			alpha -= Time.deltaTime * speed;
			
			background.color = new Color(1,1,1,alpha);
			backgroundMain.color = new Color(1,1,1,alphaMain);
			
			if (alphaMain >= 1) {
				background.color = new Color(1,1,1,0);
				backgroundMain.color = new Color(1,1,1,1);
				background.gameObject.SetActive(false);
				showBlurred = false;
			}
		}
	}
}
