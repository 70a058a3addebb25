/*
 * Reads values from JSON that was parsed into dictionaries without casting at each call site.
 * JsonPropertyValue returns the value under a key from any IDictionary<string, object>. It returns
 * null when the object is not such a dictionary, the key is absent or the lookup throws.
 * JsonPropertyNames returns the object itself only when it is a concrete Dictionary<string,
 * object>, otherwise null.
 */
using System;
using System.Collections.Generic;

namespace RemoteManagement.RemoteManageUtil
{
    public static class JavaScriptSerializerObjectExtensions
    {
        public static object JsonPropertyValue(this object obj, string key)
        {
            try
            {
                var dictionary = obj as IDictionary<string, object>;
                if (dictionary == null) return null;

                object result;
                if (!dictionary.TryGetValue(key, out result)) return null;
                return result;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static IDictionary<string, object> JsonPropertyNames(this object obj)
        {
            try
            {
                var dictionary = obj as Dictionary<string, object>;
                if (dictionary == null) return null;
                return dictionary;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
