using System;

namespace Sytato.Utility.To
{
	/// <summary>
	/// The To extension, for turning a value into another inside an expression.
	/// </summary>
	public static class ToUtility
	{
		/// <summary>
		/// Returns the function's result for the value.
		/// </summary>
		public static TOutput To<TInput, TOutput>(this TInput value, Func<TInput, TOutput> fn)
		{
			return fn(value);
		}
	}
}
