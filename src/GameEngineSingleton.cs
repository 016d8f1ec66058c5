using UnityEngine;

/// <summary>
/// One instance of T, kept across scene loads: an existing one is used first, else it is made from
/// the Resources prefab named by T's [Prefab] attribute, else on a new GameObject named after T.
/// A destroyed instance is made again on the next access.
/// </summary>
public class GameEngineSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType<T>();
				if (instance == null)
				{
					instance = Create();
				}
				Object.DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public static void Initialize()
	{
		_ = Instance;
	}

	static T Create()
	{
		object[] attributes = typeof(T).GetCustomAttributes(typeof(PrefabAttribute), true);
		if (attributes.Length > 0)
		{
			Object prefab = Resources.Load(((PrefabAttribute)attributes[0]).name);
			if (prefab != null)
			{
				return ((GameObject)Object.Instantiate(prefab)).GetComponent<T>();
			}
		}
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
