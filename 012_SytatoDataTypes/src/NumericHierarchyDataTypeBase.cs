/*
 * Base for data types whose references are dotted integer sequences such as 3.2.1. Each level is
 * checked against a tree of permitted value ranges read from a nested 'values' XML element.
 * ReadSpecializedDataTypeInfo fills m_ranges and m_nMaxValueDepth. Every point creation, whether
 * from an int array, a dotted string, parsed fields or the byte form, passes through
 * DoCreateReference, which walks that tree one level at a time. The class also builds render
 * values and render-case and context keys from level counts and zero levels, and subclasses may
 * replace the string form, the point and range objects and the range reading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	/// <summary/>
	/// <remarks/>
	public abstract class NumericHierarchyDataTypeBase : StandardRangedDataType<NumericHierarchyReference, NumericHierarchyReferencePoint, NumericHierarchyReferenceRange>
	{
		/// <summary/>
		/// <param name="strName"></param>
		/// <remarks/>
		protected NumericHierarchyDataTypeBase( string strName )
			: base( strName )
		{
		}

		/// <summary>
		/// Creates a reference using the specified values.
		/// </summary>
		/// <remarks>
		/// <para><paramref name="anValues"/> must not be null.</para>
		/// </remarks>
		public NumericHierarchyReferencePoint CreateReference( int[] anValues )
		{

			// The null check throws even here, before any value is validated; out-of-range or
			// too-deep values throw ArgumentOutOfRangeException from DoCreateReference.
			if ( anValues == null )
			{
				throw new ArgumentNullException( "anValues" );
			}

			return DoCreateReference( ThrowOnError.Yes, anValues );
		}

		/// <summary>
		/// Creates a reference using the specified values.
		/// </summary>
		/// <remarks>
		/// <para><paramref name="anValues"/> must not be null.</para>
		/// </remarks>
		public bool TryCreateReference( int[] anValues, out NumericHierarchyReferencePoint reference )
		{

			if ( anValues == null )
			{
				throw new ArgumentNullException( "anValues" );
			}

			// Unlike CreateReference, invalid values give false with a null reference instead of
			// an exception, though a null array still throws.
			return ( reference = DoCreateReference( ThrowOnError.No, anValues ) ) != null;
		}

		/// <summary/>
		public NumericHierarchyValueRangeCollection ValueRanges
		{
			get
			{
				return m_ranges;
			}
			protected set
			{
				m_ranges = value;
			}
		}

		/// <summary/>
		public int MaxValueDepth
		{
			get
			{
				return m_nMaxValueDepth;
			}
			protected set
			{
				m_nMaxValueDepth = value;
			}
		}

		/// <summary></summary>
		public override int? MaxSortKeyLength
		{
			get
			{
				// Each level takes the Int32 sort-key length plus one. With six levels that is six
				// such segments plus one; the total is then doubled and one is added.
				int nIntegerSegmentLength = SortKeyUtility.MaxSortKeyLengthForInt32 + 1;
				int nConcatenatedLength = nIntegerSegmentLength * m_nMaxValueDepth + 1;
				int nMaxSortKeyLength = nConcatenatedLength * 2 + 1;

				return nMaxSortKeyLength;
			}
		}

		/// <summary/>
		/// <param name="ptOne"></param>
		/// <param name="ptTwo"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override bool AreConsecutive( NumericHierarchyReferencePoint ptOne, NumericHierarchyReferencePoint ptTwo )
		{
			int nLevel = ptOne.Values.Count;

			// Points are consecutive only when they have the same depth, share every earlier level
			// and differ by one in the last. So 3.2.4 and 3.2.5 qualify, 3.2 and 3.3 qualify, and
			// 3.2 and 3.2.1 do not.
			return ptTwo.Values.Count == nLevel
				&& ptOne.Values.Take( nLevel - 1 ).SequenceEqual( ptTwo.Values.Take( nLevel - 1 ) )
					&& ptOne.Values[nLevel - 1] + 1 == ptTwo.Values[nLevel - 1];
		}

		/// <summary/>
		/// <param name="ptOne"></param>
		/// <param name="ptTwo"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override NumericHierarchyReferenceRange CreateMergedReferenceRange( NumericHierarchyReferencePoint ptOne, NumericHierarchyReferencePoint ptTwo )
		{
			return CreateReferenceRange( ptOne, ptTwo );
		}

		/// <summary/>
		/// <param name="infoCulture"></param>
		/// <param name="style"></param>
		/// <returns></returns>
		/// <remarks/>
		protected sealed override IFormatProvider GetFormatProvider( StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
		{
			IFormatProvider formatProvider = infoCulture.Culture.FormatCultureInfo;

			// Each numeral provider wraps the one built by the previous step, so the culture's
			// provider is innermost and the title-table provider outermost.
			formatProvider = RomanNumerals.GetFormatProvider( formatProvider );
			formatProvider = AlphabeticNumerals.GetFormatProvider( formatProvider );
			formatProvider = GreekNumerals.GetFormatProvider( formatProvider );
			formatProvider = NumberLetterNumerals.GetFormatProvider( formatProvider );
			formatProvider = NumberNumberLetterNumerals.GetFormatProvider( formatProvider );
			formatProvider = AlphabeticExtendedGreekNumerals.GetFormatProvider(formatProvider);
			formatProvider = GetTitleTableFormatProvider(style, infoCulture, formatProvider);

			return formatProvider;
		}

		/// <summary/>
		/// <param name="point"></param>
		/// <returns></returns>
		/// <remarks/>
		protected sealed override object[] GetPointRenderValues( NumericHierarchyReferencePoint point )
		{
			IList<int> values = point.Values;

			int nValues = values.Count;

			object[] aoValues = new object[nValues + 1];

			// Slot 0 is an empty string so that format item {1} is the first level; [3, 2] yields
			// ["", 3, 2].
			aoValues[0] = "";

			for ( int i = 0; i < nValues; ++i )
			{
				aoValues[i + 1] = values[i];
			}

			return aoValues;
		}

		/// <summary/>
		/// <param name="point"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			// Gives the plain dotted form, e.g. [3, 2, 1] becomes "3.2.1", the same form the base
			// PointValuesFromStringData reads back.
			return StringUtility.Join( point.Values.ToArray( n => n.ToString( CultureInfo.InvariantCulture ) ), "." );
		}

		/// <summary/>
		/// <param name="seqInfo"></param>
		/// <remarks/>
		protected override void ReadSpecializedDataTypeInfo( IEnumerator<XmlReader> seqInfo )
		{
			using ( XmlReader readerValues = seqInfo.Current )
			{
				Verify.IsTrue( readerValues.LocalName == "values" );
				// The out parameters write straight into the fields, so the ranges and depth are
				// replaced together once the 'values' element is read; the enumerator must then
				// have a further element.
				ReadValueRanges( readerValues, out m_ranges, out m_nMaxValueDepth );
			}

			Verify.IsTrue( seqInfo.MoveNext() );
		}

		/// <summary/>
		/// <param name="point"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override string DeterminePointRenderCase( NumericHierarchyReferencePoint point )
		{
			int nLevel = point.Values.Count;

			// Every zero level adds its one-based position, so [0, 2, 0] gives "level3zero1zero3".
			StringBuilder sb = new StringBuilder( "level" + nLevel.ToString( CultureInfo.InvariantCulture ) );

			for ( int i = 0 ; i < nLevel ; ++ i )
			{
				if ( point.Values[i] == 0 )
				{
					sb.Append( "zero" + ( i + 1 ).ToString( CultureInfo.InvariantCulture ) );
				}
			}

			return sb.ToString();
		}

		/// <summary/>
		/// <param name="throws"></param>
		/// <param name="refStart"></param>
		/// <param name="refEnd"></param>
		/// <returns></returns>
		/// <remarks/>
		protected sealed override NumericHierarchyReferenceRange CreateReferenceRangeCore( ThrowOnError throws, NumericHierarchyReferencePoint refStart, NumericHierarchyReferencePoint refEnd )
		{
			NumericHierarchyReferenceRange referenceRange = OnCreateReferenceRange();

			// OnCreateReferenceRange lets subclasses supply their own range object. When
			// TryInitialize fails, null is returned, which is the no-throw result.
			return referenceRange.TryInitialize( throws, refStart, refEnd ) ? referenceRange : null;
		}

		/// <summary/>
		/// <returns></returns>
		/// <remarks/>
		protected virtual NumericHierarchyReferenceRange OnCreateReferenceRange()
		{
			return new NumericHierarchyReferenceRange();
		}

		/// <summary/>
		/// <param name="context"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override string DetermineParseContextType( object context )
		{
			string strMyType = base.DetermineParseContextType( context );

			if ( strMyType == "reference" )
			{
				// The cast assumes a "reference" context is always a NumericHierarchyReference;
				// the key then becomes the depth of its end point, e.g. "level3".
				NumericHierarchyReferencePoint refPoint = ( (NumericHierarchyReference)context ).EndPoint;
				strMyType = "level" + refPoint.Values.Count.ToString( CultureInfo.InvariantCulture );
			}

			return strMyType;
		}

		/// <summary/>
		/// <param name="point"></param>
		/// <param name="pointEnd"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override string DeterminePointRenderContextType( NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context )
		{
			string strMyType = base.DeterminePointRenderContextType( point, pointEnd, context );

			if ( strMyType == "reference" )
			{
				NumericHierarchyReferencePoint referencePoint = ( (NumericHierarchyReference)context ).EndPoint;

				strMyType = "level" + referencePoint.Values.Count.ToString( CultureInfo.InvariantCulture );

				int nCommonLevels = 0;

				// Counts the leading levels that the point, the optional end point and the
				// context's end point all share, but never a level that is the last of any of
				// them. Example: context 3.2.5 and point 3.2.7 match at levels 1 and 2, giving
				// "level3same2". Adding end point 3.4.1 stops the count after level 1, giving
				// "level3same1".
				while (
					point.Values.Count >= nCommonLevels + 2
						&& ( pointEnd == null || pointEnd.Values.Count >= nCommonLevels + 2 )
							&& referencePoint.Values.Count >= nCommonLevels + 2
								&& referencePoint.Values[nCommonLevels] == point.Values[nCommonLevels]
									&& ( pointEnd == null || pointEnd.Values[nCommonLevels] == referencePoint.Values[nCommonLevels] )
				)
				{
					++nCommonLevels;
				}

				if ( nCommonLevels > 0 )
				{
					strMyType += "same" + nCommonLevels.ToString( CultureInfo.InvariantCulture );
				}
			}

			return strMyType;
		}

		/// <summary/>
		/// <param name="segData"></param>
		/// <returns></returns>
		/// <remarks/>
		protected sealed override NumericHierarchyReferencePoint PointFromStringData( StringSegment segData )
		{
			int[] anValues = PointValuesFromStringData(segData);
			NumericHierarchyReferencePoint point = DoCreateReference( ThrowOnError.No, anValues );

			if ( point == null )
			{
				// Any values the range tree or depth limit rejects become a FormatException that
				// quotes the whole owning string.
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );
			}

			return point;
		}

		/// <summary/>
		/// <param name="segData"></param>
		/// <returns></returns>
		/// <remarks/>
		protected virtual int[] PointValuesFromStringData( StringSegment segData )
		{
			var values = new List<int>();

			// NumberStyles.None accepts digits only, so a segment with a sign, space or other
			// character throws FormatException.
			foreach ( StringSegment ss in segData.Split( s_rePeriod ) )
			{
				int nValue;

				if ( !Int32.TryParse( ss.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out nValue ) )
				{
					throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );
				}

				values.Add( nValue );
			}

			return values.ToArray();
		}

		/// <summary/>
		/// <param name="listFields"></param>
		/// <param name="culture"></param>
		/// <param name="strContextType"></param>
		/// <param name="context"></param>
		/// <param name="settings"></param>
		/// <param name="nScore"></param>
		/// <returns></returns>
		/// <remarks/>
		protected sealed override NumericHierarchyReferencePoint BuildParsedReference( SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore )
		{
			NumericHierarchyReferencePoint refContext = null;

			if ( context is NumericHierarchyReference )
			{
				refContext = ( context as NumericHierarchyReference ).EndPoint;
			}

			var values = new List<int>();

			// Fields are read as "field1", "field2" and so on. A missing field is taken from the
			// context's end point, but only for levels below its last. The loop stops at the first
			// level that neither supplies. Example: context 3.2.5 with only field3 = 7 gives
			// 3.2.7. Without a context, a missing field1 leaves no values, and the method returns
			// null.
			for ( int i = 1 ; ; ++i )
			{
				object objField;

				if ( listFields.TryGetValue( "field" + i.ToString( CultureInfo.InvariantCulture ), out objField ) )
				{
					values.Add( (int)DataTypeAlgorithms.ObjectToInteger( objField ) );
				}
				else if ( refContext != null && refContext.Values.Count > i )
				{
					values.Add( refContext.Values[i - 1] );
				}
				else
				{
					break;
				}
			}

			NumericHierarchyReferencePoint referencePoint;

			if ( !TryCreateReference( values.ToArray(), out referencePoint ) )
			{
				return null;
			}

			return referencePoint;
		}

		/// <summary/>
		/// <param name="aby"></param>
		/// <param name="nOffset"></param>
		/// <param name="nBytesRead"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override NumericHierarchyReference LoadReferenceFromBytes( byte[] aby, int nOffset, out int nBytesRead )
		{
			NumericHierarchyReference reference;

			// The stream starts at nOffset, so its final Position is the count of bytes consumed
			// from that offset.
			using ( MemoryStream stream = new MemoryStream( aby, nOffset, aby.Length - nOffset ) )
			{
				using ( BinaryReader reader = new BinaryReader( stream ) )
				{
					try
					{
						// A leading zero byte marks a single point, and any other byte marks a
						// range of two points. Each point is a 7-bit encoded count followed by
						// that many 7-bit encoded values.
						if ( reader.ReadByte() == 0 )
						{
							reference = ReferencePointFromBytes( reader );
						}
						else
						{
							reference = CreateReferenceRange( ReferencePointFromBytes( reader ), ReferencePointFromBytes( reader ) );
						}
					}
					catch ( Exception e )
					{
						// Truncated data and values rejected by CreateReference both surface as
						// FormatException, with the original exception kept as the inner one.
						throw new FormatException( Messages.InvalidLoadReferenceFormat, e );
					}

					nBytesRead = (int)stream.Position;
				}
			}

			return reference;
		}

		/// <summary/>
		/// <param name="reference"></param>
		/// <param name="aby"></param>
		/// <param name="nOffset"></param>
		/// <returns></returns>
		/// <remarks/>
		internal GetBytesResult ReferenceToBytes( NumericHierarchyReference reference, byte[] aby, int nOffset )
		{
			using ( MemoryStream stream = new MemoryStream() )
			{
				using ( BinaryWriter writer = new BinaryWriter( stream ) )
				{
					if ( !reference.IsRange )
					{
						writer.Write( (byte)0 );
					}
					else
					{
						writer.Write( (byte)1 );
					}

					ReferencePointToBytes( reference.StartPoint, writer );

					if ( reference.IsRange )
					{
						ReferencePointToBytes( reference.EndPoint, writer );
					}

					// GetBuffer can be longer than the written data, so only stream.Length bytes
					// are copied into the caller's array at nOffset.
					return GetBytesUtility.CopyBytes( stream.GetBuffer(), 0, (int)stream.Length, aby, nOffset );
				}
			}
		}

		/// <summary/>
		/// <param name="reader"></param>
		/// <returns></returns>
		/// <remarks/>
		private NumericHierarchyReferencePoint ReferencePointFromBytes( BinaryReader reader )
		{
			int nValues = BinaryUtility.Read7BitEncodedInt32( reader );

			int[] anValues = new int[nValues];

			for ( int i = 0; i < nValues; ++i )
			{
				anValues[i] = BinaryUtility.Read7BitEncodedInt32( reader );
			}

			// Decoded values go through CreateReference, so bytes describing a point outside the
			// range tree throw rather than produce an unchecked point.
			return CreateReference( anValues );
		}

		/// <summary/>
		/// <param name="point"></param>
		/// <param name="writer"></param>
		/// <remarks/>
		static private void ReferencePointToBytes( NumericHierarchyReferencePoint point, BinaryWriter writer )
		{
			NumericHierarchyReferencePointValueCollection values = point.Values;

			BinaryUtility.Write7BitEncodedInt32( writer, values.Count );

			foreach ( int nValue in values )
			{
				BinaryUtility.Write7BitEncodedInt32( writer, nValue );
			}
		}

		/// <summary>
		/// Performs the actual work of creating a reference. This does not perform argument checking etc., as those
		/// things are done by other methods.
		/// </summary>
		/// <param name="throws"></param>
		/// <param name="anValues"></param>
		private NumericHierarchyReferencePoint DoCreateReference( ThrowOnError throws, int[] anValues )
		{
			int nValues = anValues.Length;

			// An empty array, or one deeper than the loaded maximum, is rejected. Before any
			// ranges are read the depth is 0, so every array fails here.
			if ( nValues == 0 || nValues > m_nMaxValueDepth )
			{
				if ( throws == ThrowOnError.Yes )
				{
					throw new ArgumentOutOfRangeException( "anValues" );
				}

				return null;
			}

			NumericHierarchyValueRangeCollection currentRanges = m_ranges;

			for ( int i = 0 ; i < nValues ; ++i )
			{
				NumericHierarchyValueRangeCollection childRanges = null;

				int nIndex;

				// The comparer returns 0 when the value lies within [FirstValue, LastValue], 1
				// when the range lies above it and -1 when below, and a nonzero search result is
				// treated as a match. Example: with ranges 1-5 (children 1-3), 8-9, the array [2,
				// 3] succeeds, while [2, 4] and [6] fail.
				if ( currentRanges.BinarySearchForKey( anValues[i], ( range, nValue ) => range.LastValue >= nValue ? ( range.FirstValue <= nValue ? 0 : 1 ) : -1, out nIndex ) != 0 )
				{
					NumericHierarchyValueRangeBase range = currentRanges[nIndex];

					// A range flagged RequiresChild cannot end the reference, so its children are
					// used only when another level follows. A leaf read from XML has an empty,
					// non-null child collection, so it may end a reference but cannot be followed.
					if ( ( range.Flags & NumericHierarchyValueRangeFlags.RequiresChild ) == 0 || i + 1 < nValues )
					{
						childRanges = range.Children;
					}
				}

				if ( childRanges == null )
				{
					if ( throws == ThrowOnError.Yes )
					{
						throw new ArgumentOutOfRangeException( "anValues" );
					}

					return null;
				}

				currentRanges = childRanges;
			}

			return OnCreateReferencePoint( anValues );
		}

		/// <summary/>
		/// <param name="anValues"></param>
		/// <returns></returns>
		/// <remarks/>
		protected virtual NumericHierarchyReferencePoint OnCreateReferencePoint( int[] anValues )
		{
			// Subclasses may override this to return their own point type; the values have already
			// passed the range checks.
			return new NumericHierarchyReferencePoint( this, anValues );
		}

		/// <summary>
		/// Creates a list of NumericHierarchyValues defined by the given XmlReader.
		/// </summary>
		/// <param name="readerValues">
		/// The XmlReader that will be used to create the list of NumericHierarchyValues.
		/// It is assumed that it is at the node whose child values are being read.
		/// </param>
		/// <param name="ranges">Receives the definitions of values.</param>
		/// <param name="nMaxValueDepth">Receives the maximum depth of all children found at this level.</param>
		/// <exception cref="InvalidOperationException">A child node of <paramref name="readerValues" /> is neither a 'value' nor a 'value-range' node.</exception>
		private void ReadValueRanges( XmlReader readerValues, out NumericHierarchyValueRangeCollection ranges, out int nMaxValueDepth )
		{
			List<NumericHierarchyValueRangeBase> listRanges = new List<NumericHierarchyValueRangeBase>();

			int nChildrenMaxValueDepth = 0;
			int nRecentLastValue = int.MinValue;

			// The method recurses into each value element, so nesting in the XML mirrors the level
			// tree. The depth returned is one more than the deepest child. For example, a value 1
			// holding a value 2 gives depth 2.
			readerValues.ForEachChildNode(readerValue =>
			{
				int nFirstValue, nLastValue;

				if ( readerValue.LocalName == "value" )
				{
					nFirstValue = int.Parse( readerValue.GetAttribute( "number", "" ), NumberStyles.None, CultureInfo.InvariantCulture );
					nLastValue = nFirstValue;
				}
				else if ( readerValue.LocalName == "value-range" )
				{
					nFirstValue = int.Parse( readerValue.GetAttribute( "first", "" ), NumberStyles.None, CultureInfo.InvariantCulture );
					nLastValue = int.Parse( readerValue.GetAttribute( "last", "" ), NumberStyles.None, CultureInfo.InvariantCulture );
				}
				else
				{
					throw new InvalidOperationException();
				}

				NumericHierarchyValueRangeFlags flags = ( GetBooleanValue( readerValue.GetAttribute( "requires-child", "" ), false ) ? NumericHierarchyValueRangeFlags.RequiresChild : NumericHierarchyValueRangeFlags.None );

				// Each entry's last value must exceed the previous one, which keeps the list
				// ascending for the binary search in DoCreateReference and rejects duplicate
				// numbers. NumberStyles.None also rules out negative values.
				Verify.IsTrue( nLastValue > nRecentLastValue );	// fixed assumption about sort order
				nRecentLastValue = nLastValue;

				NumericHierarchyValueRangeCollection children;
				int nMaxTempValueDepth;

				ReadValueRanges( readerValue, out children, out nMaxTempValueDepth );

				nChildrenMaxValueDepth = Math.Max( nChildrenMaxValueDepth, nMaxTempValueDepth + 1 );

				listRanges.Add( new NumericHierarchyValueRange( nFirstValue, nLastValue, children, flags ) );
			});

			// A level with no children becomes the shared Empty collection rather than null, which
			// DoCreateReference reads as a valid end point with nothing beneath it.
			ranges = ( listRanges.Count == 0 ?
				NumericHierarchyValueRangeCollection.Empty :
					new NumericHierarchyValueRangeCollection( listRanges ) );

			nMaxValueDepth = nChildrenMaxValueDepth;
		}

		private static bool GetBooleanValue( string strValue, bool bDefault )
		{
			// Only the exact text "true" counts as true; a missing attribute gives the default,
			// and any other text, including "True", gives false.
			return strValue == null ? bDefault : strValue == "true";
		}

		static private readonly Regex s_rePeriod = new Regex( @"\.", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant );

		private NumericHierarchyValueRangeCollection m_ranges;
		private int m_nMaxValueDepth;

	}
}
