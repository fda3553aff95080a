using System.IO;
using UnityEngine;

/// <summary>
/// Saves one value a key, in a file of that name under Application.persistentDataPath.
/// </summary>
public static class SerializationManager
{
	public static void SaveFile(string key, object value)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		// A string is saved as it is, any other value as JSON.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, key), value as string ?? JsonUtility.ToJson(value));
	}

	public static string ReadFileString(string key, string fallback)
	{
		string path = Path.Combine(Application.persistentDataPath, key);
		return File.Exists(path) ? File.ReadAllText(path) : fallback;
	}
}
