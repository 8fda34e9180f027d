using System;
using System.Collections;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// An enumerator that can tell whether an item follows the current one.
	/// </summary>
	public sealed class PeekEnumerator<T> : IEnumerator<T>
	{
		public PeekEnumerator(IEnumerator<T> enumerator)
		{
			if (enumerator == null)
				throw new ArgumentNullException("enumerator");
			m_enumerator = enumerator;
		}

		/// <summary>
		/// The current item.
		/// </summary>
		public T Current
		{
			get { return m_current; }
		}

		object IEnumerator.Current
		{
			get { return m_current; }
		}

		/// <summary>
		/// True if <see cref="MoveNext"/> will return true.
		/// </summary>
		public bool HasNext
		{
			get
			{
				if (!m_bPeeked)
				{
					m_bHasNext = m_enumerator.MoveNext();
					m_bPeeked = true;
				}
				return m_bHasNext;
			}
		}

		/// <summary>
		/// The item after the current one.
		/// </summary>
		/// <exception cref="InvalidOperationException">There is no next item.</exception>
		public T Next
		{
			get
			{
				if (!HasNext)
					throw new InvalidOperationException("There is no next item.");
				return m_enumerator.Current;
			}
		}

		public bool MoveNext()
		{
			bool bMoved = HasNext;
			m_bPeeked = false;
			m_current = bMoved ? m_enumerator.Current : default(T);
			return bMoved;
		}

		public void Reset()
		{
			m_enumerator.Reset();
			m_bPeeked = false;
			m_current = default(T);
		}

		public void Dispose()
		{
			m_enumerator.Dispose();
		}

		readonly IEnumerator<T> m_enumerator;
		T m_current;
		bool m_bPeeked;
		bool m_bHasNext;
	}
}
