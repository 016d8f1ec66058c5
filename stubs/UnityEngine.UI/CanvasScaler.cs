// Stand-in for Unity UI's CanvasScaler: the reference resolution the canvas is laid out for.
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
