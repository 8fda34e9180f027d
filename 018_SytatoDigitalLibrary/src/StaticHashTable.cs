/*
 * Looks up values in a read-only hash table stored on a seekable stream, reading only the parts a
 * lookup needs. The constructor reads the header from the stream's current position. GetValues
 * hashes the key with the function for the stored version, reads that bucket's offset from the
 * table, and scans the bucket's sorted records. Dispose clears the stream reference, and later
 * lookups then throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sytato.Utility;
using System.Runtime.CompilerServices;

namespace Sytato.DigitalLibrary
{
	public sealed class StaticHashTable : IDisposable
	{
		public StaticHashTable(Stream stream, Ownership ownership)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			if (!stream.CanRead)
				throw new ArgumentException("stream must be readable.", "stream");
			if (!stream.CanSeek)
				throw new ArgumentException("stream must be seekable.", "stream");

			m_stream = stream;
			m_ownership = ownership;
			m_scratch = new byte[4];

			m_startingPosition = m_stream.Position;
			try
			{
				// The header holds three little-endian Int32s: the format version, the bucket
				// count, and the offset of the bucket table from the starting position.
				m_version = ReadInt32();
				if (m_version != 1 && m_version != 2)
					throw new InvalidDataException("Unsupported data version: {0}".FormatInvariant(m_version));
				m_capacity = ReadInt32();
				m_bucketOffset = ReadInt32();
			}
			catch (EndOfStreamException ex)
			{
				throw new InvalidDataException("Corrupt StaticHashTable header.", ex);
			}
		}

		public IEnumerable<byte[]> GetValues(byte[] key)
		{
			VerifyNotDisposed();

			uint hash = (m_version == 1 ? StaticHashTableBuilder.Djb2Hash(key) : StaticHashTableBuilder.Fnv1Hash(key));
			// Widening to ulong keeps the remainder non-negative for hashes above int.MaxValue.
			// For example, hash 4000000000 with capacity 7 gives index 3.
			int index = (int) ((ulong) hash % (ulong) m_capacity);
			m_stream.Position = m_startingPosition + m_bucketOffset + (index * 4);
			int bucketDataOffset = ReadInt32();
			// Zero marks an empty bucket. A real offset is at least 12, because bucket data is
			// written after the header.
			if (bucketDataOffset != 0)
			{
				m_stream.Position = m_startingPosition + bucketDataOffset;
				int itemsInBucket = m_stream.ReadByte();
				for (int itemIndex = 0; itemIndex < itemsInBucket; itemIndex++)
				{
					int keySize, valueSize;
					if (m_version == 1)
					{
						keySize = m_stream.ReadByte();
						valueSize = m_stream.ReadByte();
					}
					else
					{
					// A nonzero byte holds the key length in the high nibble and the value length
					// in the low nibble. Zero means the two lengths follow as separate bytes.
					int sizes = m_stream.ReadByte();
						if (sizes == 0)
						{
							keySize = m_stream.ReadByte();
							valueSize = m_stream.ReadByte();
						}
						else
						{
							keySize = sizes >> 4;
							valueSize = sizes & 0xF;
						}
					}
					byte[] keyBytes = m_stream.ReadExactly(keySize);
					byte[] valueBytes = m_stream.ReadExactly(valueSize);

					// Records are stored sorted by key, so once a stored key is greater than the
					// sought key, no later record can match.
					int compare = ArrayUtility.Compare(key, keyBytes);
					if (compare == 0)
					{
						yield return valueBytes;
					}
					else if (compare < 0)
						break;
				}
			}
		}

		public void Dispose()
		{
			if (m_ownership == Ownership.Owned && m_stream != null)
				m_stream.Dispose();
			m_stream = null;
		}

		private int ReadInt32()
		{
			m_stream.ReadExactly(m_scratch, 0, 4);
			// Assembles the bytes little-endian, so bytes 01 00 00 00 read as 1.
			return m_scratch[0] | (m_scratch[1] << 8) | (m_scratch[2] << 16) | (m_scratch[3] << 24);
		}

		private void VerifyNotDisposed()
		{
			if (m_stream == null)
				throw new ObjectDisposedException(GetType().Name);
		}

		readonly Ownership m_ownership;
		Stream m_stream;
		readonly int m_version;
		readonly byte[] m_scratch;
		readonly long m_startingPosition;
		readonly int m_capacity;
		readonly int m_bucketOffset;
	}
}
