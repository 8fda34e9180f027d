namespace Sytato.Utility
{
	/// <summary>
	/// Sort keys for integers: byte strings that compare (byte by byte) in the order of the integers. Each key has a
	/// fixed length and its bytes are base-254 digits offset by 2, so a key never holds the 0 and 1 bytes that sort
	/// keys use as terminator and separator.
	/// </summary>
	public static class SortKeyUtility
	{
		/// <summary>
		/// The length of every Int32 sort key.
		/// </summary>
		public const int MaxSortKeyLengthForInt32 = 5;

		/// <summary>
		/// Writes the sort key of the integer at the offset (negative numbers sort before positive ones).
		/// </summary>
		public static GetBytesResult GetSortKeyForInteger(int nValue, byte[] abyDestination, int nOffset)
		{
			return WriteDigits(unchecked((uint) nValue ^ 0x80000000u), MaxSortKeyLengthForInt32, abyDestination, nOffset);
		}

		/// <summary>
		/// Writes the nine-byte sort key of the unsigned integer at the offset.
		/// </summary>
		public static GetBytesResult GetFixedLengthSortKeyForInteger(ulong nValue, byte[] abyDestination, int nOffset)
		{
			return WriteDigits(nValue, c_nUInt64SortKeyLength, abyDestination, nOffset);
		}

		private static GetBytesResult WriteDigits(ulong nValue, int nLength, byte[] abyDestination, int nOffset)
		{
			if (abyDestination == null || nOffset < 0 || abyDestination.Length - nOffset < nLength)
				return new GetBytesResult(nLength, false);
			for (int nDigit = nLength - 1; nDigit >= 0; nDigit--)
			{
				abyDestination[nOffset + nDigit] = (byte) (nValue % c_nBase + 2);
				nValue /= c_nBase;
			}
			return new GetBytesResult(nLength, true);
		}

		const uint c_nBase = 254;
		const int c_nUInt64SortKeyLength = 9;
	}
}
