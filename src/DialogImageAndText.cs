/*
 * A two-button dialog with title, sub-header, text and image areas. Awake blanks both button
 * labels and hides bigImage. A button click plays a sound, pops the menu if that button's close
 * flag is set, then runs its delegate. Closing the menu destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogImageAndText : Menu {
	private MenuManager menuManager;

	public delegate void onLeftButtonDelegate();
	public delegate void onRightButtonDelegate();

    public GameObject panelButtonLeft;
    public GameObject panelButtonRight;
    public GameObject panelSubHeader;
    public GameObject panelImage;
    public GameObject panelText;
	
	public Text labelImageText;
	public Text labelText;
	public Text labelSubHeader;
	public Text labelTitle;

	public Text labelButtonLeft;
    public Text labelButtonRight;
	
	public Image buttonImageLeft;
	public Image buttonImageRight;
	public Image image;
	public Image bigImage;
	
    public onLeftButtonDelegate onLeftButton;
    public onRightButtonDelegate onRightButton;
    
    /// <summary>
    /// Both flags start true, so either button closes the dialog unless told otherwise.
    /// </summary>
    public bool closeOnLeftButtonClicked = true;
    public bool closeOnRightButtonClicked = true;
	
	public override void Awake () {
		base.Awake();
		// This needs a scene object named "MenuManager" with a MenuManager component.
		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();

		labelButtonLeft.text = string.Empty;
		labelButtonRight.text = string.Empty;
		
		bigImage.gameObject.SetActive(false);
	}
	
	public void OnLeftButtonClicked() {
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		
		if (closeOnLeftButtonClicked) {
			menuManager.PopMenu();
		}
		
		// A delegate that was never assigned is skipped, so the button can just close the dialog.
		if (onLeftButton != null) {
			onLeftButton();
		}
	}
	
	public void OnRightButtonClicked() {
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		
		if (closeOnRightButtonClicked) {
			menuManager.PopMenu();
		}
		
		if (onRightButton != null) {
			onRightButton();
		}
	}

	/// <summary>
	/// Unlike Dialog, this doesn't switch button panels on or off by their label text.
	/// </summary>
	public override void OnMenuOpen() {		
		base.OnMenuOpen();
	}

	public override void OnMenuClosed() {
		Destroy(gameObject);
	}
}
