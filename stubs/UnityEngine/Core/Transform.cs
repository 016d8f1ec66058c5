// Stand-in for Unity's Transform: a real hierarchy with local position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale, false); }
		}

		/// <summary>Setting it turns the transform to look along the value, keeping world up.</summary>
		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
			set
			{
				float pitch = -MathF.Atan2(value.y, MathF.Sqrt(value.x * value.x + value.z * value.z)) * Mathf.Rad2Deg;
				rotation = Quaternion.Euler(pitch, MathF.Atan2(value.x, value.z) * Mathf.Rad2Deg, 0f);
			}
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0f, 1f, 0f); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>A child (inactive ones too) by name, or a descendant by path "a/b".</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(child => child.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			Reparent(parent, worldPositionStays);
			if (was != gameObject.activeInHierarchy)
			{
				World.SyncTree(gameObject);
			}
		}

		internal void Reparent(Transform parent, bool worldPositionStays)
		{
			Vector3 oldPosition = position, oldScale = lossyScale;
			Quaternion oldRotation = rotation;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = oldPosition;
				rotation = oldRotation;
				localScale = parent == null ? oldScale : Scale(oldScale, parent.lossyScale, true);
			}
		}

		public void SetAsFirstSibling()
		{
			// A root transform keeps its place in this stub, while Unity moves it to the top of
			// the scene's root order.
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
				parentTransform.children.Insert(0, this);
			}
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + localRotation * Scale(localScale, point, false);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Scale(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale, true);
		}

		/// <summary>Component-wise product, or quotient (0 where the divisor is 0).</summary>
		static Vector3 Scale(Vector3 a, Vector3 b, bool divide)
		{
			if (!divide)
			{
				return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
			}
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		/// <summary>Takes the place of another transform (a RectTransform added to a plain object).</summary>
		internal void Replace(Transform old)
		{
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
			parentTransform = old.parentTransform;
			if (parentTransform != null)
			{
				parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			}
			children.AddRange(old.children);
			foreach (Transform child in children)
			{
				child.parentTransform = this;
			}
			old.destroyed = true;
		}
	}
}
