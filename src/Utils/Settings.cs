/*
 * Stores a start counter and three yes-no flags as Name=Value lines in settings.txt, in a
 * VideokeSB folder under local application data. Nothing is cached. Every getter reads and parses
 * the whole file. Every setter reads it, replaces one entry and writes all lines back, so entries
 * it doesn't touch are kept. A name missing from the file, or a file not there yet, gives the
 * getter's default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace VideokeSB.Utils
{
    /// <summary>
    /// The app's settings, one "Name=Value" a line in the app's data folder, so they survive a
    /// restart.
    /// </summary>
    public static class Settings
    {
        public static string DataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VideokeSB");

        private static string FilePath => Path.Combine(DataFolder, "settings.txt");

        public static int AppStartCount
        {
            get => Get(nameof(AppStartCount), 0);
            set => Set(nameof(AppStartCount), value);
        }

        public static bool HasRated
        {
            get => Get(nameof(HasRated), false);
            set => Set(nameof(HasRated), value);
        }

        public static bool NeverShowRatingQuestion
        {
            get => Get(nameof(NeverShowRatingQuestion), false);
            set => Set(nameof(NeverShowRatingQuestion), value);
        }

        public static bool NeverShowTutorial
        {
            get => Get(nameof(NeverShowTutorial), false);
            set => Set(nameof(NeverShowTutorial), value);
        }

        private static T Get<T>(string name, T defaultValue)
        {
            // Parsed with the invariant culture to match Set, so a stored "True" gives true; text
            // that does not parse as T throws.
            return Read().TryGetValue(name, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
        }

        private static void Set<T>(string name, T value)
        {
            var values = Read();
            values[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            Directory.CreateDirectory(DataFolder);
            File.WriteAllLines(FilePath, values.Select(x => x.Key + "=" + x.Value));
        }

        private static Dictionary<string, string> Read()
        {
            // Splitting at the first '=' only keeps any '=' inside a value as part of it.
            return File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(x => x.Split(new[] { '=' }, 2)).ToDictionary(x => x[0], x => x[1])
                : new Dictionary<string, string>();
        }
    }
}
