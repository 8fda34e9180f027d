/*
 * Converts ranges of Bible reference points from one verse map to another using precomputed tables
 * stored in binary files named with the source map name, a hyphen, the target map name and ".dat".
 * ConvertRangeDataTo is the entry point. It gets the target's ConversionData through
 * GetConversionData, which under a lock loads the tables for every other verse map on first use,
 * and then binary-searches the DeltaData ranges for the start and end points. Each matched range
 * names a slice of point deltas. GetConversionsForRange adds those deltas to the endpoints and
 * pairs the results into converted ranges. ConversionData also carries the fallback-book sets read
 * by IsValidFallback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
	/// Each instance is bound to one source verse map and caches the tables to all other maps.
	/// ConvertRangeDataTo compares instances by reference against vmTo.Converter.
	/// </summary>
	internal class BibleReferencePointDataConverter
	{
		#region Fields

		private static readonly Logger Log = LogManager.GetLogger( "BibleReferencePointDataConverter" );

		/// <summary>
		/// Verse map whose points are the inputs to every conversion; its name forms the first half
		/// of each table file name.
		/// </summary>
		private readonly BibleVerseMap							m_mapSource;
		/// <summary>
		/// Keyed by target verse map name. A null value records that no table file exists for that
		/// target, so later lookups return null without opening files again. Access is guarded by
		/// locking on this dictionary.
		/// </summary>
		private readonly Dictionary< String, ConversionData >	m_dictVerseMapToConversionData;

		#endregion

		#region Constructors

		public BibleReferencePointDataConverter( BibleVerseMap mapSource )
		{
			this.m_mapSource = mapSource;
			this.m_dictVerseMapToConversionData = new Dictionary< String, ConversionData >();
		}

		#endregion

		#region Methods

		/// <summary>
		/// True only when a table from this converter's source map to bookFallback.VerseMap exists
		/// and lists the fallback book's canonical number among the allowed fallbacks for
		/// nCanonicalBookNumber. When that map is the source map itself, GetConversionData yields
		/// null and the result is false.
		/// </summary>
		public Boolean IsValidFallback( Int32 nCanonicalBookNumber, BibleBook bookFallback )
		{
			ConversionData data = GetConversionData( bookFallback.VerseMap );

			return data != null && data.Fallbacks.ContainsKey( nCanonicalBookNumber ) && data.Fallbacks[ nCanonicalBookNumber ].Contains( bookFallback.CanonicalNumber );
		}

		internal ReadOnlyCollection< Pair<BibleReferencePointData, BibleReferencePointData> > ConvertRangeDataTo( BibleVerseMap vmTo, BibleReferencePointData dataStart, BibleReferencePointData dataEnd )
		{
			// Both endpoints must lie in the same book; conversion works within one book only.
			if( dataStart.Book != dataEnd.Book )
			{
				throw new ArgumentOutOfRangeException( "dataEnd" );
			}

			// Build result list for this book
			var aListResult = new List<Pair<BibleReferencePointData, BibleReferencePointData>>();

			// If Converter is this converter, return straight range
			if( this == vmTo.Converter )
			{
				// When the target map's converter is this very instance, the range is returned
				// unchanged as a single pair.
				aListResult.Add( new Pair< BibleReferencePointData, BibleReferencePointData >( dataStart, dataEnd ) );
			}
			else
			{
				ConversionData data = GetConversionData( vmTo );
				if( data == null )
				{
				    // A missing table gives an empty collection rather than an exception.
				    Log.Debug("Cannot convert {0} to {1}.", m_mapSource.Name, vmTo.Name);
					return aListResult.AsReadOnly();
				}

			    IList<DeltaData> aList = data.Deltas;

				Int32 nIndexStart;
				// The search is driven by CompareDeltaData. A zero return is treated as no
				// DeltaData range containing the point, and otherwise nIndexStart is used as the
				// containing range.
				if( aList.BinarySearchForKey( dataStart, CompareDeltaData, out nIndexStart ) == 0 )
				{
					throw new InvalidOperationException( String.Format( "Unable to find intersecting data. VerseMap {0} does not contain data for {1}.", m_mapSource.Name, FormatData( dataStart ) ) );
				}

				Int32 nIndexEnd;
				if( aList.BinarySearchForKey( dataEnd, CompareDeltaData, out nIndexEnd ) == 0 )
				{
					throw new InvalidOperationException( String.Format( "Unable to find intersecting data. VerseMap {0} does not contain data for {1}.", m_mapSource.Name, FormatData( dataEnd ) ) );
				}

				if( nIndexStart == nIndexEnd )
				{
					// Both endpoints fall in one DeltaData range, so a single call converts the
					// pair with that range's point-delta slice.
					DeltaData dataDelta = aList[ nIndexStart ];
					aListResult.AddRange( GetConversionsForRange( dataStart, dataEnd, data.PointDeltas, dataDelta.PointDeltaIndex, dataDelta.PointDeltaCount ) );
				}
				else
				{
					// nIndexStart will have the same dataStart, .StartPoint, and .EndPoint as the dataStart
					// that was passed in, and nIndexEnd will have the same .StartPoint, .EndPoint, and dataEnd
					// that was passed in. Every ConversionData item between will have the same .StartPoint and
					// .EndPoint, so we only need to call GetConversionsForRange once per unique .StartPoint and
					// .EndPoint range.
					for (Int32 ii = nIndexStart; ii <= nIndexEnd; ++ii)
					{
						DeltaData dataDelta = aList[ii];

						if (ii != nIndexStart && dataDelta.StartPoint == aList[ii - 1].StartPoint)
							continue;

						// Interior ranges are converted whole, from their own StartPoint to
						// EndPoint; only the first range is cut at dataStart and the last at
						// dataEnd. For example, with ranges 1:1–1:10 and 1:11–1:20 and input 1:5
						// to 1:15, the calls are for 1:5–1:10 and 1:11–1:15.
						BibleReferencePointData dataStartNext = dataDelta.StartPoint;
						if (ii == nIndexStart)
							dataStartNext = dataStart;
						BibleReferencePointData dataEndNext = dataDelta.EndPoint;
						if (ii == nIndexEnd)
							dataEndNext = dataEnd;

						aListResult.AddRange( GetConversionsForRange( dataStartNext, dataEndNext, data.PointDeltas, dataDelta.PointDeltaIndex, dataDelta.PointDeltaCount ) );
					}
				}
			}

			return aListResult.AsReadOnly();
		}

		#endregion

		#region Helpers (Private)

		private ConversionData GetConversionData( BibleVerseMap vmTo )
		{
			// Returns null when vmTo is the source map, when its table file was absent at load
			// time, or when its name was not among the names BibleVerseMapUtility listed.
			if( this.m_mapSource == vmTo )
			{
				return null;
			}

			lock( this.m_dictVerseMapToConversionData )
			{
				String sKey = vmTo.Name;

				// The cache is filled all at once by the first call that finds it empty: the table
				// for every verse map name except the source is loaded, so later calls only look
				// up the dictionary.
				if( this.m_dictVerseMapToConversionData.Count == 0 )
				{
					using( IDisposable disposableVerseMapInfo = BibleVerseMapUtility.OpenVerseMapInfo() )
					{
						foreach( String sVerseMapName in BibleVerseMapUtility.GetVerseMapNames() )
						{
						    if (sVerseMapName == m_mapSource.Name)
						        continue;

							// GetVerseMapInfoStream returning null means that map pair has no
							// table, which is recorded as a null entry.
							using( Stream stream = BibleVerseMapUtility.GetVerseMapInfoStream( disposableVerseMapInfo, this.m_mapSource.Name + "-" + sVerseMapName + ".dat" ) )
							{
						        if (stream == null)
						        {
						            Log.Debug("Cannot convert {0} to {1}.", m_mapSource.Name, sVerseMapName);
						            this.m_dictVerseMapToConversionData[sVerseMapName] = null;
						        }
						        else
						        {
						            using (BinaryReader reader = new BinaryReader(stream))
						            {
						                this.m_dictVerseMapToConversionData[sVerseMapName] = ConversionData.Read(reader);
						            }
						        }
							}
						}
					}
				}

				ConversionData data;
				return this.m_dictVerseMapToConversionData.TryGetValue( sKey, out data ) ? data : null;
			}
		}

		/// <summary>
		/// Converts one sub-range that lies within a single DeltaData range by applying that
		/// range's point-delta slice to both endpoints.
		/// </summary>
		private static IEnumerable< Pair< BibleReferencePointData, BibleReferencePointData > > GetConversionsForRange(
			BibleReferencePointData dataStart, BibleReferencePointData dataEnd, IList<BibleReferencePointDataDelta> pointDeltas, Int32 nPointDeltaIndex, Int32 nPointDeltaCount )
		{
			List< Pair< BibleReferencePointData, BibleReferencePointData > > aListStart = GetConvertedPointsForPoint( dataStart, pointDeltas, nPointDeltaIndex, nPointDeltaCount );
			List< Pair< BibleReferencePointData, BibleReferencePointData > > aListEnd = GetConvertedPointsForPoint( dataEnd, pointDeltas, nPointDeltaIndex, nPointDeltaCount );

			// When the whole point-delta array holds exactly one delta and both endpoints produced
			// results, the first converted start and the first converted end form the only output
			// pair.
			if( ( pointDeltas != null ) && ( pointDeltas.Count == 1 ) && !aListStart.IsNullOrEmpty() && !aListEnd.IsNullOrEmpty() )
			{
				return new[] { new Pair< BibleReferencePointData, BibleReferencePointData >( aListStart[ 0 ].First, aListEnd[ 0 ].First ) };
			}
			else if( dataStart.Equals( dataEnd ) )
			{
				// A single point returns its own list, so each delta pair in the slice becomes one
				// output range.
				return aListStart;
			}
			else if( aListEnd.Count == aListStart.Count)
			{
				var aListResults = new List< Pair< BibleReferencePointData, BibleReferencePointData > >();

				for( Int32 i = 0; i < aListStart.Count; i++ )
				{
					// Output range i joins the First of start result i with the First of end
					// result i. For example, two start results and two end results give two output
					// ranges.
					aListResults.Add( new Pair< BibleReferencePointData, BibleReferencePointData >( aListStart[ i ].First, aListEnd[ i ].First ) );
				}

				return aListResults;
			}

			throw new InvalidOperationException();
		}

		private static String FormatData( BibleReferencePointData data )
		{
			// All seven fields are dot-separated for exception messages, with ChapterType shown by
			// its enum name.
			return String.Format( "{0}.{1}.{2}.{3}.{4}.{5}.{6}", data.Book, data.ChapterType, data.Chapter, data.ChapterLetter, data.Verse, data.VerseAddition, data.VersePart );
		}

		private static Int32 CompareDeltaData( DeltaData left, BibleReferencePointData data )
		{
			// Returns 1 when the range lies after the point, -1 when it lies before, and 0 when
			// the point is inside, endpoints included. For example, for range 1:1–1:10 the point
			// 1:12 gives -1 and the point 1:10 gives 0.
			if( data.CompareTo( left.StartPoint ) < 0 )
			{
				return 1;
			}

			if( data.CompareTo( left.EndPoint ) > 0 )
			{
				return -1;
			}

			return 0;
		}

		/// <summary>
		/// Makes a new BibleReferencePointData from a starting BibleReferencePointData and a BibleReferencePointDataDelta
		/// </summary>
		private static BibleReferencePointData DataFromDeltaAndData( BibleReferencePointData data, BibleReferencePointDataDelta delta )
		{
			// Each component is the point's field plus the delta's field. The property setters
			// clamp numeric sums into the byte or ushort range, so verse 1 with a delta of -3
			// becomes 0. A ChapterType sum outside the four accepted values throws. VersePart
			// stays the same because the delta's VersePart is always 0.
			var dataResult = new BibleReferencePointData
			                 	{
			                 		Book = ( data.Book + delta.Book ),
			                 		ChapterType = (BibleReferenceChapter)( (Int32) data.ChapterType + delta.ChapterType ),
			                 		Chapter = ( data.Chapter + delta.Chapter ),
			                 		ChapterLetter = ( data.ChapterLetter + delta.ChapterLetter ),
			                 		Verse = ( data.Verse + delta.Verse ),
			                 		VerseAddition = ( data.VerseAddition + delta.VerseAddition ),
			                 		VersePart = ( data.VersePart + delta.VersePart )
			                 	};

			return dataResult;
		}

		/// <summary>
		/// Returns a list of Pairs<BibleReferencePointData, BibleReferencePointData>.
		/// </summary>
		private static List< Pair<BibleReferencePointData, BibleReferencePointData> > GetConvertedPointsForPoint( BibleReferencePointData data, IList<BibleReferencePointDataDelta> deltaPoints, Int32 nPointDeltaIndex, Int32 nPointDeltaCount )
		{
			var aListResults = new List< Pair< BibleReferencePointData, BibleReferencePointData > >();

			// The slice is read in pairs, the start and end offsets of one target range. With an
			// odd count, the last delta serves as both. For example, a count of 3 yields pairs
			// (0,1) and (2,2), so two results.
			for( Int32 i = 0; i < nPointDeltaCount; i += 2 )
			{
				BibleReferencePointDataDelta deltaStart = deltaPoints[ nPointDeltaIndex + i ];
				BibleReferencePointDataDelta deltaEnd = ( i + 1 < nPointDeltaCount ) ? deltaPoints[ nPointDeltaIndex + i + 1 ] : deltaStart;

				aListResults.Add( new Pair< BibleReferencePointData, BibleReferencePointData >( DataFromDeltaAndData( data, deltaStart ), DataFromDeltaAndData( data, deltaEnd ) ) );
			}

			return aListResults;
		}

		#endregion

		#region Objects

		/// <summary>
		/// One contiguous range of source points that all convert with the same slice of
		/// PointDeltas, given by index and count.
		/// </summary>
		[SuppressMessage( "Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "DeltaData is private." )]
		[StructLayout( LayoutKind.Auto )]
		internal struct DeltaData
		{
			private readonly BibleReferencePointData 	m_dataStart;
			private readonly BibleReferencePointData	m_dataEnd;
			private readonly Int16						m_nPointDeltaIndex;
			private readonly Int16						m_nPointDeltaCount;

			public DeltaData( BibleReferencePointData dataStart, BibleReferencePointData dataEnd, Int32 nPointDeltaIndex, Int32 nPointDeltaCount )
			{
				m_dataStart = dataStart;
				m_dataEnd = dataEnd;
				// Index and count are kept as Int16 and narrowed from Int32 here.
				m_nPointDeltaIndex = (Int16) nPointDeltaIndex;
				m_nPointDeltaCount = (Int16) nPointDeltaCount;
			}

			public BibleReferencePointData StartPoint
			{
				get
				{
					return m_dataStart;
				}
			}

			public BibleReferencePointData EndPoint
			{
				get
				{
					return m_dataEnd;
				}
			}

			public Int32 PointDeltaIndex
			{
				get
				{
					return m_nPointDeltaIndex;
				}
			}

			public Int32 PointDeltaCount
			{
				get
				{
					return m_nPointDeltaCount;
				}
			}

		    internal DeltaData(BinaryReader reader)
		    {
		        // Reads the layout Write produces: start point, end point, then index and count as
		        // Int16 each.
		        this.m_dataStart = new BibleReferencePointData( reader );
		        this.m_dataEnd = new BibleReferencePointData( reader );
		        this.m_nPointDeltaIndex = reader.ReadInt16();
		        this.m_nPointDeltaCount = reader.ReadInt16();
		    }

		    internal void Write(BinaryWriter writer)
		    {
		        BibleReferencePointData b;
		        b = this.m_dataStart;
		        b.Write(writer);
		        this.m_dataEnd.Write(writer);
		        writer.Write(this.m_nPointDeltaIndex);
		        writer.Write(this.m_nPointDeltaCount);
		    }
		}

		/// <summary>
		/// Table for one source-to-target map pair: the DeltaData ranges that the converter
		/// binary-searches, the flat point-delta array those ranges index into, and fallback sets
		/// keyed by canonical book number.
		/// </summary>
		internal class ConversionData
		{
			private readonly DeltaData[]									m_aDeltas;
			private readonly BibleReferencePointDataDelta[]					m_aPointDeltas;
			private readonly Dictionary< Int32, HashSet< Int32 > >			m_dictFallbacks;

			public ConversionData( DeltaData[] arrayDeltaData, BibleReferencePointDataDelta[] arrayPointDeltas, Dictionary< Int32, HashSet< Int32 > > dictFallbacks )
			{
				m_aDeltas = arrayDeltaData;
				m_aPointDeltas = arrayPointDeltas;
				m_dictFallbacks = dictFallbacks;
			}

			public IList<DeltaData> Deltas
			{
				get
				{
					return m_aDeltas;
				}
			}

			public BibleReferencePointDataDelta[] PointDeltas
			{
				get
				{
					return m_aPointDeltas;
				}
			}

			public Dictionary< Int32, HashSet< Int32 > > Fallbacks
			{
				get
				{
					return m_dictFallbacks;
				}
			}

		    internal static ConversionData Read(BinaryReader reader)
		    {
		        // The layout is an Int32 count followed by that many DeltaData, then an Int32
		        // count followed by that many point deltas, then an Int32 key count followed by
		        // each key, its value count and its values. Write emits the same layout, so both
		        // must change together.
		        Int32 c = reader.ReadInt32();
		        DeltaData[] aDeltaData = new DeltaData[c];
		        for (Int32 i = 0; i < c; i++)
		        {
		            aDeltaData[i] = new DeltaData(reader);
		        }

		        c = reader.ReadInt32();
		        BibleReferencePointDataDelta[] aPointDeltas = new BibleReferencePointDataDelta[c];
		        for (Int32 i = 0; i < c; i++)
		        {
		            aPointDeltas[i] = new BibleReferencePointDataDelta(reader);
		        }

		        Int32 nNumKeys = reader.ReadInt32();
		        Dictionary<Int32, HashSet<Int32>> dictFallbacks = new Dictionary<Int32, HashSet<Int32>>(nNumKeys);
		        for (Int32 i = 0; i < nNumKeys; ++i )
		        {
		            Int32 nKey = reader.ReadInt32();
		            Int32 nNumValues = reader.ReadInt32();
                    HashSet<Int32> hashSetValues = new HashSet<Int32>();

		            for (Int32 j = 0; j < nNumValues; ++j)
		            {
		                hashSetValues.Add( reader.ReadInt32() );
		            }

		            dictFallbacks[nKey] = hashSetValues;
		        }

		        return new ConversionData(aDeltaData, aPointDeltas, dictFallbacks);
		    }

		    internal void Write(BinaryWriter writer)
		    {
		        Int32 cDeltaData = this.m_aDeltas.Length;
		        writer.Write(cDeltaData);
		        for (Int32 i = 0; i < cDeltaData; i++)
		        {
                    this.m_aDeltas[i].Write(writer); 
		        }

                Int32 cPointDeltaData = this.m_aPointDeltas.Length;
                writer.Write(cPointDeltaData);
                for (Int32 i = 0; i < cPointDeltaData; i++)
                {
                    this.m_aPointDeltas[i].Write(writer);
                }

                writer.Write(this.m_dictFallbacks.Count /* Number of keys */);

                foreach (KeyValuePair<Int32, HashSet<Int32>> kvp in this.m_dictFallbacks )
                {
                    writer.Write(kvp.Key);
                    writer.Write(kvp.Value.Count /* Number of values */);
                    foreach (Int32 value in kvp.Value)
                    {
                        writer.Write(value);
                    }
                }
		    }
		}
		#endregion
	}
}
