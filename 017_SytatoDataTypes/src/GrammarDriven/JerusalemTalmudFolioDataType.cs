namespace Sytato.DataTypes.GrammarDriven
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;
	using Wintellect.PowerCollections;
	using Sytato.DataTypes;

	using Sytato.Utility;
	using Sytato.Utility.Numerals;

	/// <summary>
	/// Data type for The Jerusalem Talmud Folio.
	/// </summary>
	public sealed class JerusalemTalmudFolioDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Accepts one to three dot-separated numbers, then an optional lowercase side letter with
		/// an optional star, such as "1.1.11.b*". Each level needs all the levels before it, so a
		/// side letter can't appear without three numbers.
		/// </summary>
		private static readonly System.Text.RegularExpressions.Regex s_reJerusalemTalmudFolioDataTypeReference = new System.Text.RegularExpressions.Regex(
			@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'side'(?'letters'[a-z])(?'asterisk'\*)?))?)?)?$",
			RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

		#region Construction and Initialization
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="strName"></param>
		public JerusalemTalmudFolioDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Factory method.
		/// </summary>
		/// <param name="dtm"></param>
		/// <param name="strName"></param>
		public new static DataType Create(DataTypeManager dtm, string strName)
		{
			// Initialize has to run before the instance is returned, because the factory is the
			// path used to create the type.
			var dt = new JerusalemTalmudFolioDataType(strName);
			dt.Initialize();
			return dt;
		}
		#endregion

		#region GrammarDrivenDataTypeBase Overrides
		/// <summary>
		/// Start hierarchy.
		/// </summary>
		protected override string[] StartHierarchy => new[] {
			"start-field1",
			"start-field2",
			"start-field3",
			"start-field4"
		};

		/// <summary>
		/// End hierarchy.
		/// </summary>
		protected override string[] EndHierarchy => new[] {
			"end-field1",
			"end-field2",
			"end-field3",
			"end-field4"
		};

		/// <summary>
		/// Determines the render case for the given point.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <returns>Render case for the given point.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder(base.DeterminePointRenderCase(point));

			// Division labels are added only when the point goes below the top level. Value 5 and
			// any value above 6 get no label.
			if (point.Values.Count > 1)
			{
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
					case 6:
						sb.Append("toharot");
						break;
				}
			}

			// In the first tractate's eleventh folio, side values above 4 are the starred extra
			// sides, so "extra" is appended to pick their render case. Parsing and formatting use
			// the same offset.
			if ((point.Values.Count > 3)
				&& (point.Values[0] == 1)
				&& (point.Values[1] == 1)
				&& (point.Values[2] == 11)
				&& (point.Values[3] > 4))
			{
				sb.Append("extra");
			}

			return (sb.ToString());
		}

		/// <summary>Creates a string data representation of the point.</summary>
		/// <param name="point">Point.</param>
		/// <returns>String data representation of the point.</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			// Create the string.
			var sb = new StringBuilder();
			var values = point.Values;
			int valuesCount = values.Count;

			if (valuesCount > 0)
			{
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
				if (valuesCount > 1)
				{
					sb.Append(".");
					sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
					if (valuesCount > 2)
					{
						sb.Append(".");
						sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
						if (valuesCount > 3)
						{
							sb.Append(".");
							if ((values[0] == 1) && (values[1] == 1)
								&& (values[2] == 11) && (values[3] > 4))
							{
								// Undoes the +4 offset from parsing, so a stored 6 is written as
								// "b*".
								sb.Append(AlphabeticNumerals.ToLowerCaseString(values[3] - 4));
								sb.Append("*");
							}
							else
							{
								sb.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>Creates a point value array from its string data representation.</summary>
		/// <param name="segData">String data representation of the point.</param>
		/// <returns>Array of point values from the string.</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Create the list.
			var intList = new List<int>();

			// Verify we'll be able to parse it.
			var match = s_reJerusalemTalmudFolioDataTypeReference.Match(segData.ToString());
			// The message quotes the owner of the segment, the whole input string, rather than
			// just this segment.
			if (!match.Success)
			{
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}

			// Based on the GrammarDataType regular expression, we are guaranteed that the
			// group segments are non-negative.  This means that we never need to worry about
			// negative-number signs.
			if (match.Groups["segment1"].Success)
			{
				intList.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment2"].Success)
			{
				intList.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["segment3"].Success)
			{
				intList.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (match.Groups["side"].Success)
			{
				int intSide = AlphabeticNumerals.ToInteger(match.Groups["letters"].Value);
				// A plain letter up to "d" is stored as it is. A starred letter, or a plain letter
				// from "e" on, is shifted up by 4, so "b*" becomes 6. This keeps starred sides
				// from colliding with plain ones.
				if (!match.Groups["asterisk"].Success && (intSide < 5))
				{
					intList.Add(intSide);
				}
				else
				{
					// Plain letters of "e" or later also get the offset. A plain "e" is stored as
					// 9, which formats back as "e*", so it doesn't round-trip.
					intList.Add(intSide + 4);
				}
			}

			// All done.
			return intList.ToArray();
		}
		#endregion
	}
}
