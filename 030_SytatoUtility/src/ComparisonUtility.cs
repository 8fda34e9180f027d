using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Builds comparisons and comparers from comparison functions.
	/// </summary>
	public static class ComparisonUtility
	{
		/// <summary>
		/// Returns a comparison that applies each comparison in turn until one finds a difference.
		/// </summary>
		public static Func<T, T, int> CreateChainedComparison<T>(params Func<T, T, int>[] comparisons)
		{
			if (comparisons == null)
				throw new ArgumentNullException("comparisons");
			return (left, right) =>
			{
				foreach (Func<T, T, int> comparison in comparisons)
				{
					int nCompare = comparison(left, right);
					if (nCompare != 0)
						return nCompare;
				}
				return 0;
			};
		}

		/// <summary>
		/// Returns a comparer that applies each comparison in turn until one finds a difference.
		/// </summary>
		public static Comparer<T> CreateComparer<T>(params Func<T, T, int>[] comparisons)
		{
			Func<T, T, int> comparison = comparisons.Length == 1 ? comparisons[0] : CreateChainedComparison(comparisons);
			return Comparer<T>.Create((left, right) => comparison(left, right));
		}
	}
}
