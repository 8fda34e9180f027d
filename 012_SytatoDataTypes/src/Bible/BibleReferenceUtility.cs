using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Wintellect.PowerCollections;
using Verify = Sytato.Utility.Verify;

namespace Sytato.DataTypes.Bible
{
	/// <summary>
	/// Utility class for working with <see cref="BibleReference"/> objects.
	/// </summary>
	public static class BibleReferenceUtility
	{
		/// <summary>
		/// Maximum number of verses in any given chapter, 177 (Psalm 119).
		/// </summary>
		public static readonly int MaxVersesInAnyChapter = 177;

		/// <summary>
		/// Determines if the specified reference will render a 'verse map title.'
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <param name="context">Context used to generate verse map title.</param>
		/// <returns>True if a title will be rendered; otherwise false.</returns>
		public static bool WillRenderVerseMapTitle( this BibleReference reference, BibleRenderContext context )
		{
			if ( reference == null )
				throw new ArgumentNullException( "reference" );

			ReadOnlyCollection<BibleReference> localizedContext;
			return reference.DataType.GetRenderVerseMapTitle( reference, context, out localizedContext );
		}

		/// <summary>
		/// Counts the number of verses in the specified <see cref="BibleReference"/>.
		/// </summary>
		/// <param name="reference">Reference to count the verses in.</param>
		/// <returns>The number of verses in the specified <see cref="BibleReference"/>.</returns>
		public static int GetVerseCount( this BibleReference reference )
		{
			if ( reference == null )
				throw new ArgumentNullException( "reference" );

			// Counts by walking every verse, so the cost grows with the size of the range.
			return EnumerateVerses( reference.FirstVerse, reference.LastVerse ).Count();
		}

		/// <summary>
		/// Enumerates the verses in the specified range, not including unverified points.
		/// </summary>
		/// <param name="refStart">Start of range.</param>
		/// <param name="refEnd">End of range.</param>
		/// <returns>An enumeration of the verses in the specified range.</returns>
		public static IEnumerable<BibleReference> EnumerateVerses( this BibleReference refStart, BibleReference refEnd )
		{
			return EnumerateBibleReferences( refStart, refEnd, r => r.FirstVerse, r => r.LastVerse, r => r.NextVerse );
		}

		/// <summary>
		/// Enumerates the chapters in the specified range, not including unverified points.
		/// </summary>
		/// <param name="refStart">Start of range.</param>
		/// <param name="refEnd">End of range.</param>
		/// <returns>An enumeration of the chapters in the specified range.</returns>
		public static IEnumerable<BibleReference> EnumerateChapters( BibleReference refStart, BibleReference refEnd )
		{
			return EnumerateBibleReferences( refStart, refEnd, r => r.FirstChapter, r => r.LastChapter, r => r.NextChapter );
		}

		/// <summary>
		/// Enumerates the books in the specified range, not including unverified points.
		/// </summary>
		/// <param name="refStart">Start of range.</param>
		/// <param name="refEnd">End of range.</param>
		/// <returns>An enumeration of the books in the specified range.</returns>
		public static IEnumerable<BibleReference> EnumerateBooks( BibleReference refStart, BibleReference refEnd )
		{
			return EnumerateBibleReferences( refStart, refEnd, r => r.FirstBook, r => r.LastBook, r => r.NextBook );
		}

		/// <summary>
		/// This is not an iterator, so the null and order checks run when the method is called
		/// rather than on first MoveNext. The ordering check compares the caller's references, not
		/// the canonical start and end points.
		/// </summary>
		private static IEnumerable<BibleReference> EnumerateBibleReferences( BibleReference refStart, BibleReference refEnd,
			Func<BibleReference, BibleReferencePoint> fnGetStart, Func<BibleReference, BibleReferencePoint> fnGetEnd, Func<BibleReference, BibleReference> fnGetNext )
		{
			if ( refStart == null )
				throw new ArgumentNullException( "refStart" );

			if ( refEnd == null )
				throw new ArgumentNullException( "refEnd" );

			BibleReferencePoint refStartCanonical = fnGetStart( refStart );
			BibleReferencePoint refEndCanonical = fnGetEnd( refEnd );

			if ( refStart.CompareTo( refEnd ) > 0 )
				throw new ArgumentException( "End must not precede start.", "refEnd" );

			return DoEnumerateBibleReferences( refStartCanonical, refEndCanonical, fnGetNext );
		}

