/// <summary>
/// The screen edges of ScreenBorders; PlatformIndicatorPanel tries them in this order.
/// </summary>
public enum BorderType
{
	Bottom,
	Left,
	Right,
	Top
}
