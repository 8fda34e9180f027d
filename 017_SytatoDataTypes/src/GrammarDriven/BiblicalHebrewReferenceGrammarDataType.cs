/*
 * Maps dotted references of up to six levels to six-slot integer lists and back; a lowercase
 * letter run may end the reference at any level after the first. PointValuesFromStringData pads
 * with zeros so a letter always sits in the last slot. PointToStringData skips zero numeric slots,
 * so both directions agree on forms such as "12.3.b". All six start and end fields are listed as
 * linked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;
using System.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class BiblicalHebrewReferenceGrammarDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Levels two to five each hold either digits or letters, and a sixth level may hold only
		/// letters. Since that last letter group is optional inside its dot group, "1.2.3.4.5."
		/// with a trailing dot still matches.
		/// </summary>
		private static readonly Regex s_reBiblicalHebrewReferenceGrammarDataTypeReference = new Regex(
			"^" +
			@"(?'segment1'[0-9]+)" +
			@"(\." +
				@"((?'segment2number'[0-9]+)|(?'segment2letter'[a-z]+))" +
				@"(\." +
					@"((?'segment3number'[0-9]+)|(?'segment3letter'[a-z]+))" +
					@"(\." +
						@"((?'segment4number'[0-9]+)|(?'segment4letter'[a-z]+))" +
						@"(\." +
							@"((?'segment5number'[0-9]+)|(?'segment5letter'[a-z]+))" +
							@"(\." +
								@"(?'segment6letter'[a-z]+)?" +
							@")?" +
						@")?" +
					@")?" +
				@")?" +
			@")?" +
			"$",
			RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

		#region overrides

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			var values = point.Values;
			int nFieldCount = values.Count;

			// values[0] is written without a count check, so the point must have at least one
			// value.
			sb.Append(values[0].ToString(CultureInfo.InvariantCulture));

			if (nFieldCount > 1)
			{
				// A zero numeric level is dropped along with its dot, mirroring the zero padding
				// the parser adds before a letter.
				if (values[1] != 0)
				{
					sb.Append(".");
					sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
				}

				if (nFieldCount > 2)
				{
					if (values[2] != 0)
					{
						sb.Append(".");
						sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
					}

					if (nFieldCount > 3)
					{
						if (values[3] != 0)
						{
							sb.Append(".");
							sb.Append(values[3].ToString(CultureInfo.InvariantCulture));
						}

						if (nFieldCount > 4)
						{
							if (values[4] != 0)
							{
								sb.Append(".");
								sb.Append(values[4].ToString(CultureInfo.InvariantCulture));
							}

							// Index 5 is always written as letters, so [12,3,0,0,0,n] comes out as
							// "12.3." followed by the letter form of n.
							if (nFieldCount > 5)
							{
								sb.Append(".");
								sb.Append(AlphabeticNumerals.ToLowerCaseString(values[5]));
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

			Match match = s_reBiblicalHebrewReferenceGrammarDataTypeReference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (match.Groups["segment1"].Success)
				points.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if (match.Groups["segment2number"].Success)
				points.Add(int.Parse(match.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			else if (match.Groups["segment2letter"].Success)
			{
				// A letter in the second level is pushed to index 5 by four zeros, which fill
				// levels two to five; "7.c" gives seven followed by four zeros and the value of
				// "c". Each later letter branch pads one zero fewer for the same reason.
				points.Add(0);
				points.Add(0);
				points.Add(0);
				points.Add(0);
				points.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2letter"].Value));
			}

			if (match.Groups["segment3number"].Success)
				points.Add(int.Parse(match.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			else if (match.Groups["segment3letter"].Success)
			{
				points.Add(0);
				points.Add(0);
				points.Add(0);
				points.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3letter"].Value));
			}

			if (match.Groups["segment4number"].Success)
				points.Add(int.Parse(match.Groups["segment4number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			else if (match.Groups["segment4letter"].Success)
			{
				points.Add(0);
				points.Add(0);
				points.Add(AlphabeticNumerals.ToInteger(match.Groups["segment4letter"].Value));
			}

			if (match.Groups["segment5number"].Success)
				points.Add(int.Parse(match.Groups["segment5number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			else if (match.Groups["segment5letter"].Success)
			{
				points.Add(0);
				points.Add(AlphabeticNumerals.ToInteger(match.Groups["segment5letter"].Value));
			}

			if (match.Groups["segment6letter"].Success)
				points.Add(AlphabeticNumerals.ToInteger(match.Groups["segment6letter"].Value));

			// A letter level followed by more levels overflows the six slots: "12.b.4" gives seven
			// values and is rejected. So a letter may only close the reference.
			if (points.Count > 6)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			return points.ToArray();
		}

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
					"start-field6"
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
					"end-field6"
				};
			}
		}

		protected override string[] LinkedFields
		{
			get
			{
				return new string[] {
					"start-field1",
					"end-field1",
					"start-field2",
					"end-field2",
					"start-field3",
					"end-field3",
					"start-field4",
					"end-field4",
					"start-field5",
					"end-field5",
					"start-field6",
					"end-field6"
				};
			}
		}
		#endregion

		public BiblicalHebrewReferenceGrammarDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BiblicalHebrewReferenceGrammarDataType dt = new BiblicalHebrewReferenceGrammarDataType(strName);
			dt.Initialize();
			return dt;
		}
	}
}
