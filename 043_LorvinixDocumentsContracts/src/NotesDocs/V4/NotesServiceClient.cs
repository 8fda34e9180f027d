/*
 * Wraps a JSON web service for notes documents and defines the wire types it exchanges. Each
 * client method builds a typed request from a relative path through the base class and may set
 * POST, compression or a JSON body. It then calls GetResponse with the caller's IWorkState and
 * returns the deserialized envelope, whose OK member carries the payload. NotesItemRevisionId
 * names an item revision by two GUIDs and is read and written only through
 * NotesItemRevisionIdJsonConverter, which keeps its in-memory HasV3Data flag off the wire. Two
 * static comparers let collections match revisions either by Id alone or by Id and Revision
 * together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts.NotesDocs.V4;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    /// <summary>
    /// Transport, settings and deserialization come from JsonWebServiceClientBase; this class only
    /// chooses paths, methods and bodies.
    /// </summary>
    public sealed class NotesServiceClient : JsonWebServiceClientBase
    {
        public NotesServiceClient(Uri baseUri, JsonWebServiceClientSettings settings)
            : base(baseUri, settings)
        {
        }

        /// <summary>
        /// Sends the request object as the JSON body of a POST to "items/get", not as request
        /// parameters.
        /// </summary>
        public GetNotesItemsResponse GetNotesItems(GetNotesItemsRequest getItemsRequest, IWorkState state)
        {
            var request = CreateRequest<GetNotesItemsResponse>("items/get")
                .WithPostMethod()
                .WithJsonContent(getItemsRequest);

            return request.GetResponse(state);
        }

        public CreateNotesItemsResponse CreateNotesItems(CreateNotesItemsRequest createNotesItemsRequest,
            IWorkState state)
        {
            // Differs from GetNotesItems only in adding WithContentCompression before the JSON
            // content is attached; the reply carries a bool rather than a result object.
            var request = CreateRequest<CreateNotesItemsResponse>("items")
                .WithPostMethod()
                .WithContentCompression()
                .WithJsonContent(createNotesItemsRequest);

            return request.GetResponse(state);
        }

        public GetUpgradeDataResponse GetUpgradeData(string milestone, IWorkState state)
        {
            // No POST or body is set here; the milestone reaches CreateRequest as an anonymous
            // object whose only property is named "milestone".
            var request = CreateRequest<GetUpgradeDataResponse>("docs/sync/upgradedata",
                new { milestone });

            return request.GetResponse(state);
        }

        /// <summary>
        /// Envelope for items/get; OK holds the result and stays null if the reply has no OK
        /// member.
        /// </summary>
        public sealed class GetNotesItemsResponse
        {
            public GetNotesItemsResult OK { get; set; }
        }

        public sealed class CreateNotesItemsResponse
        {
            /// <summary>
            /// Item creation reports only success, so OK is a plain bool that stays false when the
            /// member is missing.
            /// </summary>
            public bool OK { get; set; }
        }

        public sealed class GetUpgradeDataResponse
        {
            /// <summary>
            /// OK carries the upgrade batch described by NotesUpgradeData.
            /// </summary>
            public NotesUpgradeData OK { get; set; }
        }
    }

    /// <summary>
    /// The class-level converter attribute makes Newtonsoft hand every NotesItemRevisionId to
    /// NotesItemRevisionIdJsonConverter, which writes only id and rev.
    /// </summary>
    [JsonConverter(typeof(NotesItemRevisionIdJsonConverter))]
    public sealed class NotesItemRevisionId : IHasEquivalence<NotesItemRevisionId>
    {
        /// <summary>
        /// Leaves both GUIDs as Guid.Empty and HasV3Data false until they are set.
        /// </summary>
        public NotesItemRevisionId()
        {
        }

        /// <summary>
        /// Copy constructor behind Clone; the two Guids and the bool are value types, so the copy
        /// shares nothing with the source.
        /// </summary>
        private NotesItemRevisionId(NotesItemRevisionId source)
        {
            Id = source.Id;
            Revision = source.Revision;
            HasV3Data = source.HasV3Data;
        }

        [JsonProperty("id", Required = Required.Always)]
        [JsonConverter(typeof(Sytato.Utility.Json.Converters.GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        [JsonProperty("rev", Required = Required.Always)]
        [JsonConverter(typeof(Sytato.Utility.Json.Converters.GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>
        /// Kept only in memory: the converter neither writes nor reads it, so an id that
        /// round-trips through JSON comes back with HasV3Data false.
        /// </summary>
        [JsonIgnore]
        public bool HasV3Data { get; set; }

        public NotesItemRevisionId Clone()
        {
            return new NotesItemRevisionId(this);
        }

        /// <summary>
        /// Stricter than both comparers below because it also requires equal HasV3Data; two ids
        /// with the same GUIDs but different flags pass EquivalenceComparer yet fail here.
        /// </summary>
        public bool IsEquivalentTo(NotesItemRevisionId other)
        {
            return other != null && other.Id == Id && other.Revision == Revision && other.HasV3Data == HasV3Data;
        }

        /// <summary>
        /// IdentityComparer
        /// </summary>
        /// <remarks>
        /// IdentityComparer is used to compare Id for similarity.
        /// </remarks>
        public static readonly IEqualityComparer<NotesItemRevisionId> IdentityComparer = new IdentityComparerImpl();

        /// <summary>
        /// IdentityComparerImpl
        /// </summary>
        /// <remarks>
        /// Implements IdentityComparer
        /// </remarks>        
        private sealed class IdentityComparerImpl : IEqualityComparer<NotesItemRevisionId>
        {
            /// <summary>
            /// Two nulls are equal and one null is not; otherwise only Id counts, so the same Id
            /// with revisions A and B collapses into one key.
            /// </summary>
            public bool Equals(NotesItemRevisionId x, NotesItemRevisionId y)
            {
                if (x == null)
                {
                    return y == null;
                }

                return y != null && x.Id == y.Id;
            }

            /// <summary>
            /// The hash uses Id alone so it agrees with Equals; obj must not be null, since its Id
            /// is read directly.
            /// </summary>
            public int GetHashCode(NotesItemRevisionId obj)
            {
                return obj.Id.GetHashCode();
            }
        }

        /// <summary>
        /// EquivalenceComparer
        /// </summary>
        /// <remarks>
        /// EquivalenceComparer is used to compare Id and Revision for common origin.
        /// </remarks>
        public static readonly IEqualityComparer<NotesItemRevisionId> EquivalenceComparer =
            new EquivalenceComparerImpl();

        /// <summary>
        /// EquivalenceComparerImpl
        /// </summary>
        /// <remarks>
        /// Implements EquivalenceComparer
        /// </remarks>        
        private sealed class EquivalenceComparerImpl : IEqualityComparer<NotesItemRevisionId>
        {
            public bool Equals(NotesItemRevisionId x, NotesItemRevisionId y)
            {
                if (x == null)
                {
                    return y == null;
                }

                // Both GUIDs must match; HasV3Data is ignored.
                return y != null && x.Id == y.Id && x.Revision == y.Revision;
            }

            public int GetHashCode(NotesItemRevisionId obj)
            {
                // Combines both GUID hashes, so every pair that Equals accepts hashes alike.
                return HashCodeUtility.CombineHashCodes(obj.Id.GetHashCode(), obj.Revision.GetHashCode());
            }
        }
    }

    /// <summary>
    /// Writes a NotesItemRevisionId as a two-member object and parses it back strictly.
    /// </summary>
    public sealed class NotesItemRevisionIdJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(NotesItemRevisionId);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The cast relies on CanConvert having limited value to NotesItemRevisionId.
            var miId = (NotesItemRevisionId)value;

            writer.WriteStartObject();

            writer.WritePropertyName("id");
            // GUIDs go out in the lower-case, dash-free form that ReadJson parses back with
            // FromLowerNoDashString.
            writer.WriteValue(miId.Id.ToLowerNoDashString());

            writer.WritePropertyName("rev");
            writer.WriteValue(miId.Revision.ToLowerNoDashString());

            writer.WriteEndObject();
        }

        /// <summary>
        /// The reader starts on the value's first token; for an object the method leaves it on the
        /// closing EndObject.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // A JSON null yields a null reference rather than an empty id.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            if (reader.TokenType != JsonToken.StartObject)
            {
                throw new FormatException("Unexpected " + reader.TokenType);
            }

            var miId = new NotesItemRevisionId();
            var hasId = false;
            var hasRevision = false;

            // For an empty object {} this lands on EndObject, the loop is skipped and the
            // missing-id check throws.
            reader.Read(); // First property name
            while (reader.TokenType == JsonToken.PropertyName)
            {
                // Names are matched exactly and case-sensitively; order doesn't matter, and a
                // repeated name overwrites the earlier value.
                if (Object.Equals(reader.Value, "id"))
                {
                    reader.Read();
                    // Only string values are accepted; numbers, nulls or nested objects raise
                    // FormatException.
                    if (reader.TokenType == JsonToken.String)
                    {
                        miId.Id = ((string)reader.Value).FromLowerNoDashString();
                        hasId = true;
                    }
                    else
                    {
                        throw new FormatException("Property 'id' has wrong type.");
                    }

                    // Steps past the value onto the next property name or EndObject, which is the
                    // token the while condition tests.
                    reader.Read();
                }
                else if (Object.Equals(reader.Value, "rev"))
                {
                    reader.Read();
                    if (reader.TokenType == JsonToken.String)
                    {
                        miId.Revision = ((string)reader.Value).FromLowerNoDashString();
                        hasRevision = true;
                    }
                    else
                    {
                        throw new FormatException("Property 'rev' has wrong type.");
                    }

                    reader.Read();
                }
                else
                {
                    // Any key other than id or rev is rejected rather than skipped, so an extra
                    // member fails the whole read.
                    throw new FormatException("Unexpected property name " + reader.Value);
                }
            }

            // Both checks run after the loop, so either order of id and rev is accepted; {"id":
            // ...} alone passes this test and fails the next.
            if (!hasId)
            {
                throw new FormatException("Missing required 'id'.");
            }

            if (!hasRevision)
            {
                throw new FormatException("Missing required 'rev'.");
            }

            return miId;
        }
    }

    /// <summary>
    /// Payload returned by GetUpgradeData.
    /// </summary>
    public sealed class NotesUpgradeData
    {
        /// <summary>
        /// Include keeps milestone and partial in the output even at 0 and false.
        /// </summary>
        [JsonProperty("milestone", DefaultValueHandling = DefaultValueHandling.Include)]
        public long Milestone { get; set; }

        [JsonProperty("partial", DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsPartial { get; set; }

        /// <summary>
        /// Items is written as an explicit null rather than left out when unset.
        /// </summary>
        [JsonProperty("items", NullValueHandling = NullValueHandling.Include)]
        public ReadOnlyCollection<NotesDocumentUpgradeData> Items { get; set; }
    }

    public sealed class NotesSubmitErrorDetails
    {
        /// <summary>
        /// Error code string that goes with these details.
        /// </summary>
        public const string ErrorCode = "notesSubmitError";

        /// <summary>
        /// Revisions listed as missing; the member is left out of the JSON when null.
        /// </summary>
        [JsonProperty("missing", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemRevisionId> MissingNotesItemRevisions { get; set; }
    }
}
