/// <summary>
/// A field of this type that is never set holds Open, the first member.
/// </summary>
public enum ParachuteState
{
	Open,
	Close,
	Idle
}
