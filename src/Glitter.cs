/*
 * Animates one confetti-like UI particle. Activate places it at a random x on the given height and
 * picks a random color, speed, spin and size. Update then moves it down and sideways, spins it,
 * and flips its vertical scale between shrinking and growing so it appears to flutter. The object
 * switches itself off once it falls to the deactivation height.
 */
using UnityEngine;
using UnityEngine.UI;

public class Glitter : MonoBehaviour {
	enum ScaleMode { Grow, Shrink };

	SpriteRenderer spriteRenderer;
	
	float deactivationY;
	float fallSpeed;
	float sideSpeed;
	float rotationChange;

	float baseScale = 1.0f;
	float scaleSpeed = 1.0f;
	ScaleMode scaleMode = ScaleMode.Shrink;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 newPosition = transform.position;

		if (newPosition.y <= deactivationY) {
			Deactivate();
			return;
		}

		newPosition.y += fallSpeed * Time.deltaTime;
		newPosition.x += sideSpeed * Time.deltaTime;

		transform.position = newPosition;
		transform.Rotate (new Vector3(0.0f, 0.0f, rotationChange * Time.deltaTime));

		Vector3 scale = transform.localScale;

		// Scale steps are per frame, not per second. Example: base 0.8 and step 0.2 go 0.8, 0.6,
		// 0.4, 0.2; the next step gives about 0, below 0.05, so the mode flips to Grow and that
		// frame returns without applying it.
		switch (scaleMode) {
		case ScaleMode.Shrink:
			scale.y -= scaleSpeed;
			if (scale.y < 0.05) {
				scaleMode = ScaleMode.Grow;
				return;
			}
			break;

		case ScaleMode.Grow:
			scale.y += scaleSpeed;
			if (scale.y > baseScale) {
				scaleMode = ScaleMode.Shrink;
				return;
			}

			break;

		default:

			break;
		}

		transform.localScale = scale;
	}

	public void Activate(float minX, float maxX, float actY, float deacY) {
		transform.position = new Vector3(Random.Range(minX,maxX), actY);

		Image img = GetComponent<Image> ();
		int colorIndex = Random.Range (0, 3);
		
		if (colorIndex == 0) {
			img.color = new Color32 (255, 0, 0, 222);
		}
		
		if (colorIndex == 1) {
			img.color = new Color32 (50, 50, 255, 222);
		}

		if (colorIndex == 2) {
			img.color = new Color32 (255, 255, 255, 222);
		}

		// Both speeds are multiplied by this factor, derived from the activation height.
		float factor = GameEngineMath.ScaleValueWithSource (actY, 320, 640, 0.5f, 1.0f);

		rotationChange = Random.Range (-60, 60);
		fallSpeed = Random.Range (-220.0f, -170.0f) * factor;
		sideSpeed = Random.Range (-100.0f, 100.0f) * factor;

		this.baseScale = Random.Range (0.7f, 1.0f);
		this.transform.localScale = new Vector3 (this.baseScale, this.baseScale, this.baseScale);

		scaleMode = ScaleMode.Shrink;
		scaleSpeed = Random.Range (6.0f, 11.0f) * 0.02f;

		deactivationY = deacY;
	}

	void Deactivate () {
		this.gameObject.SetActive(false);
	}
}
