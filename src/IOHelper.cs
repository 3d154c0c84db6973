using System.IO;
using LitJson;

/// <summary>
/// Reads and writes objects as JSON files (LitJson), creating folders as needed.
/// </summary>
public static class IOHelper
{
    public static bool IsFileExists(string path)
    {
        return !string.IsNullOrEmpty(path) && File.Exists(path);
    }

    public static void SetData(string path, object obj)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        File.WriteAllText(path, JsonMapper.ToJson(obj));
    }

    public static T GetData<T>(string path)
    {
        return JsonMapper.ToObject<T>(File.ReadAllText(path));
    }
}
