/*
 * Converts references of one to six numeric parts, plus an optional repeated-letter part, between
 * text and an integer array. It also registers grammar terminals for repeated-letter labels.
 * PointValuesFromStringData parses each matched part in order into one value, turning the letter
 * part into an integer with AlphabeticNumerals. PointToStringData joins the values with dots and
 * writes only the seventh as lowercase letters. DeterminePointRenderCase appends a suffix chosen
 * by the first value. Create runs Initialize on each new instance before returning it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class JerusalemTalmudDataType : GrammarDrivenDataTypeBase
	{
		#region Custom Methods

		
		/// <summary>
		/// Called to create the grammar elements defined in this class.
		/// </summary>
		/// <param name="dictElements">
		/// The dictionary to which the grammar elements should be added.
		/// </param>
		/// <param name="culture">
		/// The culture to be used in constructing the terminal grammar elements.
		/// </param>
		protected override void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
		{
			// The first delegate builds the result, tagged RomanUpper and valued by
			// AlphabeticNumerals.ToInteger; the second decides whether the string is accepted.
			// Dictionary.Add throws ArgumentException if this key is already present.
			dictElements.Add("upper-letter-extended", new Terminal<string, GrammarParsingResult>(delegate(string str)
			{
				return new GrammarParsingResult(str) { NumberStyle = NumberStyle.RomanUpper, NumericValue = AlphabeticNumerals.ToInteger(str) };
			}, delegate(string str)
			{
				// The backreference requires every character to equal the first, so "A", "AA" and
				// "AAA" pass. "AB" fails, "AAAA" is too long, and an empty string has no letter to
				// match.
				return str.Length <= 3 && Regex.IsMatch(str, "^([A-Z])\\1*$");
			}, "upper-letter-extended"));

			dictElements.Add("lower-letter-extended", new Terminal<string, GrammarParsingResult>(delegate(string str)
			{
				return new GrammarParsingResult(str) { NumberStyle = NumberStyle.RomanLower, NumericValue = AlphabeticNumerals.ToInteger(str) };
			}, delegate(string str)
			{
				// The same rule applies in lowercase: "ccc" passes and "cd" fails, and the result
				// is tagged RomanLower.
				return str.Length <= 3 && Regex.IsMatch(str, "^([a-z])\\1*$");
			}, "lower-letter-extended"));
		}
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));
			// A single-value point keeps the base case. Only first values 1, 2, 3, 4 and 6 add a
			// suffix; 5 and any other value leave the case unchanged.
			if (point.Values.Count > 1)
			{
				switch (point.Values[0])
				{
					case 1: sb.Append("zeraim"); break;
					case 2: sb.Append("moed"); break;
					case 3: sb.Append("nashim"); break;
					case 4: sb.Append("nezaqin"); break;
					case 6: sb.Append("toharot"); break;
				}
			}
			return sb.ToString();
		}

		#region Overrides
		
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection list = point.Values;
			int count = list.Count;
			if (count > 0)
			{
				sb.Append(list[0].ToString(CultureInfo.InvariantCulture));
				if (count > 1)
				{
					sb.Append(".");
					sb.Append(list[1].ToString(CultureInfo.InvariantCulture));
					if (count > 2)
					{
						sb.Append(".");
						sb.Append(list[2].ToString(CultureInfo.InvariantCulture));
						if (count > 3)
						{
							sb.Append(".");
							sb.Append(list[3].ToString(CultureInfo.InvariantCulture));
							if (count > 4)
							{
								sb.Append(".");
								sb.Append(list[4].ToString(CultureInfo.InvariantCulture));
								if (count > 5)
								{ 
									sb.Append(".");
									sb.Append(list[5].ToString(CultureInfo.InvariantCulture));
									// Indexes 0 to 5 are written as digits and index 6 as
									// lowercase letters, so [1, 2, 3, 4, 5, 6, L] renders
									// "1.2.3.4.5.6." followed by L in letters. Values past index 6
									// are ignored.
									if (count > 6)
									{
										sb.Append(".");
										sb.Append(list[6].ToLowerCaseString());
									}
								}
							}
						}
					}
				}
			}
			return sb.ToString();
		}

		#endregion
	

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> values = new List<int>();
			Match match = s_reJerusalemTalmudDataTypeReference.Match(segData.ToString());
			// Text that does not match in full throws a FormatException quoting segData.Owner. The
			// letter part is accepted only after all six numbers.
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (match.Groups["segment1"].Success) values.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment2"].Success) values.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment3"].Success) values.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment4"].Success) values.Add(int.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment5"].Success) values.Add(int.Parse(match.Groups["segment5"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment6"].Success) values.Add(int.Parse(match.Groups["segment6"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			// The pattern requires the letters to repeat one character, as the terminals above do
			// ("cc" is accepted, "cd" is not). AlphabeticNumerals.ToInteger turns the run into the
			// seventh value.
			if (match.Groups["letters"].Success) values.Add(AlphabeticNumerals.ToInteger(match.Groups["letters"].Value));
			return values.ToArray();
		}

		/// <summary>
		/// Initializes a new instance of the JerusalemTalmudDataType class
		/// with the specified name.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>
		public JerusalemTalmudDataType(string strName) : base(strName) { }

		/// <summary>
		/// Creates and initializes a new instance of this data type.
		/// </summary>
		/// <returns>A new instance of this data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			JerusalemTalmudDataType me = new JerusalemTalmudDataType(strName);
			me.Initialize();
			return me;
		}
		#endregion

		#region Profile
		protected override string[] StartHierarchy
		{
			get
			{
				// Seven names, matching the seven values of a full reference such as
				// "1.2.3.4.5.6.cc".
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7" };
			}
		}

		#endregion

		#region Regex patterns

		/// <summary>
		/// firstletter is a named group, so it still captures under ExplicitCapture and can feed
		/// the \k'firstletter' backreference.
		/// </summary>
		private static readonly Regex s_reJerusalemTalmudDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'segment4'[0-9]+)(\.(?'segment5'[0-9]+)(\.(?'segment6'[0-9]+)(\.(?'letters'(?'firstletter'[a-z])\k'firstletter'*))?)?)?)?)?)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

		#endregion
	}
}
