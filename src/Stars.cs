/*
 * Shows a star rating: SetStars(2) with three images sets the first two to the active sprite and
 * the rest inactive; Awake starts all stars inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stars : MonoBehaviour
{
	public Image[] imageStars = null;
	public Sprite spriteStarActive = null;
	public Sprite spriteStarInactive = null;

	void Awake ()
	{
		foreach(Image image in imageStars)
		{
			image.sprite = spriteStarInactive;
		}
	}

	public void SetStars (int stars)
	{
		for(int i=0;i<imageStars.Length;i++)
		{
			if(i < stars)
			{
				imageStars[i].sprite = spriteStarActive;
			}
			else
			{
				imageStars[i].sprite = spriteStarInactive;
			}
		}
	}
}
