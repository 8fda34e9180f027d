/*
 * Converts page labels between text and integer value arrays and names their render cases for the
 * page data types. Each page point starts with a kind code followed by its numbers: 1 for Roman, 2
 * for Arabic with an optional letter suffix, 3 for letter-number with an optional part. Volume and
 * issue parts use a bare number-and-letter pair instead. Callers pass the index where each part
 * starts in the point's Values, so one set of helpers serves layouts whose page values begin at 0,
 * 2 or 4.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
	// internal functions for implementing the page data types
	internal static class PageDataTypeImpl
	{
		/// <summary>
		/// Splits composite data such as "3.12b" into its volume, number and page parts.
		/// </summary>
		internal static readonly Regex PeriodMatch = new Regex(@"\.", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

		/// <summary>
		/// Patterns are tried in the order Roman, Arabic, alphabetic, so a label made only of Roman
		/// letters, such as "civ" or "d", is read as Roman. Text matching none of them adds no
		/// values. For example, "12" gives [2, 12, 0] and "A12c" gives [3, value of A, 12, value of
		/// c].
		/// </summary>
		internal static void AddPagePointValuesFromStringData(IList<int> listValues, StringSegment segData)
		{
			Match match;
			if ((match = segData.Match(s_reIsRomanNumeral)).Success)
			{
				listValues.Add(1);
				listValues.Add(RomanNumerals.ToInteger(segData.ToString()));
			}
			else if ((match = segData.Match(s_reIsArabicNumeralLetterSuffix)).Success)
			{
				listValues.Add(2);
				listValues.Add(int.Parse(match.Groups["number"].Value, CultureInfo.InvariantCulture));
				listValues.Add(match.Groups["letter"].Success ? AlphabeticNumerals.ToInteger(match.Groups["letter"].Value) : 0);
			}
			else if ((match = segData.Match(s_reIsAlphabeticNumeral)).Success)
			{
				listValues.Add(3);
				listValues.Add(AlphabeticNumerals.ToInteger(match.Groups["letter"].Value));
				listValues.Add(int.Parse(match.Groups["number"].Value, CultureInfo.InvariantCulture));
				listValues.Add(match.Groups["part"].Success ? AlphabeticNumerals.ToInteger(match.Groups["part"].Value) : 0);
			}
		}

		/// <summary>
		/// Adds a [number, letter] pair with 0 for no letter, so "3" gives [3, 0]; when the text
		/// does not match, nothing is added.
		/// </summary>
		internal static void AddNumberLetterPointValuesFromStringData(IList<int> listValues, StringSegment segData)
		{
			var match = segData.Match(s_reIsArabicNumeralLetterSuffix);
			if (match.Success)
			{
				listValues.Add(int.Parse(match.Groups["number"].Value, CultureInfo.InvariantCulture));
				listValues.Add(match.Groups["letter"].Success ? AlphabeticNumerals.ToInteger(match.Groups["letter"].Value) : 0);
			}
		}

		/// <summary>
		/// Reverses AddNumberLetterPointValuesFromStringData by writing the number, then the
		/// lower-case letter only when the second value is nonzero.
		/// </summary>
		internal static void AppendNumberLetterPointStringData(StringBuilder sb, int nFirstNumberLetterValueIndex, NumericHierarchyReferencePoint point)
		{
			sb.Append(point.Values[nFirstNumberLetterValueIndex]);
			if (point.Values[nFirstNumberLetterValueIndex + 1] != 0)
				sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[nFirstNumberLetterValueIndex + 1]));
		}

		/// <summary>
		/// Rebuilds the label from the kind code, so [2, 12, 0] writes "12", and kind 3 writes an
		/// upper-case letter before its number. An unknown kind appends nothing.
		/// </summary>
		internal static void AppendPagePointStringData(StringBuilder sb, int nFirstPageValueIndex, NumericHierarchyReferencePoint point)
		{
			switch (point.Values[nFirstPageValueIndex])
			{
			case 1:
				sb.Append(RomanNumerals.ToLowerCaseString(point.Values[nFirstPageValueIndex + 1]));
				break;
			case 2:
				sb.AppendInvariant(point.Values[nFirstPageValueIndex + 1]);
				if (point.Values[nFirstPageValueIndex + 2] != 0)
					sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[nFirstPageValueIndex + 2]));
				break;
			case 3:
				sb.Append(AlphabeticNumerals.ToUpperCaseString(point.Values[nFirstPageValueIndex + 1]));
				sb.AppendInvariant(point.Values[nFirstPageValueIndex + 2]);
				if (point.Values[nFirstPageValueIndex + 3] != 0)
					sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[nFirstPageValueIndex + 3]));
				break;
			}
		}

		/// <summary>
		/// Appends the given prefix plus "LetterSuffix" or "NoSuffix", depending on the value after
		/// the number, for example "VolumeNoSuffix".
		/// </summary>
		internal static void AppendNumberLetterRenderCase(StringBuilder sbCase, string strCase, int nFirstNumberLetterValueIndex, NumericHierarchyReferencePoint point)
		{
			sbCase.Append(strCase);
			sbCase.Append(point.Values[nFirstNumberLetterValueIndex + 1] != 0 ? "LetterSuffix" : "NoSuffix");
		}

		/// <summary>
		/// The case name is "Page" plus the kind, with "NoSuffix" added for Arabic and alphabetic
		/// labels that lack a trailing letter; Roman labels never get a suffix part. For example,
		/// "12" gives "PageArabicNumeralsNoSuffix".
		/// </summary>
		internal static void AppendPageRenderCase(StringBuilder sbCase, int nFirstPageValueIndex, NumericHierarchyReferencePoint point)
		{
			sbCase.Append("Page");
			switch (point.Values[nFirstPageValueIndex])
			{
			case 1:
				sbCase.Append("RomanNumerals");
				break;
			case 2:
				sbCase.Append("ArabicNumerals");
				if (point.Values[nFirstPageValueIndex + 2] == 0)
					sbCase.Append("NoSuffix");
				break;
			case 3:
				sbCase.Append("AlphabeticNumerals");
				if (point.Values[nFirstPageValueIndex + 3] == 0)
					sbCase.Append("NoSuffix");
				break;
			}
		}

		// match whole strings
		private static readonly Regex s_reIsArabicNumeralLetterSuffix = new Regex(@"^(?'number'[1-9][0-9]*|0)(?'letter'[a-z]+)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
		private static readonly Regex s_reIsRomanNumeral = new Regex(@"^[MDCLXVI]+$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
		private static readonly Regex s_reIsAlphabeticNumeral = new Regex(@"^(?'letter'[a-z])(?'number'[0-9]+)(?'part'[a-z]+)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
	}
}
