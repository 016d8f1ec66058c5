// Stand-in for Unity's Resources: assets the host registered by name.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			Host.resources.TryGetValue(path, out Object asset);
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
