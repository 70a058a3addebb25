// The status files the host stand-ins write for the product to read back: the product's INI
// format ("[section]" then "key=value" lines, UTF-8), where the product keeps a profile's values
// in sections named after the profile, the user the service runs as.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace HostLibs
{
    public static class StandInIni
    {
        private static Match Section(string text, string section)
        {
            return Regex.Match(text, @"(?im)^\[" + Regex.Escape(Environment.UserName + section) + @"\][^\n]*(\n(?!\[)[^\n]*)*");
        }

        public static string Read(string file, string section, string key)
        {
            Match value = Regex.Match(Section(File.Exists(file) ? File.ReadAllText(file) : string.Empty, section).Value, @"(?im)^" + Regex.Escape(key) + @"=([^\r\n]*)");
            return value.Groups[1].Value;
        }

        public static void Write(string file, string section, string key, string value)
        {
            string text = File.Exists(file) ? File.ReadAllText(file) : string.Empty;
            Match found = Section(text, section);
            string body = found.Success ? found.Value : (text.Length > 0 ? "\n" : string.Empty) + "[" + Environment.UserName + section + "]";
            Regex line = new Regex(@"(?im)^" + Regex.Escape(key) + @"=[^\n]*");
            body = line.IsMatch(body) ? line.Replace(body, key + "=" + value) : body.TrimEnd() + "\n" + key + "=" + value + (found.Success ? string.Empty : "\n");
            text = found.Success ? text.Remove(found.Index, found.Length).Insert(found.Index, body) : text.TrimEnd() + body;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, text);
        }
    }
}
