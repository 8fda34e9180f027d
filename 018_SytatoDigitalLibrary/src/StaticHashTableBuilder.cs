/*
 * Writes byte-array key/value pairs in the hash table format that StaticHashTable reads. It first
 * groups the pairs into buckets by key hash: djb2 for version 1, FNV-1 for version 2. It then
 * writes each non-empty bucket as a count byte followed by records sorted by key, then value. The
 * offset table goes after the data, and its position is patched into the header last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public static class StaticHashTableBuilder
	{
		public static void Create(Stream stream, IEnumerable<KeyValuePair<byte[], byte[]>> keysAndValues, float loadFactor)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			if (keysAndValues == null)
				throw new ArgumentNullException("keysAndValues");

			var keysAndValuesArray = EnumerableUtility.ToReadOnlyCollection(keysAndValues);
			// The bucket count is the item count divided by the load factor, rounded to nearest.
			// For example, 10 items at 0.75 gives 13.83, so 13 buckets. This overload writes
			// version 1.
			int size = (int) ((keysAndValuesArray.Count / loadFactor) + 0.5);
			Create(stream, 1, keysAndValuesArray, size);
		}

		public static void Create(Stream stream, int version, IEnumerable<KeyValuePair<byte[], byte[]>> keysAndValues, int size)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			if (version != 1 && version != 2)
				throw new ArgumentOutOfRangeException("version must be 1 or 2.", "version");
			if (keysAndValues == null)
				throw new ArgumentNullException("keysAndValues");
			if (size <= 0)
				throw new ArgumentOutOfRangeException("size");

			var keysAndValuesArray = EnumerableUtility.ToReadOnlyCollection(keysAndValues);
			var buckets = new List<KeyValuePair<byte[], byte[]>>[size];

			// Lengths are stored in single bytes, which caps each key and value at 255 bytes.
			const int maxLength = 255;

			// hash each key and place it in the appropriate bucket
			foreach (var pair in keysAndValuesArray)
			{
				if (pair.Key == null)
					throw new ArgumentException("keysAndValues must not contain null keys.", "keysAndValues");
				if (pair.Key.Length > maxLength)
					throw new ArgumentException("The keys in keysAndValues must not exceed {0} bytes.".FormatInvariant(maxLength), "keysAndValues");
				if (pair.Value == null)
					throw new ArgumentException("keysAndValues must not contain null values.", "keysAndValues");
				if (pair.Value.Length > maxLength)
					throw new ArgumentException("The values in keysAndValues must not exceed {0} bytes.".FormatInvariant(maxLength), "keysAndValues");

				uint hash;
				switch (version)
				{
				case 1:
					hash = Djb2Hash(pair.Key);
					break;
				case 2:
					hash = Fnv1Hash(pair.Key);
					break;
				default:
					hash = 0;
					break;
				}
				// This uses the same ulong modulo as the reader, so both map a key to the same
				// bucket.
				uint index = (uint) (((ulong) hash) % (ulong) size);
				if (buckets[index] == null)
					buckets[index] = new List<KeyValuePair<byte[], byte[]>>();
				buckets[index].Add(pair);
			}

			long startingPosition = stream.Position;
			byte[] scratch = new byte[4];

			// write a placeholder header
			WriteInt32(stream, version, scratch);
			WriteInt32(stream, size, scratch);
			// This placeholder for the bucket table offset is overwritten at startingPosition + 8
			// once the data is written.
			WriteInt32(stream, 0, scratch);

			var bucketOffsets = new int[size];

			// write data
			IComparer<byte[]> arrayComparer = ArrayUtility.CreateComparer<byte>();
			for (int i = 0; i < buckets.Length; i++)
			{
				var bucket = buckets[i];
				if (bucket != null)
				{
					// Offsets are relative to startingPosition, so the table can sit after other
					// stream content. Empty buckets keep offset 0.
					bucketOffsets[i] = (int) (stream.Position - startingPosition);
					stream.WriteByte((byte) bucket.Count);
					// Sorting lets the reader stop once it passes the key, and it keeps equal keys
					// adjacent so that all their values are returned.
					foreach (var pair in bucket.OrderBy(x => x.Key, arrayComparer).ThenBy(x => x.Value, arrayComparer))
					{
						if (version == 1)
						{
							stream.WriteByte((byte) pair.Key.Length);
							stream.WriteByte((byte) pair.Value.Length);
						}
						else if (version == 2)
						{
							// Both lengths share one byte when each is under 16. A pair with an
							// empty key and an empty value would pack to 0, which is the escape
							// byte, so it uses the three-byte form.
							if ((pair.Key.Length != 0 || pair.Value.Length != 0) && pair.Key.Length < 16 && pair.Value.Length < 16)
							{
								stream.WriteByte((byte) ((pair.Key.Length << 4) | pair.Value.Length));
							}
							else
							{
								stream.WriteByte(0);
								stream.WriteByte((byte) pair.Key.Length);
								stream.WriteByte((byte) pair.Value.Length);
							}
						}
						stream.Write(pair.Key, 0, pair.Key.Length);
						stream.Write(pair.Value, 0, pair.Value.Length);
					}
				}
			}

			long endPosition = stream.Position;

			// write the bucket offset table after the data
			int offset = (int) (endPosition - startingPosition);
			foreach (int bucketOffset in bucketOffsets)
				WriteInt32(stream, bucketOffset, scratch);

			// store the offset of the bucket table in the header, then return to the end
			long currentPosition = stream.Position;
			stream.Position = startingPosition + 8;
			WriteInt32(stream, offset, scratch);
			stream.Position = currentPosition;
		}

		internal static uint Djb2Hash(byte[] value)
		{
			uint hash = 5381;
			foreach (byte b in value)
				hash = ((hash << 5) + hash) + b;
			return hash;
		}

		internal static uint Fnv1Hash(byte[] value)
		{
			uint hash = 2166136261;
			foreach (byte b in value)
			{
				// Follows FNV-1 order: multiply by the prime, then XOR the byte. An empty key
				// returns the offset basis unchanged.
				hash *= 16777619;
				hash ^= b;
			}
			return hash;
		}

		private static void WriteInt32(Stream stream, int value, byte[] scratch)
		{
			// Writes the bytes little-endian, matching StaticHashTable.ReadInt32.
			scratch[0] = (byte) value;
			scratch[1] = (byte) (value >> 8);
			scratch[2] = (byte) (value >> 16);
			scratch[3] = (byte) (value >> 24);
			stream.Write(scratch, 0, 4);
		}
	}
}
