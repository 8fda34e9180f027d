/*
 * Maps a nine-level reference to and from a compact dotted string. Some levels are hidden flags
 * that the text form implies but never writes out. Field 1 marks the appendix: value 2 is shown as
 * a leading "a", and any other value is left out. Fields 3, 5 and 7 are flags that say whether the
 * next field is written as a letter numeral. Parsing puts the implied values back so the array
 * lines up with the hierarchy again. DeterminePointRenderCase uses the same field-1 test to add an
 * appendix variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class ManualOfPalestinianAramaicTextsDataType : GrammarDrivenDataTypeBase
	{
		public ManualOfPalestinianAramaicTextsDataType(string strName) : base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			ManualOfPalestinianAramaicTextsDataType result = new ManualOfPalestinianAramaicTextsDataType(strName);
			result.Initialize();

			return result;
		}

		protected override string[] StartHierarchy => new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7", "start-field8", "start-field9" };

		protected override string[] EndHierarchy => new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7", "end-field8", "end-field9" };

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint  point)
		{
			StringBuilder  sb = new StringBuilder();

			sb.Append(base.DeterminePointRenderCase(point));

			// Requiring more than one value means a point that holds only field 1 gets no appendix
			// suffix.
			if (point.Values.Count > 1 && point.Values[0] == 2) // Appendix
				sb.Append("appendix");

			return sb.ToString();
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			List<string>     lstFields = new List<string>();
			// Set by a flag field with value 1 and cleared once the next written field uses it.
			// The flag applies only to the field right after it.
			bool             bAlities = false;
			for (int i = 0; i < point.Values.Count; ++i)
			{
				int nVal = point.Values[i];

				if (i == 0) // start-field1
				{
					if (nVal == 2)
						lstFields.Add("a");
				}
				else if (m_alphaFlagFields.Contains(i+1))
				{
					if (nVal == 1)
						bAlities = true;
				}
				else if (bAlities) 
				{
					lstFields.Add(AlphabeticNumerals.ToLowerCaseString(nVal));
					bAlities = false;
				}
				else
					lstFields.Add(nVal.ToString());
			}
			return StringUtility.Join(lstFields, ".");
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			string  strValue = segData.ToString();

			// Restores field 1 first, so the token count below starts at this value. For example,
			// "3.5.b" becomes "1.3.5.b".
			if (StringUtility.StartsWithOrdinal(strValue, "a."))
				strValue = "2." + strValue.Substring(2);
			else
				strValue = "1." +  strValue;

			int fieldCounter = 0;
			strValue = s_fieldMatch.Replace(strValue, delegate(Match match) {
				string strVal = match.Value;
				// Tokens 3 to 5 are the displayed fields that follow flag positions 3, 5 and 7.
				// Continuing the example, "5" becomes "0.5" and "b" becomes "1." plus its integer.
				// The result is fields 1, 3, 0, 5, 1 and that integer.
				if (++fieldCounter >= 3 && fieldCounter <= 5)
				{
					if (Regex.IsMatch(strVal, @"^\d+$"))
						strVal = "0." + strVal;
					else
						strVal = "1." + AlphabeticNumerals.ToInteger(strVal).ToString();
				}
				return strVal;
			});

			string[] astrFields = strValue.Split(m_referenceSeparator);
			return astrFields.Select(x => Convert.ToInt32(x)).ToArray();
		}


		readonly char[]  m_referenceSeparator = ".".ToCharArray();
		/// <summary>
		/// Flag positions counted from 1, matched against i+1 above.
		/// </summary>
		readonly int[]   m_alphaFlagFields = new int[] { 3, 5, 7 };

		static readonly Regex s_fieldMatch = new Regex(@"\w+");
	}
}
