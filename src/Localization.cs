using System.Collections.Generic;

/// <summary>
/// The game's texts by key, in English.
/// </summary>
public static class Localization
{
	static Dictionary<string, string> texts = new Dictionary<string, string> {
		{ "pause", "Pause" },
		{ "setting", "Settings" }
	};

	public static string getText (string key) {
		string text;
		return texts.TryGetValue (key, out text) ? text : key;
	}
}
