using System;
using System.Collections.Generic;
using System.IO;

namespace IDComponent.AppResource
{
    /// <summary>
    /// The product's resource values (names of folders, files, servers and links), one set per
    /// application id. They are read from AppResources.ini beside the program: a section [id]
    /// of key=value lines.
    /// </summary>
    public class ResourceDictionary
    {
        private const string ResourceFileName = "AppResources.ini";

        /// <summary>Image indices the tree models give their items.</summary>
        public enum ItemImage
        {
            NewServer = 4
        }

        private static readonly ResourceDictionary resources = new ResourceDictionary();
        private Dictionary<string, string> values = new Dictionary<string, string>();

        public static ResourceDictionary Resources
        {
            get { return resources; }
        }

        /// <summary>
        /// Loads the value set of the given application id. Until a set is loaded every key
        /// reads as empty.
        /// </summary>
        public void LoadResources(int appId)
        {
            Dictionary<string, string> loaded = new Dictionary<string, string>(StringComparer.Ordinal);
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ResourceFileName);
            string section = "[" + appId + "]";
            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(file))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("["))
                {
                    inSection = line == section;
                    continue;
                }
                int separator = line.IndexOf('=');
                if (inSection && separator > 0)
                    loaded[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            values = loaded;
        }

        /// <summary>
        /// The value of a key as the code spells it; an unknown key gives an empty string.
        /// </summary>
        public string GetResource(string key)
        {
            string value;
            return key != null && values.TryGetValue(key, out value) ? value : string.Empty;
        }
    }
}
