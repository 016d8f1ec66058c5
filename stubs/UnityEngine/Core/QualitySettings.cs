// Stand-in for Unity's QualitySettings: the current quality level number.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level = 2;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = index;
		}
	}
}
