using UnityEngine.UI;

/// <summary>
/// The plain scroll view of the engine's menus.
/// </summary>
public class GameEngineScrollView : ScrollRect
{
}
