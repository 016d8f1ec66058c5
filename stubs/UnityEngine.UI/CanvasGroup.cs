// Stand-in for Unity's CanvasGroup: a group alpha kept within 0 to 1, and whether its UI takes input.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		float groupAlpha = 1f;
		public bool interactable = true;

		public float alpha
		{
			get { return groupAlpha; }
			set { groupAlpha = Mathf.Clamp01(value); }
		}
	}
}
