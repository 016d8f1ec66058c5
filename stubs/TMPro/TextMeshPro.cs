// Stand-in for TextMesh Pro's 3D text component: holds the text and its colour.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text;
		public Color color = new Color(1f, 1f, 1f, 1f);

		public float alpha
		{
			get { return color.a; }
			set { color.a = value; }
		}
	}
}
