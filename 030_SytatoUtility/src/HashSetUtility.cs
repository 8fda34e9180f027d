using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for hash sets.
	/// </summary>
	public static class HashSetUtility
	{
		/// <summary>
		/// A read-only view of the set.
		/// </summary>
		public static ReadOnlyHashSet<T> AsReadOnly<T>(this HashSet<T> set)
		{
			return new ReadOnlyHashSet<T>(set);
		}
	}
}
