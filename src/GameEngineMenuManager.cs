using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one menu at a time, with dialogs pushed over it. At Start every menu of the scene is
/// hidden and startMenu (if any) is shown.
/// </summary>
public class GameEngineMenuManager : MonoBehaviour
{
	public GameEngineMenu startMenu;

	/// <summary>
	/// The shown menu first, then the menus pushed over it.
	/// </summary>
	readonly List<GameEngineMenu> menus = new List<GameEngineMenu>();

	public GameEngineMenu CurrentMenu
	{
		get { return menus.Count == 0 ? null : menus[menus.Count - 1]; }
	}

	public AudioClip ButtonClickSound
	{
		get { return GameEngineSingleton<GameEngineAudio>.Instance.clipClick; }
	}

	public virtual void Awake()
	{
	}

	void Start()
	{
		foreach (GameEngineMenu menu in FindObjectsOfType<GameEngineMenu>())
		{
			if (menu != startMenu)
			{
				menu.gameObject.SetActive(false);
			}
		}
		ShowMenu(startMenu);
	}

	/// <summary>
	/// Closes the current menu (and any pushed over it) and opens menu, which remembers the closed
	/// one as its previousMenu. A null menu only closes.
	/// </summary>
	public void ShowMenu(GameEngineMenu menu, bool animated = true, float duration = -1f)
	{
		Show(menu, true);
	}

	/// <summary>
	/// Shows the current menu's previousMenu, leaving that menu's own previousMenu as it is.
	/// </summary>
	public void BackMenu()
	{
		if (CurrentMenu != null)
		{
			Show(CurrentMenu.previousMenu, false);
		}
	}

	/// <summary>
	/// Opens menu over the current one, which stays open below it.
	/// </summary>
	public void PushMenu(GameEngineMenu menu)
	{
		menus.Add(menu);
		Open(menu);
	}

	/// <summary>
	/// Closes the top menu; the one below gets the selection back.
	/// </summary>
	public void PopMenu()
	{
		if (CurrentMenu == null)
		{
			return;
		}
		Close(CurrentMenu);
		if (CurrentMenu != null)
		{
			Select(CurrentMenu);
		}
	}

	void Show(GameEngineMenu menu, bool rememberPrevious)
	{
		GameEngineMenu previous = CurrentMenu;
		while (CurrentMenu != null)
		{
			Close(CurrentMenu);
		}
		if (menu == null)
		{
			return;
		}
		if (rememberPrevious)
		{
			menu.previousMenu = previous;
		}
		menus.Add(menu);
		Open(menu);
	}

	/// <summary>
	/// Stops after OnMenuShow when that showed another menu. The initial selection is made before
	/// OnMenuOpened, so a menu can still choose another one there.
	/// </summary>
	void Open(GameEngineMenu menu)
	{
		menu.gameObject.SetActive(true);
		menu.OnMenuShow();
		if (CurrentMenu != menu)
		{
			return;
		}
		menu.IsOpen = true;
		menu.OnMenuOpen();
		Select(menu);
		menu.OnMenuOpened();
	}

	void Close(GameEngineMenu menu)
	{
		menus.Remove(menu);
		menu.IsOpen = false;
		menu.OnMenuClose();
		menu.gameObject.SetActive(false);
		menu.OnMenuClosed();
	}

	void Select(GameEngineMenu menu)
	{
		GameObject selected = menu.initialSelectedGameObject;
		if (selected == null && menu.initialSelectables != null)
		{
			foreach (Selectable selectable in menu.initialSelectables)
			{
				if (selectable != null && selectable.gameObject.activeSelf && selectable.interactable)
				{
					selected = selectable.gameObject;
					break;
				}
			}
		}
		GameEngineSingleton<GameEngineInput>.Instance.selectedGameObject = selected;
	}
}
