/*
 * Scrolls a vertical ScrollRect on this object while named input buttons are held, moving speed
 * normalized units per second; the default speed of 0 does not scroll.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectController : MonoBehaviour 
{
	public string scrollUp = "UIScrollUp";
	public string scrollDown = "UIScrollDown";

	public float speed = 0f;
	private ScrollRect scrollRect = null;

	void Start () 
	{
		scrollRect = GetComponent<ScrollRect>();
	}
	
	void Update () 
	{
		if(GameEngineSingleton<GameEngineInput>.Instance.GetButton(scrollUp))
		{
			scrollRect.verticalNormalizedPosition += Time.deltaTime * speed;
		}
		
		if(GameEngineSingleton<GameEngineInput>.Instance.GetButton(scrollDown))
		{
			scrollRect.verticalNormalizedPosition -= Time.deltaTime * speed;
		}
	}
}
