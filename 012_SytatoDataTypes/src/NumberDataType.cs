using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;
namespace Sytato.DataTypes
{
	/// <summary>
	/// This class represents a data type that is a decimal number.
	/// </summary>
	public sealed class NumberDataType : StandardRangedDataType<NumberReference, NumberReferencePoint, NumberReferenceRange>
	{
		#region Construction

		#region static methods
		/// <summary>
		/// Creates an instance of this class.
		/// </summary>
		/// <param name="dtm">the data type manager for this component.</param>
		/// <param name="strName">the name of this data type.</param>
		/// <returns>the instantiated data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			NumberDataType dt = new NumberDataType(strName);
			dt.Initialize();
			return dt;
		}
		#endregion
		#endregion

		#region methods
		/// <summary>
		/// Creates a reference of this data type for the specified value.
		/// </summary>
		/// <param name="fData">the value of this point.</param>
		/// <returns>The newly created point.</returns>
		public NumberReferencePoint CreateReference(double fData)
		{
			return DoCreateReference(ThrowOnError.Throw, fData);
		}
		#endregion

		#region inherited
		/// <include file='SPC.xml' path='SPC/Manual[@key="DataType.MaxSortKeyLength"]/*'/>
		public override int? MaxSortKeyLength
		{
			get
			{
				return null;
			}
		}

		#region Range related methods
		/// <summary>
		/// Overridden - The two points were already determined to be consecutive, so we merge them into the result.
		/// </summary>
		/// <param name="ptOne">first point.</param>
		/// <param name="ptTwo">second point.</param>
		/// <returns>the merged reference range.</returns>
		protected override NumberReferenceRange CreateMergedReferenceRange(NumberReferencePoint ptOne, NumberReferencePoint ptTwo)
		{
			return CreateReferenceRange(ptOne, ptTwo);
		}

		/// <summary>
		/// Determines if the two points determine a range that has consumed every value between.
		/// </summary>
		/// <param name="ptOne">The reference point to consider as the start.</param>
		/// <param name="ptTwo">The reference point to consider as the end.</param>
		/// <returns>true if they are consecutive, false otherwise.</returns>
		protected override bool AreConsecutive(NumberReferencePoint ptOne, NumberReferencePoint ptTwo)
		{
			// decimal numbers are not enumerable as consecutive pairs.
			return false;
		}
		#endregion
		#endregion

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override NumberReferenceRange CreateReferenceRangeCore(ThrowOnError throws, NumberReferencePoint refStart, NumberReferencePoint refEnd)
		{
			NumberReferenceRange rr = new NumberReferenceRange();
			// might return false if start is greater than end, or if a data error is detected.
			if (!rr.TryInitialize(throws, refStart, refEnd))
			{
				// for throws == throw, TryInitialize never returns false, it throws.
				return null;
			}
			return rr;
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
            return infoCulture.Culture.FormatCultureInfo;
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override object[] GetPointRenderValues(NumberReferencePoint point)
		{
			return new object[] { point.Value };
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override string PointToStringData(NumberReferencePoint point)
		{
			// this mechanism preserves all information.
			return
				StringUtility.FormatInvariant
				(
					"{0:r}",
					point.Value
				);
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override NumberReferencePoint PointFromStringData(StringSegment segData)
		{
			NumberReferencePoint dr = null;
			double f;
			// Invariant culture with NumberStyles.Float matches the round-trip text from
			// PointToStringData, so exponent forms such as 1.5E-07 read back. Thousands separators
			// are rejected.
			if (Double.TryParse(segData.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			{
				// DoCreateReference accepts every double, so dr stays null only when the text does
				// not parse.
				dr = DoCreateReference(ThrowOnError.Return, f);
			}
			if (dr == null)
			{
				// The message quotes segData.Owner, the whole string the segment was cut from, not
				// just the segment.
				throw new FormatException
				(
					StringUtility.FormatInvariant
					(
						"The string '{0}' has an invalid format.",
						segData.Owner
					)
				);
			}
			return dr;
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override int FindRangeSplitFromStringData(StringSegment segData)
		{
			Match match = segData.Match(s_reSeparatorHyphen);
			if (!match.Success)
			{
				return -1;
			}
			// The match position counts from the start of the owner string, so subtracting the
			// segment offset makes the split relative to the segment. -1 reports that no separator
			// was found.
			return match.Index - segData.Offset;
		}

		/// <summary>
		/// Overridden - See base class for details.
		/// </summary>
		protected override NumberReferencePoint BuildParsedReference(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			// the context does not matter for this parsing.

			object objVal;
			if (listFields.TryGetValue("value", out objVal))
			{
				// Unboxing requires the "value" field to hold a boxed double; any other boxed type
				// throws InvalidCastException.
				return DoCreateReference(ThrowOnError.Return, (double) objVal);
			}
			return null;
		}

		/// <summary>
		/// Overriden - See base class for details.
		/// </summary>
		protected override NumberReference LoadReferenceFromBytes(Byte[] aby, int nOffset, out int nBytesRead)
		{
			// An offset equal to the array length leaves no room for the tag byte, and this is
			// reported as a format error rather than an index error.
			if (nOffset == aby.Length)
			{
				throw new FormatException(Messages.InvalidLoadReferenceFormat);
			}
			NumberReference dr;
			// The first byte tags the layout written by SaveToBytes. 0 is a point followed by one
			// 8-byte double, and 1 is a range followed by start and end doubles. Any other tag is
			// rejected.
			switch (aby[nOffset])
			{
				case 0:
				{
					// A point needs the tag plus 8 bytes, 9 in all; shorter input is a format
					// error.
					if (((aby.Length - nOffset) >= 9)
						&& ((aby[nOffset] == 0))) // point
					{
						dr = CreateReference(BitConverter.ToDouble(aby, nOffset + 1));
						nBytesRead = 9;
						break;
					}
					throw new FormatException(Messages.InvalidLoadReferenceFormat);
				}
				case 1:
				{
					// A range needs the tag plus two 8-byte doubles, 17 in all; shorter input is a
					// format error.
					if (((aby.Length - nOffset) >= 17)
						&& ((aby[nOffset] == 1))) // range
					{
						dr
							= CreateReferenceRange
							(
								CreateReference(BitConverter.ToDouble(aby, nOffset + 1)),
								CreateReference(BitConverter.ToDouble(aby, nOffset + 1 + 8))
							);
						nBytesRead = 17;
						break;
					}
					throw new FormatException(Messages.InvalidLoadReferenceFormat);
				}
				default:
				{
					throw new FormatException(Messages.InvalidLoadReferenceFormat);
				}
			}
			return dr;
		}

		#region implementation
		/// <summary>
		/// Matches the hyphen that separates two numbers. A hyphen at the start (a leading minus)
		/// or right after e or E (an exponent sign) is skipped. For "1e-5-3" the match is at index
		/// 4, which splits into "1e-5" and "3".
		/// </summary>
		static readonly Regex s_reSeparatorHyphen = new Regex(@"(?<![eE]|^)\-");

		NumberDataType(string strName) : base(strName)
		{
		}

		/// <summary>
		/// Every double becomes a point, including infinities and NaN, so this never returns null.
		/// </summary>
		NumberReferencePoint DoCreateReference(ThrowOnError throws, double fData)
		{
			return new NumberReferencePoint(this, fData);
		}

		#endregion
	}
}