		private static IEnumerable<BibleReference> DoEnumerateBibleReferences( BibleReference refStart, BibleReference refEnd, Func<BibleReference, BibleReference> fnGetNext )
		{
			// The start is always yielded, even when it equals the end. The loop ends only when
			// fnGetNext reaches refEnd exactly.
			for ( BibleReference refCurrent = refStart; true; refCurrent = fnGetNext( refCurrent ) )
			{
				yield return refCurrent;

				if ( refCurrent == refEnd )
					break;
			}
		}

		/// <summary>
		/// Gets a version of the specified reference that has at most the specified number of verses.
		/// </summary>
		/// <param name="reference">Reference to truncate.</param>
		/// <param name="nMaxVerseCount">Maximum number of verses allowed.</param>
		/// <param name="state">Execution state.</param>
		/// <returns>Reference that has at most the specified number of verses.</returns>
		public static BibleReference Truncate( BibleReference reference, int nMaxVerseCount, IWorkState state )
		{
			if ( reference == null )
				return null;

			if ( nMaxVerseCount < 1 )
				throw new ArgumentOutOfRangeException( "nMaxVerseCount", nMaxVerseCount, "nMaxVerseCount must be >= 1." );

			// Get start verse
			BibleReferencePoint refStart = reference.FirstVerse;

			// Shortcut if start reference already only has one verse
			if ( nMaxVerseCount == 1 )
				return refStart;

			// Get verse in middle
			BibleReferencePoint refVerseInMiddle = (BibleReferencePoint) EnumerateVerses( refStart, reference.LastVerse ).UntilCanceled( state ).ElementAtOrDefault( nMaxVerseCount - 1 );

			// Return whole reference if canceled or single verse (meaning there ain't a verse in middle)
			if ( state.Canceled || refVerseInMiddle == null || reference == refVerseInMiddle )
				return reference;

			// Extend that verse to the end, unless it's also the end.
			if ( reference.FirstChapter != refVerseInMiddle.LastChapter && refVerseInMiddle != refVerseInMiddle.LastChapter.LastVerse )
				refVerseInMiddle = refVerseInMiddle.LastChapter.PreviousChapter.LastVerse;

			// If the original range doesn't specify verses, and the end that we're using is the end of the chapter, use books/chapters instead. (So that Gen.1-Gen.2 becomes Gen instead of Gen.1.1-Gen.1.177.)
			if ( !state.Canceled && !reference.StartPoint.HasVerse && !reference.EndPoint.HasVerse )
			{
				// Book-level output is used only when neither end names a chapter and the range
				// covers whole books.
				if ( !reference.StartPoint.HasChapter && !reference.EndPoint.HasChapter && refStart == refStart.FirstBook.FirstVerse && refVerseInMiddle == refVerseInMiddle.LastBook.LastVerse )
				{
					refStart = refStart.FirstBook;
					refVerseInMiddle = refVerseInMiddle.LastBook;
				}
				else if ( refStart == refStart.FirstChapter.FirstVerse && refVerseInMiddle == refVerseInMiddle.LastChapter.LastVerse )
				{
					refStart = refStart.FirstChapter;
					refVerseInMiddle = refVerseInMiddle.LastChapter;
				}
			}

			// Can't work with canceled state
			if ( state.Canceled )
				return reference;

			// If first and last references are the same, return it.
			if ( refStart == refVerseInMiddle )
				return refStart;

			// Otherwise, make a range
			return reference.DataType.CreateReferenceRange( refStart, refVerseInMiddle );
		}

