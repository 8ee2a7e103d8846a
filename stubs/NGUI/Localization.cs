// Stand-in for NGUI's Localization: reads the key/language table from Data/Localization.txt beside the program and answers Get in the chosen language (an unknown key gives the key).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> table;
	static string[] languages;
	static int column;

	// Tab-separated: a first row "KEY" and the language names, then one row per key with its text per language.
	static void Load()
	{
		if (table != null) return;
		table = new Dictionary<string, string[]>();
		languages = new string[0];
		string path = Path.Combine(AppContext.BaseDirectory, "Data", "Localization.txt");
		if (!File.Exists(path))
		{
			Debug.LogError("Localization: no table at " + path);
			return;
		}
		foreach (string line in File.ReadAllLines(path))
		{
			if (line.Length == 0) continue;
			string[] cells = line.Split('\t');
			string[] texts = new string[cells.Length - 1];
			Array.Copy(cells, 1, texts, 0, texts.Length);
			if (cells[0] == "KEY") languages = texts;
			else table[cells[0]] = texts;
		}
	}

	// An unknown language is refused with a warning and the current one stays.
	public static string language
	{
		get { Load(); return column < languages.Length ? languages[column] : null; }
		set
		{
			Load();
			int i = Array.IndexOf(languages, value);
			if (i < 0) Debug.LogWarning("Localization: unknown language " + value);
			else column = i;
		}
	}

	// A cell left empty falls back to the first language's text.
	public static string Get(string key)
	{
		Load();
		string[] row;
		if (key == null || !table.TryGetValue(key, out row)) return key;
		if (column < row.Length && row[column].Length > 0) return row[column];
		return row.Length > 0 && row[0].Length > 0 ? row[0] : key;
	}
}
