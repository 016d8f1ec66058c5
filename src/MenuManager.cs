/*
 * Menu manager that adds a click-sound helper, falling back to the base class's ButtonClickSound
 * when the clip is null.
 */
using UnityEngine;

public class MenuManager : GameEngineMenuManager
{    
    public override void Awake()
    {
        base.Awake();
    }

    public void PlayButtonClickSound(AudioClip clip)
    {
        if (clip == null)
        {
            clip = ButtonClickSound;
        }

        GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(clip);
    }

}
