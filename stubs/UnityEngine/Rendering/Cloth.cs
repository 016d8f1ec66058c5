// Stand-in for Unity's Cloth: the host gives the vertices; nothing is simulated.
namespace UnityEngine
{
	public class Cloth : Component
	{
		/// <summary>Local vertex positions; Unity reads them from the simulated mesh, here the host sets them.</summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector3 randomAcceleration;
		public Vector3 externalAcceleration;
		public ClothSphereColliderPair[] sphereColliders = new ClothSphereColliderPair[0];

		public void ClearTransformMotion()
		{
		}
	}

	public struct ClothSphereColliderPair
	{
		public SphereCollider first;
		public SphereCollider second;

		public ClothSphereColliderPair(SphereCollider a)
		{
			first = a;
			second = null;
		}
	}
}
