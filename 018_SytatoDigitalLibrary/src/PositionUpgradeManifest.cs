/*
 * Reads a binary manifest header from a stream and keeps three things: the LZMA decoder
 * properties, the decompressed size of a shared list of article names, and one entry per resource
 * version. TryCreate builds the manifest first and fills its entry array afterwards, so each entry
 * can hold a reference back to its manifest. Entries and callers fetch compressed blobs through a
 * function supplied by the caller and keyed by file name. They pass those blobs to Decompress,
 * which decodes them with this manifest's decoder properties. Article names are decoded on the
 * first request that succeeds and then reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sytato.Utility;
using Sytato.Utility.Logging;
using SevenZip.Compression.LZMA;

namespace Sytato.DigitalLibrary
{
    public sealed class PositionUpgradeManifest
    {
        /// <summary>
        /// Returns null in several cases: a null stream, a signature or version mismatch, a
        /// negative length or count, a negative positions length in an entry, or an IOException. A
        /// truncated stream raises EndOfStreamException, which derives from IOException, so it ends
        /// up in the same catch. The stream is left open for the caller.
        /// </summary>
        public static PositionUpgradeManifest TryCreate(System.IO.Stream stream)
        {
            if (stream == null)
                return null;

            try
            {
                using (var reader = new BinaryReader(stream, Encoding.UTF8, leaveOpen: true))
                {
                    int signature = reader.ReadInt32();
                    short version = reader.ReadInt16();
                    if (signature != c_signature || version != c_version)
                    {
                        Log.Error("Invalid signature (0x{0:X8}) or version ({1}); can't load position upgrade manifest.", signature, version);
                        return null;
                    }
                    // At end of stream ReadBytes returns fewer than five bytes instead of
                    // throwing, and the length check below rejects that.
                    var decoderProperties = reader.ReadBytes(5);
                    var articleNamesDecompressedLength = reader.ReadInt32();
                    short entryCount = reader.ReadInt16();
                    if (decoderProperties.Length != 5 || articleNamesDecompressedLength < 0 || entryCount < 0)
                    {
                        Log.Error("Invalid header (article names length {0}, entry count {1}); can't load position upgrade manifest.", articleNamesDecompressedLength, entryCount);
                        return null;
                    }
                    var entries = new PositionUpgradeManifestEntry[entryCount];
                    // The manifest receives the array while it is still empty, so the entries
                    // written into it below become visible through Entries.
                    var manifest = new PositionUpgradeManifest(decoderProperties, articleNamesDecompressedLength, entries);
                    for (int i = 0; i < entries.Length; i++)
                    {
                        // The whole fixed 20-byte field is decoded, so any trailing bytes stay in
                        // the string and take part in later exact matches against resource version
                        // strings.
                        string resourceVersion = ReadUtf8(reader, 20);
                        int positionUpgradesDecompressedLength = reader.ReadInt32();
                        int positionUpgradeVersionCount = reader.ReadInt16();
                        // This value is not checked for sign, because the lookup code reads a
                        // negative value as a reference to another entry's article offsets.
                        int articleOffsetsDecompressedLength = reader.ReadInt32();
                        if (positionUpgradesDecompressedLength < 0)
                        {
                            Log.Error("Invalid position upgrades length ({0}) in entry {1}; can't load position upgrade manifest.", positionUpgradesDecompressedLength, i);
                            return null;
                        }
                        entries[i] = new PositionUpgradeManifestEntry(manifest, i,
                            resourceVersion, positionUpgradesDecompressedLength,
                            positionUpgradeVersionCount, articleOffsetsDecompressedLength);
                    }
                    return manifest;
                }
            }
            catch (IOException ex)
            {
                Log.Error(ex, "Failed to load position upgrade manifest");
                return null;
            }
        }

        /// <summary>
        /// The decompressed blob is a 32-bit count followed by that many NUL-terminated UTF-8
        /// names. For example, count 2 followed by "a\0b\0" yields ["a","b"]. A null result
        /// (missing file, short blob, bad count, missing terminator) is not cached, so the next
        /// call tries again.
        /// </summary>
        public string[] GetArticleNames(Func<string, byte[]> getCompressedData)
        {
            if (m_articleNames == null)
            {
                var compressedArticles = getCompressedData("articles.lzma");
                if (compressedArticles == null)
                    return null;

                var articleBytes = Decompress(compressedArticles, ArticleNamesDecompressedLength);
                if (articleBytes.Length < 4)
                    return null;
                var articleCount = BitConverter.ToInt32(articleBytes, 0);
                // Each name takes at least its terminator byte, so a count larger than the number
                // of bytes after the 4-byte count cannot be valid.
                if (articleCount < 0 || articleCount > articleBytes.Length - 4)
                    return null;
                var articleList = new string[articleCount];
                var articlePos = 4;
                for (var i = 0; i < articleList.Length; i++)
                {
                    var endPos = articlePos;
                    while (endPos < articleBytes.Length && articleBytes[endPos] != 0)
                        endPos++;
                    if (endPos >= articleBytes.Length)
                        return null;
                    articleList[i] = Encoding.UTF8.GetString(articleBytes, articlePos, endPos - articlePos);
                    articlePos = endPos + 1;
                }
                m_articleNames = articleList;
            }
            return m_articleNames;
        }

        internal int ArticleNamesDecompressedLength { get; }

        internal IReadOnlyList<PositionUpgradeManifestEntry> Entries { get; }

        /// <summary>
        /// The output array is sized to the declared decompressed length, and the decoder is given
        /// that size as its output limit. The output MemoryStream wraps that fixed array, so it
        /// cannot grow past it.
        /// </summary>
        internal byte[] Decompress(byte[] compressed, int decompressedLength)
        {
            // create a decoder from the enocded properties
            var decoder = new SevenZip.Compression.LZMA.Decoder();
            decoder.SetDecoderProperties(m_decoderProperties);

            var decompressed = new byte[decompressedLength];

            using (var inStream = new MemoryStream(compressed))
            using (var outStream = new MemoryStream(decompressed, writable: true))
                decoder.Code(inStream, outStream, compressed.Length, decompressedLength, null);

            return decompressed;
        }

        private PositionUpgradeManifest(byte[] decoderProperties, int articleNamesDecompressedLength, IReadOnlyList<PositionUpgradeManifestEntry> entries)
        {
            m_decoderProperties = decoderProperties;
            ArticleNamesDecompressedLength = articleNamesDecompressedLength;
            Entries = entries;
        }

        private static string ReadUtf8(BinaryReader reader, int byteCount) => Encoding.UTF8.GetString(reader.ReadBytes(byteCount));

        const int c_signature = 1398100050;
        const short c_version = 1;

        static readonly Logger Log = LogManager.GetLogger(nameof(PositionUpgradeManifest));

        readonly byte[] m_decoderProperties;
        string[] m_articleNames;
    }
}
