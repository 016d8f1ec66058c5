// Stand-in for Unity's player loop internals: the live objects, their messages, delayed calls, coroutines and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due, rate;
			internal bool cancelled;
		}

		/// <summary>Scene objects (DontDestroyOnLoad ones too, not prefabs) in creation order.</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<GameObject> prefabs = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static int building;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The message method declared on the script or a base script, any access level, with at most one parameter.</summary>
		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 1))
					{
						found = m;
					}
				}
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls the message if the script has it; an exception in it is printed, as Unity logs it, and play goes on.</summary>
		internal static bool Send(MonoBehaviour behaviour, string name, object value = null, bool withValue = false)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), name);
			if (method == null)
			{
				return false;
			}
			try
			{
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { withValue ? value : null });
			}
			catch (TargetInvocationException e)
			{
				Host.log(e.InnerException.ToString());
			}
			return true;
		}

		/// <summary>Brings a script in line with its object: Awake and OnEnable once it is active, OnDisable when not.</summary>
		internal static void Sync(MonoBehaviour b)
		{
			if (building > 0 || b.destroyed || b.owner.prefab)
			{
				return;
			}
			if (!b.owner.activeInHierarchy)
			{
				coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, b));
				if (b.onEnableSent)
				{
					b.onEnableSent = false;
					Send(b, "OnDisable");
				}
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				if (b.destroyed || !b.owner.activeInHierarchy)
				{
					return;
				}
			}
			if (b.enabledValue != b.onEnableSent)
			{
				b.onEnableSent = b.enabledValue;
				Send(b, b.enabledValue ? "OnEnable" : "OnDisable");
			}
		}

		internal static void SyncObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b)
				{
					Sync(b);
				}
			}
		}

		internal static void SyncTree(GameObject go)
		{
			SyncObject(go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				SyncTree(child.gameObject);
			}
		}

		/// <summary>Wakes everything made while building, in creation order.</summary>
		internal static void SyncAll()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed)
				{
					SyncObject(go);
				}
			}
		}

		/// <summary>Sends the message to every started, enabled script of an active object.</summary>
		internal static void Each(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && !b.destroyed && b.enabledValue && b.owner.activeInHierarchy)
				{
					Send(b, message);
				}
			}
		}

		internal static void StartAll()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && b.awoken && !b.destroyed && b.enabledValue && b.owner.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		internal static void RunInvokes()
		{
			foreach (Invocation invocation in invokes.ToArray())
			{
				if (!invocation.cancelled && invocation.due <= Time.time && !invocation.owner.destroyed)
				{
					invocation.cancelled = invocation.rate < 0f;
					invocation.due += invocation.rate;
					Send(invocation.owner, invocation.method);
				}
			}
			invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				c.done = true;
				Host.log(e.ToString());
				return;
			}
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is AsyncOperation operation)
			{
				return operation.isDone;
			}
			return Time.frameCount > c.frame;
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && !c.owner.destroyed && Ready(c))
				{
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		/// <summary>Destroys at once: OnDisable and OnDestroy for the scripts, then the object (with its children) reads as null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed || obj.dying || obj is Transform)
			{
				return;
			}
			obj.dying = true;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go.transform, tree);
				tree.ForEach(g => Farewell(g, true));
				tree.ForEach(g => Farewell(g, false));
				go.transform.Reparent(null, false);
				tree.ForEach(Kill);
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour b)
				{
					Farewell(b, true);
					Farewell(b, false);
				}
				component.owner.components.Remove(component);
				component.destroyed = true;
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void Collect(Transform t, List<GameObject> tree)
		{
			tree.Add(t.gameObject);
			foreach (Transform child in t.children)
			{
				Collect(child, tree);
			}
		}

		static void Farewell(GameObject go, bool disable)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b)
				{
					Farewell(b, disable);
				}
			}
		}

		static void Farewell(MonoBehaviour b, bool disable)
		{
			if (disable && b.onEnableSent)
			{
				b.onEnableSent = false;
				Send(b, "OnDisable");
			}
			else if (!disable && b.awoken && !b.destroyed)
			{
				Send(b, "OnDestroy");
			}
		}

		/// <summary>Marks an object and its components destroyed, without messages.</summary>
		internal static void Kill(GameObject go)
		{
			go.destroyed = true;
			go.components.ForEach(c => c.destroyed = true);
		}

		/// <summary>End of frame: due Destroy calls happen and the lists drop what is gone.</summary>
		internal static void DestroyDue()
		{
			List<KeyValuePair<Object, float>> due = doomed.FindAll(d => d.Value <= Time.time);
			doomed.RemoveAll(d => d.Value <= Time.time);
			due.ForEach(d => DestroyNow(d.Key));
			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}
	}
}
