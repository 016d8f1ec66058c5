/*
 * Lowers the text's alpha by delta every frame, a fixed step per frame rather than per second,
 * until Fade sets the rate to zero.
 */
using UnityEngine;
using TMPro;

public class TextMeshProFadeOut : MonoBehaviour 
{
	private TextMeshPro textMeshPro = null;
	public float delta = 0f;

	void Awake () 
	{
		textMeshPro = GetComponent<TextMeshPro>();
	}
	
	public void Fade(float delta_)
	{
		delta = delta_;
	}

	void Update ()
	{
		Color newColor = textMeshPro.color;
		newColor.a -= delta;
		textMeshPro.color = newColor;
	}
}
