/*
 * Looks up a string by key in a tab-separated table loaded on first use. A Chinese system language
 * picks the third column, any other the second, and a missing key returns the default. Lines with
 * fewer than three fields are ignored, and a repeated key keeps its last line.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Strings from Res.DATA_LOCALIZATION, a line each: key, English, Chinese, tab-separated.
/// </summary>
public static class Localization
{
	static Dictionary<string, string[]> table;

	public static string getCurFlag()
	{
		return Application.systemLanguage == SystemLanguage.Chinese ? "China" : "English";
	}

	public static string getLocalString(string key, string defaultValue)
	{
		if (table == null) {
			table = new Dictionary<string, string[]> ();
			foreach (string line in Resources.Load<TextAsset> (Res.DATA_LOCALIZATION).text.Split ('\n')) {
				string[] p = line.TrimEnd ('\r').Split ('\t');
				if (p.Length >= 3) {
					table [p [0]] = p;
				}
			}
		}
		string[] row;
		return table.TryGetValue (key, out row) ? row [getCurFlag () == "China" ? 2 : 1] : defaultValue;
	}
}
