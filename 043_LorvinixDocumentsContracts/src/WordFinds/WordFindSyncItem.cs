/*
 * Describes a synced word-search puzzle whose fields map one-to-one to JSON properties. Like other
 * SyncItem types, it supplies CloneCore through a private copy constructor, IsEquivalentToCore for
 * field-by-field comparison and ValidateCore for required-field checks, with Clone as a typed
 * wrapper. The ID helpers convert GUIDs to string IDs and accept an ID back only when it
 * round-trips exactly: TryConvertIdToGuid returns null on failure and ConvertIdToGuid throws.
 * DefaultRankGap is the spacing the migration utility uses when it turns a position index into a
 * rank.
 */
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Json;
using Lorvinix.Sync;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.WordFinds {
    /// <summary>
    /// Synced word-search puzzle; Title, Culture, Display, Size, Grid, Passage, References and
    /// Words are required by ValidateCore.
    /// </summary>
    public sealed class WordFindSyncItem : SyncItem {
        public const string ServiceName = "WordFinds";

        /// <summary>
        /// Spacing between consecutive ranks. GetRankFromPositionIndex multiplies (index + 1) by
        /// it, giving 1,000,000,000 for index 0 and 3,000,000,000 for index 2. The second value
        /// exceeds Int32.MaxValue, which is why the type is long.
        /// </summary>
        public static readonly long DefaultRankGap = 1000000000;

        public WordFindSyncItem() {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        [JsonProperty("culture", NullValueHandling = NullValueHandling.Ignore)]
        public string Culture { get; set; }

        [JsonProperty("display", NullValueHandling = NullValueHandling.Ignore)]
        public WordFindDisplay? Display { get; set; }

        [JsonProperty("size", NullValueHandling = NullValueHandling.Ignore)]
        public WordFindSize? Size { get; set; }

        /// <summary>
        /// NullValueHandling has no effect on these non-nullable bools. DefaultValue(false) matters
        /// only when Json.NET's DefaultValueHandling is set to ignore or populate defaults.
        /// </summary>
        [JsonProperty("allowUp", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowUp { get; set; }

        [JsonProperty("allowLeft", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowLeft { get; set; }

        [JsonProperty("allowDiagonals", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowDiagonals { get; set; }

        [JsonProperty("allowBackwards", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowBackwards { get; set; }

        [JsonProperty("grid", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Grid { get; set; }

        /// <summary>
        /// Keyed by a root string; LoadFromXml fills it from each word element's root attribute.
        /// </summary>
        [JsonProperty("words", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyDictionary<string, Word> Words { get; set; }

        [JsonProperty("passage", NullValueHandling = NullValueHandling.Ignore)]
        public string Passage { get; set; }

        [JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> References { get; set; }

        public static string ConvertGuidToId(Guid guid) {
            return guid.ToLowerNoDashString();
        }

        public static Guid ConvertIdToGuid(string id)
        {
            var guid = TryConvertIdToGuid(id);
            if (!guid.HasValue)
            {
                throw new SyncItemException("ID must be a GUID in the default format.");
            }

            return guid.Value;
        }

        /// <summary>
        /// Returns null instead of throwing, so callers can test an ID. ConvertIdToGuid is the
        /// throwing form of the same check.
        /// </summary>
        public static Guid? TryConvertIdToGuid(string id) {
            Guid idAsGuid;
            // enforce no-dash format
            if (!GuidUtility.TryParse(id, out idAsGuid) || id != idAsGuid.ToLowerNoDashString())
            {
                return null;
            }

            return idAsGuid;
        }

        public WordFindSyncItem Clone() {
            return (WordFindSyncItem) CloneCore();
        }

        protected override bool IsEquivalentToCore(SyncItem other) {
            var o = other as WordFindSyncItem;
            // Words are compared as key/value pairs: keys must match and values must pass
            // Word.IsEquivalentTo. Grid and References are compared with AreEqual and no custom
            // comparer.
            return o != null
                && Title == o.Title
                && ResourceId == o.ResourceId
                && Culture == o.Culture
                && Display == o.Display
                && Size == o.Size
                && AllowUp == o.AllowUp
                && AllowLeft == o.AllowLeft
                && AllowDiagonals == o.AllowDiagonals
                && AllowBackwards == o.AllowBackwards
                && o.Grid.AreEqual(Grid)
                && o.Words.AreEqual(Words, new GenericEqualityComparer<KeyValuePair<string, Word>>((x, y) => x.Key == y.Key && x.Value.IsEquivalentTo(y.Value)))
                && Passage == o.Passage
                && o.References.AreEqual(References);
        }

        protected override SyncItem CloneCore() {
            return new WordFindSyncItem(this);
        }

        /// <summary>
        /// Checks run in a fixed order and throw SyncItemException at the first failure. ResourceId
        /// is optional but must pass ResourceIdUtility.IsLegalId when set. Grid and References may
        /// be empty but may not contain null entries.
        /// </summary>
        protected override void ValidateCore() {
            if (Title == null) {
                throw new SyncItemException("Word Finds must have a title");
            }
            if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId)) {
                throw new SyncItemException("Invalid resource id: '{0}'".FormatInvariant(Title));
            }
            if (Culture == null) {
                throw new SyncItemException("Word Finds must have a culture");
            }
            if (!Display.HasValue) {
                throw new SyncItemException("Word Finds must have a display mode");
            }
            if (!Size.HasValue) {
                throw new SyncItemException("Word Finds must have a size");
            }
            if (this.Grid == null) {
                throw new SyncItemException("Word Finds has to have a grid");
            }
            if (this.Grid.Any(item => item == null)) {
                throw new SyncItemException("Word Finds cannot have an empty grid row");
            }
            if (Passage == null) {
                throw new SyncItemException("Word Finds must have a passage");
            }
            if (References == null) {
                throw new SyncItemException("Word Finds has to have references");
            }
            if (References.Any(item => item == null)) {
                throw new SyncItemException("Word Finds cannot have empty reference");
            }
            if (this.Words == null) {
                throw new SyncItemException("Word Finds has to have words");
            }
            // Only the word values are validated; the dictionary keys are not checked.
            this.Words.EmptyIfNull().ForEach(x => x.Value.Validate());
        }

        private WordFindSyncItem(WordFindSyncItem source)
            : base(source) {
            Title = source.Title;
            // ResourceId is copied as null when IsNullOrEmpty reports it empty, so an empty ID and
            // a missing one clone alike.
            ResourceId = source.ResourceId.IsNullOrEmpty() ? null : source.ResourceId;
            Culture = source.Culture;
            Display = source.Display;
            Size = source.Size;
            AllowUp = source.AllowUp;
            AllowLeft = source.AllowLeft;
            AllowDiagonals = source.AllowDiagonals;
            AllowBackwards = source.AllowBackwards;
            // Grid, Words and References must be non-null here, because the ReadOnlyCollection
            // constructor and ToDictionary throw ArgumentNullException on null. Grid and
            // References wrap the source's collections, while each Word is cloned into a new
            // dictionary.
            Grid = new ReadOnlyCollection<string>(source.Grid);
            Words = new ReadOnlyDictionary<string, Word>(source.Words.ToDictionary(item => item.Key, item => item.Value.Clone()));
            Passage = source.Passage;
            References = new ReadOnlyCollection<string>(source.References);
        }
    }
}
