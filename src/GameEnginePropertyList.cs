/*
 * Keeps typed settings in one dictionary and converts them to and from a tab-separated text form.
 * Getters cast the stored object, so each key must be read with the type it was set with. ToText
 * writes one tagged line per key, and FromText reads that text into a new list, restoring int,
 * bool and string by tag.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Typed key/value store (int, bool, string). Storing a null string removes the key.
/// </summary>
public class GameEnginePropertyList
{
	readonly Dictionary<string, object> values = new Dictionary<string, object>();

	public int getInt(string key, int defaultValue = 0)
	{
		object value;
		// A key set with another type throws InvalidCastException here, for example setBool then
		// getInt on one key.
		return values.TryGetValue(key, out value) ? (int)value : defaultValue;
	}

	public bool getBool(string key, bool defaultValue = false)
	{
		object value;
		return values.TryGetValue(key, out value) ? (bool)value : defaultValue;
	}

	public string getString(string key, string defaultValue = null)
	{
		object value;
		return values.TryGetValue(key, out value) ? (string)value : defaultValue;
	}

	public void setInt(string key, int value)
	{
		values[key] = value;
	}

	public void setBool(string key, bool value)
	{
		values[key] = value;
	}

	public void setString(string key, string value)
	{
		if (value == null)
		{
			values.Remove(key);
		}
		else
		{
			values[key] = value;
		}
	}

	public void addInt(string key, int amount)
	{
		// A missing key starts from 0: addInt("x", 5) on an empty list stores 5.
		setInt(key, getInt(key) + amount);
	}

	public void Remove(string key)
	{
		values.Remove(key);
	}

	/// <summary>
	/// One line a key: type tag (i, b or s), key and value separated by tabs; backslashes, tabs
	/// and line breaks inside keys and values are escaped.
	/// </summary>
	public string ToText()
	{
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, object> pair in values)
		{
			// Any value that is not int or bool is tagged as a string; bools are written as True
			// or False, which bool.Parse reads back.
			string tag = pair.Value is int ? "i" : pair.Value is bool ? "b" : "s";
			string value = pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : pair.Value.ToString();
			text.Append(tag).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
		}
		return text.ToString();
	}

	public static GameEnginePropertyList FromText(string text)
	{
		GameEnginePropertyList plist = new GameEnginePropertyList();
		foreach (string line in text.Split('\n'))
		{
			string[] parts = line.Split('\t');
			// Blank lines, such as the one after the final line break, split into one part and are
			// skipped.
			if (parts.Length != 3)
			{
				continue;
			}
			string key = Unescape(parts[1]);
			string value = Unescape(parts[2]);
			switch (parts[0])
			{
				case "i":
					plist.values[key] = int.Parse(value, CultureInfo.InvariantCulture);
					break;
				case "b":
					plist.values[key] = bool.Parse(value);
					break;
				// An unknown tag is read as a string; a bad int or bool value makes Parse throw.
				default:
					plist.values[key] = value;
					break;
			}
		}
		return plist;
	}

	static string Escape(string text)
	{
		// Backslashes are doubled first, so the backslashes added for tab and line breaks are not
		// doubled again.
		return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	static string Unescape(string text)
	{
		StringBuilder result = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			// A lone trailing backslash stays as it is; any other escaped character stands for
			// itself.
			if (c == '\\' && i + 1 < text.Length)
			{
				c = text[++i];
				c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
			}
			result.Append(c);
		}
		return result.ToString();
	}
}
