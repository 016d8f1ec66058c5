/*
 * Draws a smoothed frames-per-second label centered along the bottom of the screen with IMGUI.
 * Update feeds a running average of frame time, CheckScreenProperties rebuilds the style and
 * full-screen rect when size or orientation changes, and OnGUI turns the average into a capped
 * label.
 */
using UnityEngine;

public class GameEngineFPSDisplay : MonoBehaviour {

	float deltaTime;

	private int prevScreenWidth;
	private int prevScreenHeight;

	GUIStyle style;
	ScreenOrientation prevScreenOrientation;

	Rect rect;

	int oldFPS = -1;
	string label = string.Empty;

	public void CheckScreenProperties() {
		if (Screen.width != this.prevScreenWidth || Screen.height != this.prevScreenHeight || this.prevScreenOrientation != Screen.orientation) {
			this.prevScreenWidth = Screen.width;
			this.prevScreenHeight = Screen.height;
			this.prevScreenOrientation = Screen.orientation;
			int w = Screen.width, h = Screen.height;
			
			style = new GUIStyle();
			rect = new Rect(0, 0, w, h);
			style.alignment = TextAnchor.LowerCenter;
			// Font height is one thirtieth of the screen height, for example 36 pixels at 1080.
			style.fontSize = h * 2 / 60;
			style.normal.textColor = new Color (0.0f, 0.0f, 0.0f, 1.0f);

		}
	}

	void Start() {
		this.CheckScreenProperties ();
	}


	void Update() {
		this.CheckScreenProperties ();
		// Exponential moving average: each frame moves the stored time 10% toward the latest frame
		// time, damping jitter.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI() {
		if (style == null)
			return;

		int fps = (int)(1.0f / deltaTime);

		if (fps > 99)
			fps = 99;

		// The string is reformatted only when the integer value changes.
		if (fps != oldFPS) {
			label = string.Format("{0:0} fps", fps);
			oldFPS = fps;
		}

		GUI.Label(rect, label, style);
	}
}
