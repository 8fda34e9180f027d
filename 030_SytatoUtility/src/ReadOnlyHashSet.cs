using System;
using System.Collections;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// A read-only wrapper of a <see cref="HashSet{T}"/>.
	/// </summary>
	public sealed class ReadOnlyHashSet<T> : IReadOnlyCollection<T>
	{
		public ReadOnlyHashSet(HashSet<T> set)
		{
			if (set == null)
				throw new ArgumentNullException("set");
			m_set = set;
		}

		/// <summary>
		/// Wraps the set.
		/// </summary>
		public static implicit operator ReadOnlyHashSet<T>(HashSet<T> set)
		{
			return set == null ? null : new ReadOnlyHashSet<T>(set);
		}

		public int Count
		{
			get { return m_set.Count; }
		}

		public bool Contains(T item)
		{
			return m_set.Contains(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_set.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		readonly HashSet<T> m_set;
	}
}
