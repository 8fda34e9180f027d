using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Notes.Contracts
{
    /// <summary>
    /// A notes document.
    /// </summary>
    /// <remarks>
    /// Notes are organized into a hierarchy that consists of:
    /// 
    ///   Level 0 (document)
    ///     Level 1 (note group)
    ///       Level 2 (note)
    ///       Level 2 (note)
    ///     Level 1 (note group)
    ///       Level 2 (note)
    ///       Level 2 (note)
    ///       Level 2 (note)
    ///       
    /// </remarks>
    public sealed class NotesDocumentDto
    {
        /// <summary>
        /// Gets the ID of the notes document.
        /// </summary>
        [JsonProperty("id")]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets the name of the notes document.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// Gets the notes in the document.
        /// </summary>
        [JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
        public NotesItemsDto Notes { get; set; }
    }

    /// <summary>
    /// Describes an item in a notes document.
    /// </summary>
    /// <remarks>
    /// Notes are organized into a hierarchy that consists of:
    /// 
    ///   Level 0 (document)
    ///     Level 1 (note group)
    ///       Level 2 (note)
    ///       Level 2 (note)
    ///     Level 1 (note group)
    ///       Level 2 (note)
    ///       Level 2 (note)
    ///       Level 2 (note)
    ///       
    /// </remarks>
    public sealed class NotesItemDto
    {
        /// <summary>
        /// The ID of the note.
        /// </summary>
        [JsonProperty("id")]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>
        /// The title of the note.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// The date the item was created.
        /// </summary>
        [JsonProperty("created")]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// The "content" of the notes item.
        /// </summary>
        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        /// <summary>
        /// The color of the item.
        /// </summary>
        [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
        public Color32? Color { get; set; }

        /// <summary>
        /// The kind of indicator to display for the item.
        /// </summary>
        [JsonProperty("indicatorKind")]
        public NotesItemIndicatorKind IndicatorKind { get; set; }

        /// <summary>
        /// The kind of notes item.
        /// </summary>
        [JsonProperty("kind")]
        public NotesItemKind Kind { get; set; }

        /// <summary>
        /// The ID of the resource the note is attached to.
        /// </summary>
        [JsonProperty("resouceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        /// <summary>
        /// The text range the note is attached to.
        /// </summary>
        [JsonProperty("textRange", NullValueHandling = NullValueHandling.Ignore)]
        public string TextRange { get; set; }

        /// <summary>
        /// The name of the data type.
        /// </summary>
        [JsonProperty("dataTypeName", NullValueHandling = NullValueHandling.Ignore)]
        public string DataTypeName { get; set; }

        /// <summary>
        /// The data type reference string.
        /// </summary>
        [JsonProperty("reference", NullValueHandling = NullValueHandling.Ignore)]
        public string DataTypeReference { get; set; }

        /// <summary>
        /// The data type headword.
        /// </summary>
        [JsonProperty("headword", NullValueHandling = NullValueHandling.Ignore)]
        public string Headword { get; set; }

        /// <summary>
        /// The level of the note.
        /// </summary>
        [JsonProperty("level")]
        public int Level { get; set; }
    }

    /// <summary>
    /// Wraps one page of notes items with a total count. The owning document's Notes property is
    /// omitted from the JSON when it is null.
    /// </summary>
    public sealed class NotesItemsDto
    {
        /// <summary>
        /// If the JSON has no "notes" member, or it is null, this stays null rather than empty, so
        /// callers must check for null before enumerating.
        /// </summary>
        [JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemDto> Notes { get; set; }

        /// <summary>
        /// An int is never null, so Total is always written when serializing. When reading, a JSON
        /// null or a missing "total" is skipped and leaves Total at 0.
        /// </summary>
        [JsonProperty("total", NullValueHandling = NullValueHandling.Ignore)]
        public int Total { get; set; }
    }

    /// <summary>
    /// No string enum converter is applied, so Newtonsoft.Json reads and writes these members as
    /// their numeric values. Renaming a member is harmless, but renumbering one changes what is
    /// sent and stored.
    /// </summary>
    public enum NotesItemIndicatorKind
    {
        Box = 0,
        Exclamation = 1,
        X = 2,
        Question = 3,
        Circle = 4,
        Triangle = 5,
        Star = 6,
        /// <summary>
        /// Hidden is stored as the number 7 like any other indicator. New kinds need new numbers so
        /// that existing values keep their meaning.
        /// </summary>
        Hidden = 7
    }

    /// <summary>
    /// The kind of a notes item.
    /// </summary>
    public enum NotesItemKind
    {
        /// <summary>
        /// These numbers are the wire format for "kind". Each kind is paired with the properties it
        /// uses: Reference with the data type fields, Headword with "headword", and TextRange with
        /// the resource ID and "textRange".
        /// </summary>
        None = 0,
        Unattached = 1,
        Reference = 2,
        Headword = 3,
        TextRange = 4
    }
}
