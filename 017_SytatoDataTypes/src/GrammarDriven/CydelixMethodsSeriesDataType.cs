/*
 * Describes a five-level reference made of dot-separated fields. PointToStringData writes each
 * value as decimal, except the fifth, which it writes as a lowercase alphabetic numeral.
 * PointValuesFromStringData reverses this, but it does not use the field's position. It checks
 * what each field contains and decodes it to match. Start and end points share the same field
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class CydelixMethodsSeriesDataType : GrammarDrivenDataTypeBase
	{
		public CydelixMethodsSeriesDataType(string strName) : base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			CydelixMethodsSeriesDataType result = new CydelixMethodsSeriesDataType(strName);
			result.Initialize();

			return result;
		}

		protected override string[] StartHierarchy => new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };

		protected override string[] EndHierarchy => new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			List<string>     lstFields = new List<string>();
			for (int i = 0; i < point.Values.Count; ++i)
			{
				int nVal = point.Values[i];

				// Only index 4, the last of the five levels, is written alphabetically. A point
				// with fewer than five values is therefore all digits.
				if (i == 4) // start-field5
				{
					lstFields.Add(AlphabeticNumerals.ToLowerCaseString(nVal));
				}
				else
					lstFields.Add(nVal.ToString());
			}
			return StringUtility.Join(lstFields, ".");
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			string[] astrFields = segData.ToString().Split(m_referenceSeparator);
			return astrFields.Select(delegate (string field)
			{
				// A field counts as alphabetic if it has at least one non-numeric character, at
				// any position. An empty field, such as one from "3..4", has no characters, so it
				// goes to Convert.ToInt32, which throws a FormatException.
				if (field.ToCharArray().Any(delegate (char ch) { return Char.IsNumber(ch) == false; }))
				{
					return AlphabeticNumerals.ToInteger(field);
				}
				else
				{
					return Convert.ToInt32(field);
				}
			}
			).ToArray();
		}

		/// <summary>
		/// Kept as a char array because that is the form string.Split takes.
		/// </summary>
		readonly char[]  m_referenceSeparator = ".".ToCharArray();
	}
}
