/*
 * Hashes a file's bytes with MD5 and renders the 16-byte digest as 32 lowercase hex characters,
 * two per byte.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace PriroNia
{
    public class FileSecurity
    {
        public static string GetChecksum(string filePath)
        {
            using (var md5 = MD5.Create())
            {
                var stringBuilder = new StringBuilder();

                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    foreach (var b in md5.ComputeHash(stream))
                        stringBuilder.Append(b.ToString("x2").ToLower());

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive string comparison, so an expected checksum with uppercase
        /// letters does not match.
        /// </summary>
        public static bool CheckChecksum(string checksum, string filePath) => GetChecksum(filePath) == checksum;
    }
}
