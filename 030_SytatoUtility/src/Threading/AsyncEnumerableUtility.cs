using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Sequence helpers that stop when the work is canceled.
	/// </summary>
	public static class AsyncEnumerableUtility
	{
		/// <summary>
		/// Yields the items of the sequence until the current work item is canceled.
		/// </summary>
		public static IEnumerable<T> UntilCanceled<T>(this IEnumerable<T> source)
		{
			return source.UntilCanceled(AsyncWorkItem.Current ?? WorkState.None);
		}

		/// <summary>
		/// Yields the items of the sequence until the work state is canceled.
		/// </summary>
		public static IEnumerable<T> UntilCanceled<T>(this IEnumerable<T> source, IWorkState state)
		{
			foreach (T item in source)
			{
				if (state.Canceled)
					yield break;
				yield return item;
			}
		}

		/// <summary>
		/// Reads the sequence into a collection, which is empty if the work state is canceled.
		/// </summary>
		public static ReadOnlyCollection<T> EmptyIfCanceled<T>(this IEnumerable<T> source, IWorkState state)
		{
			List<T> list = new List<T>(source.UntilCanceled(state));
			if (state.Canceled)
				list.Clear();
			return list.AsReadOnly();
		}
	}
}
