using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace Lorvinix.TouchPoints.Models.LogV2
{
	/// <summary>
	/// Reads and writes an event's Data as a JSON object. On read, nested objects become
	/// dictionaries, arrays become lists and primitives their CLR values, so no JToken reaches the
	/// caller.
	/// </summary>
	public sealed class EventDataJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return typeof(IDictionary<string, object>).IsAssignableFrom(objectType);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteStartObject();
			foreach (var pair in (IDictionary<string, object>) value)
			{
				writer.WritePropertyName(pair.Key);
				serializer.Serialize(writer, pair.Value);
			}
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var token = JToken.Load(reader);
			return token.Type == JTokenType.Null ? null : ToValue(token);
		}

		private static object ToValue(JToken token)
		{
			switch (token.Type)
			{
			case JTokenType.Object:
				return ((JObject) token).Properties().ToDictionary(x => x.Name, x => ToValue(x.Value));
			case JTokenType.Array:
				return token.Select(ToValue).ToList();
			default:
				return ((JValue) token).Value;
			}
		}
	}
}
