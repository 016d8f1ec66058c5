/*
 * Starts a game from the main scene. StartGame closes and hides the calling menu, shows the
 * loading canvas, resets the flag infos, frees unused assets and requests the opening camera
 * cinematic. It then loads the scene asynchronously while holding activation until loading is
 * ready.
 */
using UnityEngine;
using System.Collections;

public class MenuManagerMainScene : MenuManager
{
    public GameObject canvasLoading;

    public RewardItem rewardItemQuickgame;

    public Menu menuReward;

    AsyncOperation async;

    public override void Awake()
    {        
        base.Awake();	

        if (canvasLoading != null)
        {
            canvasLoading.gameObject.SetActive(false);
        }
    }

    public void StartGame(GameEngineMenu caller, string sceneName)
    {
        caller.OnMenuClose();
        caller.gameObject.SetActive(false);

        if (canvasLoading != null)
        {
            canvasLoading.gameObject.SetActive(true);
        }

        GameEngineSingleton<PlayerProfile>.Instance.ResetFlagInfos();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        GameEngineSingleton<PlayerProfile>.Instance.showCinematicCameraOpening = true;

        StartCoroutine(LoadLevel(sceneName));
    }

    IEnumerator LoadLevel(string sceneName)
    {
        async = Application.LoadLevelAsync(sceneName);
        async.allowSceneActivation = false;
        // With activation held, Unity stops reporting progress at 0.9, so waiting for 1.0 here
        // would never finish. Activation is released as soon as the scene is ready.
        while (async.progress < 0.9f)
        {            
            yield return null;
        }

        async.allowSceneActivation = true;
    }
}
