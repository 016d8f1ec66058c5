// Stand-in for Unity's Debug: log lines go to Host.log.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Host.log("" + message);
		}

		public static void LogError(object message)
		{
			Host.log("Error: " + message);
		}
	}
}
