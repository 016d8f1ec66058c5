// Stand-in for Unity's Collision, ContactPoint and RaycastHit.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider;
		public Vector3 impulse;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		/// <summary>
		/// This stub gives the collider's transform even when a Rigidbody is attached, where Unity
		/// gives the Rigidbody's transform.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
