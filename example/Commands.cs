/*
 * Runs typed test commands against the running game and answers with a line of text. Run splits
 * the line, takes a State snapshot, lets Execute do the command, then takes another snapshot and
 * adds it to the answer when the scene or a menu changed. Execute works out its target through
 * Active, which uses Find, Walk and Named to resolve a path of names or child indexes. Commands
 * that feed input then call Frames so the game reacts before the answer is built. CommandError
 * carries messages meant for the user, and Run turns them into "error: …" lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The typed commands: each runs the input it names, lets frames pass and returns what it saw.</summary>
public class Commands
{
	public const float frameTime = 1f / 60f;

	public string Run(string line)
	{
		// At most three words are kept, so the last one keeps its spaces: "type Name hello world"
		// gives ["type", "Name", "hello world"].
		string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return string.Empty;
		// Compared with the snapshot taken after the command, so only commands that change the
		// scene or a menu add a state line.
		string before = State();
		string result;
		try
		{
			result = Execute(words);
		}
		catch (CommandError e)
		{
			// Returns early, so a command that fails with a CommandError never reports a state
			// change, even a partial one.
			return "error: " + e.Message;
		}
		catch (Exception e)
		{
			// As Unity logs an exception in a click handler and plays on.
			Host.log(e.ToString());
			// Other exceptions go on to the state comparison like a normal result, so the answer
			// still shows a menu change the handler made before it threw.
			result = "exception: " + e.Message;
		}
		string after = State();
		// For example, "tapped" followed by "scene Menu, menu MenuMain" when a menu opened.
		return after != before ? result + "\n" + after : result;
	}

	string Execute(string[] words)
	{
		// Null when only the command word was typed, and Need turns that into "missing …".
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
			case "tap":
				// A shown menu covers the screen and takes the tap.
				EventSystem events = EventSystem.current;
				foreach (GameEngineMenuManager manager in UnityEngine.Object.FindObjectsOfType<GameEngineMenuManager>())
				{
					// OR-ed over every manager, so one open menu anywhere is enough to set the
					// flag for this tap.
					events.pointerOverUI |= manager.CurrentMenu != null;
				}
				Host.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
				Frames(1);
				// Cleared after the frame so the flag does not carry over into later commands.
				events.pointerOverUI = false;
				return "tapped";
			case "press":
				Host.PressButton(Need(arg, "button"));
				Frames(1);
				return "pressed " + arg;
			case "click":
				Click(Active(arg));
				return "clicked " + arg;
			case "type":
				InputField field = Component<InputField>(Active(arg));
				// With no third word the field is set to empty text, and onEndEdit below fires as
				// though the user had finished editing.
				field.text = words.Length > 2 ? words[2] : string.Empty;
				field.onEndEdit.Invoke(field.text);
				Frames(1);
				return arg + " = " + field.text;
			case "page":
				int page;
				// The page number is the third word and must parse as an integer; the second word
				// names the scroll view.
				if (words.Length < 3 || !int.TryParse(words[2], out page))
					throw new CommandError("missing page number");
				Component<GameEngineSnapScrollView>(Active(arg)).ScrollTo(page, false);
				Frames(1);
				return "paged " + arg + " to " + words[2];
			case "wait":
				float seconds;
				// Invariant culture, so "0.5" parses the same on every locale.
				if (!float.TryParse(Need(arg, "seconds"), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					throw new CommandError("not a number: " + arg);
				// Sixty frames per second: "0.5" runs 30 frames and "2" runs 120; a negative value
				// runs none.
				Frames(Mathf.RoundToInt(seconds * 60f));
				return "waited " + arg + " s";
			case "show":
				return Show(arg);
			case "menu":
				// State does not change here, so Run adds no second line.
				return State();
			case "quit":
				Application.Quit();
				return "bye";
			default:
				throw new CommandError("unknown command '" + words[0] + "' (tap, press, click, type, page, wait, show, menu, quit)");
		}
	}

	static void Frames(int count)
	{
		// Stops early once Host.quit is set, so a "wait" that runs into a quit does not keep
		// stepping.
		for (int i = 0; i < count && !Host.quit; i++)
		{
			Host.RunFrame(frameTime);
		}
	}

	static void Click(GameObject go)
	{
		Button button = Component<Button>(go);
		// Starts from the button's own flags; the loop then requires that every CanvasGroup on the
		// object or its ancestors also allows interaction.
		bool interactable = button.interactable && button.enabled;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			interactable &= group == null || group.interactable;
		}
		if (!interactable)
			throw new CommandError(go.name + " is not interactable");
		// Calls the listeners directly rather than going through the event system, which is why
		// the checks above are done by hand.
		button.onClick.Invoke();
		// The second frame starts what a scene load made.
		Frames(2);
	}

	/// <summary>The scene and the current menu of each menu manager.</summary>
	static string State()
	{
		List<string> menus = new List<string>();
		foreach (GameEngineMenuManager manager in UnityEngine.Object.FindObjectsOfType<GameEngineMenuManager>())
		{
			// One entry per manager in FindObjectsOfType order, with "none" for a manager that
			// shows no menu.
			menus.Add(manager.CurrentMenu != null ? manager.CurrentMenu.name : "none");
		}
		return "scene " + Application.loadedLevelName + ", menu " + (menus.Count == 0 ? "none" : string.Join(", ", menus.ToArray()));
	}

	static string Show(string name)
	{
		GameObject go = Find(Need(name, "object"));
		if (go == null)
			throw new CommandError("no object '" + name + "'");
		List<string> parts = new List<string>();
		Button button = go.GetComponent<Button>();
		Text[] texts = go.GetComponentsInChildren<Text>(true);
		// The object's own Text comes first; a button falls back to the first Text in its
		// children, inactive ones included.
		Text text = go.GetComponent<Text>() ?? (button != null && texts.Length > 0 ? texts[0] : null);
		TMPro.TextMeshPro mesh = go.GetComponent<TMPro.TextMeshPro>();
		InputField field = go.GetComponent<InputField>();
		// Only one text is reported, in the order Text, then TextMeshPro, then InputField.
		Behaviour shown = text != null ? text : mesh != null ? mesh : (Behaviour)field;
		if (shown != null)
			parts.Add("\"" + (text != null ? text.text : mesh != null ? mesh.text : field.text) + "\"");
		parts.Add(go.activeInHierarchy ? "active" : "inactive");
		if (shown != null && !shown.enabled)
			parts.Add("hidden");
		if (mesh != null && mesh.alpha < 1f)
			parts.Add(string.Format(CultureInfo.InvariantCulture, "alpha {0:0.##}", mesh.alpha));
		Image image = go.GetComponent<Image>();
		// Image details are skipped for objects that carry their own Text.
		if (image != null && go.GetComponent<Text>() == null)
		{
			if (!image.enabled)
				parts.Add("image off");
			if (image.sprite != null && image.sprite.name != go.name)
				parts.Add("sprite " + image.sprite.name);
			Color c = image.color;
			// Only a colour that is not opaque white is listed, to keep the usual case short.
			if (c.r != 1f || c.g != 1f || c.b != 1f || c.a != 1f)
				parts.Add(string.Format(CultureInfo.InvariantCulture, "color {0:0.##} {1:0.##} {2:0.##} {3:0.##}", c.r, c.g, c.b, c.a));
			if (button == null && image.rectTransform != null)
				parts.Add("width " + image.rectTransform.rect.width);
			if (image.fillAmount < 1f)
				parts.Add(string.Format(CultureInfo.InvariantCulture, "fill {0:0.##}", image.fillAmount));
		}
		GameEngineSnapScrollView pages = go.GetComponent<GameEngineSnapScrollView>();
		if (pages != null && pages.content.childCount > 0)
			parts.Add("page " + Mathf.RoundToInt(pages.horizontalNormalizedPosition * (pages.content.childCount - 1)) + " of " + pages.content.childCount);
		if (button != null && !button.interactable)
			parts.Add("not interactable");
		foreach (AudioSource source in go.GetComponents<AudioSource>())
		{
			if (source.clip != null)
				parts.Add((source.isPlaying ? "playing " : "stopped ") + source.clip.name + (source.mute ? " (muted)" : string.Empty));
		}
		// A button needs more than one child before its children are listed, since one child is
		// taken to be its label.
		if (go.GetComponent<Text>() == null && mesh == null && field == null && go.transform.childCount > (button != null ? 1 : 0))
			parts.Add("children " + Children(go.transform));
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null)
			parts.Add(string.Format(CultureInfo.InvariantCulture, "alpha {0:0.##}{1}", group.alpha, group.interactable ? string.Empty : " not interactable"));
		return name + ": " + string.Join(", ", parts.ToArray());
	}

	/// <summary>Each child's index and name, with the first text shown under it.</summary>
	static string Children(Transform parent)
	{
		List<string> children = new List<string>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			string label = child.name;
			// GetComponentsInChildren without true skips inactive Texts; the first non-empty one
			// becomes the label.
			foreach (Text text in child.GetComponentsInChildren<Text>())
			{
				if (text.text.Length > 0)
				{
					label += " \"" + text.text + "\"";
					break;
				}
			}
			children.Add(i + " " + label + (child.gameObject.activeSelf ? string.Empty : " (inactive)"));
		}
		return "[" + string.Join("; ", children.ToArray()) + "]";
	}

	static GameObject Active(string name)
	{
		GameObject go = Find(Need(name, "object"));
		if (go == null)
			throw new CommandError("no object '" + name + "'");
		if (!go.activeInHierarchy)
			throw new CommandError(name + " is inactive");
		return go;
	}

	/// <summary>
	/// GameObject.Find, else any object (an active one first) on that path, where a step may skip
	/// levels or be a child's index, and a name also matches its "(Clone)".
	/// </summary>
	static GameObject Find(string name)
	{
		// Tried first, so a plain active path resolves without scanning the scene.
		GameObject go = GameObject.Find(name);
		if (go != null)
			return go;
		string[] path = name.Split('/');
		GameObject inactive = null;
		// Only top-level transforms act as roots, and every transform under them, inactive ones
		// included, is tried as the start of the path.
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (root.parent != null)
				continue;
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				Transform found = Walk(t, path);
				// The first active match wins at once; the first inactive match is kept and
				// returned only if no active one turns up.
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
				if (found != null && inactive == null)
					inactive = found.gameObject;
			}
		}
		return inactive;
	}

	static Transform Walk(Transform t, string[] path)
	{
		// The first step has to name the start transform itself.
		if (!Named(t, path[0]))
			return null;
		for (int i = 1; i < path.Length && t != null; i++)
		{
			Transform next = null;
			// Any descendant may match, not only a direct child, so a step can skip levels; the
			// first match that GetComponentsInChildren returns is used.
			foreach (Transform below in t.GetComponentsInChildren<Transform>(true))
			{
				if (next == null && below != t && Named(below, path[i]))
					next = below;
			}
			int index;
			// A number counts as a child index only when no descendant has that name, and it must
			// be inside the direct children: "Buttons/2" is Buttons' third child.
			if (next == null && int.TryParse(path[i], out index) && index >= 0 && index < t.childCount)
				next = t.GetChild(index);
			// A null here ends the loop, and Walk returns null.
			t = next;
		}
		return t;
	}

	static bool Named(Transform t, string name)
	{
		// "RewardBubble" also matches the "RewardBubble(Clone)" made from a prefab.
		return t.name == name || t.name == name + "(Clone)";
	}

	static T Component<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
			throw new CommandError(go.name + " has no " + typeof(T).Name);
		return component;
	}

	static string Need(string arg, string what)
	{
		if (arg == null)
			throw new CommandError("missing " + what);
		return arg;
	}

	/// <summary>
	/// Nested and private, so only this class throws it, and Run reports its message without a
	/// stack trace.
	/// </summary>
	class CommandError : Exception
	{
		public CommandError(string message) : base(message)
		{
		}
	}
}