		/// <summary>
		/// Splits the specified reference into a series of references that don't span more than one Bible book.
		/// </summary>
		/// <param name="reference">Reference to split.</param>
		/// <returns>An enumeration of references that don't span more than one Bible book.</returns>
		public static IEnumerable<BibleReference> SplitOnBookBoundaries( BibleReference reference )
		{
			// This is an iterator, so nothing here runs, including the dereference of reference,
			// until the result is enumerated.
			if ( reference.FirstBook == reference.LastBook )
			{
				yield return reference;
				yield break;
			}

			BibleReferencePoint refStart = reference.StartPoint;
			BibleReferencePoint refEnd = reference.EndPoint;

			// Yield start
			if ( refStart == refStart.LastBook || ( refStart == refStart.LastBook.LastChapter || refStart == refStart.LastBook.LastVerse ) )
				yield return refStart;
			else if ( !refStart.HasVerse )
				yield return refStart.DataType.CreateReferenceRange( refStart, refStart.LastBook.LastChapter );
			else
				yield return refStart.DataType.CreateReferenceRange( refStart, refStart.LastBook.LastVerse );

			// Yield books between start and end, if any
			if ( refStart.NextBook != refEnd.FirstBook )
			{
				foreach ( BibleReference refBook in EnumerateBooks( refStart.NextBook, refEnd.PreviousBook ) )
					yield return refBook;
			}

			// Yield end
			if ( refEnd == refEnd.FirstBook || ( refEnd == refEnd.FirstBook.FirstChapter || refEnd == refEnd.FirstBook.FirstVerse ) )
				yield return refEnd;
			else if ( !refEnd.HasVerse )
				yield return refEnd.DataType.CreateReferenceRange( refEnd.FirstBook.FirstChapter, refEnd );
			else
				yield return refEnd.DataType.CreateReferenceRange( refEnd.FirstBook.FirstVerse, refEnd );
		}

		/// <summary>
		/// Renders the specified references, using the specified style.
		/// </summary>
		/// <param name="references">References to render.</param>
		/// <param name="style">Style of render.</param>
		/// <returns>A collection of RichTextElements, as a result of the rendering.</returns>
		public static ReadOnlyCollection<RichTextElement> RenderMixedBibleReferences( this IEnumerable<BibleReference> references, DataTypeRenderStyle style )
		{
			return RenderMixedBibleReferences( references, style, null );
		}

		/// <summary>
		/// Renders the specified references, using the specified style and context.
		/// </summary>
		/// <param name="references">References to render.</param>
		/// <param name="style">Style of render.</param>
		/// <param name="context">Localization context to use when rendering the list of references.</param>
		/// <returns>A collection of RichTextElements, as a result of the rendering.</returns>
		public static ReadOnlyCollection<RichTextElement> RenderMixedBibleReferences( this IEnumerable<BibleReference> references, DataTypeRenderStyle style, BibleReference context )
		{
			List<RichTextElement> elements = new List<RichTextElement>();

			foreach ( IGrouping<BibleDataType, BibleReference> group in references.GroupConsecutiveBy( x => x.DataType ) )
			{
				// Converts the previous reference into this group's data type. The last converted
				// reference is used, or null if there is none.
				var localizedGroupContext = context != null
					? DataTypeUtility.ConvertIfNeeded( group.Key, new[] { context } ).LastOrDefault()
					: null;

				if ( elements.Count > 0 )
					elements.Add( new RichTextRun { Text = group.Key.CurrentCultureFormatInfo.MultiRenderDelimiter } );

				elements.AddRange( group.Key.CurrentCultureFormatInfo.RenderRichTextReferences( group, style, localizedGroupContext ) );
				// Each group gets the last reference of the previous group as its context,
				// whatever data type that group used.
				context = group.Last();
			}

			return elements.ToReadOnlyCollection();
		}

		/// <summary>
		/// Aligns the specified reference against another data type.
		/// </summary>
		/// <param name="seqDataTypes">Data types to align references against.</param>
		/// <param name="input">Input reference to align against.</param>
		/// <returns>An array of arrays of references corresponding to the references that align in the input reference.</returns>
		public static BibleReference[][] AlignReferences( IEnumerable<BibleDataType> seqDataTypes, BibleReference input )
		{
			if ( seqDataTypes == null )
				throw new ArgumentNullException( "seqDataTypes" );

			if ( input == null )
				throw new ArgumentNullException( "input" );

			// seqDataTypes is enumerated several times, so it must give the same items on each
			// pass.
			if ( seqDataTypes.Count() < 2 )
				throw new ArgumentException( "Cannot align references for fewer than two data types.", "seqDataTypes" );

			// Membership is checked by Name, while uniqueness below uses the data types' own
			// equality.
			if ( !seqDataTypes.Any( dt => dt.Name == input.DataType.Name ) )
				throw new ArgumentException( "seqDataTypes must contain the data type of input.", "seqDataTypes" );

			if ( seqDataTypes.Distinct().Count() != seqDataTypes.Count() )
				throw new ArgumentException( "Input data types must be unique.", "seqDataTypes" );

			if ( input != input.FirstVerse )
				throw new ArgumentException( "input must be a single Bible verse.", "input" );

			// The input is a single verse, so this enumerates just that one verse.
			return AlignReferences( seqDataTypes, EnumerateVerses( input.StartPoint, input.EndPoint ) ).ToArray();
		}

