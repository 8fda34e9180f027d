/*
 * Exposes a HashSet<T> through ISet<T> and IReadOnlyCollection<T>: every query, copy and
 * enumeration is forwarded to the wrapped set, and every mutating member throws
 * NotSupportedException. The wrapper stores the given set itself, not a copy, so changes made
 * through the original HashSet show up here.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// A read-only wrapper of a <see cref="HashSet{T}"/>.
	/// </summary>
	public sealed class ReadOnlyHashSet<T> : ISet<T>, IReadOnlyCollection<T>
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
			// Unlike the constructor, which throws on null, the conversion maps null to null.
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

		/// <summary>
		/// ICollection&lt;T&gt; callers can check this flag before calling Add or Remove, which
		/// would throw.
		/// </summary>
		public bool IsReadOnly
		{
			get { return true; }
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			m_set.CopyTo(array, arrayIndex);
		}

		public bool IsSubsetOf(IEnumerable<T> other)
		{
			return m_set.IsSubsetOf(other);
		}

		public bool IsSupersetOf(IEnumerable<T> other)
		{
			return m_set.IsSupersetOf(other);
		}

		public bool IsProperSubsetOf(IEnumerable<T> other)
		{
			return m_set.IsProperSubsetOf(other);
		}

		public bool IsProperSupersetOf(IEnumerable<T> other)
		{
			return m_set.IsProperSupersetOf(other);
		}

		public bool Overlaps(IEnumerable<T> other)
		{
			return m_set.Overlaps(other);
		}

		public bool SetEquals(IEnumerable<T> other)
		{
			return m_set.SetEquals(other);
		}

		/// <summary>
		/// The mutators are explicit interface implementations, so they are hidden from the class's
		/// own members. Callers reach them only through ISet&lt;T&gt; or ICollection&lt;T&gt;,
		/// where they throw.
		/// </summary>
		bool ISet<T>.Add(T item)
		{
			throw CreateReadOnlyException();
		}

		void ICollection<T>.Add(T item)
		{
			throw CreateReadOnlyException();
		}

		void ICollection<T>.Clear()
		{
			throw CreateReadOnlyException();
		}

		bool ICollection<T>.Remove(T item)
		{
			throw CreateReadOnlyException();
		}

		void ISet<T>.UnionWith(IEnumerable<T> other)
		{
			throw CreateReadOnlyException();
		}

		void ISet<T>.IntersectWith(IEnumerable<T> other)
		{
			throw CreateReadOnlyException();
		}

		void ISet<T>.ExceptWith(IEnumerable<T> other)
		{
			throw CreateReadOnlyException();
		}

		void ISet<T>.SymmetricExceptWith(IEnumerable<T> other)
		{
			throw CreateReadOnlyException();
		}

		public IEnumerator<T> GetEnumerator()
		{
			// Returns the wrapped set's own enumerator, so changing the original HashSet during
			// enumeration affects this loop.
			return m_set.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		static NotSupportedException CreateReadOnlyException()
		{
			return new NotSupportedException("The set is read-only.");
		}

		readonly HashSet<T> m_set;
	}
}
