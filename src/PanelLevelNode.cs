/*
 * Shows one level entry in a level list: logo, numbered name, saved accuracy bar and stars, a lock
 * overlay and an optional watch-video button. Its callback is raised by the button handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PanelLevelNode : MonoBehaviour
{
	public Image imageLogo;
	public Text labelLevelName;
	public Progress panelProgress;
	public Stars panelStars;
	public RectTransform panelLocked;
	public Action onWatchVideoClicked;

	public Button buttonWatchVideo;

	public int sequenceIndex;

	public GameModeDefinition gameMode;
	public EventDefinition eventDefinition;

	LevelDefinition levelDefinition_;

	public LevelDefinition levelDefinition
	{
		get
		{
			return levelDefinition_;
		}
		// sequenceIndex, gameMode and eventDefinition must be set before this, because the label
		// and Refresh read them. For example, index 3 and level name "Hills" give the label "3.
		// Hills". A null logo keeps the current sprite.
		set
		{
			levelDefinition_ = value;

			if (levelDefinition_.logo != null)
			{
				imageLogo.sprite = levelDefinition_.logo;
			}
			labelLevelName.text = "" + sequenceIndex + ". " + levelDefinition_.levelName;

			Refresh();
		}
	}

	/// <summary>
	/// Reloads the saved accuracy and stars from the profile. It can be called again after the
	/// result changes without reassigning the level.
	/// </summary>
	public void Refresh()
	{
		int accuracy = GameEngineSingleton<PlayerProfile>.Instance.GetLevelAccuracy(gameMode, eventDefinition, levelDefinition);
		panelProgress.SetProgress(accuracy, 1.0f);

		int stars = GameEngineSingleton<PlayerProfile>.Instance.GetLevelStars(gameMode, eventDefinition, levelDefinition);
		panelStars.SetStars(stars);
	}

	public void Awake()
	{
		if (!GameEngine.buildConfiguration.videosSupported)
		{
			buttonWatchVideo.gameObject.SetActive(false);
		}
	}

	public void Lock()
	{
		panelLocked.gameObject.SetActive(true);
	}

	public void Unlock()
	{
		panelLocked.gameObject.SetActive(false);
	}

	/// <summary>
	/// The lock state is just whether the overlay is active, so Lock and Unlock are the only things
	/// that change it.
	/// </summary>
	public bool IsLocked()
	{
		return panelLocked.gameObject.activeSelf;
	}

	public void OnWatchVideoClicked()
	{
		if (onWatchVideoClicked != null)
			onWatchVideoClicked();
	}
}
