using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace IDComponent.Utility
{
    /// <summary>
    /// The user's exclusions, in IBCOMMON: ExcludeOption.txt (folders) and ExcludeFileFullpath.txt
    /// (files) by full path, ExcludeWldFld.txt and ExcludeWldFile.txt by part of a name (with * and
    /// ?). A line is "path\flag"; only the lines whose flag is 1 are in force.
    /// </summary>
    public partial class Util
    {
        private const string FullExcludeFile = "ExcludeOption.txt";
        private const string PartialExcludeFile = "ExcludeWldFld.txt";

        /// <summary>The full (or partial) folder exclusions as the web console takes them: "path\flag" items ended by '\r'.</summary>
        public string ReadExcludeItems(bool partial)
        {
            string content = string.Empty;
            Read_File(appDataPath + IBCOMMON + "\\", partial ? PartialExcludeFile : FullExcludeFile, ref content);
            return string.Concat(content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l + "\r"));
        }

        /// <summary>Replaces the full (or partial) folder exclusions with the web console's items.</summary>
        public void WriteExcludeItems(bool partial, string items)
        {
            var lines = (items ?? string.Empty).Replace("\\r", "\r").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            WriteFile(appDataPath + IBCOMMON + "\\", partial ? PartialExcludeFile : FullExcludeFile, string.Join(Environment.NewLine, lines), Encoding.Unicode);
        }

        /// <summary>The folders excluded by default for a profile: its temporary and cache folders.</summary>
        public string GetDefaultExcludeFolders_RM(string profileName)
        {
            var folders = new List<string> { Path.GetTempPath().TrimEnd('/', '\\') };
            string cache = GetSpecialFolder(profileName, "InternetCache");
            if (!string.IsNullOrEmpty(cache))
                folders.Add(cache);
            return string.Concat(folders.Select(f => f + "\\1\r"));
        }

        /// <summary>The paths of an exclusion file whose flag is 1.</summary>
        internal List<string> ReadActiveExclusions(string fileName)
        {
            string content = string.Empty;
            Read_File(appDataPath + IBCOMMON + "\\", fileName, ref content);
            var paths = new List<string>();
            foreach (string line in content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int flag = line.LastIndexOf('\\');
                if (flag > 0 && line.Substring(flag + 1).Trim() == "1")
                    paths.Add(line.Substring(0, flag));
            }
            return paths;
        }
    }

    /// <summary>Whether a path falls under the user's exclusions.</summary>
    public class ExcludedItems
    {
        private static readonly ExcludedItems instance = new ExcludedItems();
        public static ExcludedItems Instance { get { return instance; } }

        /// <summary>
        /// True when the path is, or is inside, an excluded folder or file, or when one of its
        /// names matches a partial exclusion.
        /// </summary>
        public bool IsExcluded(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            var util = new Util(Util.GetLocalPath(), string.Empty);
            string winPath = Util.ConvertToWinPath(path).TrimEnd('\\');
            foreach (string excluded in util.ReadActiveExclusions("ExcludeOption.txt").Concat(util.ReadActiveExclusions("ExcludeFileFullpath.txt")))
            {
                string root = Util.ConvertToWinPath(excluded).TrimEnd('\\');
                if (root.Length > 0 && (winPath.Equals(root, StringComparison.OrdinalIgnoreCase) ||
                    winPath.StartsWith(root + "\\", StringComparison.OrdinalIgnoreCase)))
                    return true;
            }
            string[] names = winPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string pattern in util.ReadActiveExclusions("ExcludeWldFld.txt").Concat(util.ReadActiveExclusions("ExcludeWldFile.txt")))
            {
                if (names.Any(n => util.IsItemMatchingWithRegEx("*" + pattern + "*", n)))
                    return true;
            }
            return false;
        }
    }
}
