using System.IO;

/// <summary>
/// One file per key under the writable folder.
/// </summary>
public static class Storage
{
	public static string ReadConfig(string key, string defaultValue)
	{
		string path = utils.GetWritablePath (key);
		return File.Exists (path) ? File.ReadAllText (path) : defaultValue;
	}

	public static void WriteConfig(string key, string value)
	{
		Directory.CreateDirectory (utils.GetWritablePath (string.Empty));
		File.WriteAllText (utils.GetWritablePath (key), value);
	}
}
