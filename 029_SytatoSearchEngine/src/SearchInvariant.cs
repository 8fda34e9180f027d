using System;

namespace Sytato.SearchEngine
{
	internal static class SearchInvariant
	{
		/// <summary>
		/// Asserts that the specified condition is true.
		/// </summary>
		/// <param name="condition">The condition to test.</param>
		/// <param name="message">The message to show on failure.</param>
		public static void Assert(bool condition, string message)
		{
			// This is an ordinary throw rather than Debug.Assert, so the check also runs in
			// release builds.
			if (!condition)
				throw new InvalidOperationException($"{nameof(SearchInvariant)}.{nameof(Assert)} failed: {message}");
		}
	}
}
