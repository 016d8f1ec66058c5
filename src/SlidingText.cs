/*
 * Scrolls a ScrollRect horizontally in a loop; speed is the seconds one full pass takes, e.g. 5
 * adds 0.2 per second, and it jumps back to 0 at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidingText : MonoBehaviour
{
	public float speed = 5.0f;

	private ScrollRect scrollRect = null;

	void Awake () 
	{
		scrollRect = GetComponent<ScrollRect>();
	}

	void Update ()
	{
		scrollRect.horizontalNormalizedPosition += Time.deltaTime/speed;

		if(scrollRect.horizontalNormalizedPosition >= 0.999)
		{
			scrollRect.horizontalNormalizedPosition = 0;
		}
	}
}
