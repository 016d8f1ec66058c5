/*
 * Pause menu shown during a game: resuming closes the menu and resumes play through Global, while
 * restart, overview and back each restore normal time, unregister HUD callbacks and load a scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuPause : Menu 
{
	public Button buttonResume;
	public Button buttonRestart;
	public Button buttonBack;
    public Button buttonOverview;

    public override void Start()
    {
        base.Start();
    }

    public override void OnMenuOpen()
    {
        base.OnMenuOpen();
        // Party mode hides restart and overview, which leaves only resume and back.
        if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null)
        {
            if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.isPartyMode)
            {
                buttonRestart.gameObject.SetActive(false);
                buttonOverview.gameObject.SetActive(false);
            }
        }
    }


	public void OnBackToMenuClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
        StartCoroutine(LoadMenu());
	}

	public void OnResumeClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		Global.global.menuManager.ShowMenu(null, true, -1f);
	}

    public override void OnMenuClosed()
    {
        // Play resumes here, when the menu closes after ShowMenu(null) in OnResumeClicked.
        base.OnMenuClosed();
        Global.global.Resume();
    }

    public void OnRestartClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
        Time.timeScale = 1f;
        Global.global.hud.UnregisterCallbacks();
		Application.LoadLevel(Application.loadedLevelName);
    }

    public void OnOverviewClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
        Time.timeScale = 1f;
        Global.global.hud.UnregisterCallbacks();
        // Same reload as restart, with a flag that asks the reloaded scene to play its opening
        // camera shot.
        GameEngineSingleton<PlayerProfile>.Instance.showCinematicCameraOpening = true;
        Application.LoadLevel(Application.loadedLevelName);
    }

    private IEnumerator LoadMenu()
    {
        // yield return null waits one frame, which still passes while timeScale is 0, before time
        // is restored and the Menu scene loads.
        yield return null;
        Time.timeScale = 1f;
        Global.global.hud.UnregisterCallbacks();
        Application.LoadLevel("Menu");
    }

}
