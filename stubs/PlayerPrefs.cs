// Stand-in for the Unity engine, which does not run here: the keys are kept in a plain file
// beside the program, read and written at each call, so a save outlives the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
public static class PlayerPrefs
{
    private static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

    public static void SetString(string key, string value)
    {
        Dictionary<string, string> prefs = Read();
        prefs[key] = value;
        File.WriteAllText(path, JsonSerializer.Serialize(prefs));
    }

    public static string GetString(string key, string defaultValue)
    {
        string value;
        return Read().TryGetValue(key, out value) ? value : defaultValue;
    }

    private static Dictionary<string, string> Read()
    {
        if (!File.Exists(path))
        {
            return new Dictionary<string, string>();
        }
        return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
    }
}
}
