/*
 * Translates positions and article names recorded against one resource version into positions in
 * the newest linked version, using a manifest entry's merged upgrade table. Each public method
 * first finds the entry whose ResourceVersion matches. It then loads data lazily through the
 * caller's file-reading function and returns false when data is missing or a position is not
 * covered. A single offset maps through the range that covers it. A span given as offset and
 * length maps through one or more ranges and keeps the largest mapped piece. An article name is
 * looked up in the manifest's shared sorted name list, and its index selects a value from an
 * offset table for that version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    public static class PositionUpgradeUtility
    {
        // returns false on error (i.e. couldn't load data, couldn't find a covering position range)
        public static bool UpgradeVersionedAbsoluteOffset(PositionUpgradeManifest manifest, Func<string, byte[]> readBaggageFile,
            string resourceVersion, int oldOffset, out int newOffset)
        {
            newOffset = 0;
            if (!TryGetPositionUpgradeManifestEntry(manifest, resourceVersion, out var entries, out var entryIndex))
                return false;

            // From here on, an empty upgrade table leaves the offset unchanged and still counts as
            // success.
            newOffset = oldOffset;
            var positionUpgrades = entries[entryIndex].GetMergedPositionUpgrades(readBaggageFile);
            if (positionUpgrades == null)
                return false;
            if (positionUpgrades.Length != 0)
            {
                // search for upgrade that covers this offset
                if (positionUpgrades.BinarySearchForKey(newOffset, s_comparePositionUpgradeByOffset, out var positionUpgradeIndex) == 0)
                    positionUpgradeIndex--;
                // A negative index means the offset lies before the first pair, so no range covers
                // it.
                if (positionUpgradeIndex < 0)
                    return false;
                // Example: the covering pair (100, 1010) maps offset 125 to 1010 + 25 = 1035. A
                // pair (100, ~500) maps every offset in its range to 500, and int.MinValue means
                // the offset has no mapping.
                var newOffsetStart = positionUpgrades[positionUpgradeIndex].newPosition;
                if (newOffsetStart == int.MinValue)
                    return false;
                else if (newOffsetStart < 0)
                {
                    // mm-fragment
                    newOffsetStart = ~newOffsetStart;
                }
                else
                {
                    // in-fragment
                    newOffsetStart += newOffset - positionUpgrades[positionUpgradeIndex].oldPosition;
                }

                newOffset = newOffsetStart;
            }

            return true;
        }

        // returns false on error (i.e. couldn't load data, couldn't find a covering position range)
        public static bool UpgradeVersionedAbsoluteOffsetLength(PositionUpgradeManifest manifest, Func<string, byte[]> readBaggageFile,
            string resourceVersion, int oldOffset, int oldLength, out int newOffset, out int newLength)
        {
            newOffset = 0;
            newLength = 0;
            if (!TryGetPositionUpgradeManifestEntry(manifest, resourceVersion, out var entries, out var entryIndex))
                return false;

            var newOffsetStart = oldOffset;
            // The end is exclusive: oldOffset 110 with length 10 gives an end of 120.
            var newOffsetEnd = oldOffset + oldLength;
            var positionUpgrades = entries[entryIndex].GetMergedPositionUpgrades(readBaggageFile);
            if (positionUpgrades == null)
                return false;
            if (positionUpgrades.Length != 0)
            {
                // search for upgrade that covers this offset
                if (positionUpgrades.BinarySearchForKey(newOffsetEnd, s_comparePositionUpgradeByOffset, out var positionUpgradeIndex) == 0)
                    positionUpgradeIndex--;
                // The covering range is found from the end of the span, not its start, so a span
                // that crosses range boundaries is handled by the else branch below.
                if (positionUpgradeIndex < 0)
                    return false;
                var middleOldOffsetStart = positionUpgrades[positionUpgradeIndex].oldPosition;
                var middleNewOffsetStart = positionUpgrades[positionUpgradeIndex].newPosition;
                if (middleNewOffsetStart == int.MinValue)
                    return false;
                int middleNewOffsetStart2;
                int middleNewOffsetEnd;
                // When that range also covers the start, both ends map through it. Example: the
                // pair (100, 1010) with span 110..120 gives 1020..1030. A complemented pair
                // collapses both ends to one point, which gives a length of zero.
                if (middleOldOffsetStart <= newOffsetStart)
                {
                    middleNewOffsetStart2 = middleNewOffsetStart >= 0 ? middleNewOffsetStart + newOffsetStart - middleOldOffsetStart : ~middleNewOffsetStart;
                    middleNewOffsetEnd = middleNewOffsetStart >= 0 ? middleNewOffsetStart + newOffsetEnd - middleOldOffsetStart : ~middleNewOffsetStart;
                }
                else
                {
                    // the covering mapping begins after the start of the original range
                    var positionList = new List<(int start, int end)>();

                    // add my mapping
                    if (middleNewOffsetStart >= 0)
                    {
                        // in-fragment
                        positionList.Add((middleNewOffsetStart, middleNewOffsetStart + newOffsetEnd - middleOldOffsetStart));
                    }
                    else
                    {
                        // mm-fragment
                        positionList.Add((~middleNewOffsetStart, ~middleNewOffsetStart));
                    }

                    // add previous mappings until high old offset equals low old offset (start of my mapping)
                    while (middleOldOffsetStart > newOffsetStart)
                    {
                        // Stepping back past the first pair means no range covers the start of the
                        // span.
                        if (positionUpgradeIndex == 0)
                            return false;
                        positionUpgradeIndex--;
                        var nextOldOffsetStart = middleOldOffsetStart;
                        middleOldOffsetStart = positionUpgrades[positionUpgradeIndex].oldPosition;
                        middleNewOffsetStart = positionUpgrades[positionUpgradeIndex].newPosition;
                        // The earliest range may begin before the span, so its piece is clipped to
                        // start at the span's own start.
                        var middleOldOffsetStart2 = Math.Max(middleOldOffsetStart, newOffsetStart);
                        if (middleNewOffsetStart >= 0)
                            positionList.Add((middleNewOffsetStart + middleOldOffsetStart2 - middleOldOffsetStart, middleNewOffsetStart + nextOldOffsetStart - middleOldOffsetStart));
                        else
                            positionList.Add((~middleNewOffsetStart, ~middleNewOffsetStart));
                    }

                    // order mappings by asecending start (required for the merging code to work)
                    positionList.Sort((x, y) => x.start - y.start);

                    // merge adjacent mappings when next mapping overlap isn't >1000
                    for (int i = 0; i < positionList.Count - 1;)
                    {
                        var p1 = positionList[i];
                        var p2 = positionList[i + 1];
                        // Example: pieces (1010, 1030) and (1040, 1060) merge into (1010, 1060),
                        // because 1030 ≥ 1040 − 1000. Pieces that share a start also merge.
                        if (p1.start == p2.start || p1.end >= (p2.start - 1000))
                        {
                            positionList[i] = (p1.start, Math.Max(p1.end, p2.end));
                            positionList.RemoveAt(i + 1);
                        }
                        else
                        {
                            // The index advances only when nothing merged, so a widened piece is
                            // compared again with its new neighbour.
                            i++;
                        }
                    }

                    // sort by descending overlap (longest range at low offset),
                    //   then by ascending oldPosition (lowest adjusted position)
                    (middleNewOffsetStart2, middleNewOffsetEnd) = positionList.OrderByDescending(x => x.end - x.start).ThenBy(x => x.start).First();
                }

                // An inverted result is rejected rather than returned as a negative length.
                if (middleNewOffsetEnd < middleNewOffsetStart2)
                    return false;

                newOffsetStart = middleNewOffsetStart2;
                newOffsetEnd = middleNewOffsetEnd;
            }

            newOffset = newOffsetStart;
            newLength = newOffsetEnd - newOffsetStart;
            return true;
        }

        // returns false on error (i.e. couldn't load data, couldn't find article)
        public static bool GetVersionedArticleAbsoluteOffset(PositionUpgradeManifest manifest, Func<string, byte[]> readBaggageFile,
            string resourceVersion, string article, out int offset)
        {
            offset = 0;
            if (!TryGetPositionUpgradeManifestEntry(manifest, resourceVersion, out var entries, out int entryIndex))
                return false;

            // empty file is indicated by -(articlesRef)
            if (entries[entryIndex].ArticleOffsetsDecompressedLength <= 0)
                entryIndex = -entries[entryIndex].ArticleOffsetsDecompressedLength;
            // A length of zero or less names the entry whose offsets are used; for example, −2
            // selects entry 2 and 0 selects entry 0. The range check rejects references past the
            // end of the manifest.
            if (entryIndex < 0 || entryIndex >= entries.Count)
                return false;

            // search for this article
            var articleNames = manifest.GetArticleNames(readBaggageFile);
            if (articleNames == null)
                return false;
            // Requires the name list to be in ordinal order. The index found is reused as the
            // position in the version's offset table.
            var articleIndex = Array.BinarySearch(articleNames, article, StringComparer.Ordinal);
            if (articleIndex < 0)
                return false;

            var articleOffsets = entries[entryIndex].GetArticleOffsets(readBaggageFile);
            if (articleOffsets == null || articleIndex >= articleOffsets.Length)
                return false;

            offset = articleOffsets[articleIndex];
            // An offset of −1 marks an article that is absent from that version; in that case the
            // out value is still set to −1 when false is returned.
            return offset != -1;
        }

        /// <summary>
        /// Scans linearly and takes the first entry whose version string equals resourceVersion
        /// exactly. A null manifest or no match gives false.
        /// </summary>
        private static bool TryGetPositionUpgradeManifestEntry(PositionUpgradeManifest manifest, string resourceVersion, out IReadOnlyList<PositionUpgradeManifestEntry> entries, out int entryIndex)
        {
            entries = manifest?.Entries;
            entryIndex = 0;
            if (entries == null)
                return false;

            while (entryIndex < entries.Count)
            {
                if (entries[entryIndex].ResourceVersion == resourceVersion)
                    break;
                entryIndex++;
            }
            return entryIndex != entries.Count;
        }

        /// <summary>
        /// Compares an upgrade's oldPosition with a plain offset, for BinarySearchForKey over
        /// tables sorted by oldPosition.
        /// </summary>
        static readonly Func<(int oldPosition, int newPosition), int, int> s_comparePositionUpgradeByOffset = (upgrade, offset) => upgrade.oldPosition.CompareTo(offset);
    }
}
