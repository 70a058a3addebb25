using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace IDComponent.Localization
{
    /// <summary>
    /// The product's localized texts. They are read from LocalizedMessages.ini beside the
    /// program: one "[culture]" section per language (only "[en-US]" ships), "KEY=text" lines,
    /// "\n" standing for a line break. The tooltips are the keys of the "[ToolTips]" section.
    /// </summary>
    public class LocalizationResourceManager
    {
        private const string MessageFileName = "LocalizedMessages.ini";
        public const string DefaultLanguage = "en-US";
        public const string ToolTipSection = "ToolTips";

        private static readonly LocalizationResourceManager instance = new LocalizationResourceManager();
        private readonly object fileLock = new object();
        private Dictionary<string, Dictionary<string, string>> sections;

        public static LocalizationResourceManager Instance
        {
            get { return instance; }
        }

        /// <summary>The culture name whose texts are shown.</summary>
        public string UserChosenLanguage { get; set; } = DefaultLanguage;

        /// <summary>The language chosen before the last change.</summary>
        public string UserChosenPrevLanguage { get; set; } = string.Empty;

        /// <summary>The cultures the message file has texts for.</summary>
        public IEnumerable<string> Languages
        {
            get { return Sections.Keys.Where(name => name != ToolTipSection && name != "TextMessages"); }
        }

        /// <summary>
        /// Falls back to English when the chosen language has no section in the message file.
        /// </summary>
        public void ConfigureLocalizationLanguage()
        {
            if (string.IsNullOrEmpty(UserChosenLanguage) || !Sections.ContainsKey(UserChosenLanguage))
                UserChosenLanguage = DefaultLanguage;
        }

        /// <summary>The text of a key in the chosen language, else in English, else empty.</summary>
        public static string GetLocalizedMessage(string key)
        {
            return instance.GetText(instance.UserChosenLanguage, key) ?? instance.GetText(DefaultLanguage, key) ?? string.Empty;
        }

        /// <summary>The text of a key of one section of the message file, or null.</summary>
        public string GetText(string section, string key)
        {
            Dictionary<string, string> values;
            string text;
            if (key != null && section != null && Sections.TryGetValue(section, out values) && values.TryGetValue(key, out text))
                return text;
            return null;
        }

        private Dictionary<string, Dictionary<string, string>> Sections
        {
            get
            {
                lock (fileLock)
                {
                    if (sections == null)
                        sections = Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MessageFileName));
                    return sections;
                }
            }
        }

        private static Dictionary<string, Dictionary<string, string>> Load(string file)
        {
            Dictionary<string, Dictionary<string, string>> loaded = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(file))
                return loaded;
            Dictionary<string, string> current = null;
            foreach (string rawLine in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2);
                    if (!loaded.TryGetValue(name, out current))
                        loaded[name] = current = new Dictionary<string, string>(StringComparer.Ordinal);
                    continue;
                }
                int separator = line.IndexOf('=');
                if (current != null && separator > 0)
                    current[line.Substring(0, separator).Trim()] = rawLine.Substring(rawLine.IndexOf('=') + 1).Replace("\\n", "\n");
            }
            return loaded;
        }
    }

    /// <summary>The languages offered to the user: culture name, and the language's own name.</summary>
    public static class LocalizationLanguages
    {
        public static Dictionary<string, string> dictLanguages
        {
            get { return LocalizationResourceManager.Instance.Languages.ToDictionary(name => name, name => new System.Globalization.CultureInfo(name).NativeName); }
        }
    }
}
