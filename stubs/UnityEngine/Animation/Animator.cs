// Stand-in for Unity's Animator: parameters, and states the host gives (a clip and behaviours each) whose
// time advances every frame, sending the clip's events and calling the state's behaviours. No poses, no transitions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[Serializable]
		class State
		{
			public string name;
			public AnimationClip clip;
			public StateMachineBehaviour[] behaviours;
		}

		public float speed = 1f;
		List<State> states = new List<State>();
		Dictionary<int, float> parameters = new Dictionary<int, float>();
		State current;
		State next;
		float time;
		bool stopped;

		/// <summary>
		/// Stand-in only: gives the Animator a state, entered by Play/CrossFade(name). The first state added is the
		/// default one, entered on the Animator's first update. Behaviours are used as given (give each Animator its own).
		/// </summary>
		public void AddState(string name, AnimationClip clip, params StateMachineBehaviour[] behaviours)
		{
			states.Add(new State { name = name, clip = clip, behaviours = behaviours });
		}

		/// <summary>Unity's hash of a state or parameter name (here FNV-1a).</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name)
			{
				hash = (hash ^ c) * 16777619;
			}
			return (int)hash;
		}

		public void SetFloat(int id, float value)
		{
			parameters[id] = value;
		}

		public void SetInteger(string name, int value)
		{
			parameters[StringToHash(name)] = value;
		}

		public void SetTrigger(string name)
		{
			parameters[StringToHash(name)] = 1f;
		}

		/// <summary>Enters the named state on the next update; an unknown name does nothing, as Unity only warns.</summary>
		public void Play(string stateName)
		{
			State state = states.Find(s => s.name == stateName);
			if (state != null)
			{
				next = state;
				stopped = false;
			}
		}

		/// <summary>As Play: the blend itself is not modelled.</summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1)
		{
			Play(stateName);
		}

		/// <summary>Holds the Animator still until the next Play or CrossFade.</summary>
		public void Stop()
		{
			stopped = true;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (current != null && current.clip != null)
			{
				info.loop = current.clip.isLooping;
			}
			return info;
		}

		internal static void UpdateAll(float dt)
		{
			foreach (Animator animator in FindObjectsOfType<Animator>())
			{
				if (animator != null && animator.isActiveAndEnabled && !animator.stopped)
				{
					animator.Advance(dt * animator.speed);
				}
			}
		}

		void Advance(float dt)
		{
			if (current == null && next == null && states.Count > 0)
			{
				next = states[0];
			}
			if (next != null)
			{
				if (current != null)
				{
					Call(current, (b, info) => b.OnStateExit(this, info, 0));
				}
				current = next;
				next = null;
				time = 0f;
				Call(current, (b, info) => b.OnStateEnter(this, info, 0));
			}
			if (current == null)
			{
				return;
			}
			float from = time;
			time += dt;
			if (current.clip != null)
			{
				SendEvents(current.clip, from, time);
			}
			if (this != null)
			{
				Call(current, (b, info) => b.OnStateUpdate(this, info, 0));
			}
		}

		void Call(State state, Action<StateMachineBehaviour, AnimatorStateInfo> callback)
		{
			if (state.behaviours == null)
			{
				return;
			}
			foreach (StateMachineBehaviour behaviour in state.behaviours)
			{
				callback(behaviour, GetCurrentAnimatorStateInfo(0));
			}
		}

		/// <summary>Sends each event whose time falls in [from, to), on every pass of a looping clip.</summary>
		void SendEvents(AnimationClip clip, float from, float to)
		{
			int firstPass = 0;
			int lastPass = 0;
			if (clip.isLooping && clip.length > 0f)
			{
				firstPass = (int)Math.Floor(from / clip.length);
				lastPass = (int)Math.Floor(to / clip.length);
			}
			for (int pass = firstPass; pass <= lastPass; pass++)
			{
				foreach (AnimationEvent evt in clip.events)
				{
					float at = pass * clip.length + evt.time;
					if (at >= from && at < to && this != null)
					{
						gameObject.SendMessage(evt.functionName, null, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
