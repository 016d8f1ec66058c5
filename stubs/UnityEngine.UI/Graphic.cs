// Stand-in for Unity UI's Graphic: the base of Text and Image (a tint and the RectTransform).
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);

		/// <summary>UI objects have a RectTransform: one replaces the plain Transform on first use.</summary>
		public RectTransform rectTransform
		{
			get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
		}
	}
}
