using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Integer codes for positive numbers over <see cref="BitWriter"/> and <see cref="BitReader"/>: unary, Elias
	/// gamma and delta, Golomb, Rice and skewed Golomb. Every code keeps the order of the numbers in the order
	/// of the bits.
	/// </summary>
	public static class BitUtility
	{
		/// <summary>
		/// Writes n (at least 1) as n-1 one bits and a zero bit.
		/// </summary>
		public static void WriteUnary(BitWriter writer, int nValue)
		{
			CheckPositive(nValue);
			for (int i = 1; i < nValue; i++)
				writer.WriteBit(1);
			writer.WriteBit(0);
		}

		public static int ReadUnary(IBitReader reader)
		{
			int nValue = 1;
			while (reader.ReadBit() == 1)
				nValue++;
			return nValue;
		}

		/// <summary>
		/// Writes n (at least 1) as floor(log2 n)+1 in unary, then the bits of n below its top bit.
		/// </summary>
		public static void WriteGamma(BitWriter writer, int nValue)
		{
			CheckPositive(nValue);
			int nLog = FloorLog2(nValue);
			WriteUnary(writer, nLog + 1);
			writer.Write(nValue, nLog);
		}

		public static int ReadGamma(IBitReader reader)
		{
			int nLog = ReadUnary(reader) - 1;
			return (1 << nLog) | reader.ReadInt32(nLog);
		}

		/// <summary>
		/// Writes n (at least 1) as floor(log2 n)+1 in gamma, then the bits of n below its top bit.
		/// </summary>
		public static void WriteDelta(BitWriter writer, int nValue)
		{
			CheckPositive(nValue);
			int nLog = FloorLog2(nValue);
			WriteGamma(writer, nLog + 1);
			writer.Write(nValue, nLog);
		}

		public static int ReadDelta(IBitReader reader)
		{
			int nLog = ReadGamma(reader) - 1;
			return (1 << nLog) | reader.ReadInt32(nLog);
		}

		/// <summary>
		/// Writes n (at least 1) with Golomb parameter b: (n-1)/b+1 in unary, then (n-1)%b in truncated binary.
		/// </summary>
		public static void WriteGolomb(BitWriter writer, int nParameter, int nValue)
		{
			CheckPositive(nParameter);
			CheckPositive(nValue);
			WriteUnary(writer, (nValue - 1) / nParameter + 1);
			WriteTruncatedBinary(writer, (nValue - 1) % nParameter, nParameter);
		}

		public static int ReadGolomb(IBitReader reader, int nParameter)
		{
			CheckPositive(nParameter);
			int nQuotient = ReadUnary(reader) - 1;
			return checked((int) (nQuotient * (long) nParameter + ReadTruncatedBinary(reader, nParameter) + 1));
		}

		/// <summary>
		/// Golomb code with parameter 2^k.
		/// </summary>
		public static void WriteRice(BitWriter writer, int nPower, int nValue)
		{
			WriteGolomb(writer, 1 << nPower, nValue);
		}

		public static int ReadRice(IBitReader reader, int nPower)
		{
			return ReadGolomb(reader, 1 << nPower);
		}

		/// <summary>
		/// Writes n (at least 1) in buckets of b, 2b, 4b, … numbers: the bucket in unary, then the place in the
		/// bucket in truncated binary. Suits numbers that are mostly near b but sometimes far larger.
		/// </summary>
		public static void WriteSkewedGolomb(BitWriter writer, int nParameter, int nValue)
		{
			CheckPositive(nParameter);
			CheckPositive(nValue);
			long nLow = 1;
			long nSize = nParameter;
			int nBucket = 1;
			while (nValue >= nLow + nSize)
			{
				nLow += nSize;
				nSize *= 2;
				nBucket++;
			}
			WriteUnary(writer, nBucket);
			WriteTruncatedBinary(writer, nValue - nLow, nSize);
		}

		public static int ReadSkewedGolomb(IBitReader reader, int nParameter)
		{
			CheckPositive(nParameter);
			int nBucket = ReadUnary(reader);
			long nLow = 1;
			long nSize = nParameter;
			for (int i = 1; i < nBucket; i++)
			{
				nLow += nSize;
				nSize *= 2;
			}
			return checked((int) (nLow + ReadTruncatedBinary(reader, nSize)));
		}

		/// <summary>
		/// Returns floor(log2 n) for n of at least 1.
		/// </summary>
		public static int FloorLog2(int nValue)
		{
			CheckPositive(nValue);
			int nLog = 0;
			while ((nValue >>= 1) != 0)
				nLog++;
			return nLog;
		}

		/// <summary>
		/// Returns the number of zero bits below the lowest one bit (32 for zero).
		/// </summary>
		public static int CountTrailingZeroBits(int nValue)
		{
			if (nValue == 0)
				return 32;
			int nCount = 0;
			while ((nValue & 1) == 0)
			{
				nValue >>= 1;
				nCount++;
			}
			return nCount;
		}

		/// <summary>
		/// Copies the next <paramref name="nBitCount"/> bits of the reader to the writer.
		/// </summary>
		public static void CopyBits(BitWriter writer, IBitReader reader, long nBitCount)
		{
			for (long i = 0; i < nBitCount; i++)
				writer.WriteBit(reader.ReadBit());
		}

		private static void WriteTruncatedBinary(BitWriter writer, long nValue, long nRange)
		{
			int nBits = CeilingLog2(nRange);
			long nUnused = (1L << nBits) - nRange;
			if (nValue < nUnused)
				writer.Write(nValue, nBits - 1);
			else
				writer.Write(nValue + nUnused, nBits);
		}

		private static long ReadTruncatedBinary(IBitReader reader, long nRange)
		{
			int nBits = CeilingLog2(nRange);
			if (nBits == 0)
				return 0;
			long nUnused = (1L << nBits) - nRange;
			long nValue = 0;
			for (int i = 0; i < nBits - 1; i++)
				nValue = (nValue << 1) | (uint) reader.ReadBit();
			if (nValue < nUnused)
				return nValue;
			nValue = (nValue << 1) | (uint) reader.ReadBit();
			return nValue - nUnused;
		}

		private static int CeilingLog2(long nValue)
		{
			int nBits = 0;
			while ((1L << nBits) < nValue)
				nBits++;
			return nBits;
		}

		private static void CheckPositive(int nValue)
		{
			if (nValue < 1)
				throw new ArgumentOutOfRangeException("nValue", nValue, "The value must be positive.");
		}
	}
}
