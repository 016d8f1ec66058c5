// Stand-in for Unity UI's ScrollRect: the content and its scroll positions (0 to 1); nothing is laid out.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public float horizontalNormalizedPosition;
		public float verticalNormalizedPosition = 1f;
	}
}
