/*
 * Runs the game from the console: saves go under the working directory, logs go to the console,
 * and one Commands instance echoes and runs each non-blank input line until Host.quit or end of
 * input.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>Plays Unity's part: loads the Menu scene, then runs the typed commands until quit.</summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Application.persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
		Host.log = Console.WriteLine;
		Game.Start();
		Commands commands = new Commands();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			Console.WriteLine(commands.Run(line));
		}
		// Each found Transform's object then gets OnApplicationQuit, with no receiver required.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			t.gameObject.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
