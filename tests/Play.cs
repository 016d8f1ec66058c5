using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world and save folder, the game started as the example starts it, and its typed commands.
/// </summary>
public class Play
{
	public readonly List<string> log = new List<string>();
	readonly Commands commands = new Commands();

	public Play(string saveFolder = null)
	{
		// A HUD left by the last test's level would stay on RewardManager's static event.
		foreach (HUD hud in UnityEngine.Object.FindObjectsOfType<HUD>())
		{
			hud.UnregisterCallbacks();
		}
		Host.Reset();
		UnityEngine.Random.InitState(1);
		Application.persistentDataPath = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
		Host.log = log.Add;
		Game.Start();
	}

	/// <summary>Runs each command; fails on a command error or a script exception.</summary>
	public string Run(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines)
		{
			string result = commands.Run(line);
			Assert.False(result.StartsWith("error"), line + ": " + result);
			output += result + "\n";
		}
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
		return output;
	}

	public string Show(string name)
	{
		return commands.Run("show " + name);
	}

	public static PlayerProfile Profile
	{
		get { return GameEngineSingleton<PlayerProfile>.Instance; }
	}

	public static GameEnginePropertyList Storage
	{
		get { return GameEngineSingleton<GameEngineStorage>.Instance.plist; }
	}
}
