// Stand-in for Unity's Texture and Sprite: named image assets with no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}
}
