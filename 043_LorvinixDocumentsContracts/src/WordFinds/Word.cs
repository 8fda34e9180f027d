/*
 * Describes one placed word of a word find: its text and culture, a weight, its direction and
 * angle, the row and column where it starts and ends, and three state flags. Clone, IsEquivalentTo
 * and Validate each work on a single word, to copy, compare and check it.
 */
using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.WordFinds {
    /// <summary>
    /// One word of a word find (keyed by its root in <see cref="WordFindSyncItem.Words"/>) and where it is placed.
    /// </summary>
    public sealed class Word : IHasEquivalence<Word> {
        [JsonProperty("culture", NullValueHandling = NullValueHandling.Ignore)]
        public string Culture { get; set; }

        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        [JsonProperty("weight")]
        public double Weight { get; set; }

        [JsonProperty("direction")]
        public WordDirection Direction { get; set; }

        [JsonProperty("angle")]
        public WordAngle Angle { get; set; }

        [JsonProperty("rowStart")]
        public int RowStart { get; set; }

        [JsonProperty("rowEnd")]
        public int RowEnd { get; set; }

        [JsonProperty("columnStart")]
        public int ColumnStart { get; set; }

        [JsonProperty("columnEnd")]
        public int ColumnEnd { get; set; }

        [JsonProperty("isFound")]
        public bool IsFound { get; set; }

        [JsonProperty("isPlaced")]
        public bool IsPlaced { get; set; }

        [JsonProperty("isRemoved")]
        public bool IsRemoved { get; set; }

        public Word Clone() {
            // A shallow copy is enough here: every member is a string, number, enum or bool, and
            // strings cannot change, so the clone shares nothing mutable with the original.
            return (Word) MemberwiseClone();
        }

        public bool IsEquivalentTo(Word other) {
            // Every property takes part, the three flags included, so marking a word found makes
            // it differ from its earlier copy.
            return other != null
                && Culture == other.Culture
                && Content == other.Content
                && Weight == other.Weight
                && Direction == other.Direction
                && Angle == other.Angle
                && RowStart == other.RowStart
                && RowEnd == other.RowEnd
                && ColumnStart == other.ColumnStart
                && ColumnEnd == other.ColumnEnd
                && IsFound == other.IsFound
                && IsPlaced == other.IsPlaced
                && IsRemoved == other.IsRemoved;
        }

        /// <summary>
        /// Throws <see cref="SyncItemException"/> if the word has no culture or content.
        /// </summary>
        public void Validate() {
            // Culture is checked only for null, so an empty culture passes, while content must be
            // non-empty. Culture is tested first, so a word missing both reports the culture
            // message.
            if (Culture == null) {
                throw new SyncItemException("Word Find words must have a culture");
            }
            if (Content.IsNullOrEmpty()) {
                throw new SyncItemException("Word Find words must have content");
            }
        }
    }
}
