/*
 * Serializes a value to JSON text with JsonUtility and wraps its UTF-8 bytes as request content
 * labelled as JSON.
 */
using System.Text;
using Sytato.Utility.Net;

namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// Creates request content holding a value as UTF-8 JSON.
    /// </summary>
    public static class JsonWebServiceContent
    {
        public static WebServiceContent FromValue(object value)
        {
            return FromValue(value, null);
        }

        public static WebServiceContent FromValue(object value, JsonOutputSettings settings)
        {
            // GetBytes writes no byte order mark, so the content begins with the JSON text itself.
            byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(value, settings));
            return WebServiceContent.Create("application/json; charset=utf-8", bytes, bytes.Length);
        }
    }
}
