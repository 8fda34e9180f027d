using System;
using System.IO;

namespace Sytato.Utility
{
	/// <summary>
	/// Writes bits to a stream, most significant bit of each byte first, so that byte-wise comparison of the
	/// output follows the order of the values written.
	/// </summary>
	public sealed class BitWriter : IDisposable
	{
		public BitWriter(Stream stream)
			: this(stream, Ownership.None)
		{
		}

		/// <param name="stream">The stream written to.</param>
		/// <param name="ownership">Whether disposing the writer disposes the stream.</param>
		public BitWriter(Stream stream, Ownership ownership)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			m_stream = stream;
			m_ownership = ownership;
		}

		/// <summary>
		/// Gets the number of bits written so far.
		/// </summary>
		public long BitPosition
		{
			get { return m_nBytesWritten * 8 + m_nBitCount; }
		}

		/// <summary>
		/// Writes one bit (0 or nonzero).
		/// </summary>
		public void WriteBit(int nBit)
		{
			m_nCurrentByte = (m_nCurrentByte << 1) | (nBit != 0 ? 1 : 0);
			if (++m_nBitCount == 8)
				WriteByte();
		}

		/// <summary>
		/// Writes the low <paramref name="nBitCount"/> bits of the value, most significant first.
		/// </summary>
		public void Write(int nValue, int nBitCount)
		{
			Write((long) nValue, nBitCount);
		}

		/// <summary>
		/// Writes the low <paramref name="nBitCount"/> bits (up to 64) of the value, most significant first.
		/// </summary>
		public void Write(long nValue, int nBitCount)
		{
			if (nBitCount < 0 || nBitCount > 64)
				throw new ArgumentOutOfRangeException("nBitCount");
			for (int i = nBitCount - 1; i >= 0; i--)
				WriteBit((int) ((nValue >> i) & 1));
		}

		/// <summary>
		/// Writes a positive number in unary (see <see cref="BitUtility.WriteUnary"/>).
		/// </summary>
		public void WriteUnary(int nValue)
		{
			BitUtility.WriteUnary(this, nValue);
		}

		/// <summary>
		/// Pads a partly written byte with zero bits and writes it.
		/// </summary>
		public void WriteCurrentByte()
		{
			if (m_nBitCount != 0)
			{
				m_nCurrentByte <<= 8 - m_nBitCount;
				WriteByte();
			}
		}

		/// <summary>
		/// Writes any partly written byte (padded with zero bits) and flushes the stream.
		/// </summary>
		public void Flush()
		{
			WriteCurrentByte();
			m_stream.Flush();
		}

		public void Dispose()
		{
			if (m_stream != null)
			{
				Flush();
				if (m_ownership == Ownership.Owns)
					m_stream.Dispose();
				m_stream = null;
			}
		}

		private void WriteByte()
		{
			m_stream.WriteByte((byte) m_nCurrentByte);
			m_nBytesWritten++;
			m_nCurrentByte = 0;
			m_nBitCount = 0;
		}

		Stream m_stream;
		readonly Ownership m_ownership;
		int m_nCurrentByte;
		int m_nBitCount;
		long m_nBytesWritten;
	}
}
