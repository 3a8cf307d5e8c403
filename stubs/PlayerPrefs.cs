// Stand-in for Unity's PlayerPrefs: the values are kept as key=value lines in the file that the environment variable
// PLAYERPREFS names, else PlayerPrefs.txt in the working folder, read on first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> data;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") is string path && path != "" ? path : "PlayerPrefs.txt";

        static Dictionary<string, string> Data => data ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l.Split('=')[0], l => l.Split('=')[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Data[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(FilePath, Data.Select(p => p.Key + "=" + p.Value));
    }
}
