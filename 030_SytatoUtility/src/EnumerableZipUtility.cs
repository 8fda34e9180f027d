using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// The one-argument Zip of newer frameworks, which net48 lacks (EnumerableUtility.Zip, with the same parameters, is a
	/// plain static method).
	/// </summary>
	public static class EnumerableZipUtility
	{
		/// <summary>
		/// Pairs the items of two sequences by position, stopping at the shorter one.
		/// </summary>
		public static IEnumerable<TupleStruct<TFirst, TSecond>> Zip<TFirst, TSecond>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second) =>
			Enumerable.Zip(first, second, TupleStruct.Create);
	}
}
