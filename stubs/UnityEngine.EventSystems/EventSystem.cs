// Stand-in for Unity's EventSystem: the current one, the selected object, and whether the pointer is over UI.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		/// <summary>Stand-in only: the host's taps are outside the UI unless this is set.</summary>
		public bool pointerOverUI;

		GameObject selected;

		public GameObject currentSelectedGameObject
		{
			get { return selected; }
		}

		void OnEnable()
		{
			if (current == null)
			{
				current = this;
			}
		}

		void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			this.selected = selected;
		}

		public bool IsPointerOverGameObject()
		{
			return pointerOverUI;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return pointerOverUI;
		}
	}
}
