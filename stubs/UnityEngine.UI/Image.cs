// Stand-in for Unity UI's Image: holds the sprite and fill; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
