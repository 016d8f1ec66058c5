using UnityEngine;
using TMPro;

/// <summary>
/// A hint in the tutorial level, shown by its TextMeshPro on the same object. The player's input stays
/// locked until the opening ends and the hint shows; the next input hides it.
/// </summary>
public class TutorialText : MonoBehaviour
{
	public void OnCinematicOpenDone()
	{
		GetComponent<TextMeshPro>().enabled = true;
		Global.player.activeTutorialText = this;
		Global.player.inputLocked = false;
	}

	public void PlayerInput()
	{
		GetComponent<TextMeshPro>().enabled = false;
		Global.player.activeTutorialText = null;
	}
}
