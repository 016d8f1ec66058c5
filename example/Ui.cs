using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Small builders for scene objects, as the editor would lay them out.</summary>
public static class Ui
{
	/// <summary>A new GameObject under parent (or at the scene root when parent is null).</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>A new child carrying component T.</summary>
	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>A UI child: a GameObject with a RectTransform of the given size.</summary>
	public static GameObject Panel(GameObject parent, string name, float width = 100f, float height = 100f)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		return go;
	}

	public static Text Text(GameObject parent, string name, string text = "")
	{
		Text t = Panel(parent, name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(GameObject parent, string name, float width = 100f, float height = 100f)
	{
		Image image = Panel(parent, name, width, height).AddComponent<Image>();
		image.sprite = Sprite(name);
		return image;
	}

	/// <summary>A button with an Image and a child Text "Text"; onClick may be null.</summary>
	public static Button Button(GameObject parent, string name, UnityAction onClick = null, string label = "")
	{
		GameObject go = Panel(parent, name);
		Button button = go.AddComponent<Button>();
		button.image = go.AddComponent<Image>();
		Text(go, "Text", label);
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>The child Text "Text" of a button made by Button.</summary>
	public static Text Label(Button button)
	{
		return button.transform.Find("Text").GetComponent<Text>();
	}

	public static CanvasGroup CanvasGroup(GameObject parent, string name)
	{
		return Panel(parent, name).AddComponent<CanvasGroup>();
	}

	public static Sprite Sprite(string name = "")
	{
		Sprite sprite = new Sprite();
		sprite.name = name;
		return sprite;
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	public static Material Material(string name = "")
	{
		Material material = new Material();
		material.name = name;
		return material;
	}
}