		private static List<BibleReference[]> AlignReferences( IEnumerable<BibleDataType> listDataTypes, IEnumerable<BibleReference> references )
		{
			// Copied so that reordering leaves the caller's sequence untouched.
			List<BibleDataType> list = listDataTypes.ToList();

			// Find the input's data type and put it at head of list, since rest of code expects that
			string strReferencesDataType = references.First().DataType.Name;
			int indexOfReferencesDataType = list.FindIndex( dt => dt.Name == strReferencesDataType );
			if ( indexOfReferencesDataType != 0 )
			{
				BibleDataType dtReferencesDataType = list[ indexOfReferencesDataType ];
				list.RemoveAt( indexOfReferencesDataType );
				list.Insert( 0, dtReferencesDataType );
			}

			// Each result row has one column per data type, in the working order, and any cell may
			// be null.
			List<BibleReference[]> listResults = list.Count == 2 ? AlignReferencesForTwoDataTypes( list, references ) : AlignReferencesForManyDataTypes( list, references );

			// If we had to swap data types, swap them back in the results
			if ( indexOfReferencesDataType != 0 )
			{
				foreach ( BibleReference[] row in listResults )
				{
					BibleReference reference0 = row[ 0 ];
					// Rotates the input's column back into place, e.g. for types [X, Y, Z] with
					// the input in Z (index 2), the work order was [Z, X, Y], so a row [z, x, y]
					// becomes [x, y, y] after the copy and [x, y, z] after the assignment.
					Array.Copy( row, 1, row, 0, indexOfReferencesDataType );
					row[ indexOfReferencesDataType ] = reference0;
				}
			}
			return listResults;
		}

		private static List<BibleReference[]> AlignReferencesForTwoDataTypes( IList<BibleDataType> dataTypes, IEnumerable<BibleReference> references )
		{
			// Create conversion table
			List<TupleStruct<BibleReference, BibleReference>> listConversionTable = CreateConversionTable( dataTypes[ 0 ], references, dataTypes[ 1 ] );

			// Create table of referenses, using first data type as primary key
			return listConversionTable.Select( t => TupleStruct.ToArray( t ) ).ToList();
		}

		private static List<BibleReference[]> AlignReferencesForManyDataTypes( IList<BibleDataType> dataTypes, IEnumerable<BibleReference> references )
		{
			// Align references of last data type with first data type only
			List<List<TupleStruct<BibleReference, BibleReference>>> listConversionTables;
			List<BibleReference[]> alignments = AlignLastDataTypeToBase( dataTypes, references, out listConversionTables );

			// Take the result of that and group consecutive matching conversion tables
			var listGroupedConversionTables = listConversionTables.Select( conversions => GroupConsecutive( conversions ).ToList() ).ToList();

			// Get all keys from all grouped tables
			List<BibleReference> listAllKeys = GetAllKeys( listGroupedConversionTables );

			// Make sure all grouped tables have all keys
			PadGroupedConversionTables( listGroupedConversionTables, listAllKeys );

			// Unify grouped tables into one conversion table
			List<TupleStruct<BibleReference, List<List<BibleReference>>>> listUnifiedConversionTable = GetUnifiedConversionTable( listGroupedConversionTables, listAllKeys );

			// Take results along the left side of the original conversion tables (which use dataTypes.First()), and create a cross product with the candidate conversion tables, for every row that has a match.
			List<BibleReference[]> listResults = new List<BibleReference[]>();
			foreach ( var t in listUnifiedConversionTable )
			{
				// Replace any keys with no data with a null
				foreach ( var list in t.Second )
				{
					// The cross product of any empty list is empty. A single null keeps the key
					// alive so that base rows holding null in that column can still match. This
					// changes the lists in the unified table.
					if ( list.Count == 0 )
						list.Add( null );
				}

				// Loop through the cross product of all grouped conversion candidates, and find each row in base result that matches with the candidate
				int nIndexBaseResult = 0;
				// Matching resumes at the last matched row, not after it, so one base row can pair
				// with several candidates in turn.
				foreach ( IEnumerable<BibleReference> candidate in EnumerableUtility.CrossProduct<List<BibleReference>, BibleReference>( t.Second ) )
				{
					int nIndex = alignments.FindIndex( nIndexBaseResult, row => row.SequenceEqual( candidate ) );
					if ( nIndex < 0 )
						continue;

					// Row is a match to candidate; add t.First to it
					BibleReference[] row = alignments[ nIndex ];
					int nIndexEnd = row.Length + 1;
					// Array.Resize allocates a new array, so the row in alignments keeps its old
					// length. This lets it be matched again by a later candidate. The new last
					// column holds the last data type's reference.
					Array.Resize( ref row, nIndexEnd );
					row[ nIndexEnd - 1 ] = t.First;

					// Put the row in result list
					listResults.Add( row );

					// Continue searching for later candidates from the matched row.
					nIndexBaseResult = nIndex;
				}
			}
			return listResults;
		}

