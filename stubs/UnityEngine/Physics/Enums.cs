// Stand-in for Unity's physics enums (ForceMode, RigidbodyConstraints, QueryTriggerInteraction).
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeRotation = 112
	}

	public enum QueryTriggerInteraction
	{
		Ignore = 1
	}
}
