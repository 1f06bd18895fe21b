// Stand-in for the UI add-on: localized texts from a CSV table ("KEY,Lang1,Lang2..." then one key a row).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps one row of texts per key, filled only by LoadCSV, and answers Get from the selected
/// language's column, giving back the key when it is missing, empty or no language is chosen.
/// </summary>
public static class Localization
{
	private static Dictionary<string, string[]> sTexts = new Dictionary<string, string[]>();
	private static string[] sLanguages = new string[0];
	private static string sLanguage;
	private static int sColumn = -1;

	public static string[] knownLanguages
	{
		get { return sLanguages; }
	}

	// Selecting a language re-applies every enabled UILocalize.
	public static string language
	{
		get { return sLanguage; }
		set
		{
			sLanguage = value;
			sColumn = System.Array.IndexOf(sLanguages, value);
			UILocalize.ApplyAll();
		}
	}

	// The first language is selected when the current one isn't in the table.
	public static void LoadCSV(TextAsset asset)
	{
		if (asset == null) return;
		List<List<string>> rows = ParseCSV(asset.text);
		if (rows.Count == 0) return;

		List<string> header = rows[0];
		sLanguages = header.GetRange(1, header.Count - 1).ToArray();
		sTexts = new Dictionary<string, string[]>();
		for (int i = 1; i < rows.Count; i++)
		{
			List<string> row = rows[i];
			if (row.Count == 0 || row[0].Length == 0) continue;
			var values = new string[sLanguages.Length];
			for (int j = 0; j < values.Length; j++)
			{
				values[j] = j + 1 < row.Count ? row[j + 1].Replace("\\n", "\n") : "";
			}
			sTexts[row[0]] = values;
		}

		sColumn = System.Array.IndexOf(sLanguages, sLanguage);
		if (sColumn < 0 && sLanguages.Length > 0)
		{
			sColumn = 0;
			sLanguage = sLanguages[0];
		}
	}

	public static bool Exists(string key)
	{
		return key != null && sTexts.ContainsKey(key);
	}

	public static string Get(string key)
	{
		string[] values;
		if (key != null && sColumn >= 0 && sTexts.TryGetValue(key, out values) && values[sColumn].Length > 0)
		{
			return values[sColumn];
		}
		return key;
	}

	// Fields are split on commas; a quoted field may hold commas, line breaks and doubled quotes.
	private static List<List<string>> ParseCSV(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		bool any = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
				{
					field.Append(c);
				}
				else if (i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append(text[++i]);
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
				any = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
				any = true;
			}
			else if (c == '\n')
			{
				if (any)
				{
					row.Add(field.ToString());
					rows.Add(row);
				}
				row = new List<string>();
				field.Clear();
				any = false;
			}
			else if (c != '\r')
			{
				field.Append(c);
				any = true;
			}
		}
		if (any)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
