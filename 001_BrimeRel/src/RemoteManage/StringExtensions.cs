/*
 * String helpers used to confine paths: they check whether one path lies under a base directory
 * and ensure a string ends with a given suffix.
 */
using RemoteManagement.RemoteManageUtil;
using System;

namespace BrimeRel.RemoteManage
{
    public static class StringExtensions
    {
        /// <summary>
        /// Slashes are unified and a trailing backslash is added before GetFullPath resolves "..".
        /// The trailing backslash stops "C:\\a\\bc" from matching base "C:\\a\\b". The comparison
        /// ignores case, and exceptions yield false.
        /// </summary>
        public static bool IsSubPathOf(this string path, string baseDirPath)
        {
            try
            {
                string normalizedPath = System.IO.Path.GetFullPath(path.Replace('/', '\\').WithEnding("\\"));
                string normalizedBaseDirPath = System.IO.Path.GetFullPath(baseDirPath.Replace('/', '\\').WithEnding("\\"));

                return normalizedPath.StartsWith(normalizedBaseDirPath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                RemoteLog.Write_Trace("Exception in IsSubPathOf");
                return false;
            }
        }

        /// <summary>
        /// Example with ending "\\": "abc\\" is returned as it is at i = 0, while "abc" fails at i
        /// = 0 and becomes "abc\\" at i = 1.
        /// </summary>
        public static string WithEnding(this string str, string ending)
        {
            if (str == null)
                return ending;

            string result = str;

            // Right() is 1-indexed, so include these cases
            // * Append no characters
            // * Append up to N characters, where N is ending length
            for (int i = 0; i <= ending.Length; i++)
            {
                string tmp = result + ending.Right(i);
                if (tmp.EndsWith(ending))
                    return tmp;
            }

            return result;
        }
        public static string Right(this string value, int length)
        {
            try
            {
                if (value == null || length < 0)
                {
                    RemoteLog.Write_Trace("Length is less than zero");
                }

                // A null value throws here and is caught, returning an empty string; a length at
                // least the string length returns the whole value.
                return (length < value.Length ? value.Substring(value.Length - length) : value);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


    }
}
