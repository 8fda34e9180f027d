using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for <see cref="Stack{T}"/>.
	/// </summary>
	public static class StackUtility
	{
		/// <summary>
		/// The item at the top of the stack, or the default value if the stack is empty.
		/// </summary>
		public static T PeekOrDefault<T>(this Stack<T> stack)
		{
			return stack.Count == 0 ? default(T) : stack.Peek();
		}
	}
}
