/*
 * Provides the page data type: a numeric hierarchy whose page point is stored as a list of ints
 * that starts with a kind code (roman, arabic or alphabetic) followed by that kind's numbers.
 * PageDataTypeImpl holds the shared helpers that parse page text into those values, write them
 * back as text, build render case names and route citation conversion to a point or range
 * callback. The helpers take a start index, so they can also handle a page part that sits later in
 * a longer value list. PageDataType wires these helpers into the base class hooks and renders
 * citations with its own context marker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
    public sealed class PageDataType : NumericHierarchyDataTypeBase
    {
        /// <summary>
        /// Marker object compared by reference in DeterminePointRenderContextType; the citation
        /// converters pass it so that rendering selects the "citation" context.
        /// </summary>
        private static readonly object c_objCitationContext = new object();

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            PageDataType dt = new PageDataType(strName);
            dt.Initialize();
            return dt;
        }

        public override bool SupportsCitationFields { get { return true; } }

        protected override ReadOnlyDictionary<string, string> ConvertStandardReferenceToCitationFieldsCore(
            NumericHierarchyReference reference, StandardDataTypeCultureInfo infoCulture)
        {
            // The two private ConvertToCitationFields overloads are matched to the shared helper's
            // point and range delegate types.
            return
                PageDataTypeImpl.ConvertToCitationFields(
                    this,
                    reference,
                    infoCulture,
                    ConvertToCitationFields,
                    ConvertToCitationFields);
        }

        /// <summary>
        /// Parses from value index 0; when no page pattern matches, the list stays empty and an
        /// empty array is returned.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> listValues = new List<int>();

            PageDataTypeImpl.AddPagePointValuesFromStringData(listValues, segData);

            return listValues.ToArray();
        }

        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            PageDataTypeImpl.AppendPagePointStringData(sb, 0, point);

            return sb.ToString();
        }

        /// <summary>
        /// Example: values 2, 12, 0 give "PageArabicNumeralsNoSuffix", while a non-zero suffix
        /// value leaves off NoSuffix.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            PageDataTypeImpl.AppendPageRenderCase(sb, 0, point);

            return sb.ToString();
        }

        protected override string DeterminePointRenderContextType(NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context)
        {
            // Checked before the end point, so the start of a citation range also renders with the
            // "citation" context rather than "range".
            if (context == c_objCitationContext)
            {
                return "citation";
            }

            return pointEnd != null ? "range" : base.DeterminePointRenderContextType(point, pointEnd, context);
        }

        /// <summary>
        /// Points and ranges are created as the page subclasses that the citation helper casts to.
        /// </summary>
        protected override NumericHierarchyReferencePoint OnCreateReferencePoint(int[] anValues)
        {
            return new NumericPageReferencePoint(this, anValues);
        }

        protected override NumericHierarchyReferenceRange OnCreateReferenceRange()
        {
            return new NumericPageReferenceRange();
        }

        /// <summary>
        /// Reports no pair of page points as consecutive, whatever their values.
        /// </summary>
        protected override bool AreConsecutive(NumericHierarchyReferencePoint ptOne, NumericHierarchyReferencePoint ptTwo)
        {
            return false;
        }

        private PageDataType(string strName)
            : base(strName)
        {
        }

        private ReadOnlyDictionary<string, string> ConvertToCitationFields(NumericPageReferencePoint point, StandardDataTypeCultureInfo infoCulture)
        {
            return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>() 
            {
                { "pg", RenderPoint(point, null, infoCulture, DataTypeRenderStyle.Long, c_objCitationContext) },
            });
        }

        /// <summary>
        /// The start is rendered with the end point passed in and the end is rendered alone; the
        /// result joins them with the culture's range delimiter under "pg".
        /// </summary>
        private ReadOnlyDictionary<string, string> ConvertToCitationFields(NumericPageReferenceRange range, StandardDataTypeCultureInfo infoCulture)
        {
            string pageBegin = RenderPoint(range.StartPoint, range.EndPoint, infoCulture, DataTypeRenderStyle.Long, c_objCitationContext);
            string pageEnd = RenderPoint(range.EndPoint, null, infoCulture, DataTypeRenderStyle.Long, c_objCitationContext);

            return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>() 
            {
                { "pg", pageBegin + infoCulture.RenderRangeDelimiter + pageEnd },
            });
        }
    }

    internal static class PageDataTypeImpl
    {
        /// <summary>
        /// Kind codes stored as the first value of a page point; each sets how many values follow:
        /// one for roman, two for arabic (number, suffix) and three for alphabetic (letter, number,
        /// part).
        /// </summary>
        private const int c_nRomanNumeral = 1;
        private const int c_nArabicNumeral = 2;
        private const int c_nAlphabeticNumeral = 3;

        /// <summary>
        /// Tries the patterns in a fixed order with roman first, so input made only of roman
        /// letters, such as "mix" or "d", is read as a roman numeral. An absent suffix or part is
        /// stored as 0, so "12" gives 2, 12, 0. If nothing matches, no values are added; a digit
        /// run too large for int makes int.Parse throw OverflowException.
        /// </summary>
        internal static void AddPagePointValuesFromStringData(IList<int> listValues, StringSegment segData)
        {
            Match match;

            if ((match = segData.Match(s_reIsRomanNumeral)).Success)
            {
                listValues.Add(c_nRomanNumeral);
                // The whole segment text is converted, since the roman pattern spans the entire
                // input.
                listValues.Add(RomanNumerals.ToInteger(segData.ToString()));
            }
            else if ((match = segData.Match(s_reIsArabicNumeralLetterSuffix)).Success)
            {
                listValues.Add(c_nArabicNumeral);
                listValues.Add(int.Parse(match.Groups["number"].Value, System.Globalization.CultureInfo.InvariantCulture));
                listValues.Add(match.Groups["letter"].Success ? AlphabeticNumerals.ToInteger(match.Groups["letter"].Value) : 0);
            }
            else if ((match = segData.Match(s_reIsAlphabeticNumeral)).Success)
            {
                listValues.Add(c_nAlphabeticNumeral);
                listValues.Add(AlphabeticNumerals.ToInteger(match.Groups["letter"].Value));
                listValues.Add(int.Parse(match.Groups["number"].Value, System.Globalization.CultureInfo.InvariantCulture));
                listValues.Add(match.Groups["part"].Success ? AlphabeticNumerals.ToInteger(match.Groups["part"].Value) : 0);
            }
        }

        /// <summary>
        /// Adds two values, the number and then the letter value or 0; adds nothing when the input
        /// does not match.
        /// </summary>
        internal static void AddNumberLetterPointValuesFromStringData(IList<int> listValues, StringSegment segData)
        {
            Match match = segData.Match(s_reIsArabicNumeralLetterSuffix);

            if (match.Success)
            {
                listValues.Add(int.Parse(match.Groups["number"].Value, System.Globalization.CultureInfo.InvariantCulture));
                listValues.Add(match.Groups["letter"].Success ? AlphabeticNumerals.ToInteger(match.Groups["letter"].Value) : 0);
            }
        }

        /// <summary>
        /// Writes the number and, when the letter value is non-zero, its lower-case letters, the
        /// reverse of AddNumberLetterPointValuesFromStringData.
        /// </summary>
        internal static void AppendNumberLetterPointStringData(StringBuilder sb, int nFirstNumberLetterValueIndex, NumericHierarchyReferencePoint point)
        {
            sb.Append(point.Values[nFirstNumberLetterValueIndex]);
            if (point.Values[nFirstNumberLetterValueIndex + 1] != 0)
            {
                sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[nFirstNumberLetterValueIndex + 1]));
            }
        }

        /// <summary>
        /// Reverse of AddPagePointValuesFromStringData from nFirstPageValueIndex: roman numerals
        /// and suffix letters go through the lower-case conversions and the alphabetic lead letter
        /// through the upper-case one, so input case is not kept. An unknown kind code writes
        /// nothing.
        /// </summary>
        internal static void AppendPagePointStringData(StringBuilder sb, int nFirstPageValueIndex, NumericHierarchyReferencePoint point)
        {
            switch (point.Values[nFirstPageValueIndex])
            {
                case c_nRomanNumeral:
                    sb.Append(RomanNumerals.ToLowerCaseString(point.Values[nFirstPageValueIndex + 1]));
                    break;
                case c_nArabicNumeral:
                    sb.AppendInvariant(point.Values[nFirstPageValueIndex + 1]);
                    if (point.Values[nFirstPageValueIndex + 2] != 0)
                    {
                        sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[nFirstPageValueIndex + 2]));
                    }
                    break;
                case c_nAlphabeticNumeral:
                    sb.Append(AlphabeticNumerals.ToUpperCaseString(point.Values[nFirstPageValueIndex + 1]));
                    sb.AppendInvariant(point.Values[nFirstPageValueIndex + 2]);
                    if (point.Values[nFirstPageValueIndex + 3] != 0)
                    {
                        sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[nFirstPageValueIndex + 3]));
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Appends strCase, then "LetterSuffix" or "NoSuffix" depending on the letter value after
        /// the number.
        /// </summary>
        internal static void AppendNumberLetterRenderCase(StringBuilder sbCase, string strCase, int nFirstNumberLetterValueIndex, NumericHierarchyReferencePoint point)
        {
            sbCase.Append(strCase);
            sbCase.Append(point.Values[nFirstNumberLetterValueIndex + 1] != 0 ? "LetterSuffix" : "NoSuffix");
        }

        /// <summary>
        /// Builds "Page" plus the kind name, adding "NoSuffix" when the arabic suffix or alphabetic
        /// part is 0. Roman cases never get a suffix marker, and an unknown kind leaves just
        /// "Page".
        /// </summary>
        internal static void AppendPageRenderCase(StringBuilder sbCase, int nFirstPageValueIndex, NumericHierarchyReferencePoint point)
        {
            sbCase.Append("Page");
            switch (point.Values[nFirstPageValueIndex])
            {
                case c_nRomanNumeral:
                    sbCase.Append("RomanNumerals");
                    break;
                case c_nArabicNumeral:
                    sbCase.Append("ArabicNumerals");
                    if (point.Values[nFirstPageValueIndex + 2] == 0)
                    {
                        sbCase.Append("NoSuffix");
                    }
                    break;
                case c_nAlphabeticNumeral:
                    sbCase.Append("AlphabeticNumerals");
                    if (point.Values[nFirstPageValueIndex + 3] == 0)
                    {
                        sbCase.Append("NoSuffix");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rejects a null reference and one belonging to another data type, then sends ranges to
        /// fnConvertRange and points to fnConvertPoint after an as-cast to the page subclass.
        /// </summary>
        internal static ReadOnlyDictionary<string, string> ConvertToCitationFields(
            DataType dt,
            DataTypeReference reference,
            StandardDataTypeCultureInfo infoCulture,
            Func<NumericPageReferencePoint, StandardDataTypeCultureInfo, ReadOnlyDictionary<string, string>> fnConvertPoint,
            Func<NumericPageReferenceRange, StandardDataTypeCultureInfo, ReadOnlyDictionary<string, string>> fnConvertRange)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }
            if (reference.DataType != dt)
            {
                throw new WrongDataTypeException();
            }

            return reference.IsRange
                ? fnConvertRange(reference as NumericPageReferenceRange, infoCulture)
                : fnConvertPoint(reference as NumericPageReferencePoint, infoCulture);
        }

        internal static readonly Regex PeriodMatch = new Regex(@"\.",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        /// <summary>
        /// The whole input must be a number with no leading zero, or a lone 0, followed by optional
        /// letters; "007" matches none of the page patterns.
        /// </summary>
        private static readonly Regex s_reIsArabicNumeralLetterSuffix = new Regex(@"^(?'number'[1-9][0-9]*|0)(?'letter'[a-z]+)?$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        /// <summary>
        /// Accepts only roman letters, in either case and in any combination.
        /// </summary>
        private static readonly Regex s_reIsRomanNumeral = new Regex(@"^[MDCLXVI]+$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        /// <summary>
        /// One letter, then digits with leading zeros allowed, then optional part letters, as in
        /// "A03b".
        /// </summary>
        private static readonly Regex s_reIsAlphabeticNumeral = new Regex(@"^(?'letter'[a-z])(?'number'[0-9]+)(?'part'[a-z]+)?$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
    }
}
