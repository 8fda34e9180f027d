/*
 * Writes any DataTypeReference as a JSON string holding its SaveToString form. It reads that
 * string back through the manager's LoadReference, which picks the data type from the text before
 * the first period. JSON null reads as null, and any other non-string token throws
 * FormatException.
 */
using System;
using Sytato.Utility;
using Newtonsoft.Json;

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
            if (reader.TokenType == JsonToken.Null)
                return null;

            if (reader.TokenType != JsonToken.String)
                throw new FormatException("Expected string for DataTypeReference; got " + reader.TokenType);

            return DataTypeManager.Instance.LoadReference(reader.Value.ToString());
        }
    }
}
