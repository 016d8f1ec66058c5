using UnityEngine;

/// <summary>
/// Plays the looping background music and one-shot effects on two AudioSources of its own object.
/// Muting is remembered in storage and silences both.
/// </summary>
[Prefab("GameEngineAudio")]
public class GameEngineAudio : MonoBehaviour
{
	const string kKeyMuteAllAudio = "MuteAllAudio";

	public AudioClip clipBackgroundMusic;
	public AudioClip clipClick;

	public AudioSource audioSourceBackground;

	AudioSource audioSourceEffects;

	public bool muteAllAudio
	{
		get { return GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool(kKeyMuteAllAudio, false); }
		set
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool(kKeyMuteAllAudio, value);
			GameEngineSingleton<GameEngineStorage>.Instance.Save();
			ApplyMute();
		}
	}

	void Awake()
	{
		audioSourceBackground = gameObject.AddComponent<AudioSource>();
		audioSourceBackground.loop = true;
		audioSourceEffects = gameObject.AddComponent<AudioSource>();
		ApplyMute();
	}

	void ApplyMute()
	{
		audioSourceBackground.mute = muteAllAudio;
		audioSourceEffects.mute = muteAllAudio;
	}

	/// <summary>
	/// Restarts the background source; without a clip set by a menu it plays clipBackgroundMusic.
	/// Each play follows the stored setting.
	/// </summary>
	public void PlayBackgroundMusic()
	{
		ApplyMute();
		if (audioSourceBackground.clip == null)
		{
			audioSourceBackground.clip = clipBackgroundMusic;
		}
		audioSourceBackground.Play();
	}

	public void StopBackgroundMusic()
	{
		audioSourceBackground.Stop();
	}

	public void Click(bool ignorePause = false)
	{
		PlayOneShot(clipClick, ignorePause);
	}

	/// <summary>
	/// ignorePause lets the sound play while the game is paused (pause menu, summary).
	/// </summary>
	public void PlayOneShot(AudioClip clip, bool ignorePause = false)
	{
		ApplyMute();
		audioSourceEffects.ignoreListenerPause = ignorePause;
		audioSourceEffects.PlayOneShot(clip);
	}
}
