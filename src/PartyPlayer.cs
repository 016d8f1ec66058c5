/*
 * Stores one party player's stats in the storage plist under keys built from "Player", index and a
 * suffix. Every read and write goes to storage, so index must be set before use. Two objects with
 * the same index share the same stored values.
 */
using UnityEngine;

public class PartyPlayer : MonoBehaviour
{
	public int index;

	public bool toPlay = true;

	public int wonRounds
	{
		get
		{
			return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("Player" + index + "WonRounds");
		}
		set
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("Player" + index + "WonRounds", value);
		}
	}

	public int lostRounds
	{
		get
		{
			return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("Player" + index + "LostRounds");
		}
		set
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("Player" + index + "LostRounds", value);
		}
	}

	public string playerName
	{
		get
		{
			// With no stored name, the default is numbered from one: index 0 reads as "PLAYER 1".
			return GameEngineSingleton<GameEngineStorage>.Instance.plist.getString("Player" + index + "Name", "PLAYER " + (index + 1));
		}
		set
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setString("Player" + index + "Name", value);
		}
	}

	public bool isEnabled
	{
		get
		{
			return GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("Player" + index + "Enabled", false);
		}
		set
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("Player" + index + "Enabled", value);
		}
	}

	public int lastRoundPlayed
	{
		get
		{
			return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("Player" + index + "LastRound");
		}
		set
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("Player" + index + "LastRound", value);
		}
	}

	public int accuracyRound
	{
		get
		{
			return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("Player" + index + "AccuracyRound");
		}
		set
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("Player" + index + "AccuracyRound", value);
		}
	}

	public int accuracyTotal
	{
		get
		{
			return GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("Player" + index + "AccuracyTotal");
		}
		set
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("Player" + index + "AccuracyTotal", value);
		}
	}

	/// <summary>
	/// Integer average of total accuracy over rounds played, for example 250 over 3 rounds gives
	/// 83. It returns 0 before any round, which avoids dividing by zero.
	/// </summary>
	public int accuracy
	{
		get
		{
			int lastRound =  lastRoundPlayed;

			if ( lastRound == 0 )
			{
				return 0;
			}
			return accuracyTotal / lastRound;
		}
	}

	/// <summary>
	/// Clears the stored counters but keeps the stored name and the enabled flag. toPlay is an
	/// in-memory field, not a stored one, and is reset here too.
	/// </summary>
	public void Reset()
	{
		lastRoundPlayed = 0;
		accuracyTotal = 0;
		accuracyRound = 0;
		wonRounds = 0;
		lostRounds = 0;
		toPlay = true;
	}
}
