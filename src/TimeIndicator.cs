/*
 * Shows the level's countdown in a fixed "SS.hh" label and counts down only while the player is
 * running and has not collided, timed out or landed. On reaching zero it sets the player's timeout
 * flag and plays a sound. At five seconds the label switches to the narrow color once per run.
 * Restart reloads the level time and resets the color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class TimeIndicator : MonoBehaviour
{
	private Player player;
	public Text label;
	public float timeLeft;
	private bool changedTimerColor;
	public Color colorTimeNormal;
	public Color colorTimeNarrow;
	/// <summary>
	/// Fixed length of five characters; digits are overwritten in place, and the '.' at index 2
	/// never changes.
	/// </summary>
	private StringBuilder labelText = new StringBuilder(5, 5);
	public AudioClip clipTimeOut;

	void Awake()
	{
		player = FindObjectOfType<Player>();
		labelText.Append("00.00");
		SetStartTime();
	}

	private void SetTimeToLabel()
	{
		// Example: 12.345 s gives 1234 hundredths, shown as "12.34"; 7.5 s gives " 7.50" with the
		// leading zero blanked; only the last two whole-second digits show, so 123.45 reads
		// "23.45".
		int hundredths = (int)(timeLeft * 100);
		int n5 = (hundredths) % 10;
		int n4 = (hundredths / 10) % 10;
		int n2 = (hundredths / 100) % 10;
		int n1 = (hundredths / 1000) % 10;
		labelText[4] = (char)('0' + n5);
		labelText[3] = (char)('0' + n4);
		labelText[1] = (char)('0' + n2);
		labelText[0] = (n1 == 0 ? ' ' : (char)('0' + n1));
		label.text = labelText.ToString();
	}

	void SetStartTime()
	{
		timeLeft = GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition.time;
		SetTimeToLabel();

		label.color = colorTimeNormal;
		changedTimerColor = false;
	}

	public void Restart()
	{
		SetStartTime();
	}

	void Update()
	{
		UpdateTimer();
	}

	void UpdateTimer()
	{
		if(player.hasRun && !player.hasCollided && !player.hasTimeout && !player.HasLanded())
		{		
			timeLeft -= Time.deltaTime;
			
			// Setting hasTimeout stops later updates, so the clip plays once per run.
			if(timeLeft <= 0)
			{
				timeLeft = 0;
				player.hasTimeout = true;
				GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(clipTimeOut, false);
			}
			
			if(timeLeft <= 5 && !changedTimerColor)
			{
				label.color = colorTimeNarrow;
				changedTimerColor = true;
			}

			SetTimeToLabel();
		}
	}
}
