using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// A queue whose head is always its smallest item, by the comparer (a binary min-heap).
	/// </summary>
	public class PriorityQueue<T>
	{
		public PriorityQueue()
			: this(0, null)
		{
		}

		public PriorityQueue(IComparer<T> comparer)
			: this(0, comparer)
		{
		}

		public PriorityQueue(int capacity, IComparer<T> comparer)
		{
			m_list = new List<T>(capacity);
			m_comparer = comparer ?? Comparer<T>.Default;
		}

		/// <summary>
		/// The number of items in the queue.
		/// </summary>
		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>
		/// Adds an item.
		/// </summary>
		public void Enqueue(T item)
		{
			m_list.Add(item);
			SiftUp(m_list.Count - 1);
		}

		/// <summary>
		/// The smallest item, which stays in the queue.
		/// </summary>
		/// <exception cref="InvalidOperationException">The queue is empty.</exception>
		public T Peek()
		{
			VerifyNotEmpty();
			return m_list[0];
		}

		/// <summary>
		/// Removes and returns the smallest item.
		/// </summary>
		/// <exception cref="InvalidOperationException">The queue is empty.</exception>
		public T Dequeue()
		{
			VerifyNotEmpty();
			T head = m_list[0];
			int nLast = m_list.Count - 1;
			m_list[0] = m_list[nLast];
			m_list.RemoveAt(nLast);
			if (m_list.Count != 0)
				SiftDown(0);
			return head;
		}

		/// <summary>
		/// Replaces the smallest item with another (cheaper than Dequeue then Enqueue).
		/// </summary>
		/// <exception cref="InvalidOperationException">The queue is empty.</exception>
		public void SwapHead(T item)
		{
			VerifyNotEmpty();
			m_list[0] = item;
			SiftDown(0);
		}

		/// <summary>
		/// Moves the head to its place after it (an item whose order depends on its state) has grown.
		/// </summary>
		/// <exception cref="InvalidOperationException">The queue is empty.</exception>
		public void RepositionHead()
		{
			VerifyNotEmpty();
			SiftDown(0);
		}

		private void SiftUp(int nIndex)
		{
			T item = m_list[nIndex];
			while (nIndex > 0)
			{
				int nParent = (nIndex - 1) / 2;
				if (m_comparer.Compare(item, m_list[nParent]) >= 0)
					break;
				m_list[nIndex] = m_list[nParent];
				nIndex = nParent;
			}
			m_list[nIndex] = item;
		}

		private void SiftDown(int nIndex)
		{
			T item = m_list[nIndex];
			int nCount = m_list.Count;
			while (true)
			{
				int nChild = nIndex * 2 + 1;
				if (nChild >= nCount)
					break;
				if (nChild + 1 < nCount && m_comparer.Compare(m_list[nChild + 1], m_list[nChild]) < 0)
					nChild++;
				if (m_comparer.Compare(m_list[nChild], item) >= 0)
					break;
				m_list[nIndex] = m_list[nChild];
				nIndex = nChild;
			}
			m_list[nIndex] = item;
		}

		private void VerifyNotEmpty()
		{
			if (m_list.Count == 0)
				throw new InvalidOperationException("The queue is empty.");
		}

		readonly List<T> m_list;
		readonly IComparer<T> m_comparer;
	}
}
