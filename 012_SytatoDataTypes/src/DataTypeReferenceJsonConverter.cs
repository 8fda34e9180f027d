/*
 * Lets Json.NET write any DataTypeReference, subclasses included, as one JSON string taken from
 * SaveToString. It reads such a string back through DataTypeManager.Instance.LoadReference.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sytato.DataTypes
{
	public class DataTypeReferenceJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return typeof(DataTypeReference).IsAssignableFrom(objectType);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue(((DataTypeReference)value).SaveToString());
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null becomes a null reference. Any other non-string token, such as an object
			// or a number, raises FormatException naming the token type.
			if (reader.TokenType == JsonToken.Null) { return null; }
			if (reader.TokenType != JsonToken.String) { throw new FormatException("Expected string for DataTypeReference; got " + reader.TokenType); }
			return DataTypeManager.Instance.LoadReference((string) reader.Value);
		}
	}
}
