/*
 * Json.NET converter for DateTime and nullable DateTime that keeps every value in UTC. ToUtc
 * normalizes both the values written and the DateTimes the reader has already parsed. Strings are
 * parsed as UTC, and offsets are taken from the reader's DateTimeOffset values.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Sytato.Utility.Json.Converters
{
    /// <summary>
    /// Writes a DateTime in ISO 8601 as UTC, such as "2020-01-02T03:04:05Z", and reads it back as UTC.
    /// A DateTime of unspecified kind is taken to be UTC.
    /// </summary>
    public sealed class IsoDateTimeUtcJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            if (reader.Value is DateTime)
                return ToUtc((DateTime) reader.Value);
            if (reader.Value is DateTimeOffset)
                return ((DateTimeOffset) reader.Value).UtcDateTime;
            // AssumeUniversal treats a string without a zone as UTC. AdjustToUniversal converts a
            // string with an offset, so 10:00+02:00 reads as 08:00 with Kind Utc.
            return DateTime.Parse((string) reader.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The literal 'Z' is only correct because ToUtc has already converted the value. The F
            // digits drop trailing zeros in the fraction.
            writer.WriteValue(ToUtc((DateTime) value).ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFF'Z'", CultureInfo.InvariantCulture));
        }

        private static DateTime ToUtc(DateTime value)
        {
            // Local values are converted, which shifts the clock by the local offset. Utc and
            // Unspecified values keep their ticks and are only relabeled as Utc, so an Unspecified
            // 10:00 stays 10:00.
            return value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }
    }
}
