using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Sytato.Utility
{
	/// <summary>
	/// Reads bits from memory, such as a view of a memory-mapped file. Disposing it leaves the memory alone.
	/// </summary>
	public sealed class MemoryMappedBitReader : IBitReader
	{
		public MemoryMappedBitReader(SafeBuffer buffer)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			m_buffer = buffer;
			m_nByteLength = (long) buffer.ByteLength;
		}

		public long BitPosition { get; set; }

		/// <exception cref="EndOfStreamException">The position is past the end of the memory.</exception>
		public int ReadBit()
		{
			long nByte = BitPosition >> 3;
			if (nByte >= m_nByteLength || BitPosition < 0)
				throw new EndOfStreamException();
			int nBit = (m_buffer.Read<byte>((ulong) nByte) >> (7 - (int) (BitPosition & 7))) & 1;
			BitPosition++;
			return nBit;
		}

		public int ReadInt32(int nBitCount)
		{
			if (nBitCount < 0 || nBitCount > 32)
				throw new ArgumentOutOfRangeException("nBitCount");
			int nValue = 0;
			for (int i = 0; i < nBitCount; i++)
				nValue = (nValue << 1) | ReadBit();
			return nValue;
		}

		public void Dispose()
		{
		}

		readonly SafeBuffer m_buffer;
		readonly long m_nByteLength;
	}
}
