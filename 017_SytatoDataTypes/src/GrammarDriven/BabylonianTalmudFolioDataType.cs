/*
 * Maps references of three numeric levels plus an optional single lowercase letter to a list of up
 * to four integers and back, and picks a render case from the first level.
 * PointValuesFromStringData checks the text against the static regex. PointToStringData writes the
 * values back with dots, so a form such as "2.3.15.b" converts in both directions. The four-field
 * start and end hierarchies match that count.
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
	public sealed class BabylonianTalmudFolioDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Each numeric level needs the one before it, and the letter is a single character, so
		/// "2.3.15.bb" fails the match.
		/// </summary>
		private static readonly Regex s_reBabylonianTalmudFolioDataTypeReference = new Regex(
			"^" +
			@"(?'segment1'[0-9]+)" +
			@"(\." +
				@"(?'segment2'[0-9]+)" +
				@"(\." +
					@"(?'segment3'[0-9]+)" +
					@"(\." +
						@"(?'letters'[a-z])" +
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
					"start-field4"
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
					"end-field4"
				};
			}
		}

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder(base.DeterminePointRenderCase(point));
			// Suffixes follow the same first-value table as BabylonianTalmudDataType. A point with
			// one value, or with a first value outside 1 to 6, gets only the base case.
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

						// Only the fourth value is written as a lowercase letter; the first three
						// are invariant-culture numbers. An empty value list yields an empty
						// string.
						if (nFieldCount > 3)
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
			var points = new List<int>();

			Match match = s_reBabylonianTalmudFolioDataTypeReference.Match(segData.ToString());
			// A failed match raises FormatException. Because every group is nested, the values
			// come out in order with no gaps.
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (match.Groups["segment1"].Success)
				points.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment2"].Success)
				points.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment3"].Success)
				points.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["letters"].Success)
				points.Add(AlphabeticNumerals.ToInteger(match.Groups["letters"].Value));

			return points.ToArray();
		}
		#endregion

		public BabylonianTalmudFolioDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BabylonianTalmudFolioDataType dt = new BabylonianTalmudFolioDataType(strName);
			dt.Initialize();
			return dt;
		}
	}
}
