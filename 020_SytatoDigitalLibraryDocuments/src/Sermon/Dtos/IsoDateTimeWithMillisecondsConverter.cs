/*
 * Reads and writes DateTime JSON values as invariant-culture strings for Newtonsoft.Json. Output
 * is always whole seconds followed by a literal Z. Input may be that form, the same form with
 * three fractional digits, or a bare date. Any other token type or text becomes a
 * JsonSerializationException.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// Newtonsoft.Json.JsonConverter that supports the ISO date/time format with or without ms.
	/// </summary>
	public sealed class IsoDateTimeWithMillisecondsConverter : JsonConverter<DateTime>
	{
		/// <inheritdoc/>
		public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer)
		{
			// Write a date in the format: 2016-09-12T02:24:00Z
			writer.WriteValue(value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture));
		}

		/// <inheritdoc/>
		public override DateTime ReadJson(JsonReader reader, Type objectType, DateTime existingValue, Boolean hasExistingValue, JsonSerializer serializer)
		{
			if(reader.TokenType != JsonToken.String)
			{
				throw new JsonSerializationException("Expected string for DateTime; got " + reader.TokenType);
			}

			String value = reader.Value.ToString();
			try
			{
				// The Z is matched as literal text and AssumeLocal applies, so
				// 2016-09-12T02:24:00.123Z reads as a local-kind 02:24:00.123 with no zone shift.
				// A bare date reads as midnight. Writing that value back drops the .123.
				return DateTime.ParseExact(value, new[] {"yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'", "yyyy'-'MM'-'dd"}, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
			}
			catch(FormatException ex)
			{
				throw new JsonSerializationException("Error deserializing date.", ex);
			}
		}
	}
}
