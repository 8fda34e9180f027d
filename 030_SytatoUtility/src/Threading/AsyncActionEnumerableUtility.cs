namespace Sytato.Utility.Threading
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// LINQ extensions for <c>IEnumerable{AsyncAction}</c>.
	/// </summary>
	public static class AsyncActionEnumerableUtility
	{
		#region Basic Ops: Sync-counterpart implemented as-is

		/// <summary>
		/// Determines whether a sequence contains any elements.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static bool Any(this IEnumerable<AsyncAction> source)
		{
			// Every overload in this class throws NotSupportedException; the Obsolete attribute
			// also flags the call at compile time so the mistake is caught before it runs.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Determines whether any element of a sequence satisfies a condition.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static bool Any(this IEnumerable<AsyncAction> source, Func<AsyncAction, bool> predicate)
		{
			// Because this extension is more specific than Enumerable.Any for
			// IEnumerable<AsyncAction>, the compiler picks it, so the LINQ version cannot be
			// called by accident.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Appends a value to the end of the sequence.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<AsyncAction> Append(this IEnumerable<AsyncAction> seq, AsyncAction item)
		{
			// Appending to a sequence of actions is blocked the same way as the other operators.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Returns an <c>IEnumerable&lt;T&gt;</c> as a collection.
		/// </summary>
		/// <param name="source">An enumerable to return as a collection.</param>
		/// <returns>The sequence as a collection.</returns>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static ICollection<AsyncAction> AsCollection(this IEnumerable<AsyncAction> source)
		{
			// This throws before source is read, so a null source also ends in
			// NotSupportedException rather than ArgumentNullException.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Concatenates two sequences.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<AsyncAction> Concat(this IEnumerable<AsyncAction> first, IEnumerable<AsyncAction> second)
		{
			// Concat is blocked only when the first sequence is IEnumerable<AsyncAction>.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Returns the number of elements in a sequence.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static int Count(this IEnumerable<AsyncAction> source)
		{
			// Counting would enumerate the sequence, which is why it is blocked along with the
			// others.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Determines whether a sequence has any items, either specifically or generally.
		/// </summary>
		/// <param name="source">Sequence to find the first item in.</param>
		/// <returns>true if the sequence has a first item; otherwise false.</returns>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static bool First(this IEnumerable<AsyncAction> source)
		{
			// This returns bool rather than an element, but it is never meant to succeed; it
			// throws whatever the sequence holds.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Determines whether a sequence has any items, either specifically or generally.
		/// </summary>
		/// <param name="source">Sequence to find the first item in.</param>
		/// <param name="predicate">A function to test an item for a condition.</param>
		/// <returns>true if the sequence has a first item; otherwise false.</returns>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static bool First(this IEnumerable<AsyncAction> source, Func<AsyncAction, bool> predicate)
		{
			// The predicate is never called.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Filters the elements of an IEnumerable&lt;TResult&gt; based on a type.
		/// </summary>
		/// <typeparam name="T">The type of the resulting sequence's items.</typeparam>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<AsyncAction> OfType<T>(this IEnumerable<AsyncAction> source)
		{
			// This hides Enumerable.OfType for sequences typed as IEnumerable<AsyncAction>,
			// whatever type argument is used.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Adds a single value to the beginning of a sequence.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<AsyncAction> Prepend(this IEnumerable<AsyncAction> seq, AsyncAction item)
		{
			// Prepend is blocked the same way as Append.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Projects each element of a sequence by using a transform function
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<TResult> Select<TResult>(
			this IEnumerable<AsyncAction> source,
			Func<AsyncAction, int, TResult> selector)
		{
			// The indexed Select overload is blocked as well as the plain one.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Projects each element of a sequence by using a transform function.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<TResult> Select<TResult>(
			this IEnumerable<AsyncAction> source,
			Func<AsyncAction, TResult> selector)
		{
			// Query syntax such as "from a in actions select ..." binds to this overload, so such
			// queries throw too.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Bypasses a specified number of elements in a sequence and then returns the remaining elements.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<TResult> Skip<TResult>(this IEnumerable<AsyncAction> source, int count)
		{
			// TResult cannot be inferred from the arguments, so callers must write it out; any
			// call still throws.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Returns a specified number of contiguous elements from the start of a sequence.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<TResult> Take<TResult>(this IEnumerable<AsyncAction> source, int count)
		{
			// As with Skip, TResult has to be given explicitly and any call throws.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}
		#endregion

		#region Lifted Ops: Could implement in various ways.

		/// <summary>
		/// Projects each element of a sequence to an <c>IEnumerable</c> and flattens the resulting sequences into one sequence.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<AsyncAction> SelectMany<TSource>(
			this IEnumerable<TSource> source,
			Func<TSource, IEnumerable<AsyncAction>> selector)
		{
			// These overloads match any source whose selector yields AsyncAction sequences, so
			// flattening into actions is blocked whatever the source type is.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Projects each element of a sequence to an <c>IEnumerable</c> and flattens the resulting sequences into one sequence.
		/// The index of each source element is used in the projected form of that element.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<AsyncAction> SelectMany<TSource>(
			this IEnumerable<TSource> source,
			Func<TSource, int, IEnumerable<AsyncAction>> selector)
		{
			// The indexed selector overload is blocked the same way.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Projects each element of a sequence to an <c>IEnumerable</c>, flattens the resulting sequences into one sequence, and invokes a result selector function on each element therein.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<AsyncAction> SelectMany<TSource, TCollection>(
			this IEnumerable<TSource> source,
			Func<TSource, IEnumerable<TCollection>> collectionSelector,
			Func<TSource, TCollection, AsyncAction> resultSelector)
		{
			// Query syntax with two from clauses that produces AsyncAction binds here and throws.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Projects each element of a sequence to an <c>IEnumerable</c>, flattens the resulting sequences into one sequence, and invokes a result selector function on each element therein.
		/// The index of each source element is used in the intermediate projected form of that element.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static IEnumerable<AsyncAction> SelectMany<TSource, TCollection>(
			this IEnumerable<TSource> source,
			Func<TSource, int, IEnumerable<TCollection>> collectionSelector,
			Func<TSource, TCollection, AsyncAction> resultSelector)
		{
			// Both the indexed and the plain collection selector forms are blocked.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}
		#endregion

		#region Conversions Ops: New copies of data

		/// <summary>
		/// Creates an <c>AsyncAction</c> array from an <c>IEnumerable</c>.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static AsyncAction[] ToArray(this IEnumerable<AsyncAction> source)
		{
			// Blocking ToArray means the sequence cannot be copied and enumerated outside its
			// intended use.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}

		/// <summary>
		/// Creates a <c>List&lt;AsyncAction&gt;</c> from an <c>IEnumerable&lt;AsyncAction&gt;</c>.
		/// </summary>
		[Obsolete("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By design.")]
		public static List<AsyncAction> ToList(this IEnumerable<AsyncAction> source)
		{
			// ToList is blocked for the same reason as ToArray.
			throw new NotSupportedException("IEnumerable<AsyncAction> is an implementation detail and should not be used with LINQ methods.");
		}
		#endregion
	}
}
