// Stand-in for Unity's Instantiate copying: a whole hierarchy with its components and their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		/// <summary>Engine types whose fields are the stand-in's bookkeeping, not component data.</summary>
		static readonly HashSet<Type> engineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
		static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Shell(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					if (from is Behaviour behaviour)
					{
						((Behaviour)pair.Value).enabledValue = behaviour.enabledValue;
					}
					CopyFields(from, pair.Value, map);
				}
			}
			Transform t = root.transform;
			t.position = source.transform.position;
			t.rotation = source.transform.rotation;
			if (parent != null)
			{
				t.Reparent(parent, worldPositionStays);
			}
			if (position.HasValue)
			{
				t.position = position.Value;
				t.rotation = rotation.Value;
			}
			World.SyncTree(root);
			return (Object)map[original];
		}

		/// <summary>The copy's objects and empty components, each original mapped to its copy.</summary>
		static GameObject Shell(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
			Transform from = source.transform;
			if (from is RectTransform rect)
			{
				copy.AddComponent<RectTransform>().sizeDelta = rect.sizeDelta;
			}
			Transform to = copy.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[source] = copy;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (!(c is Transform) && !c.destroyed)
				{
					Component component = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(component);
					map[c] = component;
				}
			}
			foreach (Transform child in from.children)
			{
				Transform childCopy = Shell(child.gameObject, map).transform;
				childCopy.parentTransform = to;
				to.children.Add(childCopy);
			}
			return copy;
		}

		static List<FieldInfo> FieldsOf(Type type)
		{
			if (!fields.TryGetValue(type, out List<FieldInfo> list))
			{
				list = new List<FieldInfo>();
				for (Type t = type; t != null && !engineTypes.Contains(t); t = t.BaseType)
				{
					// Every instance field is copied here, private and unserialized ones included.
					// Unity's Instantiate copies only serialized fields, so the other fields of a
					// Unity clone keep their initial values.
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				}
				fields[type] = list;
			}
			return list;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo field in FieldsOf(from.GetType()))
			{
				field.SetValue(to, Copy(field.GetValue(from), map));
			}
		}

		/// <summary>
		/// Objects of the copied hierarchy become their copies, other Unity objects stay; arrays, lists, dictionaries
		/// and [Serializable] values are copied; delegates on copied components are made again on the copies.
		/// </summary>
		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			if (map.TryGetValue(value, out object mapped))
			{
				return mapped;
			}
			Type type = value.GetType();
			if (value is Object)
			{
				return value;
			}
			// Unity does not serialize plain delegates, so its clones lose them. Here each part
			// whose target is an object of the copied hierarchy is bound again to that object's
			// copy.
			if (value is Delegate del)
			{
				Delegate result = null;
				foreach (Delegate part in del.GetInvocationList())
				{
					bool moved = part.Target is Object && map.TryGetValue(part.Target, out mapped);
					result = Delegate.Combine(result, moved ? Delegate.CreateDelegate(part.GetType(), mapped, part.Method) : part);
				}
				return result;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Copy(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in (IList)value)
				{
					copy.Add(Copy(item, map));
				}
				return copy;
			}
			// Unity does not serialize Dictionary fields, yet here they are copied entry by entry
			// with the original's comparer.
			if (value is IDictionary dictionary && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type, type.GetProperty("Comparer").GetValue(value));
				map[value] = copy;
				foreach (DictionaryEntry entry in dictionary)
				{
					copy.Add(Copy(entry.Key, map), Copy(entry.Value, map));
				}
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				if (!type.IsValueType)
				{
					map[value] = copy;
				}
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
