/// <summary>
/// A field of this type that is never set holds Left, the first member.
/// </summary>
public enum PlatformDirection
{
	Left,
	Right
}
