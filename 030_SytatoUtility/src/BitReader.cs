using System;
using System.IO;

namespace Sytato.Utility
{
	/// <summary>
	/// Reads bits written by <see cref="BitWriter"/>, most significant bit of each byte first.
	/// </summary>
	public sealed class BitReader : IBitReader
	{
		public BitReader(Stream stream)
			: this(stream, Ownership.None)
		{
		}

		/// <param name="stream">The stream read from.</param>
		/// <param name="ownership">Whether disposing the reader disposes the stream.</param>
		public BitReader(Stream stream, Ownership ownership)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			m_stream = stream;
			m_ownership = ownership;
			m_nStartPosition = stream.CanSeek ? stream.Position : 0;
		}

		/// <summary>
		/// Gets or sets the position, in bits from where the reader started; setting it needs a seekable stream.
		/// </summary>
		public long BitPosition
		{
			get { return m_nBytesRead * 8 - m_nBitsLeft; }
			set
			{
				m_stream.Position = m_nStartPosition + value / 8;
				m_nBytesRead = value / 8;
				m_nBitsLeft = 0;
				for (int i = 0; i < value % 8; i++)
					ReadBit();
			}
		}

		/// <summary>
		/// Reads one bit.
		/// </summary>
		/// <exception cref="EndOfStreamException">The stream has ended.</exception>
		public int ReadBit()
		{
			if (m_nBitsLeft == 0)
			{
				int nByte = m_stream.ReadByte();
				if (nByte == -1)
					throw new EndOfStreamException();
				m_nCurrentByte = nByte;
				m_nBitsLeft = 8;
				m_nBytesRead++;
			}
			m_nBitsLeft--;
			return (m_nCurrentByte >> m_nBitsLeft) & 1;
		}

		/// <summary>
		/// Reads <paramref name="nBitCount"/> bits (up to 32) as a number, most significant first.
		/// </summary>
		public int ReadInt32(int nBitCount)
		{
			if (nBitCount < 0 || nBitCount > 32)
				throw new ArgumentOutOfRangeException("nBitCount");
			int nValue = 0;
			for (int i = 0; i < nBitCount; i++)
				nValue = (nValue << 1) | ReadBit();
			return nValue;
		}

		/// <summary>
		/// Reads a number written in unary (see <see cref="BitUtility.ReadUnary"/>).
		/// </summary>
		public int ReadUnary()
		{
			return BitUtility.ReadUnary(this);
		}

		public void Dispose()
		{
			if (m_stream != null)
			{
				if (m_ownership == Ownership.Owns)
					m_stream.Dispose();
				m_stream = null;
			}
		}

		Stream m_stream;
		readonly Ownership m_ownership;
		readonly long m_nStartPosition;
		int m_nCurrentByte;
		int m_nBitsLeft;
		long m_nBytesRead;
	}
}
