using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Utility methods that help implement <see cref="ICollection{T}"/> in terms of enumeration.
	/// </summary>
	public static class CollectionImpl
	{
		/// <summary>
		/// Implementation of <see cref="ICollection{T}.Contains"/>.
		/// </summary>
		public static bool Contains<T>(IEnumerable<T> collection, T item)
		{
			var comparer = EqualityComparer<T>.Default;
			foreach (T t in collection)
			{
				if (comparer.Equals(t, item))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Implementation of <see cref="ICollection{T}.CopyTo"/>.
		/// </summary>
		public static void CopyTo<T>(ICollection<T> collection, T[] array, int arrayIndex)
		{
			CheckCopyToParameters(array, arrayIndex, collection.Count);
			foreach (T item in collection)
				array[arrayIndex++] = item;
		}

		/// <summary>
		/// Checks the arguments of <see cref="ICollection{T}.CopyTo"/> for a collection of the given count.
		/// </summary>
		public static void CheckCopyToParameters<T>(T[] array, int arrayIndex, int count)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (arrayIndex < 0)
				throw new ArgumentOutOfRangeException("arrayIndex");
			if (array.Length - arrayIndex < count)
				throw new ArgumentException("The array is too small.", "array");
		}
	}
}
