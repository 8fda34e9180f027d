using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Orders items by their position in a list; items not in the list sort after all that are.
	/// </summary>
	public sealed class ByIndexComparer<T> : IComparer<T>
	{
		public ByIndexComparer(IEnumerable<T> items)
		{
			m_dictIndexes = new Dictionary<T, int>();
			int nIndex = 0;
			foreach (T item in items)
			{
				if (!m_dictIndexes.ContainsKey(item))
					m_dictIndexes.Add(item, nIndex);
				nIndex++;
			}
		}

		public int Compare(T x, T y)
		{
			return GetIndex(x).CompareTo(GetIndex(y));
		}

		private int GetIndex(T item)
		{
			int nIndex;
			return item != null && m_dictIndexes.TryGetValue(item, out nIndex) ? nIndex : int.MaxValue;
		}

		private readonly Dictionary<T, int> m_dictIndexes;
	}
}