		private static List<BibleReference[]> AlignLastDataTypeToBase( IList<BibleDataType> dataTypes, IEnumerable<BibleReference> references, out List<List<TupleStruct<BibleReference, BibleReference>>> listConversionTables )
		{
			// Repeat this section until all references in the conversion tables for dataTypes (except for the last) already have entries in the base alignment.
				// Get alignments.
				// Create conversion tables for each data type, while we're at it.
				// Add references that don't have associated rows in the base alignment to list of references.
			// When done, return base alignment and all the conversion tables.

			List<BibleReference[]> alignments;
			// Starts from the input verses. If a conversion table turns up a source reference that
			// has no row in the base alignment, the list is replaced and the base alignment is
			// rebuilt. The loop repeats until every non-null source reference in every table
			// already has a row.
			List<BibleReference> referencesForLastDataType = references.ToList();

			bool fNeedToRedo;
			do
			{
				fNeedToRedo = false;

				// Align references for all data type except the last
				int cDataTypes = dataTypes.Count - 1;
				// This recurses with one fewer data type. The recursion stops at two types,
				// because this path only runs with three or more.
				alignments = AlignReferences( dataTypes.Take( cDataTypes ), referencesForLastDataType );

				// Create quick lookup for each data type of references that are present in base alignment
				Dictionary<BibleReference, bool>[] alignmentsLookup = new Dictionary<BibleReference, bool>[ dataTypes.Count ];
				for ( int nDataType = 0; nDataType < dataTypes.Count - 1; nDataType++ )
				{
					alignmentsLookup[ nDataType ] = new Dictionary<BibleReference, bool>();
					alignmentsLookup[ nDataType ].AddRange(
						alignments.Select( row => row[ nDataType ] ).Where( r => r != null ).Distinct()
						.Select( r => new KeyValuePair<BibleReference, bool>( r, true ) ) );
				}

				// Create conversion tables for all data types and remember references that don't have enough data
				listConversionTables = new List<List<TupleStruct<BibleReference, BibleReference>>>( cDataTypes );
				BibleDataType dtLast = dataTypes.Last();
				for ( int nDataType = 0; nDataType < cDataTypes; nDataType++ )
				{
					IEnumerable<BibleReference> seqReferences = alignmentsLookup[ nDataType ].Keys;
					List<TupleStruct<BibleReference, BibleReference>> conversions = CreateConversionTable( dataTypes[ nDataType ], seqReferences, dtLast );
					foreach ( TupleStruct<BibleReference, BibleReference> item in conversions.Where( r => r.First != null ) )
					{
						if ( !alignmentsLookup[ nDataType ].ContainsKey( item.First ) )
						{
							fNeedToRedo = true;
							referencesForLastDataType = conversions.Select( r => r.First ).Where( r => r != null ).Distinct().ToList();
							break;
						}
					}

					// Reverse and remember the conversion table, so we don't have to create it again
					listConversionTables.Add( conversions.Select( t => TupleStruct.Reverse( t ) ).ToList() );
				}

			} while ( fNeedToRedo );

			return alignments;
		}

