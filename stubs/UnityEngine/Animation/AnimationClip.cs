// Stand-in for Unity's AnimationClip and AnimationEvent: a named length of time with events; no curves.
using System;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		/// <summary>Unity reads this from the clip's import settings; here the host sets it.</summary>
		public bool isLooping;
		public AnimationEvent[] events = new AnimationEvent[0];

		public void AddEvent(AnimationEvent evt)
		{
			Array.Resize(ref events, events.Length + 1);
			events[events.Length - 1] = evt;
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
}
