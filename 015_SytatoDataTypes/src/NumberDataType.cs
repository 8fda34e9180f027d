/*
 * A ranged data type whose points are double values, with ranges built from two such points.
 * Points are written to text in round-trip form, and a range's two points are split at a hyphen
 * that is not a sign or an exponent sign. In binary form a tag byte is followed by one double for
 * a point or two for a range, and LoadReferenceFromBytes reads back exactly what the reference
 * classes' SaveToBytes writes. Parsed references are built from a "value" field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	public sealed class NumberDataType : StandardRangedDataType<NumberReference, NumberReferencePoint, NumberReferenceRange>
	{
		#region building a NumberDataType (public)
		/// <summary>
		/// The private constructor is followed by Initialize, so every instance comes from this
		/// factory in an initialized state.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			NumberDataType dt = new NumberDataType(strName);
			dt.Initialize();
			return dt;
		}
		#endregion

		#region NumberReferencePoint creation (public)
		public NumberReferencePoint CreateReference(double fData)
		{
			return DoCreateReference(ThrowOnError.Yes, fData);
		}

		private NumberReferencePoint DoCreateReference(ThrowOnError throwOnError, double fData)
		{
			return new NumberReferencePoint(this, fData);
		}
		#endregion

		#region max sort key length (public)
		public override int? MaxSortKeyLength
		{
			get { return null; }
		}
		#endregion

		#region merging (protected)
		protected override NumberReferenceRange CreateMergedReferenceRange(NumberReferencePoint ptOne, NumberReferencePoint ptTwo)
		{
			return CreateReferenceRange(ptOne, ptTwo);
		}
		/// <summary>
		/// No two numeric points are ever reported as consecutive.
		/// </summary>
		protected override bool AreConsecutive(NumberReferencePoint ptOne, NumberReferencePoint ptTwo)
		{
			return false;
		}
		#endregion

		#region standard ranged references (protected)
		/// <summary>
		/// With ThrowOnError.No, a null or reversed pair gives null here instead of an exception.
		/// </summary>
		protected override NumberReferenceRange CreateReferenceRangeCore(ThrowOnError throws, NumberReferencePoint refStart, NumberReferencePoint refEnd)
		{
			NumberReferenceRange nrRange = new NumberReferenceRange();
			if (!nrRange.TryInitialize(throws, refStart, refEnd))
				return null;
			return nrRange;
		}
		#endregion

		#region Unicode rendering (protected)
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			// The culture's format settings are used whatever render style is asked for.
			return infoCulture.Culture.FormatCultureInfo;
		}
		#endregion

		#region string serialization (protected)
		protected override object[] GetPointRenderValues(NumberReferencePoint point)
		{
			return new object[] { point.Value };
		}

		protected override string PointToStringData(NumberReferencePoint point)
		{
			// The "r" format writes a double that parses back to the same value, so
			// PointFromStringData can restore it exactly.
			return StringUtility.FormatInvariant("{0:r}", point.Value);
		}

		protected override NumberReferencePoint PointFromStringData(StringSegment segData)
		{
			NumberReferencePoint pt = null;
			double dRead;
			// Parsing uses the invariant culture to match PointToStringData. Infinite values are
			// rejected with a FormatException.
			if (Double.TryParse(segData.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out dRead) && !Double.IsInfinity(dRead))
			{
                pt = DoCreateReference(ThrowOnError.No, dRead);
			}
			if (pt == null)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			return pt;
		}

		protected override int FindRangeSplitFromStringData(StringSegment segData)
		{
			Match match = segData.Match(s_reSeparatorHyphen);
			// The match index is taken as relative to the segment's owner string, so the segment
			// offset is subtracted. For "-1.5-2e-3", the hyphen at index 4 is the split, while the
			// leading sign and the hyphen after 'e' are skipped.
			return match.Success ? match.Index - segData.Offset : -1;
		}
		#endregion

		#region scanning for references (protected)
		protected override NumberReferencePoint BuildParsedReference(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			object dValue;
			if (listFields.TryGetValue("value", out dValue))
			{
				// The field is expected to hold a boxed double. The score is left unchanged.
				return DoCreateReference(ThrowOnError.No, (double) dValue);
			}
			return null;
		}
		#endregion

		#region loading from bytes

		protected override NumberReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			// Tag 0 needs 1+8 bytes for one double, and tag 1 needs 1+16 bytes for a start and an
			// end. Any other tag, or too few bytes, throws a FormatException. For example, at
			// offset 3 in a 12-byte array only 9 bytes remain, which is enough for a point but not
			// a range.
			if (nOffset == aby.Length)
				throw new FormatException(Messages.InvalidLoadReferenceFormat);
			byte bFormat = aby[nOffset];
			NumberReference numberReference;
			if (bFormat == 0 && aby.Length - nOffset >= 1 + 8)
			{
				numberReference = CreateReference(BitConverter.ToDouble(aby, nOffset + 1));
				nBytesRead = 1 + 8;
			}
			else if (bFormat == 1 && aby.Length - nOffset >= 1 + 16)
			{
				numberReference = CreateReferenceRange(CreateReference(BitConverter.ToDouble(aby, nOffset + 1)), CreateReference(BitConverter.ToDouble(aby, nOffset + 1 + 8)));
				nBytesRead = 1 + 16;
			}
			else
				throw new FormatException(Messages.InvalidLoadReferenceFormat);
			return numberReference;
		}
		#endregion

		#region construction / initialization (private)
		private NumberDataType(string strName)
			: base(strName)
		{
		}
		#endregion

		/// <summary>
		/// The lookbehind stops a hyphen from matching at the start of the text or right after 'e'
		/// or 'E', so negative numbers and exponents are not split.
		/// </summary>
		private static readonly Regex s_reSeparatorHyphen = new Regex(@"(?<![eE]|^)\-");
	}
}
