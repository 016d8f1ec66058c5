// Stand-in for Unity UI's Text: holds the string; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
