// Stand-in for Unity's Component and Behaviour: the parts of a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		/// <summary>
		/// Any string is accepted and compared as a tag here; Unity reports an error for a tag that
		/// is not defined in the project.
		/// </summary>
		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		/// <summary>A MonoBehaviour of an active object gets OnEnable/OnDisable when this changes.</summary>
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				enabledValue = value;
				if (this is MonoBehaviour behaviour)
				{
					World.Sync(behaviour);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && owner.activeInHierarchy; }
		}
	}
}
