using System;
using UnityEngine;

/// <summary>
/// Remote app configuration. There is no config server here: appConfig stays empty, so every
/// caller's default applies, and appConfigDownloadedEvent is never raised.
/// </summary>
public class GameEngineAppConfig : MonoBehaviour
{
	public static Action appConfigDownloadedEvent;

	public GameEnginePropertyList appConfig = new GameEnginePropertyList();
}
