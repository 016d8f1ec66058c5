/*
 * Shows one event for a game mode. Assigning eventDefinition fills in the logo and the upper-case
 * name, then Refresh reads the accuracy and stars for the gameMode and event pair from
 * PlayerProfile into the progress and star panels. gameMode must be set before eventDefinition,
 * because the setter calls Refresh immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEventNode : MonoBehaviour
{
	public Image imageLogo;
	public Text labelEventName;
	public Progress panelProgress;
    public Stars panelStars;

    public GameModeDefinition gameMode;

	EventDefinition eventDefinition_;

	public EventDefinition eventDefinition
	{
		get
		{
			return eventDefinition_;
		}

		set
		{
			eventDefinition_ = value;

			// A definition without a logo sprite leaves the sprite already on the image unchanged.
			if (eventDefinition_.spriteLogo != null)
			{
				imageLogo.sprite = eventDefinition_.spriteLogo;
			}

			labelEventName.text = eventDefinition_.eventName.ToUpper();

			Refresh();
		}
	}

    public void Refresh()
    {
        int accuracy = GameEngineSingleton<PlayerProfile>.Instance.GetEventAccuracy(gameMode, eventDefinition);
        panelProgress.SetProgress(accuracy);

        int stars = GameEngineSingleton<PlayerProfile>.Instance.GetEventStars(gameMode, eventDefinition);
        panelStars.SetStars(stars);
    }

    public void Awake()
    {
        
    }
}
