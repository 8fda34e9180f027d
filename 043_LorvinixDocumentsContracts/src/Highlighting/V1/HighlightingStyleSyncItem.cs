/*
 * Sync item for a highlighting style with a title, palette, format and optional import date. Its
 * Id must be a GUID in canonical string form, and the ConvertIdToString, TryConvertIdToGuid and
 * ConvertIdToGuid helpers enforce that round trip. ValidateCore requires title and palette to be
 * non-empty and within their maximum lengths, and requires format to be non-null. Equivalence
 * compares the four data fields, and cloning copies them.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Highlighting.V1
{
    public sealed class HighlightingStyleSyncItem : SyncItem
    {
        /// <summary>
        /// These are the limits ValidateCore enforces: a title of 256 characters passes and one of
        /// 257 throws.
        /// </summary>
        public static readonly int MaximumTitleLength = 256;
        public static readonly int MaximumPaletteLength = 175;

        public HighlightingStyleSyncItem()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public String Title { get; set; }

        [JsonProperty("palette", NullValueHandling = NullValueHandling.Ignore)]
        public String Palette { get; set; }

        [JsonProperty("format", NullValueHandling = NullValueHandling.Ignore)]
        public String Format { get; set; }

        [JsonProperty("importDate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeUtcJsonConverter))]
        public Nullable<DateTime> ImportDate { get; set; }

        public static String ConvertIdToString(Guid guid)
        {
            return guid.ToString();
        }

        public static Guid ConvertIdToGuid(String id)
        {
            var guid = TryConvertIdToGuid(id);
            
            if (guid == null)
                throw new SyncItemException("ID must be a GUID in the default format.");

            return guid.Value;
        }

        public static Nullable<Guid> TryConvertIdToGuid(String id)
        {
            Guid guid;
            // The id must equal guid.ToString() exactly, so only the lowercase dashed form passes.
            // Anything else returns null.
            if (!GuidUtility.TryParse(id, out guid) || id != ConvertIdToString(guid))
                return null;
            return guid;
        }

        protected override Boolean IsEquivalentToCore(SyncItem other)
        {
            var that = other as HighlightingStyleSyncItem;
            return that != null && that.Title == Title && that.Format == Format && that.Palette == Palette
                            && that.ImportDate == ImportDate;
        }

        protected override SyncItem CloneCore()
        {
            return new HighlightingStyleSyncItem(this);
        }

        protected override void ValidateCore()
        {
            ConvertIdToGuid(Id);

            // Null and empty checks run before the length checks below, so Title.Length and
            // Palette.Length never see null.
            if (StringUtility.IsNullOrEmpty(Title))
                throw new SyncItemException("Title cannot be null or empty.");

            if (StringUtility.IsNullOrEmpty(Palette))
                throw new SyncItemException("Palette cannot be null or empty.");

            // Format may be empty, unlike Title and Palette; only null is rejected.
            if (Format == null)
                throw new SyncItemException("Format cannot be null.");

            if (Title.Length > MaximumTitleLength)
                throw new SyncItemException(StringUtility.FormatInvariant("Title cannot be longer than {0}.", MaximumTitleLength));

            if (Palette.Length > MaximumPaletteLength)
                throw new SyncItemException(StringUtility.FormatInvariant("Palette cannot be longer than {0}.", MaximumPaletteLength));
        }

        private HighlightingStyleSyncItem(HighlightingStyleSyncItem item) : base(item)
        {
            Title = item.Title;
            Palette = item.Palette;
            Format = item.Format;
            ImportDate = item.ImportDate;
        }
    }
}
