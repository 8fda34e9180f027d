using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// An equality comparer from an equality function. Having no matching hash function, it gives every non-null
	/// value the same hash code, so hashed collections stay correct (if slow).
	/// </summary>
	public sealed class GenericEqualityComparer<T> : IEqualityComparer<T>
	{
		public GenericEqualityComparer(Func<T, T, bool> fnEquals)
		{
			m_fnEquals = fnEquals ?? throw new ArgumentNullException(nameof(fnEquals));
		}

		public bool Equals(T x, T y)
		{
			return m_fnEquals(x, y);
		}

		public int GetHashCode(T obj)
		{
			return 0;
		}

		readonly Func<T, T, bool> m_fnEquals;
	}
}
