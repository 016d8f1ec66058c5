/// <summary>
/// How long the player's collider stays contracted after take-off: Default for one second (or until the
/// stretch), Always through the whole flight.
/// </summary>
public enum JumpContraction
{
	Default,
	Always
}
