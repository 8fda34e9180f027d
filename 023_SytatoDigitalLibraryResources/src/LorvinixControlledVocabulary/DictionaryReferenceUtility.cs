/*
 * Orders references by how well their case-folded headword matches a case-folded search string,
 * falling back to plain headword order.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Sytato.Utility;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public static class DictionaryReferenceUtility
	{
		public static IOrderedEnumerable<DictionaryReference> OrderByBestMatch( this IEnumerable<DictionaryReference> seqReferences, String strCompare )
		{
			strCompare = StringUtility.FoldCase( strCompare );
			
			// Booleans sort true first when descending. With "ab", a headword "AB" (exact) comes
			// before "Abc" (prefix), which comes before "cab" (contains), which comes before the
			// rest.
			return seqReferences.
				OrderByDescending( x => StringUtility.FoldCase( x.Headword ) == strCompare ).
				ThenByDescending( x => StringUtility.FoldCase( x.Headword ).StartsWith( strCompare ) ).
				ThenByDescending( x => StringUtility.FoldCase( x.Headword ).Contains( strCompare ) ).
				ThenBy( x => x.Headword );
		}
	}
}
