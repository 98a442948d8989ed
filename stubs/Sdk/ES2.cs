// Stand-in for Easy Save 2 (ES2): values saved under tags, one file per file name, under
// Application.persistentDataPath. An identifier is "file?tag=name".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
	/// <summary>Saves a string under the identifier's tag, keeping the file's other tags.</summary>
	public static void Save(string param, string identifier)
	{
		Parse(identifier, out string path, out string tag);
		var tags = ReadTags(path) ?? new Dictionary<string, string>();
		tags[tag] = param;
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonSerializer.Serialize(tags));
	}

	/// <summary>Loads the value saved under the identifier's tag; throws when there is none.</summary>
	public static T Load<T>(string identifier)
	{
		Parse(identifier, out string path, out string tag);
		var tags = ReadTags(path);
		if (tags == null) throw new FileNotFoundException("ES2: no saved file for '" + identifier + "'.", path);
		if (!tags.TryGetValue(tag, out string text)) throw new KeyNotFoundException("ES2: the file of '" + identifier + "' has no tag '" + tag + "'.");
		return (T)(object)text;
	}

	/// <summary>True when the file exists and holds the identifier's tag.</summary>
	public static bool Exists(string identifier)
	{
		Parse(identifier, out string path, out string tag);
		var tags = ReadTags(path);
		return tags != null && tags.ContainsKey(tag);
	}

	/// <summary>Splits "file?tag=name" into the file's path and the tag ("" when there is none).</summary>
	static void Parse(string identifier, out string path, out string tag)
	{
		if (string.IsNullOrEmpty(identifier)) throw new ArgumentException("ES2: an identifier is needed.");
		string file = identifier;
		tag = "";
		int q = identifier.IndexOf('?');
		if (q >= 0)
		{
			file = identifier.Substring(0, q);
			foreach (var part in identifier.Substring(q + 1).Split('&'))
				if (part.StartsWith("tag=", StringComparison.Ordinal)) tag = part.Substring(4);
		}
		path = Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
	}

	static Dictionary<string, string> ReadTags(string path)
	{
		if (!File.Exists(path)) return null;
		return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
	}
}
