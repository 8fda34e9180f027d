/*
 * A sync item for a word that carries a read-only map from line-definition SyncIds to LineInfo.
 * The constructor checks that the id is a word id and that every line key is a line id in the same
 * document. Content equivalence compares the line maps.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class WordSyncItem : SyncItem
    {
        private readonly ReadOnlyDictionary<SyncId, LineInfo> m_lines;

        public WordSyncItem(SyncId syncId, Boolean isDeleted, Int64? version, Int32? epoch, DateTimeOffset modifiedDate, ReadOnlyDictionary<SyncId, LineInfo> lines, String extraPropertiesJson)
            : base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
        {
            if (lines == null)
                throw new ArgumentNullException("lines");
            if (syncId.Kind != SyncItemKind.Word)
                throw new ArgumentException("syncId must be a word sync ID.", "syncId");
            // For example, the word "doc/words/abc" may key "doc/lines/1" but not
            // "doc/fragments/x" or "other/lines/1". An empty map passes both checks.
            if (lines.Any(x => x.Key.Kind != SyncItemKind.LineDefinition))
                throw new ArgumentException("All word line keys must be line definition sync IDs.", "lines");
            if (lines.Any(x => x.Key.DocId != syncId.DocId))
                throw new ArgumentException("All word line keys must have the same document ID as the word sync item.", "lines");

            m_lines = lines;
        }

        public ReadOnlyDictionary<SyncId, LineInfo> Lines { get { return m_lines; } }

        protected override bool IsContentEquivalentToCore(SyncItem other)
        {
            WordSyncItem w = other as WordSyncItem;
            // Comparing with any item that is not a WordSyncItem, including a tombstone, yields
            // false.
            if (w == null)
                return false;

            // Only the line maps are compared, using the LineInfo comparer from Equivalence. The
            // id, version, epoch and date play no part in this comparison.
            return DictionaryUtility.AreEqual(w.Lines, Lines, Equivalence.GetEqualityComparer<LineInfo>());
        }
    }
}
