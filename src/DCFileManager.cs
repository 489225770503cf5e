using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A named file and its data. FileBody is the live object the game changes; text holds the file's
/// JSON until a reader gives it a type.
/// </summary>
public class DCFileData
{
	public string name;
	public object FileBody;
	public string text;

	public DCFileData(string name)
	{
		this.name = name;
	}
}

/// <summary>
/// Cache of named file data, each kept as JSON in Application.persistentDataPath (name + ".json").
/// Every reader of a name gets the same cached body, so writing the name saves what they changed.
/// </summary>
public static class DCFileManager
{
	static Dictionary<string, DCFileData> cache = new Dictionary<string, DCFileData>();

	// Constructors such as TimeAttackData's fill lists; reading replaces them instead of appending.
	static readonly JsonSerializerSettings readSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

	static string GetPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".json");
	}

	/// <summary>
	/// The cached entry of the name. An uncached name, or any name when reload is set, is read
	/// from its file again, and its body is made anew by the next readFileBodyT.
	/// </summary>
	public static DCFileData getFileData(string name, bool reload)
	{
		DCFileData data;
		if (!cache.TryGetValue(name, out data) || reload)
		{
			if (data == null)
			{
				data = new DCFileData(name);
				cache[name] = data;
			}
			data.FileBody = null;
			string path = GetPath(name);
			data.text = File.Exists(path) ? File.ReadAllText(path) : null;
		}
		return data;
	}

	/// <summary>
	/// The cached body of the name, read from its file or made new when there is no file or it
	/// cannot be read.
	/// </summary>
	public static T readFileBodyT<T>(string name) where T : new()
	{
		DCFileData data = getFileData(name, false);
		if (!(data.FileBody is T))
		{
			T body = default(T);
			if (!string.IsNullOrEmpty(data.text))
			{
				try
				{
					body = StringToObject<T>(data.text);
				}
				catch (JsonException e)
				{
					Debug.Log("DCFileManager: " + name + " unreadable, made anew: " + e.Message);
				}
			}
			data.FileBody = body != null ? body : new T();
			data.text = null;
		}
		return (T)data.FileBody;
	}

	/// <summary>
	/// Writes the cached body of the name to its file, making the folder if needed. With safe the
	/// JSON goes to a temporary file first, which then replaces the old one, so a failed write
	/// never leaves a cut file.
	/// </summary>
	public static void writeCacheFile(string name, bool safe)
	{
		DCFileData data;
		if (!cache.TryGetValue(name, out data) || data.FileBody == null) return;

		string path = GetPath(name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		string json = JsonConvert.SerializeObject(data.FileBody);
		if (safe)
		{
			File.WriteAllText(path + ".tmp", json);
			File.Move(path + ".tmp", path, true);
		}
		else
		{
			File.WriteAllText(path, json);
		}
	}

	public static T StringToObject<T>(string json)
	{
		return JsonConvert.DeserializeObject<T>(json, readSettings);
	}

	public static byte[] ToByteArray<T>(T obj)
	{
		return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
	}

	public static T ByteArrayToObject<T>(byte[] bytes)
	{
		return StringToObject<T>(Encoding.UTF8.GetString(bytes));
	}
}
