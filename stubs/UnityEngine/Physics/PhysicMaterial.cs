// Stand-in for Unity's PhysicMaterial: only held by colliders, friction is not simulated.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
	}
}
