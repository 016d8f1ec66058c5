/*
 * Scene-level hub giving static access to the Global component and the Player, plus pause, resume
 * and restart control over Time.timeScale. Awake registers itself as the static instance, and that
 * setter also caches the GameEngineMenuManager found on the MenuManager object. The getters fall
 * back to scene lookups when nothing is cached.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
    [HideInInspector]
    public bool isPaused;
    public HUD hud;
    public GameObject blopShadow;

    public GameEngineMenuManager menuManager;
    private static Global _global;

    public static Global global
    {
        get
        {
            if (_global == null)
            {
                _global = GameObject.Find("Global").GetComponent<Global>();
                _global.menuManager = GameObject.Find("MenuManager").GetComponent<GameEngineMenuManager>();
            }
            return _global;
        }
        set
        {
            _global = value;
            _global.menuManager = GameObject.Find("MenuManager").GetComponent<GameEngineMenuManager>();
        }
    }

    private static Player _player;

    public static Player player
    {
        get
        {
            if (Global._player == null)
            {
                _player = FindObjectOfType<Player>().GetComponent<Player>();
            }

            return _player;
        }

        set
        {
            _player = value;
        }
    }

    private float savedTimeScale = 1f;
    public PlatformManager platformManager;

    public void Awake()
    {
        Global.global = this;
        GameEngineSingleton<GameEngine>.Instance.location = "Game";
    }

    public void Pause()
    {
        if (!isPaused)
        {
            // The previous time scale is kept so Resume restores it instead of assuming 1; the
            // isPaused guard stops a second Pause from saving 0.
            savedTimeScale = Time.timeScale;
            Time.timeScale = 0f;
            isPaused = true;
        }
    }

    public void Resume()
    {
        if (isPaused)
        {
            Time.timeScale = savedTimeScale;
            isPaused = false;
			GameEngineSingleton<GameEngine>.Instance.location = "Game";
        }
    }

    public void Restart()
    {
        // Time scale is global and survives a scene load, so it is reset before reloading;
        // otherwise a restart from pause would start frozen.
        Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevelName);
    }
}
