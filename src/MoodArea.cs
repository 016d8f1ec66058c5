/*
 * Switches the audio mixer to a mood snapshot while something is inside this trigger and back to
 * the "Default" snapshot on exit. Reverb is raised to 0 dB on entry and cut to -80 dB half a
 * second after exit, once the 0.5 s transition back has run.
 */
using UnityEngine;

public class MoodArea : MonoBehaviour
{
	public UnityEngine.Audio.AudioMixer audioMixer;
	public UnityEngine.Audio.AudioMixerSnapshot audioSnapshot;

	private UnityEngine.Audio.AudioMixerSnapshot defaultSnapshot;

	bool isMoodActive;

	public float startDB = -5.0f;

	public void Awake()
	{
		GetComponent<MeshRenderer>().enabled = false;
		defaultSnapshot = audioMixer.FindSnapshot("Default");

	}

	public void OnTriggerEnter(Collider collider)
	{
		if (isMoodActive)
		{
			return;
		}

		isMoodActive = true;

		// A pending ReverbDone from a recent exit is cancelled, so it cannot mute the reverb after
		// re-entry.
		CancelInvoke("ReverbDone");

		audioMixer.SetFloat("reverbLevel", 0.0f);
		audioSnapshot.TransitionTo(0.5f);
	}

	public void OnTriggerExit(Collider collider)
	{
		if (!isMoodActive)
		{
			return;
		}

		Invoke("ReverbDone", 0.5f);
		isMoodActive = false;
	
		defaultSnapshot.TransitionTo(0.5f);
	}

	public void ReverbDone()
	{
		audioMixer.SetFloat("reverbLevel", -80.0f);
	}
}
