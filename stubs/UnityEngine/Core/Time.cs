// Stand-in for Unity's Time: game time advanced by Host.RunFrame, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float timeSinceLevelLoad { get; internal set; }

		public static int frameCount { get; internal set; }
	}
}
