using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes
{
	/// <summary>
	/// This class represents a numeric index, which is a range of ints.
	/// </summary>
	public abstract class NumericDataTypeBase : StandardRangedDataType<NumericReference, NumericReferencePoint, NumericReferenceRange>
	{
		#region Construction
		/// <summary>
		/// Initializes the instance.
		/// </summary>
		/// <param name="strName">the name of the data type.</param>
		protected NumericDataTypeBase(string strName) : base(strName)
		{
		}
		#endregion
		#region method

		#region CreateReference
		/// <summary>
		/// Creates a reference of this data type for the specified value.
		/// </summary>
		/// <param name="nValue">the value of this point.</param>
		/// <exception cref="ArgumentOutOfRangeException">If nValue is not within the range of the first and last values.</exception>
		/// <returns>The newly created point.</returns>
		public NumericReferencePoint CreateReference(int nValue)
		{
			return DoCreateReference(ThrowOnError.Throw, nValue);
		}
		/// <summary>
		/// Creates a reference of this data type for the specified value, returning null if nValue is not within the range of the first and last values.
		/// </summary>
		/// <param name="nValue">the value of this point.</param>
		/// <param name="reference">the reference, or null.</param>
		/// <returns>true if the value is within the range, false otherwise.</returns>
		public bool TryCreateReference(int nValue, out NumericReferencePoint reference)
		{
			return (reference = DoCreateReference(ThrowOnError.Return, nValue)) != null;
		}
		#endregion

		#region GetSortKeyCore
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		public override int? MaxSortKeyLength
		{
			get
			{
				// we compose.  First, we have to match a full 'int', which would be a fixed form sort key for int 
				// conversion.
				int nIntLength = SortKeyUtility.MaxSortKeyLengthForInt32;

				// then we would have to match the actual int, which is up to...
				int nResult = nIntLength * 2;

				// plus the terminating zero byte.
				nResult++;

				// The bound is two fixed-length int keys plus one terminator, so with k bytes per
				// int it is 2k + 1.
				return nResult;
			}
		}

		/// <summary>
		/// Gets the first value in this numeric range.
		/// </summary>
		public int FirstValue
		{
			get
			{
				return m_nFirstValue;
			}
		}
		/// <summary>
		/// Gets the last value in this numeric range.
		/// </summary>
		public int LastValue
		{
			get
			{
				return m_nLastValue;
			}
		}
		#endregion

		#region CreateMergedReferenceRange
		/// <summary>
		/// Overridden - The two points were already determined to be consecutive, so we merge them into the result.
		/// </summary>
		/// <param name="ptOne">first point.</param>
		/// <param name="ptTwo">second point.</param>
		/// <returns>the merged reference range.</returns>
		protected override NumericReferenceRange CreateMergedReferenceRange(NumericReferencePoint ptOne, NumericReferencePoint ptTwo)
		{
			return CreateReferenceRange(ptOne, ptTwo);
		}
		#endregion

		#region AreConsecutive
		/// <summary>
		/// Overridden - Determines if the two points are consecutive.
		/// </summary>
		protected override bool AreConsecutive(NumericReferencePoint ptOne, NumericReferencePoint ptTwo)
		{
			// This guards ptOne.Value + 1, which at int.MaxValue would wrap to int.MinValue in the
			// default unchecked context. Order matters: 4 then 5 is consecutive, 5 then 4 is not.
			Verify.IsTrue(ptOne.Value != int.MaxValue);
			return ptOne.Value + 1 == ptTwo.Value;
		}
		#endregion

		#region DeterminePointRenderCase
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericReferencePoint point)
		{
			// Zero gets its own render case name; every other value uses the empty default case.
			if (point.Value == 0)
			{
				return "zero";
			}
			return "";
		}
		#endregion

		#region GetFormatProvider
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
            IFormatProvider fp = infoCulture.Culture.FormatCultureInfo;

			// Roman numeral formatting is layered over the culture's provider, and the title table
			// over that.
			fp = RomanNumerals.GetFormatProvider(fp);
			fp = GetTitleTableFormatProvider(style, infoCulture, fp);
			return fp;
		}
		#endregion

		#region GetPointRenderValues
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override object[] GetPointRenderValues(NumericReferencePoint point)
		{
			return new object[] { String.Empty, point.Value };
		}
		#endregion

		#region PointToStringData
		/// <summary>
		/// Overridden - Returns the grid value for the point.
		/// </summary>
		protected override string PointToStringData(NumericReferencePoint point)
		{
			// PointFromStringData reads this back with NumberStyles.None, which accepts bare
			// digits only.
			return point.Value.ToString(CultureInfo.InvariantCulture);
		}
		#endregion

		#region ReadSpecializedDataTypeInfo
		/// <summary>
		/// Overridden - Reads the value-range from the specialized xml.
		/// </summary>
		protected override void ReadSpecializedDataTypeInfo(IEnumerator<XmlReader> seqInfo)
		{
			using (XmlReader xr = seqInfo.Current)
			{
				// The expected shape is a values element with exactly one value-range child
				// carrying first and last attributes.
				Verify.IsTrue(xr.LocalName == "values");

				using (var seqValues = xr.ReadChildNodes())
				using (var seqValuesStore = seqValues.GetEnumerator())
				{
					Verify.IsTrue(seqValuesStore.MoveNext());

					using (XmlReader xrValueRange = seqValuesStore.Current)
					{
						Verify.IsTrue(xrValueRange.LocalName == "value-range");

						// A missing or non-digit attribute parses to null, and .Value then throws
						// InvalidOperationException. NumberStyles.None also rules out negative
						// bounds.
						m_nFirstValue = ParseAttributeValueInteger(xrValueRange.GetAttribute("first", ""))
							.Value;
						m_nLastValue = ParseAttributeValueInteger(xrValueRange.GetAttribute("last", ""))
							.Value;
					}

					Verify.IsFalse(seqValuesStore.MoveNext());
				}
			}
			// move to the next one.
			Verify.IsTrue(seqInfo.MoveNext());
		}
		#endregion

		#region CreateReferenceRangeCore
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override NumericReferenceRange CreateReferenceRangeCore(ThrowOnError throws, NumericReferencePoint refStart, NumericReferencePoint refEnd)
		{
			NumericReferenceRange rr = new NumericReferenceRange();
			// might return false if start is greater than end, or if a data error is detected.
			if (!rr.TryInitialize(throws, refStart, refEnd))
			{
				// for throws == throw, TryInitialize never returns false, it throws.
				return null;
			}
			return rr;
		}
		#endregion

		#region PointFromString
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override NumericReferencePoint PointFromStringData(StringSegment segData)
		{
			// if this exception is firing, then the SaveReferenceToString methods
			// have become out of sync with the PointFromString methods.
			int nData;
			// Only digits are accepted: a sign, spaces or a value above int.MaxValue fail here.
			if (!Int32.TryParse(segData.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out nData))
			{
				throw new FormatException
				(
					StringUtility.FormatInvariant
					(
						"The string '{0}' has an invalid format.",
						segData.Owner
					)
				);
			}
			// A parsed value outside FirstValue..LastValue is reported as the same format error.
			NumericReferencePoint point = DoCreateReference(ThrowOnError.Return, nData);
			if (point == null)
			{
				throw new FormatException
				(
					StringUtility.FormatInvariant
					(
						"The string '{0}' has an invalid format.",
						segData.Owner
					)
				);
			}
			return point;
		}
		#endregion

		#region BuildParsedReferenceCore
		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override NumericReferencePoint BuildParsedReference(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			object strNode;
			if (!listFields.TryGetValue("value", out strNode))
			{
				return null;
			}

			int nData;
			// The field may already be a boxed int, or anything whose text is bare digits.
			// Int32.Parse throws on any other text, whereas an out-of-range number returns null
			// below.
			if (strNode is int)
			{
				nData = (int)strNode;
			}
			else
			{
				nData = Int32.Parse(strNode.ToString(), NumberStyles.None, CultureInfo.InvariantCulture);
			}
			NumericReferencePoint dr;
			if (!TryCreateReference(nData, out dr))
			{
				return null;
			}
			return dr;
		}
		#endregion

		/// <summary>
		/// Overriden - See base class for details.
		/// </summary>
		protected override NumericReference LoadReferenceFromBytes(Byte[] aby, int nOffset, out int nBytesRead)
		{
			// The stream starts at nOffset, so its position after reading is the number of bytes
			// consumed.
			using (MemoryStream ms = new MemoryStream(aby, nOffset, aby.Length - nOffset))
			using (BinaryReader br = new BinaryReader(ms))
			{
				try
				{
					NumericReference result;
					// Tag 0 is a point with one 7-bit encoded value; any other tag is read as a
					// range with start and end.
					if (br.ReadByte() == 0)
					{
						result = CreateReference(br.Read7BitEncodedInt32());
					}
					else
					{
						result
							= CreateReferenceRange(CreateReference(br.Read7BitEncodedInt32()), CreateReference(br.Read7BitEncodedInt32()));
					}
					// A point 5 takes 2 bytes: the tag and one value byte.
					nBytesRead = (int)ms.Position;
					return result;
				}
				catch (Exception ex)
				{
					// Short input and values outside FirstValue..LastValue both surface as
					// FormatException, with the cause kept as the inner exception.
					throw new FormatException(Messages.InvalidLoadReferenceFormat, ex);
				}
			}
		}

		#region implementation
		#region implementation of SaveToBytes
		internal GetBytesResult ReferenceToBytes(NumericReference reference, Byte[] aby, int nOffset)
		{
			// The size is only the initial capacity. A 7-bit encoded Int32 takes at most 5 bytes,
			// so a point needs 1 + 5 and a range 1 + 10.
			using (var ms = new MemoryStream(reference.IsRange ? 11 : 6))
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				if (!reference.IsRange)
				{
					bw.Write((byte)0);
				}
				else
				{
					bw.Write((byte)1);
				}
				bw.Write7BitEncodedInt32(reference.StartPoint.Value);
				if (reference.IsRange)
				{
					bw.Write7BitEncodedInt32(reference.EndPoint.Value);
				}
				// GetBuffer may hold unused capacity beyond the data, so only ms.Length bytes are
				// copied.
				return ms.GetBuffer().CopyBytes(0, (int)ms.Length, aby, nOffset);
			}
		}
		#endregion

		#region implementation of ReadSpecializedDataTypeInfo
		static int? ParseAttributeValueInteger(string strValue)
		{
			int nValue;
			if (!Int32.TryParse(strValue, NumberStyles.None, CultureInfo.InvariantCulture, out nValue))
			{
				return null;
			}
			return nValue;
		}
		#endregion

		NumericReferencePoint DoCreateReference(ThrowOnError throws, int nValue)
		{
			// Bounds are inclusive: with first 1 and last 10, both 1 and 10 are accepted, while 0
			// and 11 are not. Both fields are 0 until ReadSpecializedDataTypeInfo runs, so before
			// then only 0 passes.
			if (nValue < m_nFirstValue)
			{
				if (throws == ThrowOnError.Throw)
				{
					throw new ArgumentOutOfRangeException("nValue");
				}
				return null;
			}
			if (nValue > m_nLastValue)
			{
				if (throws == ThrowOnError.Throw)
				{
					throw new ArgumentOutOfRangeException("nValue");
				}
				return null;
			}
			return new NumericReferencePoint(this, nValue);
		}
		#endregion

		#region fields and properties
		int m_nFirstValue;
		int m_nLastValue;
		#endregion
		#endregion
	}
}
