using System;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingListStatuses
{
    /// <summary>
    /// Information about item.
    /// </summary>
    public sealed class ReadingListItem : IHasEquivalence<ReadingListItem>
    {
        /// <summary>
        /// Creates empty ReadingListItem.
        /// </summary>
        public ReadingListItem()
        {
        }

        /// <summary>
        /// Gets or sets Item check state.
        /// </summary>
        [JsonProperty("checked", NullValueHandling = NullValueHandling.Ignore)]
        public Boolean Checked { get; set; }

        /// <summary>
        /// Gets or sets Last-modified date.
        /// </summary>
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        [JsonProperty("mod", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset ModifiedDate { get; set; }

        /// <summary>
        /// Creates deep copy of ReadingListItem.
        /// </summary>
        /// <returns>Newly created ReadingListItem with data of the original one.</returns>
        public ReadingListItem Clone()
        {
            return new ReadingListItem(this);
        }

        /// <summary>
        /// Merges the changes between the two object changes.
        /// </summary>
        /// <param name="mergeTriple">The merge triple.</param>
        public static ReadingListItem MergeChanges(MergeTriple<ReadingListItem> mergeTriple)
        {
            // Starting from a copy of the newer item keeps both inputs unchanged.
            var mergedItem = mergeTriple.Newer.Clone();

            // Checked and ModifiedDate are merged as one unit, so the result never pairs one
            // side's checked state with the other side's date.
            var mergedData = mergeTriple.MergeProperty(x => new { x.Checked, x.ModifiedDate });

            mergedItem.Checked = mergedData.Checked;
            mergedItem.ModifiedDate = mergedData.ModifiedDate;

            return mergedItem;
        }

        /// <summary>
        /// Check if two instances are equivalent.
        /// </summary>
        /// <param name="other">The other instance to compare this instance to.</param>
        /// <returns><see langword="true"/> if instances are equivalent; otherwise, <see langword="false"/>.</returns>
        public Boolean IsEquivalentTo(ReadingListItem other)
        {
            // Equivalence is by value of both fields; a null other is never equivalent.
            return other != null
                && other.Checked == Checked
                && other.ModifiedDate == ModifiedDate;
        }

        /// <summary>
        /// Deep copy constructor
        /// </summary>
        /// <param name="source">Source ReadingListItem.</param>
        private ReadingListItem(ReadingListItem source)
        {
            Checked = source.Checked;
            ModifiedDate = source.ModifiedDate;
        }
    }
}
