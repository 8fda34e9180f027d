/*
 * Defines the synced bibliography document: a title, an optional citation format, a list of
 * ItemRevisionId entries and a list of reference strings. Static helpers convert between Guids and
 * string ids in lowercase dashless form and reject any other spelling. Clone, IsEquivalentToCore
 * and ValidateCore plug into the JsonPatchableSyncItem base. Cloning goes through the private copy
 * constructor, and validation is skipped for patches.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.ItemRevisions;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.Bibliography
{
    public class BibliographySyncItem : JsonPatchableSyncItem<BibliographySyncItem>, IHasTitle
    {

        /// <summary>
        /// Limits enforced by ValidateCore, counted in string characters.
        /// </summary>
        public static readonly int MaxTitleLength = 256;
        public static readonly int MaxCitationFormatLength = 100;
        public static readonly string ServiceName = "Bibliography";

        public BibliographySyncItem()
        {
            
        }
        
               
        #region Properties

        /// <summary>
        /// The title for this item
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }


        /// <summary>
        /// The citation format 
        /// </summary>
        [JsonProperty("citationFormat", NullValueHandling = NullValueHandling.Ignore)]
        public string CitationFormat { get; set; }

        /// <summary>
        /// A list of RevisionIds that are the revisions associated with this item
        /// </summary>
        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<ItemRevisionId> Items { get; set; }

        [JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> References { get; set; }

        #endregion

        /// <summary>
        /// Throwing form of TryConvertIdToGuid: any id that it rejects raises FormatException.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Intended for generated code")]
        public static Guid ConvertIdToGuid(string itemId)
        {
            Guid? guid = TryConvertIdToGuid(itemId);
            if (guid == null)
                throw new FormatException("Bibliography item id is in an invalid format.");
            return guid.Value;
        }

        public static string ConvertGuidToId(Guid itemGuid)
        {
            return itemGuid.ToLowerNoDashString();
        }
       
       
        /// <summary>
        /// Accepts an id only if it parses and also equals the Guid's lowercase dashless string, so
        /// each Guid has exactly one accepted spelling. A form that parses but differs, such as an
        /// uppercase one, returns null.
        /// </summary>
        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid idAsGuid;
            if (!GuidUtility.TryParse(id, out idAsGuid) || id != idAsGuid.ToLowerNoDashString())
                return null;
            return idAsGuid;
        }

        public static string ConvertIdToString(Guid id)
        {
            return id.ToLowerNoDashString();
        }

        public BibliographySyncItem Clone()
        {
            return (BibliographySyncItem)CloneCore();
        }

        /// <summary>
        /// Matches only another BibliographySyncItem that has the same title and citation format,
        /// Items equal under ItemRevisionId.EquivalenceComparer, and References equal through
        /// AreEqual.
        /// </summary>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var otherTypedItem = other as BibliographySyncItem;
            
            return otherTypedItem != null &&
                otherTypedItem.Title == Title &&
                otherTypedItem.CitationFormat == CitationFormat &&
                otherTypedItem.Items.AreEqual(Items, ItemRevisionId.EquivalenceComparer) &&
                otherTypedItem.References.AreEqual(References);
        }
        
        protected override SyncItem CloneCore()
        {
            return new BibliographySyncItem(this);
        }

        /// <summary>
        /// Items that are patches return before any check. A full item needs a non-blank title of
        /// at most 256 characters, and citationFormat may be null but not longer than 100. For
        /// example, a 257-character title throws SyncItemException.
        /// </summary>
        protected override void ValidateCore()
        {
            if (IsPatch())
                return;

            if (Title.IsNullOrWhiteSpace())
                throw new SyncItemException("title must not be null or only whitespace.");

            // Title is known to be non-null here because the whitespace check ran first.
            if (Title.Length > MaxTitleLength)
                throw new SyncItemException("title cannot exceed {0} characters in length.".FormatInvariant(MaxTitleLength));

            if (CitationFormat != null && CitationFormat.Length > MaxCitationFormatLength)
                throw new SyncItemException("citationFormat cannot exceed {0} characters in length.".FormatInvariant(MaxCitationFormatLength));
        }

        #region Private Methods

        /// <summary>
        /// Copies base state through base(source), calls Clone on each ItemRevisionId in Items, and
        /// rebuilds References into a new read-only collection.
        /// </summary>
        private BibliographySyncItem(BibliographySyncItem source) : base(source)
        {
            Title = source.Title;
            CitationFormat = source.CitationFormat;
            Items = source.Items.IfNotNull(x => x.Select(y => y.Clone()).ToReadOnlyCollection());
            References = source.References.IfNotNull(x => x.ToReadOnlyCollection());
        }

        #endregion
    }
}
