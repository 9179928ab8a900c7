using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Telvibex.Common.App.Settings
{
    /// <summary>
    /// The user's settings: the defaults ship with the program (UserSettings.defaults.txt beside the
    /// program), the user's own values are kept in %APPDATA%\PolCycleTime\UserSettings.txt and win over
    /// the defaults. Both files hold one "Key=Value" line per setting; values are stored as invariant text.
    /// </summary>
    public static class UserSettingsProvider
    {
        public const string DefaultsFileName = "UserSettings.defaults.txt";

        private static readonly object Lock = new object();
        private static Dictionary<string, string> _values;

        public static string UserSettingsFilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PolCycleTime", "UserSettings.txt");

        public static string DefaultsFilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefaultsFileName);

        /// <summary>
        /// The stored text, or null when the key is unknown.
        /// </summary>
        public static string GetValue(string key)
        {
            lock (Lock)
            {
                return Values.TryGetValue(key, out var value) ? value : null;
            }
        }

        /// <summary>
        /// The stored text converted to T; an unknown key gives default(T).
        /// </summary>
        public static T GetValue<T>(string key)
        {
            var value = GetValue(key);
            if (value == null)
                return default;

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static void SetValue<T>(string key, T value)
        {
            lock (Lock)
            {
                Values[key] = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Writes every setting to the user's file.
        /// </summary>
        public static void Save()
        {
            lock (Lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(UserSettingsFilePath));
                File.WriteAllLines(UserSettingsFilePath, Values.Select(m => $"{m.Key}={m.Value}"), Encoding.UTF8);
            }
        }

        /// <summary>
        /// Null when the setting is missing.
        /// </summary>
        public static bool? UserIsTelvibexDeveloper()
        {
            var value = GetValue("UserIsTelvibexDeveloper");
            return bool.TryParse(value, out var result) ? result : (bool?)null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    var values = new Dictionary<string, string>();
                    Read(DefaultsFilePath, values);
                    Read(UserSettingsFilePath, values);
                    _values = values;
                }

                return _values;
            }
        }

        private static void Read(string filePath, Dictionary<string, string> values)
        {
            if (!File.Exists(filePath))
                return;

            foreach (var line in File.ReadAllLines(filePath, Encoding.UTF8))
            {
                var separator = line.IndexOf('=');
                if (separator <= 0 || line.TrimStart().StartsWith("#"))
                    continue;
                values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }
    }
}
