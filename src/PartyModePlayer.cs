/*
 * Holds the UI widgets for one party player's row. Edits to the name field are written straight to
 * the linked PartyPlayer, whose setter stores the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyModePlayer : MonoBehaviour
{
	public Text labelName;

	public Text labelNext;
	public Text labelRank;
	public Text labelRankRound;

	public Text labelGoals;
	public Text labelGoalsRound;

	public Text labelEnable;

	public Image imageBackground;

	public int index;

	public Button buttonState;
	public Button buttonNext;

	public CanvasGroup canvasGroupContent;

	public InputField inputName;

	public Image imageTrophy;
	public Text labelTrophy;

	public Image imageTrophyLoser;
	public Text labelTrophyLoser;

	public PartyPlayer player;

	public Image imageLoserRound;
	public Image imageWinnerRound;

	public void OnNameChanged()
	{
		player.playerName = inputName.text;
	}
}
