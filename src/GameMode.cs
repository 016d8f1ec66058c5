/// <summary>
/// A field of this type that is never set holds Tutorial, the first member.
/// </summary>
public enum GameMode
{
	Tutorial,
	QuickGame,
	Events,
	Party
}
