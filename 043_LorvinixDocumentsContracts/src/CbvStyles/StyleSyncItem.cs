/*
 * Defines a synced style item that holds a title and a format string. Its ids are written in
 * Guid.ToString()'s default form, which is lowercase hex with dashes. TryConvertIdToGuid accepts
 * only that exact form, and ConvertIdToGuid turns a rejection into SyncItemException. ValidateCore
 * reuses ConvertIdToGuid, so the Id is the only thing it checks. Clone returns the typed copy made
 * by the private copy constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Sytato.Utility;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.CbvStyles
{
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Generated code, currently not part of public API")]
    public sealed class StyleSyncItem : SyncItem, IHasTitle
    {
        public const string ServiceName = "CbvStyles";
        public static readonly int MaximumTitleLength = 256;

        #region Constructors
        public StyleSyncItem()
        {
        }

        private StyleSyncItem(StyleSyncItem item) : base(item)
        {
            Title = item.Title;
            Format = item.Format;
        }

        #endregion

        #region Properties

        public string Title { get; set; }
        
        public string Format { get; set; }

        #endregion

        /// <summary>
        /// Hides the base Clone with a typed result, and CloneCore builds the copy.
        /// </summary>
        public new StyleSyncItem Clone()
        {
            return (StyleSyncItem)CloneCore();
        }

        public static string ConvertIdToString(Guid guid)
        {
            return guid.ToString();
        }

        public static Guid ConvertIdToGuid(string id)
        {
            var guid = TryConvertIdToGuid(id);
            if (guid == null)
                throw new SyncItemException("ID must be a GUID in the default format.");
            return guid.Value;
        }

        /// <summary>
        /// Round-trip check: the uppercase form of a valid Guid parses but differs from
        /// ConvertIdToString, so it returns null.
        /// </summary>
        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid idAsGuid;
            if (!GuidUtility.TryParse(id, out idAsGuid) || id != ConvertIdToString(idAsGuid))
                return null;
            return idAsGuid;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Review not fixed because we're porting what's there.")]
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var otherStyleSyncItem = other as StyleSyncItem;
            // Equivalent only when other is a StyleSyncItem whose Title and Format are equal under
            // ordinal string comparison.
            return otherStyleSyncItem != null &&
                otherStyleSyncItem.Title == Title &&
                otherStyleSyncItem.Format == Format;
        }

        protected override SyncItem CloneCore()
        {
            return new StyleSyncItem(this);
        }

        protected override void ValidateCore()
        {
            ConvertIdToGuid(Id);
        }
    }
}
