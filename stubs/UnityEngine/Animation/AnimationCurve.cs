// Stand-in for Unity's AnimationCurve and Keyframe: keys evaluated linearly, clamped at both ends.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] sortedKeys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])sortedKeys.Clone(); }
			set
			{
				sortedKeys = (Keyframe[])value.Clone();
				Array.Sort(sortedKeys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length
		{
			get { return sortedKeys.Length; }
		}

		public float Evaluate(float time)
		{
			if (sortedKeys.Length == 0)
			{
				return 0f;
			}
			if (time <= sortedKeys[0].time)
			{
				return sortedKeys[0].value;
			}
			for (int i = 1; i < sortedKeys.Length; i++)
			{
				Keyframe a = sortedKeys[i - 1];
				Keyframe b = sortedKeys[i];
				if (time <= b.time)
				{
					// Keys are joined by straight lines here; Unity's curves blend between keys
					// along each key's tangents, which this Keyframe does not have.
					return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
				}
			}
			return sortedKeys[sortedKeys.Length - 1].value;
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}
}
