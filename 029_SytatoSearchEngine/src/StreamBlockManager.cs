using System;
using System.Collections;
using System.IO;
using Sytato.Utility;

namespace Sytato.SearchEngine {
	/// <summary>
	/// Provides block allocation management on streams.
	/// </summary>
	internal sealed class StreamBlockManager {
		/// <summary>
		/// Every block is 64 KiB (65536 bytes); block n starts at byte n * 65536.
		/// </summary>
		public readonly int BlockSize = c_nBlockSize;


		/// <summary>
		/// Initializes a new instance with the specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public StreamBlockManager(Stream stream) {
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));

			if (!stream.CanSeek)
				throw new ArgumentException("The stream must support seeking.", nameof(stream));

			m_stream = stream;
			// The allocation map starts with 1024 blocks and doubles when every block is in use.
			m_baAllocated = new BitArray(1024);
		}


		/// <summary>
		/// Gets the total number of allocated blocks.
		/// </summary>
		public int Count {
			get { return m_nAllocatedBlocks; }
		}


		/// <summary>
		/// Gets a value indicating whether this instance currently supports reading.
		/// </summary>
		/// <value><c>true</c> if it can read; otherwise, <c>false</c>.</value>
		public bool CanRead {
			get { return m_stream.CanRead; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance currently supports writing.
		/// </summary>
		/// <value><c>true</c> if it can write; otherwise, <c>false</c>.</value>
		public bool CanWrite {
			get { return m_stream.CanWrite; }
		}


		/// <summary>
		/// Determines whether the specified block is allocated.
		/// </summary>
		/// <param name="nBlock">The block.</param>
		/// <returns><c>true</c> if the specified block is allocated; otherwise <c>false</c>.</returns>
		public bool IsBlockAllocated(int nBlock) {
			if (nBlock < 0 || nBlock >= m_baAllocated.Length)
				throw new ArgumentOutOfRangeException(nameof(nBlock));

			return m_baAllocated[nBlock];
		}


		/// <summary>
		/// Allocates a new block.
		/// </summary>
		/// <returns>The block number of the allocated block.</returns>
		public int AllocateBlock() {
			// Double the number of bits when all are in use.
			if (m_nAllocatedBlocks == m_baAllocated.Length)
				m_baAllocated.Length *= 2;

			// Find the first unused block.
			int nBlock = -1;
			// The lowest free block is taken, so freed blocks are reused before the map grows.
			// Doubling when full ensures a free block is found.
			for (int i = 0; i < m_baAllocated.Length; ++i) {
				if (!m_baAllocated[i]) {
					nBlock = i;
					break;
				}
			}

			MarkBlockAllocated(nBlock);

			return nBlock;
		}

		/// <summary>
		/// Frees an allocated block.
		/// </summary>
		/// <param name="nBlock">The block.</param>
		public void FreeBlock(int nBlock) {
			if (nBlock < 0 || nBlock >= m_baAllocated.Length)
				throw new ArgumentOutOfRangeException(nameof(nBlock));
			if (!m_baAllocated[nBlock])
				throw new ArgumentException("The block is not allocated.", nameof(nBlock));

			m_baAllocated[nBlock] = false;
			// Only the map changes. The block's bytes stay in the stream until overwritten or
			// trimmed.
			m_nAllocatedBlocks--;
		}

		/// <summary>
		/// Reads the data from an allocated block.
		/// </summary>
		/// <param name="nBlock">The block.</param>
		/// <param name="abyBuffer">An array that will receive the block data.</param>
		public void ReadBlock(int nBlock, byte[] abyBuffer) {
			if (nBlock < 0 || nBlock >= m_baAllocated.Length)
				throw new ArgumentOutOfRangeException(nameof(nBlock));
			if (!m_baAllocated[nBlock])
				throw new ArgumentException("The block is not allocated.", nameof(nBlock));
			if (abyBuffer == null)
				throw new ArgumentNullException(nameof(abyBuffer));
			// The buffer must hold a whole block; exactly 65536 bytes are read.
			if (abyBuffer.Length < c_nBlockSize)
				throw new ArgumentException("The buffer is not large enough to contain the block data.", nameof(abyBuffer));

			// The long cast keeps large positions exact: block 32768 starts at byte 2147483648,
			// which is past int.MaxValue.
			m_stream.Position = nBlock * (long) c_nBlockSize;
			StreamUtility.ReadExactly(m_stream, abyBuffer, 0, c_nBlockSize);
		}

		/// <summary>
		/// Writes data to an allocated block.
		/// </summary>
		/// <param name="nBlock">The block.</param>
		/// <param name="abyBuffer">An array containing the data to write to the block.</param>
		/// <remarks>
		/// <para>Only the length of the data in <paramref name="abyBuffer"/> is written.</para>
		/// </remarks>
		public void WriteBlock(int nBlock, byte[] abyBuffer) {
			// Unlike ReadBlock, this accepts an unallocated block and marks it allocated after
			// writing.
			if (nBlock < 0 || nBlock >= m_baAllocated.Length)
				throw new ArgumentOutOfRangeException(nameof(nBlock));
			if (abyBuffer == null)
				throw new ArgumentNullException(nameof(abyBuffer));
			if (abyBuffer.Length > c_nBlockSize)
				throw new ArgumentException("The buffer is bigger than the block size.", nameof(abyBuffer));

			m_stream.Position = nBlock * (long) c_nBlockSize;
			// A buffer shorter than a block writes only its own length; the rest of the block
			// keeps its previous bytes.
			m_stream.Write(abyBuffer, 0, abyBuffer.Length);
			MarkBlockAllocated(nBlock);
		}


		/// <summary>
		/// Flushes all content to disk.
		/// </summary>
		public void Flush() {
			m_stream.Flush();
		}

		/// <summary>
		/// Truncates the underlying stream so that it's only as long as it needs to be.
		/// </summary>
		public void TrimExcess() {
			// Look for the last allocated block starting at the end.
			int nBlock = -1;
			for (int i = m_baAllocated.Length - 1; i >= 0; i--) {
				if (m_baAllocated[i]) {
					nBlock = i;
					break;
				}
			}

			// With no allocated block, nBlock stays -1 and the stream is cut to zero length. Free
			// blocks below the last allocated one keep their space.
			m_stream.SetLength(((nBlock + 1) * (long) c_nBlockSize));
		}



		private void MarkBlockAllocated(int nBlock) {
			// Mark it allocated.
			if (!m_baAllocated[nBlock]) {
				// Count rises only on a change from false to true, so marking an already allocated
				// block leaves Count unchanged.
				m_baAllocated[nBlock] = true;
				m_nAllocatedBlocks++;
			}
		}

		private readonly Stream m_stream;
		private int m_nAllocatedBlocks;
		private readonly BitArray m_baAllocated;
		private const int c_nBlockSize = 64 * 1024;
	}
}
