using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Input through the Unity input buttons and the EventSystem's selection.
/// </summary>
public class GameEngineInput : MonoBehaviour
{
	public GameObject selectedGameObject
	{
		get { return EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject; }
		set
		{
			if (EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(value);
			}
		}
	}

	/// <summary>
	/// Reads the input button named after the action; every player shares the same buttons.
	/// </summary>
	public bool GetButtonDown(Defs.GameEngineInputActionID action, int player)
	{
		return Input.GetButtonDown(action.ToString());
	}

	public bool GetButton(string buttonName)
	{
		return Input.GetButton(buttonName);
	}
}
