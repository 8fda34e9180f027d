using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for arrays.
	/// </summary>
	public static class ArrayUtility
	{
		/// <summary>
		/// Wraps the array in a read-only collection (the instance form that 079/080 call).
		/// </summary>
		public static System.Collections.ObjectModel.ReadOnlyCollection<T> AsReadOnly<T>(this T[] array)
		{
			return Array.AsReadOnly(array);
		}

		/// <summary>
		/// A sequence of the array's items (not of the array itself, as <see cref="EnumerableUtility.Enumerate{T}(T)"/> would give).
		/// </summary>
		public static IEnumerable<T> Enumerate<T>(this T[] items)
		{
			return items;
		}

		/// <summary>
		/// Returns a shallow copy of the array.
		/// </summary>
		public static T[] Clone<T>(T[] array)
		{
			return array == null ? null : (T[]) array.Clone();
		}

		/// <summary>
		/// True if both are null or both hold equal items in the same order.
		/// </summary>
		public static bool AreEqual<T>(T[] first, T[] second)
		{
			if (first == null || second == null)
				return first == null && second == null;
			return first.SequenceEqual(second);
		}

		/// <summary>
		/// Compares item by item; a shorter array that matches the start of a longer one sorts first, and null sorts
		/// before every array.
		/// </summary>
		public static int Compare<T>(T[] first, T[] second) where T : IComparable<T>
		{
			if (first == null || second == null)
				return first == null ? (second == null ? 0 : -1) : 1;

			int nLength = Math.Min(first.Length, second.Length);
			for (int i = 0; i < nLength; i++)
			{
				int nCompare = first[i].CompareTo(second[i]);
				if (nCompare != 0)
					return nCompare;
			}
			return first.Length.CompareTo(second.Length);
		}

		/// <summary>
		/// Returns a comparer that uses <see cref="Compare{T}"/>.
		/// </summary>
		public static IComparer<T[]> CreateComparer<T>() where T : IComparable<T>
		{
			return Comparer<T[]>.Create(Compare);
		}

		/// <summary>
		/// Returns a new array holding the items of each array in turn.
		/// </summary>
		public static T[] Concatenate<T>(params T[][] arrays)
		{
			return arrays.SelectMany(x => x).ToArray();
		}
	}
}
