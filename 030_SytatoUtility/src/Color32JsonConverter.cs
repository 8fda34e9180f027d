/*
 * Turns JSON string tokens into Color32 values through TryParseInvariant, and writes them back out
 * with Color32.ToString; a JSON null is accepted only when the target type is the nullable form.
 */
using System;
using Newtonsoft.Json;

namespace Sytato.Utility
{
	/// <summary>
	/// Reads and writes a Color32 as its "#AARRGGBB" string (reading also takes "#RGB" and "#RRGGBB").
	/// </summary>
	internal sealed class Color32JsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Color32) || objectType == typeof(Color32?);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// For a plain Color32, a JSON null falls through to the next check and throws, because
			// the struct cannot hold null.
			if (reader.TokenType == JsonToken.Null && objectType != typeof(Color32))
				return null;
			if (reader.TokenType != JsonToken.String)
				throw new JsonSerializationException("Expected a color string, found {0}.".FormatInvariant(reader.TokenType));
			string text = (string) reader.Value;
			// Text that TryParseInvariant rejects, such as "#12345", raises an error instead of
			// yielding a default color.
			return Color32.TryParseInvariant(text) ?? throw new JsonSerializationException("Invalid color: '{0}'.".FormatInvariant(text));
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue(((Color32) value).ToString());
		}
	}
}