		#region Truth table reordering and merging

		private static List<BibleReference> GetAllKeys( IList<List<TupleStruct<BibleReference, IEnumerable<BibleReference>>>> listGroupedConversionTables )
		{
			// Process conversion tables in descending order of count
			List<int> listIndices = Enumerable.Range( 0, listGroupedConversionTables.Count ).OrderByDescending( n => listGroupedConversionTables[ n ].Count ).ToList();

			// Put keys from first (largest) table in result array
			List<BibleReference> allKeys = new List<BibleReference>( listGroupedConversionTables[ listIndices[ 0 ] ].Select( t => t.First ) );

			// Loop through list, starting after first because we've already put its keys in the list
			// For each subsequent list, find the longest common slice between them in terms of their keys.
			// If LCS occurs after allKeys, insert the portion of list that occurs before LCS (unless it's 0).
			// Then, insert the portion of list that occurs after LCS (unless it's 0).
			for ( int i = 1; i < listIndices.Count; i++ )
			{
				List<BibleReference> list = listGroupedConversionTables[ listIndices[ i ] ].Select( t => t.First ).ToList();

				// Nothing to do if this list has no keys
				if ( list.Count <= 0 )
					continue;

				int nIndexCommonSliceInAllKeys;
				int nIndexCommonSliceInList;
				// Each later table must overlap allKeys and may only stick out past one end of it.
				// For example, with allKeys [b, c, d] and list [a, b, c], the slice is 2 long at 0
				// in allKeys and at 1 in list, so a is inserted at 0 to give [a, b, c, d].
				int cKeysInCommonSlice = allKeys.LongestCommonSlice( list, out nIndexCommonSliceInAllKeys, out nIndexCommonSliceInList );
				Verify.IsTrue( cKeysInCommonSlice > 0 );
				Verify.IsTrue( nIndexCommonSliceInAllKeys >= 0 );
				Verify.IsTrue( cKeysInCommonSlice <= allKeys.Count );
				Verify.IsTrue( nIndexCommonSliceInList >= 0 );
				Verify.IsTrue( cKeysInCommonSlice <= list.Count );

				// Insert the preceding keys before allKeys
				if ( nIndexCommonSliceInList > 0 )
				{
					// Must be true, since we're inserting before allKeys
					Verify.IsTrue( nIndexCommonSliceInAllKeys == 0 );

					for ( int j = 0; j < nIndexCommonSliceInList; j++ )
						allKeys.Insert( j, list[ j ] );
				}

				// Append the succeding keys after allkeys
				if ( nIndexCommonSliceInList + cKeysInCommonSlice < list.Count )
				{
					// Must be true, since we're appending after allKeys
					Verify.IsTrue( nIndexCommonSliceInAllKeys + cKeysInCommonSlice == allKeys.Count );
					allKeys.AddRange( list.Skip( nIndexCommonSliceInList + cKeysInCommonSlice ) );
				}
			}

			return allKeys;
		}

		private static void PadGroupedConversionTables( IEnumerable<List<TupleStruct<BibleReference, IEnumerable<BibleReference>>>> listGroupedConversionTables, ICollection<BibleReference> listAllKeys )
		{
			foreach ( var list in listGroupedConversionTables )
			{
				// Nothing to do if no reordering is needed
				if ( list.Count == listAllKeys.Count )
					continue;

				// Pad start of grouped conversion table if a list has no keys
				int nIndexStart;
				int cKeysInCommonSlice;
				if ( list.Count > 0 )
				{
					int nIndexEnd;
					// The table's keys must form one contiguous run inside allKeys. For example,
					// with allKeys [a, b, c, d] and keys [b, c], nIndexStart is 1, so one blank
					// row goes before and one after, making the length 4.
					cKeysInCommonSlice = listAllKeys.LongestCommonSlice( list.Select( t => t.First ), out nIndexStart, out nIndexEnd );

					// Common slice should occur at the end of list
					Verify.IsTrue( nIndexEnd == 0 );

					// Common slice length should be entire length of list
					Verify.IsTrue( cKeysInCommonSlice == list.Count );
				}
				else
				{
					// A table with no keys is padded entirely with blank rows.
					nIndexStart = 0;
					cKeysInCommonSlice = 0;
				}

				// Pad start with nulls
				for ( int i = 0; i < nIndexStart; i++ )
					list.Insert( 0, TupleStruct.Create<BibleReference, IEnumerable<BibleReference>>( null, new List<BibleReference>().AsEnumerable() ) );

				// Pad end with nulls
				for ( int i = nIndexStart + cKeysInCommonSlice; i < listAllKeys.Count; i++ )
					list.Add( TupleStruct.Create<BibleReference, IEnumerable<BibleReference>>( null, new List<BibleReference>().AsEnumerable() ) );
			}

			Verify.IsTrue( listGroupedConversionTables.All( l => l.Count == listAllKeys.Count ) );
		}

