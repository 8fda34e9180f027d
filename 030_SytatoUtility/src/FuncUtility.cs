using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for predicates.
	/// </summary>
	public static class FuncUtility
	{
		/// <summary>
		/// A predicate true where both are; the second is not called where the first is false.
		/// </summary>
		public static Func<T, bool> And<T>(this Func<T, bool> first, Func<T, bool> second)
		{
			return value => first(value) && second(value);
		}
	}
}
