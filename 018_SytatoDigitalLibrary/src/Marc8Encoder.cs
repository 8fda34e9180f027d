/*
 * Converts Unicode text into MARC-8 bytes as a .NET Encoder. GetBytes first decomposes the input
 * into base characters and combining marks. It then looks each one up in code-page tables built
 * lazily from one embedded resource, trying the last table that matched before searching the
 * others in a fixed order. When a character's table differs from the current set, an escape
 * sequence is written before it. Combining-mark bytes are held in a pending list so they come out
 * ahead of the base character they follow in the input. The current set, cached table and pending
 * list persist between calls until Reset, and GetByteCount saves and restores them around a trial
 * encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// MARC-8 is an 8-bit character encoding that is the current standard for encoding information with respect to library 
	/// cataloging and bibliographic systems.
	/// </summary>
	public sealed class Marc8Encoder : Encoder
	{
		private const byte c_placeHolder = 124; // Placeholder character |.

		/// <summary>
		/// Letter of the currently designated G0 set; starts at 'B' and changes only when
		/// ProcessCharacter emits a G0 escape.
		/// </summary>
		private char m_chCodePageMode;

		/// <summary>
		/// Table from the most recent successful search, consulted first by GetMarc so runs of
		/// characters from one set skip the full search.
		/// </summary>
		private IDictionary<Int32, TupleStruct<byte[], bool>> m_prevMarc8CodePage;

		/// <summary>
		/// G0 flag belonging to the cached table, passed along with it on cache hits.
		/// </summary>
		private bool m_bIsG0Mode = true;

		/// <summary>
		/// Byte arrays of the last base character and any combining marks after it, in output
		/// order; held back, across calls when flush is false, so a later combining mark can still
		/// be placed ahead of the base.
		/// </summary>
		private readonly List<byte[]> m_pendingBuffer = new List<byte[]>();

		#region Public Methods

		/// <summary>
		/// Starts in the Latin set 'B' with its table cached and nothing pending.
		/// </summary>
		internal Marc8Encoder()
		{
			Initialize();
		}

		public override int GetByteCount(char[] chars, int index, int count, bool flush)
		{
			// Snapshot of the state GetBytes changes; the pending list is copied to an array
			// because the field itself is cleared and refilled on restore.
			var codePageMode = m_chCodePageMode;
			var prevCodePage = m_prevMarc8CodePage;
			var isG0Mode = m_bIsG0Mode;
			var pending = m_pendingBuffer.ToArray();
			// E.g. 3 chars with one 2-byte pending entry gives 3*24+2 = 74 bytes.
			var buffer = new byte[count * 4 * 6 + pending.Sum(p => p.Length)];
			// The byte count is found by encoding into a scratch buffer of 24 bytes per input
			// char; the current character set, cached table and pending character are restored
			// afterwards.
			try
			{
				// Always flushes here whatever the flush argument is, and starting at index 0
				// makes the index GetBytes returns equal to the byte count.
				return GetBytes(chars, index, count, buffer, 0, true);
			}
			finally
			{
				m_chCodePageMode = codePageMode;
				m_prevMarc8CodePage = prevCodePage;
				m_bIsG0Mode = isG0Mode;
				m_pendingBuffer.Clear();
				m_pendingBuffer.AddRange(pending);
			}
		}

		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex, bool flush)
		{
			// Only the requested slice is decomposed, so count below can exceed charCount once
			// characters split into base plus marks.
			var charsToNormalize = (from ch in chars.Skip(charIndex).Take(charCount) select ch).ToArray();
			var normalizedChars = NormalizeCharacters(charsToNormalize);

			var count = normalizedChars.Length;

			// Works directly on the instance's pending list, so anything left from an earlier call
			// with flush false is written or extended here.
			var buffer = m_pendingBuffer;
			for (var index = 0; index < count; index++)
			{
				byte[] escapeSequence;
				bool combining;
				var marc = GetMarc(normalizedChars[index], out combining, out escapeSequence);

				// A set change forces any pending character out first, so the escape lands between
				// the old character and the new one; the escape itself is written at once.
				if (!escapeSequence.IsNullOrEmpty())
				{
					if (buffer.Count > 0)
						WriteCharacterToBuffer(buffer, bytes, ref byteIndex);
					buffer.Add(escapeSequence);
					WriteCharacterToBuffer(buffer, bytes, ref byteIndex);
				}
				if (buffer.Count > 0)
				{
					// A combining mark goes just before the last entry, which is the base: base e
					// then marks m1 and m2 gives [m1, m2, e], so marks keep their input order and
					// precede the base.
					if (combining)
						buffer.Insert(buffer.Count - (buffer.Count > 0 ? 1 : 0), marc);
					else
					{
						// A new base character releases the previous one with its marks and starts
						// a new group.
						WriteCharacterToBuffer(buffer, bytes, ref byteIndex);
						buffer.Insert(0, marc);
					}
				}
				else
					buffer.Insert(0, marc);
			}

			// Write the final character(s).
			if (flush && buffer.Count > 0)
				WriteCharacterToBuffer(buffer, bytes, ref byteIndex);

			// byteIndex has been advanced past every byte written, so the result is the end
			// position in bytes.
			return byteIndex;
		}

		/// <summary>
		/// Copies each queued array into bytes in list order, advances byteIndex past them and
		/// empties the list; Array.Copy throws if bytes runs out of room.
		/// </summary>
		static private void WriteCharacterToBuffer(IList<byte[]> buffer, byte[] bytes, ref int byteIndex)
		{
			foreach (var character in buffer)
			{
				Array.Copy(character, 0, bytes, byteIndex, character.Length);
				byteIndex += character.Length;
			}
			buffer.Clear();
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Returns the MARC bytes for one UTF-16 unit and its combining flag, plus an escape
		/// sequence that is empty when no set change is needed and null for unknown characters.
		/// </summary>
		private byte[] GetMarc(char codePoint, out bool isCombining, out byte[] escapeSequence)
		{
			byte[] result;
			char marcCodePage;
			bool bIsG0Mode;

			// In the case we have come across this character before and it is in row then just flash out that row.
			if (m_prevMarc8CodePage.ContainsKey(codePoint))
			{
				// Passing the current set as the target makes ProcessCharacter see no change, so a
				// cache hit never emits an escape.
				result = ProcessCharacter(m_prevMarc8CodePage[codePoint].First, m_chCodePageMode, m_bIsG0Mode, out escapeSequence);
				isCombining = m_prevMarc8CodePage[codePoint].Second;
			}
			else // In the case we don't know the row be searching for it.
			{
				var codePage = FindMarcCodePage(codePoint, out marcCodePage, out bIsG0Mode);

				if (codePage != null && codePage.ContainsKey(codePoint))
				{
					result = ProcessCharacter(codePage[codePoint].First, marcCodePage, bIsG0Mode, out escapeSequence);
					isCombining = codePage[codePoint].Second;
					// Only a found character moves the cache; an unknown one leaves the current
					// set and cached table as they were.
					m_bIsG0Mode = bIsG0Mode;
					m_prevMarc8CodePage = codePage;
				}
				// We don't know what this character is so just put a placeholder.
				else
				{
					result = new byte[] { c_placeHolder };
					isCombining = false;
					escapeSequence = null;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first table in this order that holds the code point, with its final letter,
		/// so a code point in several tables resolves to the earliest. Only 'E' is reported as G1;
		/// a miss yields null, '\0' and true.
		/// </summary>
		static private IDictionary<Int32, TupleStruct<byte[], bool>> FindMarcCodePage(char codePoint, out char marcCodePage, out bool bIsG0Mode)
		{
			if (Marc8Page42.ContainsKey(codePoint))
			{
				marcCodePage = 'B';
				bIsG0Mode = true;
				return Marc8Page42;
			}
			if (Marc8Page45.ContainsKey(codePoint))
			{
				marcCodePage = 'E';
				bIsG0Mode = false;
				return Marc8Page45;
			}
			if (Marc8Page53.ContainsKey(codePoint))
			{
				marcCodePage = 'S';
				bIsG0Mode = true;
				return Marc8Page53;
			}
			if (Marc8Page62.ContainsKey(codePoint))
			{
				marcCodePage = 'b';
				bIsG0Mode = true;
				return Marc8Page62;
			}
			if (Marc8Page70.ContainsKey(codePoint))
			{
				marcCodePage = 'p';
				bIsG0Mode = true;
				return Marc8Page70;
			}
			if (Marc8Page32.ContainsKey(codePoint))
			{
				marcCodePage = '2';
				bIsG0Mode = true;
				return Marc8Page32;
			}
			if (Marc8Page4E.ContainsKey(codePoint))
			{
				marcCodePage = 'N';
				bIsG0Mode = true;
				return Marc8Page4E;
			}
			if (Marc8Page51.ContainsKey(codePoint))
			{
				marcCodePage = 'Q';
				bIsG0Mode = true;
				return Marc8Page51;
			}
			if (Marc8Page33.ContainsKey(codePoint))
			{
				marcCodePage = '3';
				bIsG0Mode = true;
				return Marc8Page33;
			}
			if (Marc8Page34.ContainsKey(codePoint))
			{
				marcCodePage = '4';
				bIsG0Mode = true;
				return Marc8Page34;
			}
			if (Marc8Page31.ContainsKey(codePoint))
			{
				marcCodePage = '1';
				bIsG0Mode = true;
				return Marc8Page31;
			}
			marcCodePage = '\0';
			bIsG0Mode = true;
			return null;
		}

		/// <summary>
		/// Builds an ISO 2022 style designation when the target differs from the current G0 set,
		/// unless both are the Latin sets 'B' and 'E'; the character bytes pass through unchanged.
		/// </summary>
		private byte[] ProcessCharacter(byte[] result, char codePage, bool bG0Mode, out byte[] escapeSequence)
		{
			List<byte> buffer = new List<byte>();
			if (!AreLatin(m_chCodePageMode, codePage) && m_chCodePageMode != codePage)
			{
				// ESC, then '(' for G0 or ')' for G1, with '$' added for set '1'; e.g. switching
				// to 'S' gives 1B 28 53, to '1' gives 1B 24 31, and to 'E' gives 1B 29 21 45.
				buffer.Add(0x1b);
				if (bG0Mode)
				{
					if (codePage == '1')
						buffer.Add(0x24);
					else
						buffer.Add(0x28);
				}
				else
				{
					if (codePage == '1')
						buffer.Add(0x24);
					buffer.Add(0x29);
				}

				if (codePage == 'E')
					buffer.Add(0x21);

				buffer.Add((byte)codePage);

				// A G1 designation leaves m_chCodePageMode unchanged, so later comparisons still
				// use the last G0 set.
				if (bG0Mode)
					m_chCodePageMode = codePage;
			}

			escapeSequence = buffer.ToArray();

			return result;
		}

		/// <summary>
		/// True only when both letters are 'B' or 'E', the pair ProcessCharacter never escapes
		/// between.
		/// </summary>
		static private bool AreLatin(char codePage1, char codePage2)
		{
			return ((codePage1 == 'B' || codePage1 == 'E') &&
				(codePage2 == 'B' || codePage2 == 'E'));
		}

		#endregion Private Methods

		#region Utility Methods

		/// <summary>
		/// Decomposes each character on its own with Unicode form D, e.g. U+00E9 becomes 'e'
		/// followed by U+0301, so accents are looked up as separate combining marks. Characters in
		/// the exception list or above U+3000 are kept whole.
		/// </summary>
		static private char[] NormalizeCharacters(char[] charsToNormalize)
		{
			var normalizedChars = new List<char>();

			// Normalize all characters to their components.
			foreach (var character in charsToNormalize)
			{
				if (s_normalizationExceptions.Contains(character) || character > 0x3000) // Don't break the character into its components if in this list of characters.
					normalizedChars.Add(character);
				else
					normalizedChars.AddRange(character.ToString().Normalize(NormalizationForm.FormD).ToCharArray());
			}

			return normalizedChars.ToArray();
		}

		#endregion Utility Methods

		/// <summary>
		/// Returns to the constructor's start state so a new text begins in set 'B' with nothing
		/// pending.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			Initialize();
		}

		private void Initialize()
		{
			m_chCodePageMode = 'B';
			m_prevMarc8CodePage = Marc8Page42;
			m_pendingBuffer.Clear();
		}

		#region Resource Loading and Code Page Creation

		/// <summary>
		/// Opens the embedded resource on each call and reads length bytes from offset; the table
		/// slices run back to back, e.g. 0+202 ends where the next starts at 202, and 1394+180
		/// gives 1574.
		/// </summary>
		static private byte[] ReadLookupTable(int offset, int length)
		{
			using (var stream = typeof(Marc8Encoder).Assembly.GetManifestResourceStream("Sytato.DigitalLibrary.Marc8Encoder.LookupTables.dat"))
			{
				stream.Position = offset;
				return stream.ReadExactly(length);
			}
		}

		/// <summary>
		/// Byte 0 is the width of a stored code point and byte 1 the width of each MARC value. Each
		/// record is a flags byte, where bit 7 means an explicit little-endian code point follows
		/// and bit 0 marks a combining character, then the MARC bytes. Without bit 7 the code point
		/// is the previous one plus one. With widths 2 and 1, an explicit record takes 4 bytes and
		/// an implied one 2. A repeated code point keeps its first entry.
		/// </summary>
		static private IDictionary<Int32, TupleStruct<byte[], bool>> CreateCodePage(byte[] codePage)
		{
			var result = new Dictionary<Int32, TupleStruct<byte[], bool>>();
			var currentCodePointInteger = 0;

			var byteLength = codePage[0];
			var resultLength = codePage[1];

			// Start past the first two bytes since we store the lengths as the first two bytes.
			for (var codePageIndex = 2; codePageIndex < codePage.Length; codePageIndex++)
			{
				var compactFlags = codePage[codePageIndex];
				var bIsCompact = (compactFlags & (1 << 7)) == (1 << 7);
				var bIsCombining = (compactFlags & (1 << 0)) == (1 << 0);
				codePageIndex++;

				currentCodePointInteger = (bIsCompact ? ReadInt32(codePage, codePageIndex, byteLength) : currentCodePointInteger + 1);
				if (bIsCompact)
					codePageIndex += byteLength;

				var marcBytes = new byte[resultLength];
				Array.Copy(codePage, codePageIndex, marcBytes, 0, resultLength);

				if (!result.ContainsKey(currentCodePointInteger))
					result.Add(currentCodePointInteger, new TupleStruct<byte[], bool>(marcBytes, bIsCombining));

				// The -1 offsets the loop's own increment so the next pass starts on the next
				// flags byte.
				codePageIndex += resultLength - 1;
			}
			return result;
		}

		/// <summary>
		/// Little-endian read of byteLength bytes, e.g. {0x34, 0x12} gives 0x34 + 0x12*256 =
		/// 0x1234.
		/// </summary>
		static private Int32 ReadInt32(byte[] bytes, int byteIndex, int byteLength)
		{
			Int32 byteMultiplier = 1, result = 0;
			for (; byteLength > 0; byteLength--)
			{
				result += bytes[byteIndex] * byteMultiplier;
				byteMultiplier *= 256; // x^0 + 256^1 + 256^2 ... 256^n where x is bytes[0] and n is byteLength+1.
				byteIndex++;
			}
			return result;
		}

		#endregion Resource Loading and Code Page Creation

		#region Properties

		/// <summary>
		/// Each table is read and parsed on first access and then kept in its static field for
		/// every encoder instance; this one is also loaded by Initialize as the starting cache.
		/// </summary>
		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page42
		{
			get
			{
				if (s_abyMarc8Page42 == null)
					s_abyMarc8Page42 = CreateCodePage(ReadLookupTable(0, 202));
				return s_abyMarc8Page42;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page45
		{
			get
			{
				if (s_abyMarc8Page45 == null)
					s_abyMarc8Page45 = CreateCodePage(ReadLookupTable(202, 214));
				return s_abyMarc8Page45;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page67
		{
			get
			{
				if (s_abyMarc8Page67 == null)
					s_abyMarc8Page67 = CreateCodePage(ReadLookupTable(416, 10));
				return s_abyMarc8Page67;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page62
		{
			get
			{
				if (s_abyMarc8Page62 == null)
					s_abyMarc8Page62 = CreateCodePage(ReadLookupTable(426, 34));
				return s_abyMarc8Page62;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page70
		{
			get
			{
				if (s_abyMarc8Page70 == null)
					s_abyMarc8Page70 = CreateCodePage(ReadLookupTable(460, 40));
				return s_abyMarc8Page70;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page32
		{
			get
			{
				if (s_abyMarc8Page32 == null)
					s_abyMarc8Page32 = CreateCodePage(ReadLookupTable(500, 184));
				return s_abyMarc8Page32;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page4E
		{
			get
			{
				if (s_abyMarc8Page4E == null)
					s_abyMarc8Page4E = CreateCodePage(ReadLookupTable(684, 196));
				return s_abyMarc8Page4E;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page51
		{
			get
			{
				if (s_abyMarc8Page51 == null)
					s_abyMarc8Page51 = CreateCodePage(ReadLookupTable(880, 110));
				return s_abyMarc8Page51;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page33
		{
			get
			{
				if (s_abyMarc8Page33 == null)
					s_abyMarc8Page33 = CreateCodePage(ReadLookupTable(990, 202));
				return s_abyMarc8Page33;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page34
		{
			get
			{
				if (s_abyMarc8Page34 == null)
					s_abyMarc8Page34 = CreateCodePage(ReadLookupTable(1192, 202));
				return s_abyMarc8Page34;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page53
		{
			get
			{
				if (s_abyMarc8Page53 == null)
					s_abyMarc8Page53 = CreateCodePage(ReadLookupTable(1394, 180));
				return s_abyMarc8Page53;
			}
		}

		static private IDictionary<Int32, TupleStruct<byte[], bool>> Marc8Page31
		{
			get
			{
				// The largest slice is parsed only after a character misses every earlier table in
				// the search.
				if (s_abyMarc8Page31 == null)
					s_abyMarc8Page31 = CreateCodePage(ReadLookupTable(1574, 81306));
				return s_abyMarc8Page31;
			}
		}

		#endregion Properties

		/// <summary>
		/// Precomposed characters that NormalizeCharacters keeps whole, so they are looked up as
		/// single code points instead of base plus mark.
		/// </summary>
		private static readonly char[] s_normalizationExceptions =
		{
			'\x01A0', '\x01AF', '\x01A1', '\x01B0', // Letter Precomposed Characters. Characters added due to undesirable Unicode standard normalization.
			'\x0622', '\x0623', '\x0624', '\x0625', '\x0626', // Arabic Precomposed Characters. Characters added due to undesirable Unicode standard normalization.
			'\x0649', // Alef Maksura Persian
			'\x0671', // Vowelless Alef Wasla
			'\x0439', '\x0419', // Cyrillic Precomposed Character. Characters added due to undesirable Unicode standard normalization.
			'\x06C0', '\x06D3', // Persian characters. Characters added due to undesirable Unicode standard normalization.
			'\x0453', '\x0451', '\x0457', '\x045C', '\x045E', '\x0403', '\x0401', '\x0407', '\x040C', '\x040E',  // Cyrillic Precomposed Characters. Characters added due to undesirable Unicode standard normalization.
		};

		/// <summary>
		/// Backing caches for the table properties; null until first access.
		/// </summary>
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page42;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page45;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page67;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page62;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page70;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page32;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page4E;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page51;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page33;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page34;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page53;
		private static IDictionary<Int32, TupleStruct<byte[], bool>> s_abyMarc8Page31;
	}
}
