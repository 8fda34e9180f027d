/*
 * Reads and writes ClippingsItemRevisionId as a JSON object with exactly two string properties,
 * "id" and "rev". WriteJson emits both GUIDs through GuidUtility.ToLowerNoDashString, and ReadJson
 * parses them back with the matching FromLowerNoDashString. Reading is strict: an unknown
 * property, a non-string value, or a missing property throws FormatException. The loop relies on
 * each branch leaving the reader on the next property name or on the closing EndObject token.
 */
using System;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    public sealed class ClippingsItemRevisionIdJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ClippingsItemRevisionId);
        }
    
        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            var jsonObject = (ClippingsItemRevisionId) value;
            
            writer.WriteStartObject();
            
            writer.WritePropertyName("id");
            writer.WriteValue(GuidUtility.ToLowerNoDashString(jsonObject.Id));
            
            writer.WritePropertyName("rev");
            writer.WriteValue(GuidUtility.ToLowerNoDashString(jsonObject.Revision));
            
            writer.WriteEndObject();
        }
        
        /// <summary>
        /// A JSON null yields a null reference. Any token other than null or StartObject throws.
        /// </summary>
        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            
            if (reader.TokenType == JsonToken.StartObject)
            {
                var resultValue = new ClippingsItemRevisionId();
                
                var seenId = false;
                var seenRev = false;
                
                // Steps from StartObject onto the first property name. For an empty object it
                // lands on EndObject, skips the loop, and then fails the 'id' check.
                reader.Read();
                while (reader.TokenType == JsonToken.PropertyName)
                {
                    if (Object.Equals(reader.Value, "id"))
                    {
                        reader.Read();
                        if (reader.TokenType == JsonToken.String)
                        {
                            resultValue.Id = GuidUtility.FromLowerNoDashString((String)reader.Value);
                            seenId = true;
                        }
                        else
                            throw new FormatException("Property 'id' has wrong type.");
                        // Advances past the value so the while condition sees the next property or
                        // EndObject. Without this step the loop would test the value token and
                        // stop early.
                        reader.Read();
                    }
                    else if (Object.Equals(reader.Value, "rev"))
                    {
                        reader.Read();
                        if (reader.TokenType == JsonToken.String)
                        {
                            resultValue.Revision = GuidUtility.FromLowerNoDashString((String)reader.Value);
                            seenRev = true;
                        }
                        else
                            throw new FormatException("Property 'rev' has wrong type.");
                        reader.Read();
                    }
                    else
                        throw new FormatException("Unexpected property name "+reader.Value);
                }
                
                // Properties may come in either order. If one appears twice, the later value
                // overwrites the earlier one. The reader is left on EndObject, which is where
                // Json.NET expects a converter to stop.
                if (!seenId)
                    throw new FormatException("Missing required 'id'.");
                if (!seenRev)
                    throw new FormatException("Missing required 'rev'.");
                
                return resultValue;
            }
            
            throw new FormatException("Unexpected "+reader.TokenType);
        }
    }
}
