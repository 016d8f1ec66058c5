// Stand-in for Unity's LineRenderer: the line's points; nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public int positionCount
		{
			get { return positions.Length; }
			set { System.Array.Resize(ref positions, value); }
		}

		/// <summary>Sets a point; an index past positionCount is ignored, as Unity does after its error.</summary>
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < positions.Length)
			{
				positions[index] = position;
			}
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
	}
}
