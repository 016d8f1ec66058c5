using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu shown, opened and closed by GameEngineMenuManager, which calls the OnMenu* steps in order.
/// </summary>
public class GameEngineMenu : MonoBehaviour
{
	/// <summary>
	/// Selected when the menu opens; if null, the first active and interactable initialSelectables.
	/// </summary>
	public GameObject initialSelectedGameObject;
	public List<Selectable> initialSelectables;

	[HideInInspector]
	public GameEngineMenu previousMenu;

	public bool IsOpen { get; internal set; }

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// The menu was activated; it may show another menu instead, which ends this show.
	/// </summary>
	public virtual void OnMenuShow()
	{
	}

	public virtual void OnMenuOpen()
	{
	}

	public virtual void OnMenuOpened()
	{
	}

	public virtual void OnMenuClose()
	{
	}

	public virtual void OnMenuClosed()
	{
	}
}
