using UnityEngine;

/// <summary>The host's start: content, scenes and the first scene, as Unity's player would load them.</summary>
public static class Game
{
	public static void Start()
	{
		PlayerProfile profile = Content.Build();
		Host.RegisterResource("PlayerProfile", profile.gameObject);
		Host.RegisterResource("GameEngineAudio", Content.BuildAudio().gameObject);
		Host.RegisterScene("Menu", MenuScene.Build);
		foreach (LevelDefinition level in profile.levelDefinitions)
		{
			Host.RegisterScene(level.sceneName, () => LevelScene.Build(level));
		}
		Host.LoadScene("Menu");
		for (int i = 0; i < 3; i++)
		{
			Host.RunFrame(Commands.frameTime);
		}
	}
}
