/*
 * Maps dotted references of up to eight levels to integer lists and back, and picks a render case
 * from the first level. PointValuesFromStringData matches the static regex. It turns digit runs
 * into integers and runs of one repeated lowercase letter into alphabetic values.
 * PointToStringData writes the values back with dots. Both keep the fifth value at index 4, where
 * a zero marks a missing letter run. The eight-field start and end hierarchies match those eight
 * values, and AddTerminals adds letter-run terminals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Wintellect.PowerCollections;
using Sytato.Globalization;
using Sytato.Utility;
using System.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class BabylonianTalmudDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// There are four numeric levels, an optional letter run, two more numeric levels and a
		/// final optional letter run. Each numeric level needs the numeric level before it. A run
		/// must repeat a single letter, so "aa" matches and "ab" does not.
		/// </summary>
		private static readonly Regex s_reBabylonianTalmudDataTypeReference = new Regex(
			"^" +
			@"(?'segment1'[0-9]+)" +
			@"(\." +
				@"(?'segment2'[0-9]+)" +
				@"(\." +
					@"(?'segment3'[0-9]+)" +
					@"(\." +
						@"(?'segment4'[0-9]+)" +
						@"(\." +
							@"(?'segment5'(?'firstverseletter'[a-z])\k'firstverseletter'*)" +
						@")?" +
						@"(\." +
							@"(?'segment6'[0-9]+)" +
							@"(\." +
								@"(?'segment7'[0-9]+)" +
								@"(\." +
									@"(?'letters'(?'firststatementletter'[a-z])\k'firststatementletter'*)" +
								@")?" +
							@")?" +
						@")?" +
					@")?" +
				@")?" +
			@")?" +
			"$",
			RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

		#region overrides

		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] {
					"start-field1",
					"start-field2",
					"start-field3",
					"start-field4",
					"start-field5",
					"start-field6",
					"start-field7",
					"start-field8"
				};
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] {
					"end-field1",
					"end-field2",
					"end-field3",
					"end-field4",
					"end-field5",
					"end-field6",
					"end-field7",
					"end-field8"
				};
			}
		}

		protected override void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
		{
			dictElements.Add("upper-letter-extended", new Terminal<string, GrammarParsingResult>(
				str =>
				{
					return new GrammarParsingResult(str)
					{
						NumberStyle = NumberStyle.UppercaseAlphabetic,
						NumericValue = AlphabeticNumerals.ToInteger(str),
					};
				},
				str => str.Length <= 5 && Regex.IsMatch(str, "^([A-Z])\\1*$"), "upper-letter-extended"));


			dictElements.Add("lower-letter-extended", new Terminal<string, GrammarParsingResult>(
				str =>
				{
					return new GrammarParsingResult(str)
					{
						NumberStyle = NumberStyle.LowercaseAlphabetic,
						NumericValue = AlphabeticNumerals.ToInteger(str),
					};
				},
				str => str.Length <= 5 && Regex.IsMatch(str, "^([a-z])\\1*$"), "lower-letter-extended"));
		}

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder(base.DeterminePointRenderCase(point));
			// A point with a single value keeps the base case. With more values, a first value
			// from 1 to 6 adds a suffix and any other first value adds nothing.
			if (point.Values.Count > 1)
				switch (point.Values[0])
				{
					case 1:
						sb.Append("zeraim");
						break;

					case 2:
						sb.Append("moed");
						break;

					case 3:
						sb.Append("nashim");
						break;

					case 4:
						sb.Append("nezaqin");
						break;

					case 5:
						sb.Append("qodashin");
						break;

					case 6:
						sb.Append("toharot");
						break;
				}

			return sb.ToString();
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			var values = point.Values;
			int nFieldCount = values.Count;
			if (nFieldCount > 0)
			{
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
				if (nFieldCount > 1)
				{
					sb.Append(".");
					sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
					if (nFieldCount > 2)
					{
						sb.Append(".");
						sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
						if (nFieldCount > 3)
						{
							sb.Append(".");
							sb.Append(values[3].ToString(CultureInfo.InvariantCulture));
							if (nFieldCount > 4)
							{
								// A zero fifth value stands for "no letter run" and is left out
								// together with its dot, so [1,2,3,4,0,5,6] is written
								// "1.2.3.4.5.6".
								if (values[4] != 0)
								{
									sb.Append(".");
									sb.Append(AlphabeticNumerals.ToLowerCaseString(values[4]));
								}

								if (nFieldCount > 5)
								{
									sb.Append(".");
									sb.Append(values[5].ToString(CultureInfo.InvariantCulture));
									if (nFieldCount > 6)
									{
										sb.Append(".");
										sb.Append(values[6].ToString(CultureInfo.InvariantCulture));
										if (nFieldCount > 7)
										{
											sb.Append(".");
											sb.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));
										}
									}
								}
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var points = new List<int>();

			Match match = s_reBabylonianTalmudDataTypeReference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			// NumberStyles.None admits only digits, which the regex already ensures. A digit run
			// too large for int makes int.Parse throw OverflowException.
			if (match.Groups["segment1"].Success)
				points.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment2"].Success)
				points.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment3"].Success)
				points.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment4"].Success)
				points.Add(int.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if (match.Groups["segment5"].Success)
				points.Add(AlphabeticNumerals.ToInteger(match.Groups["segment5"].Value));

			if (match.Groups["segment6"].Success)
			{
				// When there is no letter run, a zero is inserted so the sixth level still lands
				// at index 5. "1.2.3.4.5.6" parses to [1,2,3,4,0,5,6], which PointToStringData
				// turns back into the same text.
				if (!match.Groups["segment5"].Success)
					points.Add(0);
				points.Add(int.Parse(match.Groups["segment6"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}

			if (match.Groups["segment7"].Success)
				points.Add(int.Parse(match.Groups["segment7"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			// Because of the zero inserted above, the final letter run always lands at index 7,
			// the eighth value.
			if (match.Groups["letters"].Success)
				points.Add(AlphabeticNumerals.ToInteger(match.Groups["letters"].Value));

			return points.ToArray();
		}
		#endregion

		public BabylonianTalmudDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BabylonianTalmudDataType dt = new BabylonianTalmudDataType(strName);
			dt.Initialize();
			return dt;
		}
	}
}
