/*
 * Converts a three-level reference of the form letter.number.letter, such as "b.12.c". The first
 * and third levels are lowercase alphabetic numerals, and the middle level is decimal. Writing and
 * parsing handle the same leading prefix of levels, so "b" and "b.12" are also valid. A point
 * whose first value is 85 gets a separate render case. Start and end fields are linked level by
 * level.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class MiddleAssyrianLawsDataType : GrammarDrivenDataTypeBase
	{
		public MiddleAssyrianLawsDataType(string strName) : base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			MiddleAssyrianLawsDataType result = new MiddleAssyrianLawsDataType(strName);
			result.Initialize();

			return result;
		}

		protected override string[] StartHierarchy => new string[] { "start-field1", "start-field2", "start-field3" };

		protected override string[] EndHierarchy => new string[] { "end-field1", "end-field2", "end-field3" };

		protected override string[] LinkedFields => new string[] { "start-field1", "end-field1", "start-field2", "end-field2", "start-field3", "end-field3" };

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));

			// The count check stops an empty point from being indexed.
			if (point.Values.Count >= 1 && point.Values[0] == 85) // start-field1: currentChapter
				sb.Append("typeCG");
			
				
			return sb.ToString();
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder           sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection
									values = point.Values;
			int                     nValues = values.Count;
		  
			// The nested checks write only the levels present, using letters for levels 1 and 3.
			if (nValues > 0)
			{
				sb.Append(AlphabeticNumerals.ToLowerCaseString(values[0]));
				if (nValues > 1)
				{
					sb.Append("."); 
					sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
					if (nValues > 2)
					{
						sb.Append(".");
						sb.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
					}
				}
			}
			return sb.ToString();

		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int>  lstValues = new List<int>();

			// The regex allows lowercase letters only. Uppercase or mixed forms such as "B.12"
			// throw a FormatException.
			Match match = s_reMiddleAssyrianLawsDataTypeReference.Match(segData.ToString());
			if (!match.Success)
			{
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}
			
			// Groups are read in order. A missing later group shortens the array and never leaves
			// a gap. For example, "b.12" gives two values.
			if (match.Groups["segment1"].Success)
			{
				lstValues.Add(AlphabeticNumerals.ToInteger(match.Groups["segment1"].Value));
			}
			if (match.Groups["segment2"].Success)
			{
				// The regex has already limited this to digits. A value too large for Int32 still
				// throws an OverflowException.
				lstValues.Add(Int32.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment3"].Success)
			{
				lstValues.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3"].Value));
			}

			return lstValues.ToArray();
		}

		/// <summary>
		/// Three levels with the last two optional. A subparagraph can appear only after a
		/// paragraph.
		/// </summary>
		static readonly Regex  s_reMiddleAssyrianLawsDataTypeReference =
			new Regex(@"
							^							# assert at beginning of string
							(?'segment1'[a-z]+)			# section
							(\.							# (delimiter)
							(?'segment2'[0-9]+)			# paragraph
							(\.							# (delimiter)
							(?'segment3'[a-z]+)			# subparagraph
							)?)?						# (end optional segments)
							$							# assert at end of string
						", RegexOptions.CultureInvariant
						 | RegexOptions.ExplicitCapture
						 | RegexOptions.IgnorePatternWhitespace);
	}
}
