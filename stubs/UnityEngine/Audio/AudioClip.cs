// Stand-in for Unity's AudioClip: a named sound with a length and no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; 0 when the host gives none.</summary>
		public float length;
	}
}
