// Stand-in for Unity's Material: colour, main texture and its offset, and named vectors.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Material()
		{
		}

		/// <summary>A copy of source, named as Unity names material instances.</summary>
		public Material(Material source)
		{
			name = source.name + " (Instance)";
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			vectors = new Dictionary<string, Vector4>(source.vectors);
		}

		public Vector4 GetVector(string name)
		{
			Vector4 value;
			vectors.TryGetValue(name, out value);
			return value;
		}

		public void SetVector(string name, Vector4 value)
		{
			vectors[name] = value;
		}
	}
}
