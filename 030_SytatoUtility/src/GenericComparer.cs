/*
 * Wraps a Comparison delegate as an IComparer. Compare passes both arguments through unchanged,
 * and the constructor rejects a null delegate.
 */
using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// A comparer from a comparison function.
	/// </summary>
	public sealed class GenericComparer<T> : IComparer<T>
	{
		public GenericComparer(Comparison<T> comparison)
		{
			m_comparison = comparison ?? throw new ArgumentNullException(nameof(comparison));
		}

		public int Compare(T x, T y)
		{
			return m_comparison(x, y);
		}

		readonly Comparison<T> m_comparison;
	}
}
