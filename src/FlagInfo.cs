/*
 * Plain data holder for a flag: start marker, availability and world position.
 */
using UnityEngine;

public class FlagInfo {
	public bool isStart;
	public bool isAvailable;
	public Vector3 position;

	public FlagInfo () {
		this.isStart = false;
	}

	public FlagInfo (bool start) {
		this.isStart = start;
	}

}
