using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The saved game state: a property list read from a file under the persistent data path at start
/// and written back by Save.
/// </summary>
public class GameEngineStorage : MonoBehaviour
{
	public enum InstallType
	{
		FREE,
		PAID
	}

	const string kFileName = "storage.plist";
	public const string kKeyFirstInstallType = "AppFirstInstallType";

	public GameEnginePropertyList plist;

	/// <summary>
	/// The edition installed first on this device; this free edition records FREE on first start.
	/// </summary>
	public InstallType appFirstInstallType;

	string path;

	void Awake()
	{
		path = Path.Combine(Application.persistentDataPath, kFileName);
		plist = File.Exists(path) ? GameEnginePropertyList.FromText(File.ReadAllText(path)) : new GameEnginePropertyList();

		if (plist.getString(kKeyFirstInstallType) == null)
		{
			plist.setString(kKeyFirstInstallType, InstallType.FREE.ToString());
			Save();
		}
		appFirstInstallType = (InstallType)Enum.Parse(typeof(InstallType), plist.getString(kKeyFirstInstallType));
	}

	void OnApplicationQuit()
	{
		Save();
	}

	public void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(path, plist.ToText());
	}
}
