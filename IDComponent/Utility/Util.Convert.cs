using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IDComponent.Utility
{
    /// <summary>Conversions of text: JSON and XML attributes, base64, Unix time, types, compression.</summary>
    public partial class Util
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The value of a top-level field of a JSON object as text (an object or array as its JSON);
        /// empty when the text is not a JSON object or has no such field.
        /// </summary>
        public static string GetJsonAttribValue(string key, string json)
        {
            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
                JToken token = JObject.Load(reader)[key];
                if (token == null || token.Type == JTokenType.Null)
                    return string.Empty;
                return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The text that follows the first occurrence of the prefix (for example name=") up to
        /// the next double quote; empty when the prefix is absent.
        /// </summary>
        public static string GetAttributeValue(string attributePrefix, string text)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(attributePrefix))
                return string.Empty;
            int start = text.IndexOf(attributePrefix, StringComparison.Ordinal);
            if (start < 0)
                return string.Empty;
            start += attributePrefix.Length;
            int end = text.IndexOf('"', start);
            return end < 0 ? text.Substring(start) : text.Substring(start, end - start);
        }

        /// <summary>
        /// The value converted to the named system type (int64, Int32, ...) and back to text; a
        /// value that doesn't convert gives the type's default.
        /// </summary>
        public static string ConvertToType(string typeName, string value)
        {
            Type type = Type.GetType("System." + typeName, false, true);
            if (type == null)
                return value;
            try
            {
                return Convert.ToString(Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return Convert.ToString(type.IsValueType ? Activator.CreateInstance(type) : string.Empty, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public static string ConvertToBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string ConvertFromBase64(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>Base64 with the URL-safe alphabet (- and _) and no padding, for a URL path.</summary>
        public static string ConvertToBase64forWebsockURL(string text)
        {
            return ToUrlSafeBase64(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>Seconds since 1970-01-01 UTC.</summary>
        public static long DatetimeToLong(DateTime time)
        {
            return (long)(time.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        /// <summary>The local time of a count of seconds since 1970-01-01 UTC; null when it is not a number.</summary>
        public static DateTime? LongtoDatetime(string unixSeconds)
        {
            long seconds;
            if (!long.TryParse(unixSeconds, out seconds))
                return null;
            return UnixEpoch.AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>The text gzip-compressed, as base64.</summary>
        public static string CompressString(string text)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    zip.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        private static string ToUrlSafeBase64(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static byte[] FromUrlSafeBase64(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }
    }
}
