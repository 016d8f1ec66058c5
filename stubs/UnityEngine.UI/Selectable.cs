// Stand-in for Unity UI's Selectable: the base of Button and InputField.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public Image image;
	}
}