		private static List<TupleStruct<BibleReference, List<List<BibleReference>>>> GetUnifiedConversionTable( IList<List<TupleStruct<BibleReference, IEnumerable<BibleReference>>>> listGroupedConversionTables, IList<BibleReference> listAllKeys )
		{
			// Loop through all keys and create the unified grouping for each
			List<TupleStruct<BibleReference, List<List<BibleReference>>>> listUnifiedConversionTable = new List<TupleStruct<BibleReference, List<List<BibleReference>>>>( listAllKeys.Count );
			for ( int nKey = 0; nKey < listAllKeys.Count; nKey++ )
			{
				BibleReference key = listAllKeys[ nKey ];
				// This relies on padding so that index nKey lines up across all tables. ToList
				// copies each group, so later edits to the unified table leave the grouped tables
				// untouched.
				listUnifiedConversionTable.Add( TupleStruct.Create<BibleReference, List<List<BibleReference>>>( key, listGroupedConversionTables.Select( grouping => grouping[ nKey ].Second.ToList() ).ToList() ) );
			}

			return listUnifiedConversionTable;
		}

		#endregion

		/// <summary>
		/// Groups the specified source items into a collection of their tuple.First and their tuple.Second of all instances of the tuple.First.
		/// </summary>
		/// <typeparam name="TKey">Type of tuple.First.</typeparam>
		/// <typeparam name="TValue">Type of tuple.Second.</typeparam>
		/// <param name="source">Collection to group.</param>
		/// <returns>IEnumerable of groupings.</returns>
		internal static IEnumerable<TupleStruct<TKey, IEnumerable<TValue>>> Test_GroupConsecutive<TKey, TValue>( IEnumerable<TupleStruct<TKey, TValue>> source )
		{
			return GroupConsecutive( source );
		}

		/// <summary>
		/// Only adjacent equal keys merge. For example, (a,1),(a,2),(b,3),(a,4) gives
		/// (a,[1,2]),(b,[3]),(a,[4]). An empty source yields nothing.
		/// </summary>
		private static IEnumerable<TupleStruct<TKey, IEnumerable<TValue>>> GroupConsecutive<TKey, TValue>( IEnumerable<TupleStruct<TKey, TValue>> source )
		{
			using ( var enumerator = source.GetEnumerator() )
			{
				if ( enumerator.MoveNext() == false )
					yield break;

				// Inside the loop, use these for comparison
				var equalityComparer = EqualityComparer<TKey>.Default;

				// Current objects for each group
				var key = enumerator.Current.First;
				var valueStorage = new List<TValue>();
				valueStorage.Add( enumerator.Current.Second );

				// lazy iterator block:
				while ( true )
				{
					// Get next value
					if ( enumerator.MoveNext() == false )
					{
						// The last group is emitted only once the source is exhausted.
						yield return TupleStruct.Create<TKey, IEnumerable<TValue>>( key, valueStorage.AsReadOnly().AsEnumerable() );
						break;
					}

					// Add to current property value collection if same as current group's property value
					if ( equalityComparer.Equals( key, enumerator.Current.First ) == false )
					{
						// Return completed previous grouping
						yield return TupleStruct.Create<TKey, IEnumerable<TValue>>( key, valueStorage.AsReadOnly().AsEnumerable() );

						// Set up new grouping
						key = enumerator.Current.First;
						valueStorage = new List<TValue>();
						valueStorage.Add( enumerator.Current.Second );
					}
					else
					{
						valueStorage.Add( enumerator.Current.Second );
					}
				}
			}
		}

		#region Truth table

