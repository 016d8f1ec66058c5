/*
 * Sets the target frame rate to 60 in Awake, and again when Unity calls Start.
 */
using UnityEngine;

public class FPSLimiter : MonoBehaviour {

	public int desiredFPS = 0;

	public static bool deterministic = false;

	void Start() {
		Application.targetFrameRate = 60;
	}

	void Awake() {
		Start ();
	}

	void Update() {
	}
}
