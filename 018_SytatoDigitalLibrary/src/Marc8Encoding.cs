using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents a MARC-8 encoding/code page for translating between MARC-8-encoded
	/// bytes and Unicode-encoded characters.
	/// </summary>
	public sealed class Marc8Encoding : Encoding
	{
		/// <summary>
		/// Gets the number of bytes required to encode a set of characters in this encoding's byte format.
		/// </summary>
		public override int GetByteCount(char[] chars, int index, int count)
		{
			// A fresh encoder per call keeps no state between calls, and the true flag ends the
			// sequence each time.
			return new Marc8Encoder().GetByteCount(chars, index, count, true);
		}

		/// <summary>
		/// Convert a set of Unicode characters into the equivalent bytes in MARC-8.
		/// </summary>
		/// <param name="chars">The Unicode character array to use as source for the conversion.</param>
		/// <param name="charIndex">The index position of the first character to convert in the array.</param>
		/// <param name="charCount">The number of characters to convert.</param>
		/// <param name="bytes">The array that will hold the resulting set of bytes in MARC-8 encoding.</param>
		/// <param name="byteIndex">The position to start writing bytes to in the byte array.</param>
		/// <returns>The number of bytes written in the byte array.</returns>
		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			return new Marc8Encoder().GetBytes(chars, charIndex, charCount, bytes, byteIndex,true);
		}

		/// <summary>
		/// Gets the number of characters produced by decoding the specified sequence of bytes.
		/// </summary>
		public override int GetCharCount(byte[] bytes, int index, int count)
		{
			return GetDecoder().GetCharCount(bytes, index, count);
		}

		/// <summary>
		/// Convert a set of bytes in MARC-8 into Unicode characters.
		/// </summary>
		/// <param name="bytes">The MARC-8 byte encoded array to use as a source for the conversion.</param>
		/// <param name="byteIndex">The index position of the first byte to convert in the array.</param>
		/// <param name="byteCount">The number of bytes to convert.</param>
		/// <param name="chars">The character array to hold the result of the conversion.</param>
		/// <param name="charIndex">The index position that conversion will write to.</param>
		/// <returns>The number of characters written to the character array.</returns>
		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			// Flushing is always on, so a combining character left unpaired at the end of the
			// buffer throws.
			return GetDecoder().GetChars(bytes, byteIndex, byteCount, chars, charIndex, true);
		}

		/// <summary>
		/// Returns the maximum number of bytes produced by encoding the specified number of characters.
		/// </summary>
		public override int GetMaxByteCount(int charCount)
		{
			// Deliberately generous bound: 10 characters give 10 * 4 * 6 = 240 bytes.
			return charCount * 4 * 6;		// Somewhat arbitrary, but we don't want to spend the time computing the specific maximum.
		}

		/// <summary>
		/// Returns the maximum number of characters produced by decoding the specified number of bytes.
		/// </summary>
		public override int GetMaxCharCount(int byteCount)
		{
			// Each decoded character consumes at least one byte, so the count of characters never
			// exceeds the byte count.
			return byteCount;
		}

		/// <summary>
		/// Obtains a decoder that converts a block of encoded bytes into a set of characters.
		/// </summary>
		public override Decoder GetDecoder()
		{
			return new Marc8Decoder();
		}
	}

	/// <summary>
	/// Converts a complete MARC-8 encoded byte sequence into Unicode characters.
	/// </summary>
	public sealed class Marc8Decoder : Decoder
	{
		#region Private data members

		/// <summary>The current mode of the G0 set.</summary>
		char m_nG0Mode;
		/// <summary>The current mode of the G1 set.</summary>
		char m_nG1Mode;
		/// <summary>Combining characters that have been seen since the last base character.</summary>
		List<char> m_listCombining;
		#endregion

		#region Private Static Data Members

		private static byte[] s_abyMarc8Page42;
		private static byte[] s_abyMarc8Page45;
		private static byte[] s_abyMarc8Page67;
		private static byte[] s_abyMarc8Page62;
		private static byte[] s_abyMarc8Page70;
		private static byte[] s_abyMarc8Page32;
		private static byte[] s_abyMarc8Page4E;
		private static byte[] s_abyMarc8Page51;
		private static byte[] s_abyMarc8Page33;
		private static byte[] s_abyMarc8Page34;
		private static byte[] s_abyMarc8Page53;
		private static byte[] s_abyMarc8Page31;

		#endregion

		#region Constructors

		internal Marc8Decoder()
		{
			Initialize();
		}

		#endregion

		#region Public methods

		public override int GetCharCount(byte[] bytes, int index, int count)
		{
			// Counting performs a full decode into scratch space sized one character per byte plus
			// any pending combining marks, then restores the decoder state.
			char nG0Mode = m_nG0Mode;
			char nG1Mode = m_nG1Mode;
			List<char> listCombining = m_listCombining;
			m_listCombining = new List<char>(listCombining);
			try
			{
				char[] chars = new char[count + listCombining.Count];
				return GetChars(bytes, index, count, chars, 0, false);
			}
			finally
			{
				m_nG0Mode = nG0Mode;
				m_nG1Mode = nG1Mode;
				m_listCombining = listCombining;
			}
		}

		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			return GetChars(bytes, byteIndex, byteCount, chars, charIndex, true);
		}

		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex, bool flush)
		{
			int nOriginalCharIndex = charIndex;
			while (byteCount > 0)
			{
				int nNumBytes;
				bool isCombining;
				int n = ReadMarc8ByteSequence(bytes, byteIndex, byteCount, out nNumBytes, out isCombining);
				// Table values must fit in a single UTF-16 unit; for example, 0x10000 would fail
				// here.
				Verify.IsTrue(n < (256 * 256));		// We can't handle Unicode surrogates.
				if (isCombining)
				{
					// Combining marks precede their base character in MARC-8, so they are held
					// until the base arrives and are written after it.
					m_listCombining.Add((char)n);
				}
				else if (n != 0)
				{
					// Output the base character first, then the combining characters.
					OutputChar(chars, ref charIndex, (char)n);
					// Unicode places combining marks after the base, which reverses the MARC-8
					// order.
					FlushCombining(chars, ref charIndex);
				}
				else if (nNumBytes == 0)
				{
					// Failed to find a character. If we have something in the fallback buffer, use the
					// characters from there instead; otherwise, throw an exception.
					Verify.IsTrue(nNumBytes == 0);
					nNumBytes = 1;
					if (FallbackBuffer.Fallback(bytes, byteIndex))
					{
						char ch;
						while ((ch = FallbackBuffer.GetNextChar()) != (char)0)
						{
							OutputChar(chars, ref charIndex, ch);
							FlushCombining(chars, ref charIndex);
						}
					}
					else
					{
						throw new ArgumentException(StringUtility.FormatInvariant("Couldn't convert 0x{0:x02} from MARC-8 at index {1}.", bytes[byteIndex], byteIndex));
					}
				}
				// Escape-sequence bytes are included in nNumBytes, so an escape with no following
				// character still advances.
				byteIndex += nNumBytes;
				byteCount -= nNumBytes;
			}

			// Without flush, pending combining marks carry over to the next call.
			if (flush && m_listCombining.Count > 0)
				throw new ArgumentException("Unfinished combining sequence at end of buffer.");

			return charIndex - nOriginalCharIndex;
		}

		public override void Reset()
		{
			base.Reset();
			Initialize();
		}
		#endregion

		#region Private methods

		void Initialize()
		{
			// The default sets are 'B' for G0 and 'E' for G1 until an escape sequence changes
			// them.
			m_nG0Mode = 'B';
			m_nG1Mode = 'E';
			m_listCombining = new List<char>(8);
		}

		void FlushCombining(char[] chars, ref int charIndex)
		{
			if (m_listCombining.Count > 0)
			{
				foreach (char ch in m_listCombining)
				{
					OutputChar(chars, ref charIndex, ch);
				}
				// A new list is created rather than cleared; every item has already been written
				// out.
				m_listCombining = new List<char>(8);
			}
		}

		static void OutputChar(char[] chars, ref int charIndex, char output)
		{
			if (charIndex == chars.Length)
				throw new ArgumentException("chars does not have enough capacity", "chars");

			chars[charIndex++] = output;
		}

		/// <summary>
		/// Reads and converts a MARC-8 character sequence.
		/// </summary>
		/// <param name="bytes">An array containing byte data in the MARC-8 encoding.</param>
		/// <param name="byteIndex">The offset into <paramref name="bytes"/> to start reading.</param>
		/// <param name="byteCount">The maximum number of bytes to read from <paramref name="bytes"/>.</param>
		/// <param name="bytesRead">The number of bytes read from the input.</param>
		/// <param name="isCombining">Variable to which is written whether the output character is combining.</param>
		/// <returns>
		/// <para><c>0</c> if no valid character was found, or if an escape sequence was read by that no</para>
		/// <para>character was output.</para>
		/// <para>UTF-16 representation of the character read, otherwise.</para>
		/// </returns>
		int ReadMarc8ByteSequence(byte[] bytes, int byteIndex, int byteCount, out int bytesRead, out bool isCombining)
		{
			bytesRead = 0;

			// Escape sequences
			while (byteCount > 0 && bytes[byteIndex] == 27)
			{
				bool fG0 = true;

				// Skip the escape initiator.
				int initialByteCount = byteCount;
				byteCount--;
				byteIndex++;
				if (byteCount == 0)
					throw new ArgumentException("Input sequence too short.");

				// Skip multibyte sequences.
				if (bytes[byteIndex] == 36)
				{
					byteCount--;
					byteIndex++;
				}
				if (byteCount == 0)
					throw new ArgumentException("Input sequence too short.");

				// Read the G0/G1 indicator.
				byte b = bytes[byteIndex];
				// Bytes 40 and 44 ('(' and ',') select G0, while 41 and 45 (')' and '-') select
				// G1. With no indicator the sequence defaults to G0.
				if (b == 40 || b == 44)
				{
					byteCount--;
					byteIndex++;
				}
				else if (b == 41 || b == 45)
				{
					byteCount--;
					byteIndex++;
					fG0 = false;
				}
				if (byteCount == 0)
					throw new ArgumentException("Input sequence too short.");

				// Byte 33 ('!') is an optional intermediate byte that is skipped.
				if (bytes[byteIndex] == 33)
				{
					byteCount--;
					byteIndex++;
				}
				if (byteCount == 0)
					throw new ArgumentException("Input sequence too short.");

				// Read the character set number.
				if (fG0)
					m_nG0Mode = (char)bytes[byteIndex];
				else
					m_nG1Mode = (char)bytes[byteIndex];
				byteCount--;
				byteIndex++;

				// Record how many bytes we read.
				bytesRead += initialByteCount - byteCount;
			}

			// If there's nothing left in the input, we're done.
			if (byteCount == 0)
			{
				isCombining = false;
				return 0;
			}

			// Special exception: space.
			if (bytes[byteIndex] == 0x20)
			{
				bytesRead += 1;
				isCombining = false;
				return 0x20;
			}

			// Choose which character set to us.
			char nCurrentCharacterSet = bytes[byteIndex] < 0x80 ? m_nG0Mode : m_nG1Mode;
			int nWideChar;
			int nCharBytesRead;

			// Fetch the current character.
			switch (nCurrentCharacterSet)
			{
				case 's':
				case 'B':
					nWideChar = LookUpMarc(Marc8Page42, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case 'E':
					// The offset of 0x80 makes the G1 set index the upper half of its table.
					nWideChar = LookUpMarc(Marc8Page45, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0x80);
					break;
				case 'g':
					nWideChar = LookUpMarc(Marc8Page67, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case 'b':
					nWideChar = LookUpMarc(Marc8Page62, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case 'p':
					nWideChar = LookUpMarc(Marc8Page70, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case '2':
					nWideChar = LookUpMarc(Marc8Page32, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case 'N':
					nWideChar = LookUpMarc(Marc8Page4E, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case 'Q':
					nWideChar = LookUpMarc(Marc8Page51, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case '3':
					nWideChar = LookUpMarc(Marc8Page33, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case '4':
					nWideChar = LookUpMarc(Marc8Page34, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case 'S':
					nWideChar = LookUpMarc(Marc8Page53, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				case '1':
					nWideChar = LookUpMarc(Marc8Page31, 0, bytes, byteIndex, byteCount, out nCharBytesRead, out isCombining, 0x7f, 0);
					break;
				default:
					throw new ArgumentException("Invalid MARC-8 sequence.");
			}

			bytesRead += nCharBytesRead;
			return nWideChar;
		}

		/// <summary>
		/// Little-endian: the bytes 0x34, 0x12 give 0x1234.
		/// </summary>
		static int ReadInt32(byte[] bytes, int byteIndex, int byteLength)
		{
			int mult = 1;
			int value = 0;
			while (byteLength > 0)
			{
				value += (bytes[byteIndex] * mult);
				mult *= 0x100;
				byteIndex++;
				byteLength--;
			}
			return value;
		}

		/// <summary>
		/// Walks one lookup table. A non-tree node is an array indexed by the masked byte plus
		/// boffset, with entries 2 bytes wide, or 3 when the low bit of the header is set. A tree
		/// node lists prefixes with their values.
		/// </summary>
		static int LookUpMarc(byte[] abyLookupTable, int nLookupTableOffset, byte[] bytes, int byteIndex, int byteCount,
			out int bytesRead, out bool isCombining, int mask, int boffset)
		{
			// make sure we were not given an invalid index
			if (byteCount < 1)
			{
				isCombining = false;
				bytesRead = 0;
				return 0;
			}

			byte b = abyLookupTable[nLookupTableOffset];
			bool isTreeNode = ((b & 0x80) == 0x80);
			int header = (isTreeNode ? 2 : 1);
			if (!isTreeNode)
			{
				// For example, with mask 0x7f and boffset 0x80, byte 0xC1 indexes slot 0x41 + 0x80
				// = 0xC1.
				int index = ((bytes[byteIndex] & mask) + boffset);

				bool isLargeOffset = ((b & 1) == 1);
				int childSize = (isLargeOffset ? 3 : 2);
				int bitflag = (isLargeOffset ? 0x800000 : 0x8000);

				int offset = nLookupTableOffset + header + (childSize * index);
				int entry = ReadInt32(abyLookupTable, offset, childSize);
				// When the high bit is set, the remaining bits give the offset of a child node
				// counted from this table's start, and the next input byte is matched there.
				if ((entry & bitflag) == bitflag)
				{
					int size = LookUpMarc(abyLookupTable, nLookupTableOffset + (entry & (bitflag - 1)), bytes,
						byteIndex + 1, byteCount - 1, out bytesRead, out isCombining, mask, boffset);
					if (size != 0)
					{
						// The byte consumed at this level is added to the child's count.
						bytesRead++;
						return size;
					}
					bytesRead = 0;
					return 0;
				}
				else if (entry != 0)
				{
					// The low bit of a leaf flags a combining character, and the rest is the code
					// unit. For example, 0x82 gives 0x41, not combining.
					isCombining = ((entry & 1) == 1);
					bytesRead = 1;
					return (entry >> 1);
				}
			}
			else
			{
				// Tree header: the low two bits plus one give the prefix width, and bits 2 to 6
				// give the value width in bytes.
				int prefixSize = ((b & 3) + 1);
				int valueSize = ((b & 0x7c) >> 2);
				int entriesCount = (abyLookupTable[nLookupTableOffset + 1] & 0x7f);
				int entrySize = (prefixSize + valueSize);
				for (int i = 0; i < entriesCount; i++)
				{
					int entryOffset = nLookupTableOffset + header + (i * entrySize);
					int prefixOffset;
					if (prefixSize == 1)
						prefixOffset = 1;
					else
					// Compute the length of the prefix, the bytes in the table are null terminated. 
					for (prefixOffset = 0;
						 abyLookupTable[entryOffset + prefixOffset] != 0 && prefixOffset < prefixSize;
						 prefixOffset++) ;

					// A prefix longer than the remaining input cannot match and is skipped.
					if (prefixOffset <= byteCount)
					{
						int j;
						for (j = 0; j < prefixOffset; j++)
						{
							if (bytes[byteIndex + j] != abyLookupTable[entryOffset + j])
								break;
						}
						if (j == prefixOffset)
						{
							// The prefixes are equal, return the value.
							int unicode = ReadInt32(abyLookupTable, entryOffset + prefixSize, valueSize);
							isCombining = ((unicode & 1) == 1);
							// The prefix length, not the stored field width, is what gets
							// consumed.
							bytesRead = prefixOffset;
							return (unicode >> 1);
						}
					}
				}
			}
			bytesRead = 0;
			isCombining = false;
			return 0;
		}

		/// <summary>
		/// Each page is a slice of one embedded resource located by byte offset and length, and the
		/// slices sit back to back.
		/// </summary>
		static byte[] ReadLookupTable(int offset, int length)
		{
			const string resource = "Sytato.DigitalLibrary.Marc8Decoder.LookupTables.dat";

			using (Stream stream = typeof(Marc8Decoder).Assembly.GetManifestResourceStream(resource))
			{
				// Seek to the beginning of the table.
				stream.Position = offset;

				// Read out the exact number of bytes.
				return StreamUtility.ReadExactly(stream, length);
			}
		}
		#endregion

		#region Private Static Properties

		private static byte[] Marc8Page42
		{
			get
			{
				// Loaded lazily and cached for the life of the process.
				if (s_abyMarc8Page42 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page42 = ReadLookupTable(0x0, 513);
				}
				return s_abyMarc8Page42;
			}
		}

		private static byte[] Marc8Page45
		{
			get
			{
				if (s_abyMarc8Page45 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page45 = ReadLookupTable(513, 513);
				}
				return s_abyMarc8Page45;
			}
		}

		private static byte[] Marc8Page67
		{
			get
			{
				if (s_abyMarc8Page67 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page67 = ReadLookupTable(1026, 11);
				}
				return s_abyMarc8Page67;
			}
		}

		private static byte[] Marc8Page62
		{
			get
			{
				if (s_abyMarc8Page62 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page62 = ReadLookupTable(1037, 44);
				}
				return s_abyMarc8Page62;
			}
		}

		private static byte[] Marc8Page70
		{
			get
			{
				if (s_abyMarc8Page70 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page70 = ReadLookupTable(1081, 44);
				}
				return s_abyMarc8Page70;
			}
		}

		private static byte[] Marc8Page32
		{
			get
			{
				if (s_abyMarc8Page32 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page32 = ReadLookupTable(1125, 769);
				}
				return s_abyMarc8Page32;
			}
		}

		private static byte[] Marc8Page4E
		{
			get
			{
				if (s_abyMarc8Page4E == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page4E = ReadLookupTable(1894, 513);
				}
				return s_abyMarc8Page4E;
			}
		}

		private static byte[] Marc8Page51
		{
			get
			{
				if (s_abyMarc8Page51 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page51 = ReadLookupTable(2407, 128);
				}
				return s_abyMarc8Page51;
			}
		}

		private static byte[] Marc8Page33
		{
			get
			{
				if (s_abyMarc8Page33 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page33 = ReadLookupTable(2535, 513);
				}
				return s_abyMarc8Page33;
			}
		}

		private static byte[] Marc8Page34
		{
			get
			{
				if (s_abyMarc8Page34 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page34 = ReadLookupTable(3048, 513);
				}
				return s_abyMarc8Page34;
			}
		}

		private static byte[] Marc8Page53
		{
			get
			{
				if (s_abyMarc8Page53 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page53 = ReadLookupTable(3561, 513);
				}
				return s_abyMarc8Page53;
			}
		}

		private static byte[] Marc8Page31
		{
			get
			{
				if (s_abyMarc8Page31 == null)
				{
					// Read the embedded resource into the byte array
					s_abyMarc8Page31 = ReadLookupTable(4074, 102809);
				}
				return s_abyMarc8Page31;
			}
		}
		#endregion
	}
}
