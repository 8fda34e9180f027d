using System;

namespace Sytato.Utility
{
	/// <summary>
	/// IfNotNull reachable with only the Sytato.Utility namespace imported. Each overload has an extra optional
	/// parameter, so where Sytato.Utility.IfNotNull is imported too its overloads are the better match and
	/// calls stay unambiguous; both do the same.
	/// </summary>
	public static class IfNotNullUtility
	{
		/// <summary>
		/// The function's result for a non-null reference, otherwise default(TOutput).
		/// </summary>
		public static TOutput IfNotNull<TInput, TOutput>(this TInput t, Func<TInput, TOutput> fn, VoidType unused = null)
			where TInput : class
		{
			return t == null ? default(TOutput) : fn(t);
		}

		/// <summary>
		/// The function's result for a nullable value that has a value, otherwise default(TOutput).
		/// </summary>
		public static TOutput IfNotNull<TInput, TOutput>(this TInput? t, Func<TInput, TOutput> fn, VoidType unused = null)
			where TInput : struct
		{
			return t.HasValue ? fn(t.Value) : default(TOutput);
		}

		/// <summary>
		/// Runs the action for a non-null reference; does nothing for null.
		/// </summary>
		public static void IfNotNull<TInput>(this TInput t, Action<TInput> fn, VoidType unused = null)
			where TInput : class
		{
			if (t != null)
				fn(t);
		}
	}
}
