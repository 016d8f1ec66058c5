// Stand-in for Unity's Application: scene loading, paths, the store link and quitting.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), identifier);
		/// <summary>Stand-in only: the last URL given to OpenURL.</summary>
		public static string lastOpenedURL;

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string identifier
		{
			get { return "com.example.basejump"; }
		}

		public static string loadedLevelName { get; internal set; }

		/// <summary>The scene switches at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Host.pendingScene = name;
			Host.pendingLoad = null;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Host.pendingScene = name;
			Host.pendingLoad = new AsyncOperation { progress = 0.9f };
			return Host.pendingLoad;
		}

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Host.log("OpenURL: " + url);
		}

		public static void Quit()
		{
			Host.quit = true;
		}
	}
}
