using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for collections.
	/// </summary>
	public static class CollectionUtility
	{
		/// <summary>
		/// Adds the items to the collection.
		/// </summary>
		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			foreach (T item in items)
				collection.Add(item);
		}

		/// <summary>
		/// A sequence of the items.
		/// </summary>
		public static IEnumerable<T> Enumerate<T>(params T[] items)
		{
			return items;
		}

		/// <summary>
		/// Converts the items of the collection to an array.
		/// </summary>
		public static TResult[] ToArray<TSource, TResult>(ICollection<TSource> collection, Func<TSource, TResult> convert)
		{
			var results = new TResult[collection.Count];
			int nIndex = 0;
			foreach (TSource item in collection)
				results[nIndex++] = convert(item);
			return results;
		}

		/// <summary>
		/// The collection, or null if it is empty.
		/// </summary>
		public static TCollection NullIfEmpty<TCollection>(this TCollection collection)
			where TCollection : class, System.Collections.ICollection
		{
			return collection == null || collection.Count == 0 ? null : collection;
		}

		/// <summary>
		/// The sequence, or null if it is empty.
		/// </summary>
		public static IEnumerable<T> NullIfEmpty<T>(this IEnumerable<T> sequence)
		{
			return sequence == null || !sequence.Any() ? null : sequence;
		}
	}
}
