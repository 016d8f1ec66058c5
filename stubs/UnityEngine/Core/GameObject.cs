// Stand-in for Unity's GameObject: components, activation, tags, messages and the Find calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// DontRequireReceiver is the only option and the default here, and SendMessage ignores it. In
	/// Unity the default is RequireReceiver, which logs an error when no script on the object has
	/// the method.
	/// </summary>
	public enum SendMessageOptions
	{
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, prefab, persistent;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			World.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parentTransform;
				return activeSelfValue && !prefab && ((object)parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue != value)
			{
				bool was = activeInHierarchy;
				activeSelfValue = value;
				if (was != activeInHierarchy)
				{
					World.SyncTree(this);
				}
			}
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour && !prefab)
			{
				World.behaviours.Add(behaviour);
			}
		}

		/// <summary>Adding a RectTransform replaces the plain Transform, as UI objects have.</summary>
		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			if (component is RectTransform rect)
			{
				rect.owner = this;
				rect.Replace(transform);
				components[0] = rect;
				return component;
			}
			Attach(component);
			if (component is MonoBehaviour behaviour)
			{
				World.Sync(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			T[] found = GetComponents<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T item && !c.destroyed)
				{
					found.Add(item);
				}
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (includeInactive || t.gameObject.activeInHierarchy)
			{
				foreach (Component c in t.gameObject.components)
				{
					if (c is T item && !c.destroyed)
					{
						found.Add(item);
					}
				}
				foreach (Transform child in t.children)
				{
					Collect(child, includeInactive, found);
				}
			}
		}

		/// <summary>Calls the method of that name (any access level, with or without the argument) on every MonoBehaviour here.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
		{
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (c is MonoBehaviour behaviour && !c.destroyed)
					{
						World.Send(behaviour, methodName, value, true);
					}
				}
			}
		}

		public void SendMessageUpwards(string methodName, object value = null)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>An active object by name, or by path ("a/b"; "/a/b" starts at a root).</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in World.objects)
			{
				if (!go.destroyed && go.activeInHierarchy && Matches(go.transform, path))
				{
					return go;
				}
			}
			return null;
		}

		static bool Matches(Transform t, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--)
			{
				if (i == 0 && path[0].Length == 0)
				{
					return t == null;
				}
				if (t == null || t.name != path[i])
				{
					return false;
				}
				t = t.parent;
			}
			return true;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return World.objects.FindAll(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}
}
