/*
 * Provides a fixed, read-only list of value ranges, copied into an array once at construction.
 * Reads, copying and enumeration go to that array, while every mutating IList member throws
 * NotSupportedException. Lookup compares by object identity rather than by equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	public sealed class NumericHierarchyValueRangeCollection : IList<NumericHierarchyValueRangeBase>
	{
		/// <summary>
		/// One shared empty instance serves every caller, which works because no member can change
		/// its contents.
		/// </summary>
		public static readonly NumericHierarchyValueRangeCollection Empty = new NumericHierarchyValueRangeCollection(Enumerable.Empty<NumericHierarchyValueRangeBase>());
		
		private readonly NumericHierarchyValueRangeBase[] m_ranges;
		
		public NumericHierarchyValueRangeCollection(IEnumerable<NumericHierarchyValueRangeBase> collChildren)
		{
			// ToArray takes a snapshot, so later changes to the source sequence are not seen.
			m_ranges = collChildren.ToArray();
		}

		public int Count
		{
			get
			{
				return m_ranges.Length;
			}
		}

		public NumericHierarchyValueRangeBase this[int index]
		{
			get
			{
				// Checked here so the exception names the valid bounds: index 3 on two ranges
				// reports 0 to 1.
				if (index < 0 || index >= m_ranges.Length)
					throw new ArgumentOutOfRangeException("index", StringUtility.FormatInvariant("index was {0} but must be between 0 and {1} (inclusive).", index, m_ranges.Length - 1));
				
				return m_ranges[index];
			}
			set
			{
				throw new NotSupportedException("The collection may not be modified.");
			}
		}

		public void Add(NumericHierarchyValueRangeBase item)
		{
			throw new NotSupportedException("The collection may not be modified.");
		}

		public void Clear()
		{
			throw new NotSupportedException("The collection may not be modified.");
		}

		public bool Contains(NumericHierarchyValueRangeBase item)
		{
			return IndexOf(item) != -1;
		}

		public void CopyTo(NumericHierarchyValueRangeBase[] array, int arrayIndex)
		{
			CollectionImpl.CheckCopyToParameters(array, arrayIndex, m_ranges.Length);
			m_ranges.CopyTo(array, arrayIndex);
		}

		public bool Remove(NumericHierarchyValueRangeBase item)
		{
			throw new NotSupportedException("The collection may not be modified.");
		}

		public bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public int IndexOf(NumericHierarchyValueRangeBase item)
		{
			// Casting both sides to object forces a reference comparison, so Contains and IndexOf
			// find only the same instance, not an equal range.
			return m_ranges.FindIndex(x => ((object)x) == ((object)item));
		}

		public void Insert(int index, NumericHierarchyValueRangeBase item)
		{
			throw new NotSupportedException("The collection may not be modified.");
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException("The collection may not be modified.");
		}

		public IEnumerator<NumericHierarchyValueRangeBase> GetEnumerator()
		{
			foreach (NumericHierarchyValueRangeBase range in m_ranges)
				yield return range;
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
