/*
 * Reads and writes NotesItemRevisionId as a JSON object holding two GUID strings, "id" and "rev".
 * WriteJson always writes both through GuidUtility.ToLowerNoDashString, and ReadJson parses them
 * back with FromLowerNoDashString. Parsing accepts the two properties in any order. It throws
 * FormatException on an unknown property, a non-string value, a missing property, or a token that
 * is neither null nor an object.
 */
using System;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    public sealed class NotesItemRevisionIdJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(NotesItemRevisionId);
        }

        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            var jsonObject = (NotesItemRevisionId) value;

            writer.WriteStartObject();

            writer.WritePropertyName("id");
            writer.WriteValue(GuidUtility.ToLowerNoDashString(jsonObject.Id));

            writer.WritePropertyName("rev");
            writer.WriteValue(GuidUtility.ToLowerNoDashString(jsonObject.Revision));
            
            writer.WriteEndObject();
        }

        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
        {
            // A JSON null maps to a null NotesItemRevisionId rather than an exception.
            if (reader.TokenType == JsonToken.Null)
                return null;

            if (reader.TokenType == JsonToken.StartObject)
            {
                var nri = new NotesItemRevisionId();
                
                var idSeen = false;
                var revisionSeen = false;

                // Moves from StartObject onto the first property name, or onto EndObject when the
                // object is empty. An empty object then fails the missing-id check.
                reader.Read();
                while (reader.TokenType == JsonToken.PropertyName)
                {
                    if (Object.Equals(reader.Value, "id"))
                    {
                        reader.Read();

                        if (reader.TokenType == JsonToken.String)
                        {
                            nri.Id = GuidUtility.FromLowerNoDashString((String) reader.Value);
                            idSeen = true;
                        }
                        else
                            throw new FormatException("Property 'id' has wrong type.");
                        // Steps past the string value so the loop condition tests the next
                        // property name. The loop ends on EndObject, leaving the reader where
                        // Json.NET expects after a converter reads an object.
                        reader.Read();
                    }
                    else if (Object.Equals(reader.Value, "rev"))
                    {
                        reader.Read();

                        if (reader.TokenType == JsonToken.String)
                        {
                            nri.Revision = GuidUtility.FromLowerNoDashString((String) reader.Value);
                            revisionSeen = true;
                        }
                        else
                            throw new FormatException("Property 'rev' has wrong type.");
                        // Same advance as for "id". A repeated property simply overwrites the
                        // earlier value.
                        reader.Read();
                    }
                    else
                        throw new FormatException("Unexpected property name " + reader.Value);
                }

                // Both flags must be set. For example, {"id":"…"} alone throws "Missing required
                // 'rev'."
                if (!idSeen)
                    throw new FormatException("Missing required 'id'.");
                if (!revisionSeen)
                    throw new FormatException("Missing required 'rev'.");

                return nri;
            }

            throw new FormatException("Unexpected " + reader.TokenType);
        }
    }
}
