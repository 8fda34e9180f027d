using System;
using System.Collections;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// A read-only list over a sequence that reads the items only as far as they are enumerated, indexed or counted,
	/// so the sequence is run once and no further than needed. Disposing it disposes the sequence's enumerator.
	/// </summary>
	public sealed class LazyList<T> : IReadOnlyList<T>, IDisposable
	{
		public LazyList(IEnumerable<T> items)
		{
			if (items == null)
				throw new ArgumentNullException("items");
			m_enumerator = items.GetEnumerator();
		}

		public T this[int index]
		{
			get
			{
				if (index < 0 || !TryReadTo(index))
					throw new ArgumentOutOfRangeException("index");
				return m_items[index];
			}
		}

		/// <summary>
		/// Reads the whole sequence.
		/// </summary>
		public int Count
		{
			get
			{
				TryReadTo(int.MaxValue);
				return m_items.Count;
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (int index = 0; TryReadTo(index); index++)
				yield return m_items[index];
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose()
		{
			if (m_enumerator != null)
			{
				m_enumerator.Dispose();
				m_enumerator = null;
			}
		}

		private bool TryReadTo(int index)
		{
			while (m_items.Count <= index && m_enumerator != null)
			{
				if (m_enumerator.MoveNext())
					m_items.Add(m_enumerator.Current);
				else
					Dispose();
			}
			return index < m_items.Count;
		}

		readonly List<T> m_items = new List<T>();
		IEnumerator<T> m_enumerator;
	}
}
