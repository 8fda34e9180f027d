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
	}
}
