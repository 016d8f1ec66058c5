// Stand-in for Unity's AudioSource: what would play and how; nothing is heard.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool ignoreListenerPause;
		bool playing;
		float playStart;
		float oneShotEnd;

		/// <summary>True from Play until Stop, or until the clip's length has passed in game time when not looping; also while a one-shot lasts.</summary>
		public bool isPlaying
		{
			get
			{
				bool clipPlaying = playing && (loop || clip == null || clip.length <= 0f || Time.time - playStart < clip.length);
				return clipPlaying || Time.time < oneShotEnd;
			}
		}

		public void Play()
		{
			playing = true;
			playStart = Time.time;
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = 0f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
			{
				oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
			}
		}
	}
}
