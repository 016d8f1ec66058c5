// Stand-in for Unity's RectTransform: a UI transform with a size around its centre.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal
		}

		public Vector2 sizeDelta { get; set; }

		public Rect rect
		{
			get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); }
		}

		/// <summary>The position in the parent's plane (x and y of localPosition).</summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			sizeDelta = new Vector2(size, sizeDelta.y);
		}
	}
}
