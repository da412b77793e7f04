// Stand-in for Unity's PlayerPrefs: values kept by key; Save() writes them to a plain key=value text
// file, which is read back at the next start.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine;

public static class PlayerPrefs
{
    public static string path = "PlayerPrefs.txt";

    private static Dictionary<string, string> values;

    private static Dictionary<string, string> Values
    {
        get
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int split = line.IndexOf('=');
                        values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            return values;
        }
    }

    // Drops what is held in memory, so the next read comes from the file.
    internal static void Reload()
    {
        values = null;
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        string value;
        return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        string value;
        return Values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        string value;
        return Values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        Values[key] = value.ToString(CultureInfo.InvariantCulture);
    }

    public static void SetFloat(string key, float value)
    {
        Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writing to disk happens only here; Unity also saves prefs by itself when the application
    /// quits.
    /// </summary>
    public static void Save()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pair in Values)
        {
            lines.Add(pair.Key + "=" + pair.Value);
        }
        File.WriteAllLines(path, lines);
    }
}
