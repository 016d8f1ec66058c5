// Stand-in only (no Unity counterpart): what Unity's player does for the game: scenes, prefabs, frames and input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;
		static float fixedTime;

		public static bool quit;
		public static Action<string> log = Console.WriteLine;

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Runs build; the objects it makes wake (Awake, OnEnable) only after it returns, in creation order.</summary>
		public static void Build(Action build)
		{
			World.building++;
			try
			{
				build();
			}
			finally
			{
				World.building--;
			}
			if (World.building == 0)
			{
				World.SyncAll();
			}
		}

		/// <summary>Moves a hierarchy out of the scene: not found, never woken, kept across loads; Instantiate copies it in.</summary>
		public static GameObject MakePrefab(GameObject root)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.prefab = true;
			}
			World.objects.RemoveAll(go => go.prefab);
			World.behaviours.RemoveAll(b => b.owner.prefab);
			World.prefabs.Add(root);
			return root;
		}

		public static void RegisterResource(string name, Object asset)
		{
			resources[name] = asset;
		}

		/// <summary>Loads at once: destroys what is not DontDestroyOnLoad, then runs the scene's builder through Build.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			pendingLoad = null;
			if (!scenes.TryGetValue(name, out Action build))
			{
				throw new ArgumentException("No scene is registered as " + name);
			}
			foreach (GameObject go in World.objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.persistent)
				{
					World.DestroyNow(go);
				}
			}
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0f;
			Build(build);
		}

		/// <summary>One frame of deltaTime seconds (unscaled), in Unity's order.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.frameCount++;
			float scaled = deltaTime * Time.timeScale;
			Time.time += scaled;
			Time.timeSinceLevelLoad += scaled;
			Time.deltaTime = scaled;
			World.StartAll();
			fixedTime += scaled;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				World.Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			World.StartAll();
			World.Each("Update");
			World.RunInvokes();
			World.RunCoroutines();
			Animator.UpdateAll(scaled);
			World.Each("LateUpdate");
			World.Each("OnGUI");
			World.DestroyDue();
			Input.Clear();
			if (pendingScene != null && (pendingLoad == null || pendingLoad.allowSceneActivation))
			{
				AsyncOperation load = pendingLoad;
				LoadScene(pendingScene);
				if (load != null)
				{
					load.isDone = true;
					load.progress = 1f;
				}
			}
		}

		public static void PressButton(string name)
		{
			Input.buttons.Add(name);
		}

		/// <summary>A touch (phase Began) and mouse button 0 down during the next frame.</summary>
		public static void Tap(Vector2 screenPosition)
		{
			Input.touchList = new[] { new Touch { phase = TouchPhase.Began, position = screenPosition } };
			Input.mouseDown = true;
		}

		/// <summary>Ends the whole world (DontDestroyOnLoad objects and prefabs too), scenes, resources, time and input.</summary>
		public static void Reset()
		{
			foreach (GameObject go in World.objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					World.DestroyNow(go);
				}
			}
			World.objects.ForEach(World.Kill);
			World.prefabs.ForEach(p => Array.ForEach(p.GetComponentsInChildren<Transform>(true), t => World.Kill(t.gameObject)));
			World.objects.Clear();
			World.behaviours.Clear();
			World.prefabs.Clear();
			World.invokes.Clear();
			World.coroutines.Clear();
			World.doomed.Clear();
			World.building = Time.frameCount = 0;
			scenes.Clear();
			resources.Clear();
			pendingScene = null;
			pendingLoad = null;
			fixedTime = 0f;
			quit = false;
			Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Input.Clear();
			Application.loadedLevelName = null;
			Application.lastOpenedURL = null;
		}
	}
}
