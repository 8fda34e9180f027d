using System.Collections.Generic;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for implementing GetHashCode.
	/// </summary>
	public static class HashCodeUtility
	{
		/// <summary>
		/// Combines hash codes into one; the order of the hash codes matters.
		/// </summary>
		public static int CombineHashCodes(params int[] hashCodes)
		{
			unchecked
			{
				int nHash = 17;
				foreach (int nHashCode in hashCodes)
					nHash = nHash * 31 + nHashCode;
				return nHash;
			}
		}

		/// <summary>
		/// Combines two hash codes, as <see cref="CombineHashCodes(int[])"/> does (so it can fold a sequence).
		/// </summary>
		public static int CombineHashCodes(int nHashCode1, int nHashCode2)
		{
			return CombineHashCodes(new[] { nHashCode1, nHashCode2 });
		}

		/// <summary>
		/// Combines the hash codes of the sequence, as <see cref="CombineHashCodes(int[])"/> does.
		/// </summary>
		public static int CombineHashCodes(this IEnumerable<int> hashCodes)
		{
			return CombineHashCodes(hashCodes.ToArray());
		}
	}
}
