// Stand-in for Unity's Rigidbody: Physics.Step moves it.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 velocity_;
		internal Vector3 acceleration;
		internal bool sleeping;

		public Vector3 angularVelocity;
		public float drag;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public Vector3 velocity
		{
			get { return velocity_; }
			set
			{
				velocity_ = value;
				sleeping = false;
			}
		}

		/// <summary>
		/// Non-Force modes act as Acceleration; Unity applies Impulse and VelocityChange instantly.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			acceleration += mode == ForceMode.Force ? force / mass : force;
			sleeping = false;
		}

		public void Sleep()
		{
			sleeping = true;
		}

		public void WakeUp()
		{
			sleeping = false;
		}
	}
}
