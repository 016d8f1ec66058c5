// Stand-in for Unity's AudioMixer and its snapshots: named parameters and the snapshot last transitioned to.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		/// <summary>Stand-in only: the snapshot last transitioned to.</summary>
		public AudioMixerSnapshot currentSnapshot;
		List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();
		Dictionary<string, float> parameters = new Dictionary<string, float>();

		/// <summary>Stand-in only: gives the mixer a snapshot of that name.</summary>
		public AudioMixerSnapshot AddSnapshot(string name)
		{
			AudioMixerSnapshot snapshot = new AudioMixerSnapshot();
			snapshot.name = name;
			snapshot.audioMixer = this;
			snapshots.Add(snapshot);
			return snapshot;
		}

		public AudioMixerSnapshot FindSnapshot(string name)
		{
			return snapshots.Find(s => s.name == name);
		}

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;

		/// <summary>Makes this the mixer's current snapshot at once; nothing is blended.</summary>
		public void TransitionTo(float timeToReach)
		{
			audioMixer.currentSnapshot = this;
		}
	}
}
