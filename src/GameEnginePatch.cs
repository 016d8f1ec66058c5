using UnityEngine;

/// <summary>
/// Values patched over the shipped data. There is no patch server here: nothing is downloaded and
/// the plist stays empty.
/// </summary>
public class GameEnginePatch : MonoBehaviour
{
	public GameEnginePropertyList plist = new GameEnginePropertyList();
	public bool isDownloading;
	public bool hasDownloaded;
}
