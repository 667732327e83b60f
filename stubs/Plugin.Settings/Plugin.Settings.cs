// Stand-in for Xam.Plugins.Settings: a typed key/value store kept in the JSON file Plugin.Settings.json in
// the app's data folder (Environment.SpecialFolder.Personal, which is $HOME/Documents on .NET for Linux and
// is created when missing), read on every access and rewritten on every change, so values survive restarts;
// written from EvroTro's call sites only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>A stored value is returned when its text parses as the asked type; otherwise the caller's default.</summary>
    public interface ISettings
    {
        int GetValueOrDefault(string key, int defaultValue);

        bool GetValueOrDefault(string key, bool defaultValue);

        double GetValueOrDefault(string key, double defaultValue);

        string GetValueOrDefault(string key, string defaultValue);

        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        bool AddOrUpdateValue(string key, int value);

        bool AddOrUpdateValue(string key, bool value);

        bool AddOrUpdateValue(string key, double value);

        bool AddOrUpdateValue(string key, string value);

        bool AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    internal sealed class FileSettings : ISettings
    {
        private static readonly object Gate = new object();
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public int GetValueOrDefault(string key, int defaultValue) =>
            int.TryParse(Read(key), NumberStyles.Integer, Inv, out var v) ? v : defaultValue;

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            bool.TryParse(Read(key), out var v) ? v : defaultValue;

        public double GetValueOrDefault(string key, double defaultValue) =>
            double.TryParse(Read(key), NumberStyles.Float, Inv, out var v) ? v : defaultValue;

        public string GetValueOrDefault(string key, string defaultValue) => Read(key) ?? defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue) =>
            long.TryParse(Read(key), NumberStyles.Integer, Inv, out var v) ? DateTime.FromBinary(v) : defaultValue;

        public bool AddOrUpdateValue(string key, int value) => Write(key, value.ToString(Inv));

        public bool AddOrUpdateValue(string key, bool value) => Write(key, value.ToString(Inv));

        public bool AddOrUpdateValue(string key, double value) => Write(key, value.ToString("R", Inv));

        public bool AddOrUpdateValue(string key, string value) => Write(key, value);

        public bool AddOrUpdateValue(string key, DateTime value) => Write(key, value.ToBinary().ToString(Inv));

        private static string FilePath
        {
            get
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
                return Path.Combine(string.IsNullOrEmpty(folder) ? AppContext.BaseDirectory : folder, "Plugin.Settings.json");
            }
        }

        private static string Read(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            lock (Gate)
            {
                return Load(FilePath).TryGetValue(key, out var text) ? text : null;
            }
        }

        /// <summary>Stores the value's text (null removes the key) and rewrites the file through a temporary copy.</summary>
        private static bool Write(string key, string text)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            lock (Gate)
            {
                var path = FilePath;
                var values = Load(path);
                if (text == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = text;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var temporary = path + ".tmp";
                File.WriteAllText(temporary, JsonSerializer.Serialize(values));
                File.Move(temporary, path, true);
                return true;
            }
        }

        private static Dictionary<string, string> Load(string path)
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }

            try
            {
                return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
            }
            catch (JsonException)
            {
                // A damaged file reads as empty, so every key answers the caller's default until rewritten.
                return new Dictionary<string, string>();
            }
        }
    }
}
