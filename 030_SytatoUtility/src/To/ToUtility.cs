using System;

namespace Sytato.Utility.To
{
	/// <summary>
	/// The To extension, for turning a value into another inside an expression.
	/// </summary>
	public static class ToUtility
	{
		/// <summary>
		/// Returns the result of the function on the value.
		/// </summary>
		public static TResult To<T, TResult>(this T value, Func<T, TResult> func)
		{
			return func(value);
		}
	}
}
