// Stand-in for Facility.Core's ServiceEnumJsonConverter<T> (the maker's package, not served): the JSON form of the
// string-backed enum structs that generated code declares.
using System;
using Newtonsoft.Json;

namespace Facility.Core
{
	/// <summary>
	/// Writes the enum's string value and creates the enum from a JSON string.
	/// </summary>
	public abstract class ServiceEnumJsonConverter<T> : JsonConverter
	{
		/// <summary>
		/// Creates the enum for a raw value.
		/// </summary>
		protected abstract T CreateCore(string value);

		public override bool CanConvert(Type objectType) => objectType == typeof(T) || Nullable.GetUnderlyingType(objectType) == typeof(T);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			if (reader.TokenType != JsonToken.String)
				throw new JsonSerializationException("Expected a string for " + typeof(T).Name + " but found " + reader.TokenType + ".");
			return CreateCore((string) reader.Value);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue(value.ToString());
		}
	}
}
