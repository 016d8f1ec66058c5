// Stand-in for Unity's Screen: a fixed 1280x720 landscape screen.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		LandscapeLeft = 3
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static ScreenOrientation orientation
		{
			get { return ScreenOrientation.LandscapeLeft; }
		}
	}
}
