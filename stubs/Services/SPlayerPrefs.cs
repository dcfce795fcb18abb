// Stand-in for SPlayerPrefs (secured PlayerPrefs): keys and values in prefs.json in
// Application.persistentDataPath, written on every change, so a save survives a restart. Not encrypted.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class SPlayerPrefs
{
    private static Dictionary<string, string> values;
    private static string folder;

    /// <summary>
    /// Loaded on first use, and again when the data folder changes (another run or test).
    /// </summary>
    private static Dictionary<string, string> Values
    {
        get
        {
            if (values == null || folder != Application.persistentDataPath)
            {
                folder = Application.persistentDataPath;
                string path = Path.Combine(folder, "prefs.json");
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
            }
            return values;
        }
    }

    public static bool HasKey(string key) => Values.ContainsKey(key);

    public static void DeleteKey(string key)
    {
        Values.Remove(key);
        Save();
    }

    public static void DeleteAll()
    {
        Values.Clear();
        Save();
    }

    public static void Save()
    {
        string json = JsonSerializer.Serialize(Values);
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "prefs.json"), json);
    }

    public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string value) ? value : defaultValue;

    public static void SetString(string key, string value)
    {
        Values[key] = value;
        Save();
    }

    public static bool GetBool(string key, bool defaultValue) =>
        Values.TryGetValue(key, out string value) && bool.TryParse(value, out bool result) ? result : defaultValue;

    public static void SetBool(string key, bool value) => SetString(key, value.ToString());

    public static float GetFloat(string key, float defaultValue) =>
        Values.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;

    public static void SetFloat(string key, float value) => SetString(key, value.ToString("R", CultureInfo.InvariantCulture));

    public static int GetInt(string key, int defaultValue) =>
        Values.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;

    public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
}
