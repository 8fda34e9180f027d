using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Orders items by their position in a list; items not in the list sort after all that are (or, with
	/// <see cref="MissingItemBehavior.First"/>, before them).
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

		public MissingItemBehavior MissingItemBehavior { get; set; } = MissingItemBehavior.Last;

		public int Compare(T x, T y)
		{
			return GetIndex(x).CompareTo(GetIndex(y));
		}

		private int GetIndex(T item)
		{
			int nIndex;
			return item != null && m_dictIndexes.TryGetValue(item, out nIndex) ? nIndex : MissingItemBehavior == MissingItemBehavior.First ? -1 : int.MaxValue;
		}

		private readonly Dictionary<T, int> m_dictIndexes;
	}

	/// <summary>
	/// Where a <see cref="ByIndexComparer{T}"/> sorts the items its list does not hold.
	/// </summary>
	public enum MissingItemBehavior
	{
		First,
		Last,
	}
}
