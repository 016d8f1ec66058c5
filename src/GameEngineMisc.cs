using UnityEngine;

public static class GameEngineMisc
{
	/// <summary>
	/// Destroys every child of parent, inactive ones too, at once: the container is empty when this
	/// returns, so a rebuild right after starts from nothing.
	/// </summary>
	public static void DestroyChildGameObjects(Transform parent, bool immediately = true, bool includeInactive = true, bool destroyGameObjects = true)
	{
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(parent.GetChild(i).gameObject);
		}
	}
}
