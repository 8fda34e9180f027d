/*
 * Json.NET converter for DateTimeOffset and its nullable form. It writes the clock time together
 * with its offset, and it reads a value that the reader already parsed as a DateTimeOffset or a
 * DateTime, or else a string.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Sytato.Utility.Json.Converters
{
    /// <summary>
    /// Writes a DateTimeOffset in ISO 8601 with its offset, such as "2020-01-02T03:04:05+01:00".
    /// </summary>
    public sealed class IsoDateTimeOffsetJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTimeOffset) || objectType == typeof(DateTimeOffset?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            if (reader.Value is DateTimeOffset)
                return reader.Value;
            // The DateTimeOffset constructor takes the offset from the Kind: zero for Utc, and the
            // local zone's offset for Local or Unspecified.
            if (reader.Value is DateTime)
                return new DateTimeOffset((DateTime) reader.Value);
            // AssumeUniversal makes a string without an offset count as UTC. A string that carries
            // an offset keeps it.
            return DateTimeOffset.Parse((string) reader.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // F digits drop trailing zeros, and drop the decimal point when the fraction is zero,
            // so half a second writes ".5" and a whole second writes no fraction. zzz writes an
            // offset such as +01:00.
            writer.WriteValue(((DateTimeOffset) value).ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture));
        }
    }
}
