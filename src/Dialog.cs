/*
 * A general dialog with up to three buttons, opened through MenuManager. Awake blanks all button
 * labels. OnMenuOpen shows only the buttons whose label text callers have filled in. A click plays
 * a sound, pops the menu unless dontCloseOnButtonClick is set, then runs that button's delegate.
 * Closing the menu destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : Menu {
	private MenuManager menuManager;
	
	public delegate void onLeftButtonDelegate();
	public delegate void onRightButtonDelegate();
	public delegate void onMiddleButtonDelegate();
	
    public GameObject panelButtonLeft;
    public GameObject panelButtonRight;
    public GameObject panelButtonMiddle;
	
	public Image buttonImageLeft;
	public Image buttonImageRight;
	public Image buttonImageMiddle;

	public Text labelHeader;
	public Text labelTitle;
	public Text labelText;
	
	public Text labelButtonLeft;
    public Text labelButtonRight;
    public Text labelButtonMiddle;
    
    public onLeftButtonDelegate onLeftButton;
    public onRightButtonDelegate onRightButton;
    public onMiddleButtonDelegate onMiddleButton;
    
    public bool dontCloseOnButtonClick;
    
    public bool onCloseIsLeft;
    public bool onCloseIsRight;
    public bool onCloseIsMiddle;

	public override void Awake () {
		base.Awake();
		
		// This needs a scene object named "MenuManager" with a MenuManager component, or a null
		// reference is thrown.
		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
		
		// Labels are blanked here, so callers must set the text after Awake and before the dialog
		// opens, or the buttons stay hidden.
		labelButtonLeft.text = string.Empty;
		labelButtonRight.text = string.Empty;
		labelButtonMiddle.text = string.Empty;
		
		panelButtonMiddle.gameObject.SetActive(false);
	}
	
	public virtual void OnLeftButtonClicked() {
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		
		// The menu is popped before the delegate runs.
		if (!dontCloseOnButtonClick) {
			menuManager.PopMenu();
		}
		
		// A delegate that was never assigned is skipped, so a button can just close the dialog.
		if (onLeftButton != null) {
			onLeftButton();
		}
	}
	
	public void OnRightButtonClicked() {
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		
		if (!dontCloseOnButtonClick) {
			menuManager.PopMenu();
		}
		
		if (onRightButton != null) {
			onRightButton();
		}
	}
	
	public void OnMiddleButtonClicked() {
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		
		if (!dontCloseOnButtonClick) {
			menuManager.PopMenu();
		}
		
		if (onMiddleButton != null) {
			onMiddleButton();
		}
	}

	public override void OnMenuOpen() {		
		// The label text alone decides which button panels show, whatever delegates are set.
		if (labelButtonLeft.text != string.Empty) {
			panelButtonLeft.SetActive(true);
		}
		else {
			panelButtonLeft.SetActive(false);
		}

		if (labelButtonRight.text != string.Empty) {
			panelButtonRight.SetActive(true);
		}
		else {
			panelButtonRight.SetActive(false);
		}
		
		if (labelButtonMiddle.text != string.Empty) {
			panelButtonMiddle.SetActive(true);
		}
		else {
			panelButtonMiddle.SetActive(false);
		}
		
		base.OnMenuOpen();
	}

	public override void OnMenuClosed() {
		Destroy(gameObject);
	}
	
	public void OnCloseClicked() {
		// These flags can all be set at once; each set flag runs its handler in left, right,
		// middle order, and each handler may pop the menu.
		if (onCloseIsLeft) {
			OnLeftButtonClicked();
		}
		
		if (onCloseIsRight) {
			OnRightButtonClicked();
		}
		
		if (onCloseIsMiddle) {
			OnMiddleButtonClicked();
		}
	}
}
