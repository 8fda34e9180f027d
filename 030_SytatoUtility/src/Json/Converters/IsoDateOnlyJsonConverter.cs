/*
 * Json.NET converter for DateTime and nullable DateTime that keeps only the calendar date. Writing
 * gives year-month-day, and reading returns midnight of that date.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Sytato.Utility.Json.Converters
{
    /// <summary>
    /// Writes the date of a DateTime in ISO 8601, such as "2020-01-02", without a time.
    /// </summary>
    public sealed class IsoDateOnlyJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            // When the reader has already parsed the token into a DateTime, Date drops its time of
            // day, so a value at 15:30 reads back as midnight of the same day.
            if (reader.Value is DateTime)
                return ((DateTime) reader.Value).Date;
            // Otherwise the token must be a string in exactly this pattern. Trailing time text or
            // another layout throws a FormatException.
            return DateTime.ParseExact((string) reader.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The time of day is dropped with no conversion to UTC or local time first.
            writer.WriteValue(((DateTime) value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }
    }
}
