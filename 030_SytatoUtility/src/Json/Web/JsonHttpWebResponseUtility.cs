using System;
using System.Net;
using System.Text;

namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// Reads JSON responses.
    /// </summary>
    public static class JsonHttpWebResponseUtility
    {
        /// <summary>
        /// True if the response says its content is JSON.
        /// </summary>
        public static bool HasJson(this HttpWebResponse response)
        {
            string contentType = response.ContentType;
            return contentType != null && contentType.IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Reads the content as JSON; an empty content gives the default value.
        /// </summary>
        public static T GetJsonAs<T>(this HttpWebResponse response)
        {
            return (T) ReadJson(Net.HttpWebResponseUtility.ReadResponseAsBytes(response), typeof(T), null);
        }

        internal static string ReadText(byte[] content)
        {
            return content == null ? "" : new UTF8Encoding(false).GetString(content).TrimStart('\uFEFF');
        }

        internal static object ReadJson(byte[] content, Type type, JsonInputSettings settings)
        {
            string json = ReadText(content);
            if (json.Trim().Length == 0)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            return JsonUtility.FromJson(json, type, settings);
        }
    }
}
