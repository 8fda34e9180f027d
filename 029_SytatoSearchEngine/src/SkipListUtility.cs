using System.Diagnostics.CodeAnalysis;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Provides utility methods for working with skip lists.
	/// </summary>
	internal static class SkipListUtility
	{
		/// <summary>
		/// Specifies the maximum height of a tower.
		/// </summary>
		public const int MaximumTowerHeight = 10;

		/// <summary>
		/// Specifies the number of quantums per block.
		/// </summary>
		public const int QuantumsPerBlock = 1024;

		/// <summary>
		/// Specifies the number of postings per quantum.
		/// </summary>
		public const int PostingsPerQuantum = 64;

		/// <summary>
		/// Specifies the number of postings per block.
		/// </summary>
		public const int PostingsPerBlock = QuantumsPerBlock * PostingsPerQuantum;

		/// <summary>
		/// Specifies the minimum number of postings to index.
		/// </summary>
		public const int MinimumPostingCount = 32;

		/// <summary>
		/// Specifies the mean of the average quantum length.
		/// </summary>
		public const int AverageQuantumLengthMean = 1750;

		/// <summary>
		/// Specifies the standard deviation of the average quantum length.
		/// </summary>
		public const int AverageQuantumLengthStandardDeviation = 350;

		/// <summary>
		/// Specifies the mean of the average tower entry length.
		/// </summary>
		public const int AverageTowerEntryLengthMean = 44;

		/// <summary>
		/// Specifies the standard deviation of the average tower entry length.
		/// </summary>
		public const int AverageTowerEntryLengthStandardDeviation = 8;

		/// <summary>
		/// Returns the least significant bit of the specified number.
		/// </summary>
		/// <param name="number">The number.</param>
		/// <returns>The least significant bit in <paramref name="number">.</paramref></returns>
		public static int LeastSignificantBit(int number)
		{
			// Zero has no set bit, so int.MaxValue stands in as the result.
			return number != 0 ? BitUtility.CountTrailingZeroBits(number) : int.MaxValue;
		}

		/// <summary>
		/// Returns the most significant bit of the specified number.
		/// </summary>
		/// <param name="number">The number.</param>
		/// <returns>The most significant bit in <paramref name="number">.</paramref></returns>
		public static int MostSignificantBit(int number)
		{
			return BitUtility.FloorLog2(number);
		}

		/// <summary>
		/// Encodes the specified integer as a positive integer.
		/// </summary>
		/// <param name="number">The integer to encode.</param>
		/// <returns>The positive integer.</returns>
		public static int EncodeAsPositiveInteger(int number)
		{
			// Non-negative values map to odd numbers and negative values to even ones: 0 → 1, 3 →
			// 7, -3 → 6.
			return number < 0 ? -2 * number : 2 * number + 1;
		}

		/// <summary>
		/// Decodes the specified positive integer as an integer.
		/// </summary>
		/// <param name="encoded">The positive integer to decode.</param>
		/// <returns>The integer.</returns>
		public static int DecodePositiveInteger(int encoded)
		{
			// Inverse of EncodeAsPositiveInteger: odd values give (n - 1) / 2 and even values give
			// n / -2. For example, 7 → 3 and 6 → -3.
			return encoded % 2 != 0 ? (encoded - 1) / 2 : encoded / -2;
		}
	}
}
