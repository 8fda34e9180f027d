using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	using DT = WordNumberDataType;
	using Ref = WordNumberReference;

	/// <summary>
	/// A reference to an individual Bible word.
	/// </summary>
	public sealed class WordNumberReference : StringReference
	{
		/// <summary>
		/// Define the "corpus identifier" portion.
		/// </summary>
		public string CorpusIdentifier { get; private set; }

		/// <summary>
		/// Define the "word number data" portion.
		/// </summary>
		public string WordNumberData { get; private set; }

		/// <summary>
		/// Gets a flag indicating whether this is a corpus reference (one pointing to all of the
		/// words within a corpus), as opposed to a word reference.
		/// </summary>
		public bool IsCorpusReference { get { return WordNumberData.IsNullOrEmpty(); } }

		/// <summary>
		/// Gets a reference to just the corpus identifier component of this reference.  If this
		/// reference is a corpus reference already, it will be the same as this reference.
		/// </summary>
		/// <returns>The corpus identifier component of this reference.</returns>
		public WordNumberReference GetCorpusReference()
		{
			// Keeping the divider leaves WordNumberData empty, so the result is a corpus
			// reference; for example, "abc/12" gives "abc/".
			return new WordNumberReference((DT)DataType, CorpusIdentifier + CPartDivider);
		}

		/// <summary>
		/// Serializes this reference's <see cref="WordNumberData"/>, according to the requirements of the Word Number
		/// Reference Data Type specification.
		/// </summary>
		/// <returns>
		/// This reference's <see cref="WordNumberData"/> property, serialized to a set of bytes in the
		/// authoritative format of the Word Number Reference Data Type.
		/// </returns>
		public byte[] SaveWordNumberDataToBytes()
		{
			// A fresh scratch list is made per call; pass a list to the other overload to reuse
			// one across calls.
			return SaveWordNumberDataToBytes(new List<byte>());
		}

		/// <summary>
		/// Serializes this reference's <see cref="WordNumberData"/>, according to the requirements of the Word Number
		/// Reference Data Type specification, using the provided scratch <see cref="List{T}"/>.
		/// </summary>
		/// <param name="scratch">
		/// A <see cref="List{T}"/> used as scratch space to build up the resulting bytes.  It will be <see cref="List{T}.Clear"/>ed
		/// before use, and its contents should be considered undefined after this method returns.
		/// </param>
		/// <returns>
		/// This reference's <see cref="WordNumberData"/> property, serialized to a set of bytes in the
		/// authoritative format of the Word Number Reference Data Type.
		/// </returns>
		public byte[] SaveWordNumberDataToBytes(List<byte> scratch)
		{
			scratch.Clear();

			SaveToBytesState state = SaveToBytesState.None;
			uint number = 0;

			// Note that we want to execute the whole loop one more time to complete the
			// line when necessary.  This makes the conditional logic for adding a
			// number rather complicated.
			for (int cch = 0; cch <= WordNumberData.Length; cch++)
			{
				// Past the last character the loop sees '\0', which the separator branch treats as
				// the end and uses to write the final number.
				char ch = (cch == WordNumberData.Length) ? '\0' : WordNumberData[cch];

				if (ch >= '0' && ch <= '9')
				{
					if (state == SaveToBytesState.None)
					{
						state = SaveToBytesState.FirstNumber;
					}

					// Avoid overflow; fall back to string encoding for numbers that are too large.
					if (number > 200000000)
					{
						break;
					}

					number = checked(number * 10 + (uint)(ch - '0'));
				}
				else if (ch == '.' || ch == ':' || ch == '\0')
				{
					// With state None (data starting with a separator), nothing is written for the
					// empty number. A leading ':' then gives a first byte with its high bit clear,
					// which sends the value to the string form.
					if (state == SaveToBytesState.FirstNumber)
					{
						// The first number is written in 7-bit form, whose first byte always has
						// its high bit set, so data that starts with a digit passes the
						// compact-form check below.
						Write7BitEncodedInt(scratch, number);
					}
					else if (state == SaveToBytesState.ColonPrefix || state == SaveToBytesState.PeriodPrefix)
					{
						// We can only encode a subset of numbers that fit within 7 bits.
						if (number > 127)
						{
							// Looks like we can't do this after all.  Fall back to pure string encoding.
							break;
						}

						// Each later number takes one byte. Its low seven bits hold the number,
						// and the high bit marks a '.' prefix (set) or a ':' prefix (clear); for
						// example, "12.3:4" becomes 8C 00 83 04.
						scratch.Add(unchecked((byte)(number | (state == SaveToBytesState.PeriodPrefix ? 0x80 : 0x00))));
					}

					if (ch == '\0')
					{
						state = SaveToBytesState.Success;
					}
					else if (ch == '.')
					{
						state = SaveToBytesState.PeriodPrefix;
					}
					else if (ch == ':')
					{
						state = SaveToBytesState.ColonPrefix;
					}

					number = 0;
				}
				else
				{
					// This form cannot encode arbitrary characters without 8-bit inefficiency.  At
					// this point we just fall back to string encoding for this number.
					break;
				}
			}

			// The compact form is used only when the whole value was encoded and its first byte has the
			// high bit set; the string form must start with a byte whose high bit is clear, so that the
			// two forms can be told apart when loading.
			if (state == SaveToBytesState.Success && scratch.Count > 0 && (scratch[0] & 0x80) != 0)
			{
				return scratch.ToArray();
			}
			else
			{
				byte[] abyValue = Encoding.UTF8.GetBytes(WordNumberData);
				// The string form needs a first UTF-8 byte below 0x80, that is, data whose first
				// character is ASCII; otherwise Verify fails.
				Verify.IsTrue(abyValue.Length == 0 || (abyValue[0] & 0x80) == 0);
				return abyValue;
			}
		}

		/// <summary>
		/// Checks whether or not the current reference intersects another one.
		/// </summary>
		/// <param name="other">The other reference to check.</param>
		/// <returns>
		/// True if the current reference intersects the other; otherwise, false.
		/// </returns>
		public override bool Intersects(DataTypeReference other)
		{
			WordNumberReference wordNumberReference = other as WordNumberReference;
			// Besides the base check, a corpus reference intersects every reference with the same
			// corpus identifier.
			return base.Intersects(other) || (wordNumberReference != null && this.CorpusIdentifier == wordNumberReference.CorpusIdentifier &&
				(this.IsCorpusReference || wordNumberReference.IsCorpusReference));
		}

		/// <summary>
		/// Gets a sort key for this reference, intended to be suitable for an ending boundary.
		/// </summary>
		/// <param name="aby">The <see cref="T:Byte[]"/> to store the sort key in.</param>
		/// <param name="nOffset">The position in the destination to place the past-the-end sort key.</param>
		/// <returns>
		/// Both a byte count of the ending boundary sort key and an error code.  The sort key can
		/// be included in a larger sort key.  If the byte array is too small to hold the sort key,
		/// no error is reported and the length of the would-be sort key is returned.
		/// <paramref name="aby"/> may be null; in that case, <see cref="GetBytesResult.Success"/>
		/// will still be returned with the length of a sort key.  If an error occurs, a negative
		/// byte count is returned.
		/// </returns>
		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// Appending ':' (0x3A), which sorts above the digits '0' to '9', makes the key of a
			// corpus reference such as "abc/" sort after its words whose data starts with a digit.
			return GetPastEndSortKeyForString(aby, nOffset, Value + ':');
		}

		/// <summary>
		/// Compares this reference to a past-the-end point on its range, or some other reference.  The
		/// method is functionally equivalent to starting with a point that has the same location as
		/// this reference, performing <see cref="NudgePastEnd"/>, and calling <see cref="CompareTo(DataTypeReference)"/>.
		/// Data types may implement this method as an optimization, but it is not required.
		/// </summary>
		/// <param name="other">The other reference to compare to.</param>
		/// <returns>A value less than zero if this reference comes before the other in sort order, 0 if they are tied, or a value greater than zero if this reference comes after.</returns>
		/// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="other"/> is null.</exception>
		public int ComparePastEndTo(WordNumberReference other)
		{
			// When both sides are corpus references, or both are word references, the plain string
			// rule applies.
			if ((!IsCorpusReference && !other.IsCorpusReference) ||
				(IsCorpusReference && other.IsCorpusReference))
			{
				// The base. call is needed: ComparePastEndToCore is overridden below to call this
				// method, so a virtual call would recurse without end.
				return base.ComparePastEndToCore(other);
			}
			else
			{
				// Exactly one side is a corpus reference. A tie on the corpus identifier becomes 1
				// either way: the end of a whole corpus follows any word in it, and the end of a
				// word follows the start of its corpus.
				int n = StringUtility.CompareByCodePoint(CorpusIdentifier, other.CorpusIdentifier);
				if (n == 0)
				{
					n = 1;
				}

				return n;
			}
		}

		/// <summary>
		/// Compares a past-the-end reference to another reference of the same type.  This method
		/// is functionally equivalent to calling <see cref="NudgePastEnd"/> on both references and
		/// calling <see cref="CompareTo(DataTypeReference)"/>.  Data types may implement this method as an
		/// optimization to avoid allocating a second reference, but it is not required.
		/// </summary>
		/// <param name="other">The other reference to compare to.</param>
		/// <returns>A value less than zero if this reference comes before the other in sort order, 0 if they are tied, or a value greater than zero if this reference comes after.</returns>
		/// <exception cref="WrongDataTypeException">The references are not of the same data type.</exception>
		public int ComparePastEndToPastEnd(WordNumberReference other)
		{
			if ((!IsCorpusReference && !other.IsCorpusReference) ||
				(IsCorpusReference && other.IsCorpusReference))
			{
				// The base. call is needed for the same reason as in ComparePastEndTo: the
				// override below would recurse.
				return base.ComparePastEndToPastEndCore(other);
			}
			else
			{
				int n = StringUtility.CompareByCodePoint(CorpusIdentifier, other.CorpusIdentifier);

				if (n == 0)
				{
					// Within the same corpus, the end of the corpus follows the end of any of its
					// words, so the corpus side sorts after.
					n = IsCorpusReference ? 1 : -1;
				}

				return n;
			}
		}

		/// <inheritdoc/>
		protected override int ComparePastEndToCore(StringReference other)
		{
			// The cast throws InvalidCastException for any StringReference that is not a
			// WordNumberReference.
			return ComparePastEndTo((WordNumberReference)other);
		}

		/// <inheritdoc/>
		protected override int ComparePastEndToPastEndCore(StringReference other)
		{
			return ComparePastEndToPastEnd((WordNumberReference)other);
		}

		private const char CPartDivider = '/';

		#region Data Encoding Logic

		internal WordNumberReference(WordNumberDataType dt, string value)
			: base(dt, value)
		{
			// Values without '/' are rejected with FormatException, so every constructed instance
			// has both parts set.
			ParseValue();
		}


		/// <summary>
		/// Performs .NET deserialization of this instance.
		/// </summary>
		/// <param name="info">Serialization information to use.</param>
		/// <param name="context">Context information to use.</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private WordNumberReference(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Deserialization rebuilds both parts from Value, so they are never stored separately.
			ParseValue();
		}


		internal static bool IsValidWordNumberReference([DisallowNull] string value)
		{
			// This is the same rule ParseValue enforces, so TryCreateReferenceCore returns null
			// for values the constructor would reject.
			return (value != null) && (value.IndexOf(CPartDivider) != -1);
		}

		private void ParseValue()
		{
			bool found = false;

			if (Value != null)
			{
				// The split is at the first '/'. Later dividers stay in WordNumberData, so "a/b/c"
				// gives corpus "a" and data "b/c".
				int idx = Value.IndexOf(CPartDivider);

				if (idx != -1)
				{
					CorpusIdentifier = Value.Substring(0, idx);
					WordNumberData = Value.Substring(idx + 1);
					found = true;
				}
			}

			if (!found)
			{
				throw new FormatException(StringUtility.FormatInvariant("Invalid word number reference: \"{0}\"", Value));
			}
		}

		private enum SaveToBytesState
		{
			None = 0,
			FirstNumber = 1,
			PeriodPrefix = 2,
			ColonPrefix = 3,
			Success = 4,
		}

		/// <summary>
		/// Adds the given value to the <paramref name="output"/>, using 7-bit encoding (the most
		/// significant bit is set in every byte but the terminating one).  A value below 128 is
		/// written with its most significant bit set, followed by a zero byte.
		/// </summary>
		private static void Write7BitEncodedInt(List<byte> output, uint value)
		{
			// Small values still take two bytes, the first with its high bit set and a zero byte
			// after, so the compact form always starts with a high bit set; for example, 5 becomes
			// 85 00.
			if (value <= 0x7F)
			{
				output.Add(unchecked((byte)(value | 0x80)));
				output.Add(0x00);
				return;
			}

			while (value > 0x7F)    // 127
			{
				// The low seven bits are written first; for example, 300 becomes AC 02.
				output.Add(unchecked((byte)(value | 0x80)));
				value >>= 7;
			}

			output.Add(unchecked((byte)value));
		}

		#endregion
	}
}
