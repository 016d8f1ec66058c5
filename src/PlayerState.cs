/// <summary>
/// A field of this type that is never set holds Idle, the first member.
/// </summary>
public enum PlayerState
{
	Idle,
	Walk,
	WalkBack,
	Run,
	Fly,
	Parachute,
	Landed,
	Collided,
	Overstep
}
