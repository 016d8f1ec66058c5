/// <summary>
/// A field of this type that is never set holds None, the first member.
/// </summary>
public enum LandingResult
{
	None,
	Success,
	Fail
}
