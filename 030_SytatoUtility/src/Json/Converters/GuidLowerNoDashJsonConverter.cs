/*
 * Json.NET converter for Guid and nullable Guid. Writing gives the dashless 32-digit form. Reading
 * accepts any format that Guid.Parse takes, and a JSON null reads as null.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Sytato.Utility.Json.Converters
{
    /// <summary>
    /// Writes a Guid as 32 lower-case hex digits without dashes; reads any Guid format.
    /// </summary>
    public sealed class GuidLowerNoDashJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Guid) || objectType == typeof(Guid?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            // Convert.ToString turns the token's value into text in the invariant culture before
            // parsing. Text that is not a GUID makes Guid.Parse throw a FormatException.
            return Guid.Parse(Convert.ToString(reader.Value, CultureInfo.InvariantCulture));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The cast unboxes a plain Guid, because a nullable Guid that has a value boxes as a
            // Guid.
            writer.WriteValue(((Guid) value).ToString("N"));
        }
    }
}
