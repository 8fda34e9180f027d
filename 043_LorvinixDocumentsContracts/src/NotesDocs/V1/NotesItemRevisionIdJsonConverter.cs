/*
 * Serializes NotesItemRevisionId as a JSON object holding only "id" and "rev", each a lowercase
 * no-dash Guid string, and reads that shape back strictly. HasV3Data is never written, so a round
 * trip resets it to false.
 */
using System;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	public sealed class NotesItemRevisionIdJsonConverter : JsonConverter
    {
        public override bool CanConvert( Type objectType )
        {
			return ( objectType == typeof( NotesItemRevisionId ) );
        }

        public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer )
        {
            var revisionId = ( NotesItemRevisionId )value;

			// Writes exactly two properties in fixed order; other members of the revision id are
			// never emitted.
			writer.WriteStartObject();
			writer.WritePropertyName( "id" );
			writer.WriteValue( GuidUtility.ToLowerNoDashString( revisionId.Id ) );
			writer.WritePropertyName( "rev" );
			writer.WriteValue( GuidUtility.ToLowerNoDashString( revisionId.Revision ) );
			writer.WriteEndObject();
        }

        public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer )
        {
            if ( reader.TokenType == JsonToken.Null )
                return null;
            if ( reader.TokenType == JsonToken.StartObject )
            {
				var runRevisionId = new NotesItemRevisionId();
				bool gotId = false;
				bool gotRev = false;
                // Steps past StartObject onto the first property name; an empty object skips the
                // loop and fails the missing-id check.
                reader.Read();
                while ( reader.TokenType == JsonToken.PropertyName )
                {
                    if ( Object.Equals( reader.Value, "id" ) )
					{
                        reader.Read();
						if ( reader.TokenType == JsonToken.String )
						{
							runRevisionId.Id = GuidUtility.FromLowerNoDashString( ( string )reader.Value );
							gotId = true;
						}
						else
						{
							throw new System.FormatException( "Property 'id' has wrong type." );
						}
                        // Moves onto the next property name or EndObject, which ends the loop with
                        // the reader left on EndObject as Json.NET expects.
                        reader.Read();
					}
                    else if ( Object.Equals( reader.Value, "rev" ) )
					{
                        reader.Read();
						if ( reader.TokenType == JsonToken.String )
						{
							runRevisionId.Revision = GuidUtility.FromLowerNoDashString( ( string )reader.Value );
							gotRev = true;
						}
						else
						{
							throw new System.FormatException( "Property 'rev' has wrong type." );
						}
                        reader.Read();
					}
                    else
                    {
						// unrecognized property
						throw new System.FormatException( "Unexpected property name " + reader.Value );
                    }
                }
				// A repeated property simply overwrites the earlier value, but each of the two
				// must appear at least once.
				if ( !gotId )
					throw new System.FormatException( "Missing required 'id'." );
				if ( !gotRev )
					throw new System.FormatException( "Missing required 'rev'." );
				return runRevisionId;
			}
			else
				throw new System.FormatException( "Unexpected " + reader.TokenType );
			}
	}
}
