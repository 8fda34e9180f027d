using System;

namespace Sytato.Utility.With
{
	/// <summary>
	/// The With extension, for initializing an object inside an expression.
	/// </summary>
	public static class WithUtility
	{
		/// <summary>
		/// Runs the action on the value, then returns the value.
		/// </summary>
		public static T With<T>(this T value, Action<T> action)
		{
			action(value);
			return value;
		}
	}
}
