/*
 * Combines engine ad and install state with static integer test overrides into three global flags,
 * and hands each menu lifecycle hook straight to the base menu.
 */
using UnityEngine;
using UnityEngine.UI;


public class Menu : GameEngineMenu
{
	public static bool IsFirstInstallFree
	{
		get { return GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType == GameEngineStorage.InstallType.FREE || TestFirstInstallFree == 1; }
	}

	/// <summary>
	/// Each Test field forces its matching property true when it holds 1; any other value leaves
	/// the engine state in charge.
	/// </summary>
	static int TestFirstInstallFree = 1;

	public static bool IsAPro
	{
		get { return GameEngineSingleton<GameEngineAds>.Instance.adsDisabledPermanently || TestIsAPro == 1; }
	}

	static int TestIsAPro = 0;

	public static bool IsAdsDisabledTemp
	{
		get { return GameEngineSingleton<GameEngineAds>.Instance.adsDisabledTemporarly || TestIsAdsDisabledTemp == 1; }
	}
	static int TestIsAdsDisabledTemp = 0;

	
	public override void OnMenuShow () 
	{
		base.OnMenuShow();
	}

	public override void OnMenuOpen () 
	{
		base.OnMenuOpen();
	}

	public override void OnMenuClose () 
	{
		base.OnMenuClose();
	}
}