		internal static List<TupleStruct<BibleReference, BibleReference>> Test_CreateConversionTable( BibleDataType dtSource, IEnumerable<BibleReference> seqReferences, BibleDataType dtDestination )
		{
			return CreateConversionTable( dtSource, seqReferences, dtDestination );
		}

		private static List<TupleStruct<BibleReference, BibleReference>> CreateConversionTable( BibleDataType dtSource, IEnumerable<BibleReference> seqReferences, BibleDataType dtDestination )
		{
			var conversions = new List<TupleStruct<BibleReference, BibleReference>>();
			var setProcessed = new HashSet<TupleStruct<BibleReference, BibleReference>>();

			foreach ( BibleReference refSource in seqReferences )
				ConvertForward( refSource, dtDestination, conversions, setProcessed );

			return conversions;
		}

		private static void ConvertForward( BibleReference refSource, BibleDataType dtDestination, List<TupleStruct<BibleReference, BibleReference>> conversions, HashSet<TupleStruct<BibleReference, BibleReference>> setProcessed )
		{
			// A self-pair (r, r) in setProcessed marks r as already expanded. This stops the
			// forward and back conversions from recursing without end when verses map back and
			// forth between the two types.
			if ( setProcessed.Add( TupleStruct.Create( refSource, refSource ) ) )
				DoConvert( refSource, dtDestination, TupleStruct.Create<BibleReference, BibleReference>, ConvertBack, conversions, setProcessed );
		}

		private static void ConvertBack( BibleReference refDestination, BibleDataType dtSource, List<TupleStruct<BibleReference, BibleReference>> conversions, HashSet<TupleStruct<BibleReference, BibleReference>> setProcessed )
		{
			if ( setProcessed.Add( TupleStruct.Create( refDestination, refDestination ) ) )
				DoConvert( refDestination, dtSource, ( d, s ) => TupleStruct.Create( s, d ), ConvertForward, conversions, setProcessed );
		}

		private static void DoConvert( BibleReference refSource, BibleDataType dtDestination, Func<BibleReference, BibleReference, TupleStruct<BibleReference, BibleReference>> fnCreateTuple, Action<BibleReference, BibleDataType, List<TupleStruct<BibleReference, BibleReference>>, HashSet<TupleStruct<BibleReference, BibleReference>>> fnContinuation, List<TupleStruct<BibleReference, BibleReference>> conversions, HashSet<TupleStruct<BibleReference, BibleReference>> setProcessed )
		{
			foreach ( BibleReference refDestination in ConvertToVerses( refSource, dtDestination ) )
			{
				// fnCreateTuple always puts the source-type reference first, whichever direction
				// is running. So every pair in a table reads (dtSource verse, dtDestination
				// verse), and either side may be null.
				TupleStruct<BibleReference, BibleReference> item = fnCreateTuple( refSource, refDestination );
				if ( setProcessed.Add( item ) )
				{
					int nInsertionPt;
					// Algorithms.BinarySearch returns how many equal items are already in the
					// list, so zero means the pair is new. The insertion point keeps conversions
					// sorted by TupleStruct.CompareTo.
					int nIndex = Algorithms.BinarySearch( conversions, item, ( first, second ) => TupleStruct.CompareTo( first, second ), out nInsertionPt );
					Verify.IsTrue( nIndex == 0 );
					conversions.Insert( nInsertionPt, item );

					// A null destination means the verse has no counterpart. The pair is recorded
					// but there is nothing to follow back.
					if ( refDestination != null )
						fnContinuation( refDestination, refSource.DataType, conversions, setProcessed );
				}
			}
		}

		private static IEnumerable<BibleReference> ConvertToVerses( BibleReference refToConvert, BibleDataType dtDestination )
		{
			ReadOnlyCollection<DataTypeReference> references = DataTypeUtility.ConvertTo( refToConvert, dtDestination );
			if ( references.Count == 0 )
			{
				// A single null lets an unconvertible reference still produce a row, paired with
				// null.
				yield return null;
				yield break;
			}

			foreach ( DataTypeReference reference in references )
			{
				BibleReference r = (BibleReference) reference;
				foreach ( BibleReference refVerse in EnumerateVerses( r.StartPoint, r.EndPoint ) )
					yield return refVerse;
			}
		}

		#endregion
	}
}
