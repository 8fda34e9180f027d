using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// An equality comparer from an equality function and, optionally, a matching hash function. Without one, it
	/// gives every value the same hash code, so hashed collections stay correct (if slow).
	/// </summary>
	public sealed class GenericEqualityComparer<T> : EqualityComparer<T>
	{
		public GenericEqualityComparer(Func<T, T, bool> fnEquals)
		{
			m_fnEquals = fnEquals ?? throw new ArgumentNullException(nameof(fnEquals));
		}

		public GenericEqualityComparer(Func<T, T, bool> fnEquals, Func<T, int> fnGetHashCode)
			: this(fnEquals)
		{
			m_fnGetHashCode = fnGetHashCode ?? throw new ArgumentNullException(nameof(fnGetHashCode));
		}

		public override bool Equals(T x, T y)
		{
			return m_fnEquals(x, y);
		}

		public override int GetHashCode(T obj)
		{
			return m_fnGetHashCode != null ? m_fnGetHashCode(obj) : 0;
		}

		readonly Func<T, T, bool> m_fnEquals;
		readonly Func<T, int> m_fnGetHashCode;
	}
}
