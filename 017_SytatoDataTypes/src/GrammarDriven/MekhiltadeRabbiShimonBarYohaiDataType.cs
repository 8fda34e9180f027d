/*
 * Handles a four-level reference such as "12.3.4.b". The first three values are decimal and the
 * fourth is a lowercase alphabetic numeral. PointToStringData and PointValuesFromStringData mirror
 * each other: each writes or reads a leading prefix of the levels, so a shorter point like "12.3"
 * round-trips. DeterminePointRenderCase adds a named-section suffix picked from the range that
 * contains the first value. Values outside 1 to 86 get no suffix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class MekhiltadeRabbiShimonBarYohaiDataType : GrammarDrivenDataTypeBase
	{
		public MekhiltadeRabbiShimonBarYohaiDataType(string strName) : base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			MekhiltadeRabbiShimonBarYohaiDataType result = new MekhiltadeRabbiShimonBarYohaiDataType(strName);
			result.Initialize();

			return result;
		}

		protected override string[] StartHierarchy => new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };

		protected override string[] EndHierarchy => new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };

		/// <summary>
		/// Start and end field names are listed in pairs for each level.
		/// </summary>
		protected override string[] LinkedFields => new string[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3", "start-field4", "end-field4" };

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));

			// Only the first value chooses the section. For example, 30 falls in 27–36 and adds
			// "shirata". No other level affects the render case.
			int Chapter = point.Values[0];

			if (Chapter >= 1 && Chapter <= 2) // Sanya
				sb.Append("sanya");
			else if (Chapter >= 3 && Chapter <= 19) // Pisha
				sb.Append("pisha");
			else if (Chapter >= 20 && Chapter <= 26) // Beshallah
				sb.Append("beshallah");
			else if (Chapter >= 27 && Chapter <= 36) // Shirata
				sb.Append("shirata");
			else if (Chapter >= 37 && Chapter <= 43) // VaYassa
				sb.Append("vayassa");
			else if (Chapter >= 44 && Chapter <= 47) // Amalek
				sb.Append("amalek");
			else if (Chapter >= 48 && Chapter <= 57) // Bahodesh
				sb.Append("bahodesh");
			else if (Chapter >= 58 && Chapter <= 75) // Nezikin
				sb.Append("nezikin");
			else if (Chapter >= 76 && Chapter <= 83) // Kaspa
				sb.Append("kaspa");
			else if (Chapter >= 84 && Chapter <= 86) // Shabbata
				sb.Append("shabbata");
				
			return sb.ToString();
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder           sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection
									values = point.Values;
			int                     nValues = values.Count;
		  
			// The nested checks write only as many levels as the point holds, joined by dots. Only
			// the fourth level goes through AlphabeticNumerals.
			if (nValues > 0)
			{
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
				if (nValues > 1)
				{
					sb.Append("."); 
					sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
					if (nValues > 2)
					{
						sb.Append(".");
						sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
						if (nValues > 3)
						{
							sb.Append(".");
							sb.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
						}
					}
				}
			}
			return sb.ToString();

		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int>  lstValues = new List<int>();

			// The nested optional groups accept only a prefix of the levels. A later segment can
			// match only if every earlier one did, so "12.3.b" fails because the third segment
			// must be digits.
			Match match = s_reMiddleAssyrianLawsDataTypeReference.Match(segData.ToString());
			if (!match.Success)
			{
				// The message quotes segData.Owner, the full string that owns the segment, and not
				// only the segment.
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}
			
			if (match.Groups["segment1"].Success)
			{
				// NumberStyles.None has already been limited to plain digits by the regex. Digit
				// runs too large for Int32 still throw an OverflowException here.
				lstValues.Add(Int32.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment2"].Success)
			{
				lstValues.Add(Int32.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment3"].Success)
			{
				lstValues.Add(Int32.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment4"].Success)
			{
				lstValues.Add(AlphabeticNumerals.ToInteger(match.Groups["segment4"].Value));
			}

			return lstValues.ToArray();
		}

		/// <summary>
		/// ExplicitCapture means only the named segment groups capture. IgnorePatternWhitespace
		/// allows the layout and the inline # comments.
		/// </summary>
		static readonly Regex  s_reMiddleAssyrianLawsDataTypeReference =
			new Regex(@"
							^							# assert at beginning of string
							(?'segment1'[0-9]+)			# segment1
							(\.							# (delimiter)
							(?'segment2'[0-9]+)			# segment2
							(\.							# (delimiter)
							(?'segment3'[0-9]+)			# segment3
							(\.							# (delimiter)
							(?'segment4'[a-z]+)			# segment4
							)?)?)?						# (end optional segments)
							$							# assert at end of string
						", RegexOptions.CultureInvariant
						 | RegexOptions.ExplicitCapture
						 | RegexOptions.IgnorePatternWhitespace);
	}
}
