/*
 * Converts Bible reference ranges from one source verse map into another verse map using
 * precomputed conversion tables read from binary data. On first lookup, GetConversionData takes a
 * lock and loads every "source-other.dat" table into a dictionary keyed by the other map's name,
 * storing null where no table exists. ConvertRangeDataTo binary-searches the table's delta records
 * for the records holding the range's start and end. It then clips the range to each of those
 * records in turn and turns each clipped piece into target ranges by adding the record's point
 * deltas field by field. IsValidFallback answers from the same table's per-book fallback sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.Bible
{
    /// <summary>
    /// Each instance serves one source verse map. The conversion tables for all target maps are
    /// cached per instance and shared by every call.
    /// </summary>
    internal class BibleReferencePointDataConverter
    {
        static readonly Logger Log = LogManager.GetLogger( "BibleReferencePointDataConverter" );

        readonly BibleVerseMap m_mapSource;
        /// <summary>
        /// Keyed by target map name. A null value marks a target with no table, and
        /// GetConversionData fills the whole dictionary at once.
        /// </summary>
        readonly Dictionary<string, ConversionData> m_dictVerseMapToConversionData;

        public BibleReferencePointDataConverter( BibleVerseMap mapSource )
        {
            m_mapSource = mapSource;
            m_dictVerseMapToConversionData = new Dictionary<string, ConversionData>();
        }

        /// <summary>
        /// True only when a table exists from this source to the fallback book's verse map and that
        /// table's fallback set for nCanonicalBookNumber contains the fallback book's canonical
        /// number. A fallback in the source map itself yields false, because GetConversionData
        /// returns null for it.
        /// </summary>
        public bool IsValidFallback( int nCanonicalBookNumber, BibleBook bookFallback )
        {
            ConversionData conversionData = GetConversionData( bookFallback.VerseMap );
            HashSet<int> hashFallback;
            return conversionData != null && conversionData.Fallbacks.TryGetValue( nCanonicalBookNumber, out hashFallback ) && hashFallback.Contains( bookFallback.CanonicalNumber );
        }

        internal ReadOnlyCollection<Pair<BibleReferencePointData, BibleReferencePointData>> ConvertRangeDataTo( BibleVerseMap vmTo, BibleReferencePointData dataStart, BibleReferencePointData dataEnd )
        {
            // Both points must lie in the same book; a range across books throws.
            if ( dataStart.Book != dataEnd.Book )
                throw new ArgumentOutOfRangeException( "dataEnd" );

            List<Pair<BibleReferencePointData, BibleReferencePointData>> listRanges = new List<Pair<BibleReferencePointData, BibleReferencePointData>>();
            // A target that shares this converter needs no conversion, so the input comes back as
            // the only pair.
            if ( this == vmTo.Converter )
            {
                // Return a copy of the range since data types are mutable.
                listRanges.Add( new Pair<BibleReferencePointData, BibleReferencePointData>( dataStart, dataEnd ) );
                return listRanges.AsReadOnly();
            }

            // Extract a list of valid input ranges from the delta list by doing a binary search for start and end.
            ConversionData data = GetConversionData( vmTo );
            // With no table for this target, the result is an empty list rather than an error.
            if ( data == null )
            {
                Log.Debug( "Cannot convert {0} to {1}.", m_mapSource.Name, vmTo.Name );
                return listRanges.AsReadOnly();
            }
            IList<DeltaData> deltaList = data.Deltas;
            int nStartIndex;
            // A zero result from the search is treated as the point lying in no delta record,
            // which throws.
            if ( ListUtility.BinarySearchForKey( deltaList, dataStart, CompareDeltaData, out nStartIndex ) == 0 )
                throw new InvalidOperationException( StringUtility.FormatInvariant( "Unable to find intersecting data. VerseMap {0} does not contain data for {1}.", m_mapSource.Name, FormatData( dataStart ) ) );
            int nEndIndex;
            if ( ListUtility.BinarySearchForKey( deltaList, dataEnd, CompareDeltaData, out nEndIndex ) == 0 )
                throw new InvalidOperationException( StringUtility.FormatInvariant( "Unable to find intersecting data. VerseMap {0} does not contain data for {1}.", m_mapSource.Name, FormatData( dataEnd ) ) );

            // If the range is tiny, then optimize for that.
            if ( nStartIndex == nEndIndex )
            {
                // Both points fall in one record, so one conversion over that record's point
                // deltas covers the whole range.
                DeltaData deltaData = deltaList[ nStartIndex ];
                listRanges.AddRange( GetConversionsForRange( dataStart, dataEnd, data.PointDeltas, deltaData.PointDeltaIndex, deltaData.PointDeltaCount ) );
            }
            else
            {
                // While there are start and end points in multiple delta records, iterate over them.
                for ( int i = nStartIndex; i <= nEndIndex; i++ )
                {
                    DeltaData deltaData = deltaList[ i ];
                    // Consecutive records with the same start point are handled once, by the first
                    // of them.
                    if ( i != nStartIndex && deltaData.StartPoint == deltaList[ i - 1 ].StartPoint )
                        continue;

                    // Only the first record is clipped to the requested start and only the last to
                    // the requested end; records in between contribute their full spans. For
                    // example, a range starting in record 3 and ending in record 5 yields
                    // dataStart to record 3's end, all of record 4, and record 5's start to
                    // dataEnd.
                    BibleReferencePointData dataStartEntry = deltaData.StartPoint;
                    if ( i == nStartIndex )
                        dataStartEntry = dataStart;

                    BibleReferencePointData dataEndEntry = deltaData.EndPoint;
                    if ( i == nEndIndex )
                        dataEndEntry = dataEnd;

                    listRanges.AddRange( GetConversionsForRange( dataStartEntry, dataEndEntry, data.PointDeltas, deltaData.PointDeltaIndex, deltaData.PointDeltaCount ) );
                }
            }

            // Return the resulting ranges.
            return listRanges.AsReadOnly();
        }

        /// <summary>
        /// Returns null when the target is the source map itself, when the target's name has no
        /// entry, or when no stream existed for it.
        /// </summary>
        ConversionData GetConversionData( BibleVerseMap vmTo )
        {
            if ( m_mapSource == vmTo )
                return null;

            // The lock serializes the one-time load with lookups from other threads using this
            // converter.
            lock ( m_dictVerseMapToConversionData )
            {
                string strName = vmTo.Name;
                ConversionData conversionData;
                // Loading runs only while the dictionary is empty. If the map list holds no name
                // other than the source, nothing is added and the load repeats on the next call.
                if ( m_dictVerseMapToConversionData.Count == 0 )
                {
                    // One verse-map info context is opened for all streams and disposed after the
                    // loop.
                    using ( IDisposable context = BibleVerseMapUtility.OpenVerseMapInfo() )
                    {
                        foreach ( string strOtherMapName in BibleVerseMapUtility.GetVerseMapNames() )
                        {
                            if ( strOtherMapName == m_mapSource.Name )
                                continue;

                            // Tables are looked up by a name made of the source map name, a
                            // hyphen, the target map name and ".dat".
                            using ( Stream stream = BibleVerseMapUtility.GetVerseMapInfoStream( context, m_mapSource.Name + "-" + strOtherMapName + ".dat" ) )
                            {
                                if ( stream != null )
                                {
                                    using ( BinaryReader reader = new BinaryReader( stream ) )
                                        m_dictVerseMapToConversionData[ strOtherMapName ] = ConversionData.Read( reader );
                                }
                                else
                                {
                                    Log.Debug( "Cannot convert {0} to {1}.", m_mapSource.Name, strOtherMapName );
                                    // Storing null records the target as known but unconvertible,
                                    // so later lookups return null without another load.
                                    m_dictVerseMapToConversionData[ strOtherMapName ] = null;
                                }
                            }
                        }
                    }
                }

                return m_dictVerseMapToConversionData.TryGetValue( strName, out conversionData ) ? conversionData : null;
            }
        }

        /// <summary>
        /// Converts the range's two endpoints separately through the same slice of point deltas and
        /// pairs the results. Only the first point of each converted pair is used when building
        /// ranges.
        /// </summary>
        static IEnumerable<Pair<BibleReferencePointData, BibleReferencePointData>> GetConversionsForRange( BibleReferencePointData dataStart, BibleReferencePointData dataEnd, IList<BibleReferencePointDataDelta> pointDeltas, int nPointDeltaIndex, int nPointDeltaCount )
        {
            // Convert the start and end points to the respective points in the delta range.
            List<Pair<BibleReferencePointData, BibleReferencePointData>> listConvertedStartData = GetConvertedPointsForPoint( dataStart, pointDeltas, nPointDeltaIndex, nPointDeltaCount );
            List<Pair<BibleReferencePointData, BibleReferencePointData>> listConvertedEndData = GetConvertedPointsForPoint( dataEnd, pointDeltas, nPointDeltaIndex, nPointDeltaCount );

            // When the whole point-delta list holds exactly one entry and both endpoints
            // converted, the result is a single range from the converted start to the converted
            // end.
            if ( pointDeltas != null && pointDeltas.Count == 1 && !listConvertedStartData.IsNullOrEmpty() && !listConvertedEndData.IsNullOrEmpty() )
                return new[] { new Pair<BibleReferencePointData, BibleReferencePointData>( listConvertedStartData[ 0 ].First, listConvertedEndData[ 0 ].First ) };

            // The common case: just return the list.
            if ( dataStart.Equals( dataEnd ) )
                return listConvertedStartData;

            // Equal counts are paired position by position, the i-th converted start with the i-th
            // converted end. With two pairs from each endpoint, the result is two ranges.
            if ( listConvertedEndData.Count == listConvertedStartData.Count )
            {
                List<Pair<BibleReferencePointData, BibleReferencePointData>> ranges = new List<Pair<BibleReferencePointData, BibleReferencePointData>>();
                for ( int i = 0; i < listConvertedStartData.Count; i++ )
                    ranges.Add( new Pair<BibleReferencePointData, BibleReferencePointData>( listConvertedStartData[ i ].First, listConvertedEndData[ i ].First ) );
                return ranges;
            }
            // Endpoints that convert to different numbers of ranges cannot be paired, so this
            // throws.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Used only in error messages; writes the seven point fields joined by dots.
        /// </summary>
        static string FormatData( BibleReferencePointData data )
        {
            return StringUtility.FormatInvariant( "{0}.{1}.{2}.{3}.{4}.{5}.{6}", data.Book, data.ChapterType, data.Chapter, data.ChapterLetter, data.Verse, data.VerseAddition, data.VersePart );
        }

        /// <summary>
        /// Comparer for BinarySearchForKey. It returns 1 when the point is before the record's
        /// start, -1 when it is after the record's end, and 0 when it is inside, with both
        /// endpoints counting as inside.
        /// </summary>
        static int CompareDeltaData( DeltaData left, BibleReferencePointData data )
        {
            // Do not use == because that will call the static compare.
            if ( data.CompareTo( left.StartPoint ) < 0 )
                return 1;     // Return result for CompareUtility.CompareFunction.
            if ( data.CompareTo( left.EndPoint ) > 0 )
                return -1;    // Return result for CompareUtility.CompareFunction.

            // If the data is contained inside the range then return 0 so elements will be merged.
            return 0;
        }

        /// <summary>
        /// Adds each delta field to the matching point field. The delta's verse part is always
        /// zero, so the point's verse part is carried over. For example, chapter 5 with a chapter
        /// delta of -1 becomes chapter 4.
        /// </summary>
        static BibleReferencePointData DataFromDeltaAndData( BibleReferencePointData data, BibleReferencePointDataDelta delta )
        {
            return new BibleReferencePointData
            {
                Book = data.Book + delta.Book,
                ChapterType = (BibleReferenceChapter)( (int)data.ChapterType + delta.ChapterType ),
                Chapter = data.Chapter + delta.Chapter,
                ChapterLetter = data.ChapterLetter + delta.ChapterLetter,
                Verse = data.Verse + delta.Verse,
                VerseAddition = data.VerseAddition + delta.VerseAddition,
                VersePart = data.VersePart + delta.VersePart,
            };
        }

        /// <summary>
        /// Reads nPointDeltaCount deltas starting at nPointDeltaIndex, two at a time; each pair
        /// gives one converted range from the point plus the first delta to the point plus the
        /// second. An odd last delta is paired with itself, so a count of 3 yields ranges from
        /// deltas (0,1) and (2,2), and a count of 0 yields an empty list.
        /// </summary>
        static List<Pair<BibleReferencePointData, BibleReferencePointData>> GetConvertedPointsForPoint( BibleReferencePointData data, IList<BibleReferencePointDataDelta> deltaPoints, int nPointDeltaIndex, int nPointDeltaCount )
        {
            var ranges = new List<Pair<BibleReferencePointData, BibleReferencePointData>>();
            for ( int i = 0; i < nPointDeltaCount; i += 2 )
            {
                var deltaStart = deltaPoints[ nPointDeltaIndex + i ];
                var deltaEnd = ( i + 1 < nPointDeltaCount ) ? deltaPoints[ nPointDeltaIndex + i + 1 ] : deltaStart;
                ranges.Add( new Pair<BibleReferencePointData, BibleReferencePointData>( DataFromDeltaAndData( data, deltaStart ), DataFromDeltaAndData( data, deltaEnd ) ) );
            }
            return ranges;
        }

        /// <summary>
        /// One record of a conversion table: a span of source points and the slice of the
        /// point-delta array that converts points inside it. The slice index and count are stored
        /// as 16-bit values.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        [SuppressMessage( "Microsoft.Performance", "CA1815", Justification = "Not a Currency struct." )]
        [SuppressMessage( "Microsoft.Usage", "CA2231", Justification = "Not a Currency struct." )]
        internal struct DeltaData
        {
            readonly BibleReferencePointData m_dataStart;
            readonly BibleReferencePointData m_dataEnd;
            readonly short m_nPointDeltaIndex;
            readonly short m_nPointDeltaCount;

            public BibleReferencePointData StartPoint { get { return m_dataStart; } }
            public BibleReferencePointData EndPoint { get { return m_dataEnd; } }
            public int PointDeltaIndex { get { return m_nPointDeltaIndex; } }
            public int PointDeltaCount { get { return m_nPointDeltaCount; } }

            /// <summary>
            /// Reads the start point, end point, slice index and slice count, in that file order.
            /// </summary>
            internal DeltaData( BinaryReader reader )
            {
                m_dataStart = new BibleReferencePointData( reader );
                m_dataEnd = new BibleReferencePointData( reader );
                m_nPointDeltaIndex = reader.ReadInt16();
                m_nPointDeltaCount = reader.ReadInt16();
            }
        }

        /// <summary>
        /// Contents of one conversion table: the delta records, the flat point-delta array they
        /// index into, and the fallback sets.
        /// </summary>
        internal class ConversionData
        {
            readonly DeltaData[] m_aDeltas;
            readonly BibleReferencePointDataDelta[] m_aPointDeltas;

            /// <summary>
            /// Maps a canonical book number to the canonical numbers of the books accepted as its
            /// fallbacks.
            /// </summary>
            readonly Dictionary<int, HashSet<int>> m_dictFallbacks;

            public ConversionData( DeltaData[] arrayDeltaData, BibleReferencePointDataDelta[] arrayPointDeltas, Dictionary<int, HashSet<int>> dictFallbacks )
            {
                m_aDeltas = arrayDeltaData;
                m_aPointDeltas = arrayPointDeltas;
                m_dictFallbacks = dictFallbacks;
            }

            public IList<DeltaData> Deltas { get { return m_aDeltas; } }
            public BibleReferencePointDataDelta[] PointDeltas { get { return m_aPointDeltas; } }
            public Dictionary<int, HashSet<int>> Fallbacks { get { return m_dictFallbacks; } }

            /// <summary>
            /// File layout: an int32 record count and the records; an int32 point-delta count and
            /// the deltas; then an int32 fallback count, with each entry written as a book number,
            /// an int32 set size and that many int32 book numbers. Records are kept in file order,
            /// which the binary search in ConvertRangeDataTo depends on.
            /// </summary>
            internal static ConversionData Read( BinaryReader reader )
            {
                int nCount = reader.ReadInt32();
                DeltaData[] deltaData = new DeltaData[ nCount ];
                for ( int i = 0; i < nCount; i++ )
                    deltaData[ i ] = new DeltaData( reader );

                int nDeltaCount = reader.ReadInt32();
                BibleReferencePointDataDelta[] pointDeltas = new BibleReferencePointDataDelta[ nDeltaCount ];
                for ( int i = 0; i < nDeltaCount; i++ )
                    pointDeltas[ i ] = new BibleReferencePointDataDelta( reader );

                int nFallback = reader.ReadInt32();
                Dictionary<int, HashSet<int>> dictExplicitFallbacks = new Dictionary<int, HashSet<int>>( nFallback );
                for ( int i = 0; i < nFallback; i++ )
                {
                    int nCanonicalBookNumber = reader.ReadInt32();
                    int nExplicitFallbacksCount = reader.ReadInt32();
                    HashSet<int> hashExplicitFallbacks = new HashSet<int>();
                    for ( int j = 0; j < nExplicitFallbacksCount; j++ )
                        hashExplicitFallbacks.Add( reader.ReadInt32() );
                    // A book number repeated in the file replaces the earlier set.
                    dictExplicitFallbacks[ nCanonicalBookNumber ] = hashExplicitFallbacks;
                }

                return new ConversionData( deltaData, pointDeltas, dictExplicitFallbacks );
            }
        }
    }
}
