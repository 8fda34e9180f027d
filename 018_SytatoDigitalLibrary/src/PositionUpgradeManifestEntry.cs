/*
 * Turns one manifest entry's compressed data into position-upgrade tables and article offsets, and
 * caches each result once it loads. An upgrade table is a list of (oldPosition, newPosition) pairs
 * sorted by oldPosition. A non-negative newPosition maps its range linearly, a complemented value
 * (~n) maps the whole range to n, and int.MinValue marks positions with no mapping. If an entry's
 * PositionUpgradeVersionCount is n, it links to the entry n places later in the manifest. Merging
 * recursively composes this entry's table with that entry's merged table, so the result maps
 * straight to the last entry in the chain.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    internal sealed class PositionUpgradeManifestEntry
    {
        internal PositionUpgradeManifestEntry(PositionUpgradeManifest manifest, int entryIndex,
            string resourceVersion, int positionUpgradesDecompressedLength,
            int positionUpgradeVersionCount, int articleOffsetsDecompressedLength)
        {
            m_manifest = manifest;
            m_entryIndex = entryIndex;
            ResourceVersion = resourceVersion;
            PositionUpgradesDecompressedLength = positionUpgradesDecompressedLength;
            PositionUpgradeVersionCount = positionUpgradeVersionCount;
            ArticleOffsetsDecompressedLength = articleOffsetsDecompressedLength;
        }

        public string ResourceVersion { get; }
        public int PositionUpgradesDecompressedLength { get; }
        public int PositionUpgradeVersionCount { get; }
        public int ArticleOffsetsDecompressedLength { get; }

        /// <summary>
        /// Null results are not stored, so a failed load is retried on the next call. A result that
        /// succeeds is reused by every later caller, including earlier entries whose merge recurses
        /// into this one.
        /// </summary>
        public (int oldPosition, int newPosition)[] GetMergedPositionUpgrades(Func<string, byte[]> getCompressedData) =>
            m_mergedPositionUpgrades ?? (m_mergedPositionUpgrades = DoGetMergedPositionUpgrades(getCompressedData));

        public int[] GetArticleOffsets(Func<string, byte[]> getCompressedData)
        {
            if (m_articleOffsets == null)
            {
                // A negative length refers to another entry's offsets, which the utility lookup
                // resolves, so this entry has no offsets file of its own to read.
                if (ArticleOffsetsDecompressedLength < 0)
                    return null;
                var compressedArticles = getCompressedData($"{ResourceVersion}/articles.lzma");
                if (compressedArticles == null)
                    return null;
                var articleBytes = m_manifest.Decompress(compressedArticles, ArticleOffsetsDecompressedLength);
                // The blob holds one 32-bit offset per article; if the length is not a multiple of
                // four, the trailing bytes are ignored.
                var articleOffsets = new int[ArticleOffsetsDecompressedLength / 4];
                for (var i = 0; i < articleOffsets.Length; i++)
                    articleOffsets[i] = BitConverter.ToInt32(articleBytes, i * 4);
                m_articleOffsets = articleOffsets;
            }
            return m_articleOffsets;
        }

        // returns from this entry only
        // null if file doesn't exist
        private (int oldPosition, int newPosition)[] DoGetPositionUpgrades(Func<string, byte[]> getCompressedData)
        {
            // A zero length means an empty table without any file lookup, and an empty table
            // leaves offsets unchanged when they are upgraded.
            if (PositionUpgradesDecompressedLength == 0)
                return new (int oldPosition, int newPosition)[0];
            var compressedPositions = getCompressedData($"{ResourceVersion}/positions.lzma");
            if (compressedPositions == null)
                return null;
            var positionsBytes = m_manifest.Decompress(compressedPositions, PositionUpgradesDecompressedLength);
            // Each pair occupies eight bytes: the old position, then the new position.
            var positionUpgrades = new (int oldPosition, int newPosition)[PositionUpgradesDecompressedLength / 8];
            for (var i = 0; i < positionUpgrades.Length; i++)
                positionUpgrades[i] = (BitConverter.ToInt32(positionsBytes, i * 8), BitConverter.ToInt32(positionsBytes, i * 8 + 4));
            return positionUpgrades;
        }

        // merges this entry's upgrades with the upgrades of all later entries
        private (int oldPosition, int newPosition)[] DoGetMergedPositionUpgrades(Func<string, byte[]> getCompressedData)
        {
            // Fails if this entry's own table cannot be loaded, before the link to a later entry
            // is considered.
            var thisUpgrades = DoGetPositionUpgrades(getCompressedData);
            if (thisUpgrades == null)
                return null;
            // A link count of zero or less cannot name a later entry, so the merge fails.
            if (PositionUpgradeVersionCount <= 0)
                return null;
            // When the linked entry would lie past the end of the manifest, this entry is the last
            // step and its own table is the answer.
            if (m_entryIndex + PositionUpgradeVersionCount >= m_manifest.Entries.Count)
                return thisUpgrades;
            var laterUpgrades = m_manifest.Entries[m_entryIndex + PositionUpgradeVersionCount].GetMergedPositionUpgrades(getCompressedData);
            if (laterUpgrades == null)
                return null;
            if (laterUpgrades.Length == 0)
                return thisUpgrades;
            if (thisUpgrades.Length == 0)
                return laterUpgrades;

            // combine this version's upgrades with the later version's upgrades
            var mergedUpgrades = new List<(int oldPosition, int newPosition)>(Math.Max(thisUpgrades.Length, laterUpgrades.Length));
            var thisUpgradesIndex = 0;
            for (; thisUpgradesIndex < thisUpgrades.Length - 1; thisUpgradesIndex++)
            {
                var (position, inFragmentStart) = thisUpgrades[thisUpgradesIndex];
                var isMinimeurFragment = inFragmentStart < 0;
                if (isMinimeurFragment)
                    inFragmentStart = ~inFragmentStart;
                // Looks up the later table's range for inFragmentStart, matching on that table's
                // old positions. If the adjusted index is negative, no later range covers the
                // position and the whole merge returns null.
                if (laterUpgrades.BinarySearchForKey(inFragmentStart, (x, k) => x.oldPosition - k, out int laterUpgradesIndex) == 0)
                    laterUpgradesIndex--;
                if (laterUpgradesIndex < 0)
                    return null;
                var nextPosition = thisUpgrades[thisUpgradesIndex + 1].oldPosition;
                // Walks forward through this range, splitting it at each later-range boundary it
                // crosses, until the next pair of this table begins.
                while (position < nextPosition)
                {
                    var (laterOldPosition, laterInFragmentStart) = laterUpgrades[laterUpgradesIndex];
                    int overlayNewPosition;
                    if (laterInFragmentStart == int.MinValue)
                        overlayNewPosition = int.MinValue;
                    else
                    {
                        var isLaterMinimeurFragment = laterInFragmentStart < 0;
                        // Composes the two linear maps. Example: this range 100→50 and later range
                        // 40→1000 give 50 − 40 + 1000 = 1010, so old position 100 maps to 1010. If
                        // either side is a complemented range, the result is stored complemented.
                        overlayNewPosition = inFragmentStart - laterOldPosition +
                            (isLaterMinimeurFragment ? ~laterInFragmentStart : laterInFragmentStart);
                        Verify.IsTrue(overlayNewPosition >= 0);
                        if (isMinimeurFragment || isLaterMinimeurFragment)
                            overlayNewPosition = ~overlayNewPosition;
                    }

                    // to reduce memory, don't add this upgrade when it's the same difference as the previous one
                    var repeated = false;
                    if (mergedUpgrades.Count != 0)
                    {
                        var (oldPosition, newPosition) = mergedUpgrades[mergedUpgrades.Count - 1];
                        // if (in-fragment, in-fragment) or (mm-fragment, mm-fragment) positions have constant difference
                        if ((overlayNewPosition >= 0 && newPosition >= 0 && position - oldPosition == overlayNewPosition - newPosition) ||
                            (overlayNewPosition < 0 && newPosition < 0 && overlayNewPosition == newPosition))
                        {
                            repeated = true;
                        }
                    }

                    if (!repeated)
                        mergedUpgrades.Add((position, overlayNewPosition));

                    // advance to next overlay/overlayNewPosition
                    laterUpgradesIndex++;

                    // A complemented range maps its whole span to one point, so one overlay is
                    // enough for it. Otherwise the walk stops when the later table runs out.
                    if (isMinimeurFragment || laterUpgradesIndex >= laterUpgrades.Length)
                        break;
                    // Continuing the example, inFragmentStart 50 and a next later old position of
                    // 70 give a difference of 20. The position then moves from 100 to 120 and
                    // inFragmentStart from 50 to 70.
                    var overlayDifference = laterUpgrades[laterUpgradesIndex].oldPosition - inFragmentStart;
                    position += overlayDifference;
                    inFragmentStart += overlayDifference;
                }
            }

            // make sure trailing minimeur entry is there to ensure consistent translation end
            if (mergedUpgrades.Count == 0 || mergedUpgrades[mergedUpgrades.Count - 1].newPosition != int.MinValue)
                mergedUpgrades.Add(thisUpgrades[thisUpgradesIndex]);

            return mergedUpgrades.ToArray();
        }

        /// <summary>
        /// Used both for Decompress and for reaching later entries by index during merging.
        /// </summary>
        readonly PositionUpgradeManifest m_manifest;
        readonly int m_entryIndex;

        (int oldPosition, int newPosition)[] m_mergedPositionUpgrades;
        int[] m_articleOffsets;
    }
}
