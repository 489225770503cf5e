using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

/// <summary>
/// Texts by key from the strings table shipped with the code (Localization.json, one table per
/// language code). A language without a table reads English; a missing key reads as the key.
/// </summary>
public static class Localization
{
	public static string language = "en";

	static Dictionary<string, Dictionary<string, string>> tables;

	public static string Get(string key)
	{
		if (tables == null) tables = LoadTables();

		Dictionary<string, string> table;
		string text;
		if (language != null && tables.TryGetValue(language, out table) && table.TryGetValue(key, out text)) return text;
		if (tables.TryGetValue("en", out table) && table.TryGetValue(key, out text)) return text;
		return key;
	}

	static Dictionary<string, Dictionary<string, string>> LoadTables()
	{
		Assembly assembly = typeof(Localization).Assembly;
		string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("Localization.json"));
		if (resource == null) return new Dictionary<string, Dictionary<string, string>>();

		using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
		{
			return JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(reader.ReadToEnd());
		}
	}
}
