// Stand-in for NGUI's Localization: reads the game's table Localization.csv (KEY,English,Chinese,TC),
// which ships next to the assemblies, and looks keys up in the current language's column.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Localization
{
	/// <summary>The current language: a column name of the table ("English", "Chinese" or "TC").</summary>
	public static string language = "English";

	static string[] mLanguages;
	static Dictionary<string, string[]> mDictionary;

	/// <summary>The text of key in the current language; the key itself when the table lacks it.</summary>
	public static string Get(string key)
	{
		if (mDictionary == null) Load(Path.Combine(AppContext.BaseDirectory, "Localization.csv"));
		int column = Array.IndexOf(mLanguages, language);
		string[] row;
		if (key != null && column >= 0 && mDictionary.TryGetValue(key, out row) && column < row.Length) return row[column];
		return key;
	}

	static void Load(string path)
	{
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		if (!File.Exists(path)) return;
		foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
		{
			string[] fields = ParseLine(line);
			if (mLanguages.Length == 0) mLanguages = fields;
			else if (fields.Length > 0 && fields[0] != "") mDictionary[fields[0]] = fields;
		}
	}

	/// <summary>Splits one CSV line; fields may be quoted, with "" for a quote inside.</summary>
	static string[] ParseLine(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
			else if (c == '"') quoted = !quoted;
			else if (c == ',' && !quoted) { fields.Add(field.ToString()); field.Clear(); }
			else field.Append(c);
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}
