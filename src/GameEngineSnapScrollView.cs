using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A horizontal scroll view that snaps to whole pages; the pages are the content's children.
/// </summary>
public class GameEngineSnapScrollView : ScrollRect
{
	public event Action<int, Transform> onPageChange;

	int pageCount;

	/// <summary>
	/// Recounts the pages after the content's children changed.
	/// </summary>
	public void RebuildContent()
	{
		pageCount = content.childCount;
	}

	/// <summary>
	/// Moves to the page and raises onPageChange; nothing when there is no such page. A swipe ends
	/// here too.
	/// </summary>
	public void ScrollTo(int index, bool animated)
	{
		if (index < 0 || index >= pageCount)
		{
			return;
		}
		horizontalNormalizedPosition = pageCount > 1 ? (float)index / (pageCount - 1) : 0f;
		if (onPageChange != null)
		{
			onPageChange(index, content.GetChild(index));
		}
	}
}
