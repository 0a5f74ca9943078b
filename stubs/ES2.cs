// Small working replacement of Easy Save 2: one JSON file a key in a folder that a test can point elsewhere.
using System.IO;
using System.Text.Json;

public static class ES2
{
	public static string folder = "saves";
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	static string File(string key) { return Path.Combine(folder, key + ".json"); }

	public static void Save<T>(T data, string key)
	{
		Directory.CreateDirectory(folder);
		System.IO.File.WriteAllText(File(key), JsonSerializer.Serialize(data, options));
	}

	public static T Load<T>(string key) { return JsonSerializer.Deserialize<T>(System.IO.File.ReadAllText(File(key)), options); }

	public static bool Exists(string key) { return System.IO.File.Exists(File(key)); }
}
