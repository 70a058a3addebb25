using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IDComponent.Utility
{
    /// <summary>
    /// The product's INI files: "[section]" lines followed by "key=value" lines, UTF-8, names
    /// matched without regard to case. A profile keeps its values in its own sections: the
    /// section the caller names, prefixed with the profile name.
    /// </summary>
    public partial class Util
    {
        private static readonly object iniLock = new object();

        /// <summary>Reads a key of the profile's section; a missing key reads as empty.</summary>
        public string ReadUserProfile(string folder, string iniFile, string section, string key, ref string value)
        {
            value = ReadIniValue(IniPath(folder, iniFile), ProfileUser + section, key);
            return value;
        }

        /// <summary>Writes a key of the profile's section, creating the file and section as needed.</summary>
        public void WriteUserProfile(string folder, string iniFile, string section, string key, string value)
        {
            WriteIniValue(IniPath(folder, iniFile), ProfileUser + section, key, value);
        }

        /// <summary>The folder and the file, with a separator between them where neither has one (callers name a folder both ways).</summary>
        private static string IniPath(string folder, string iniFile)
        {
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(iniFile) || folder.EndsWith("\\") || folder.EndsWith("/") || iniFile.StartsWith("\\") || iniFile.StartsWith("/"))
                return folder + iniFile;
            return folder + "\\" + iniFile;
        }

        internal static string ReadIniValue(string file, string section, string key)
        {
            lock (iniLock)
            {
                if (!File.Exists(file))
                    return string.Empty;
                bool inSection = false;
                foreach (string line in File.ReadAllLines(file))
                {
                    string text = line.Trim();
                    if (text.StartsWith("["))
                        inSection = IsSection(text, section);
                    else if (inSection && IsKey(text, key))
                        return text.Substring(text.IndexOf('=') + 1).Trim();
                }
                return string.Empty;
            }
        }

        internal static void WriteIniValue(string file, string section, string key, string value)
        {
            lock (iniLock)
            {
                List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
                int sectionLine = lines.FindIndex(l => IsSection(l.Trim(), section));
                if (sectionLine < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    int end = sectionLine + 1;
                    while (end < lines.Count && !lines[end].Trim().StartsWith("["))
                        end++;
                    int keyLine = lines.FindIndex(sectionLine + 1, end - sectionLine - 1, l => IsKey(l.Trim(), key));
                    if (keyLine >= 0)
                        lines[keyLine] = key + "=" + value;
                    else
                        lines.Insert(end, key + "=" + value);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                File.WriteAllLines(file, lines, new UTF8Encoding(false));
            }
        }

        /// <summary>The names of the sections of an INI file, in file order.</summary>
        internal static List<string> ReadIniSections(string file)
        {
            List<string> sections = new List<string>();
            lock (iniLock)
            {
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                        if (line.Trim().StartsWith("[") && line.Trim().EndsWith("]"))
                            sections.Add(line.Trim().Substring(1, line.Trim().Length - 2));
            }
            return sections;
        }

        private static bool IsSection(string line, string section)
        {
            return string.Equals(line, "[" + section + "]", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsKey(string line, string key)
        {
            int separator = line.IndexOf('=');
            return separator > 0 && string.Equals(line.Substring(0, separator).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
