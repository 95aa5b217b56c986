// Replacement for the anti-cheat library's types and prefs (CodeStage.AntiCheat.ObscuredTypes), a
// store asset that no registry serves. Values are kept plainly, with no obscuring; ObscuredPrefs
// saves every change at once to ObscuredPrefs.txt in the working directory.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredFloat
    {
        readonly float value;

        ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat value) => value.value;

        public override string ToString() => value.ToString();
    }

    public struct ObscuredInt
    {
        readonly int value;

        ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;

        public override string ToString() => value.ToString();
    }

    /// <summary>Saved values by key; a missing key reads 0.</summary>
    public static class ObscuredPrefs
    {
        const string FileName = "ObscuredPrefs.txt";
        static readonly Dictionary<string, string> values = File.Exists(FileName)
            ? File.ReadLines(FileName).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out string text) ? float.Parse(text, CultureInfo.InvariantCulture) : 0;
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out string text) ? int.Parse(text, CultureInfo.InvariantCulture) : 0;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        static void Set(string key, string text)
        {
            values[key] = text;
            File.WriteAllLines(FileName, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
