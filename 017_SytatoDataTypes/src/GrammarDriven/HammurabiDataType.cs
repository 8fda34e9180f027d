using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Reference format whose two segments may each be a number or letters, stored as a type/value
	/// pair per segment.
	/// </summary>
	public sealed class HammurabiDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Values here come in type/value pairs, so the second-level check reads the first pair's
		/// value: 0 and 300 get the prologue and epilogue cases regardless of whether the pair is a
		/// number or letters.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			if (point.Values.Count > 1)
			{
				if (point.Values[1] == 0)
					return "prologue";
				else if (point.Values[1] == 300)
					return "epilogue";
			}

			return base.DeterminePointRenderCase(point);
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var output = new System.Text.StringBuilder();

			NumericHierarchyReferencePointValueCollection values = point.Values;
			int numValues = values.Count;

			//	values will be an array containing pairs of numbers identifying
			//  the location of this point.  The type (number = 0, letters = 1)
			//  is indicated in the first value of the pair and the current val-
			//  ue is in the second position.
			//
			if (values[0] == 0)
				output.Append(values[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
			else if (values[0] == 1)
				output.Append(values[1].ToLowerCaseString());

			// More than two values means a second pair exists; a lone trailing value without its
			// type would be read out of range.
			if (numValues > 2)
			{
				output.Append(".");

				//	There is also a second pair of numbers that follow the first
				//  to identify the second part of the number.
				//
				if (values[2] == 0)
					output.Append(values[3].ToString(System.Globalization.CultureInfo.InvariantCulture));
				else if (values[2] == 1)
					output.Append(values[3].ToLowerCaseString());
			}

			return output.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var ret = new List<int>();
			// Without IgnoreCase only lower-case letters match. The pattern allows a trailing dot
			// with no second segment, e.g. "12.", which yields only the first pair.
			Match match = s_reHammurabiDataTypeReference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			//	We encode the string into an array containing pairs of numbers.
			//	Each pair identifies a type and a value.  The type is fixed as
			//	available so that when parsing we know what to look for next.
			//
			if (match.Groups["segment1number"].Success)
			{
				ret.Add(0);
				// NumberStyles.None rejects signs and whitespace; the regex already limits this to
				// digits, so only very long runs can fail, by overflow.
				ret.Add(int.Parse(match.Groups["segment1number"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment1letter"].Success)
			{
				ret.Add(1);
				ret.Add(Numerals.AlphabeticNumerals.ToInteger(match.Groups["segment1letter"].Value));
			}

			if (match.Groups["segment2number"].Success)
			{
				ret.Add(0);
				ret.Add(int.Parse(match.Groups["segment2number"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment2letter"].Success)
			{
				ret.Add(1);
				ret.Add(Numerals.AlphabeticNumerals.ToInteger(match.Groups["segment2letter"].Value));
			}

			// Unlike the sibling formats, no trailing zeros are trimmed: the type codes are
			// positional, and dropping a 0 value would break the pairing.
			return ret.ToArray();
		}

		public HammurabiDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new HammurabiDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
		}

		protected override string[] LinkedFields
		{
			// Start and end fields are linked level by level, covering both halves of each
			// type/value pair.
			get { return new string[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3", "start-field4", "end-field4" }; }
		}

		private static readonly Regex s_reHammurabiDataTypeReference =
			new Regex(@"^((?'segment1number'[0-9]+)|(?'segment1letter'[a-z]+))(\.((?'segment2number'[0-9]+)|(?'segment2letter'[a-z]+))?)?$",
				RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
	}
}
