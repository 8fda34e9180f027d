/*
 * Converts references with up to six dot-separated numeric fields between their string form and
 * integer values, and builds a render case string for each point. Parsing runs the text through
 * one anchored regex, and saving writes each field back as decimal or as a lower-case letter. Both
 * saving and the render case depend on a shared set of static predicates over the leading values
 * of a point, so changing one predicate changes both the saved text and the render case. The
 * predicates index values[0] without checking, so every point they see needs at least one value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using Wintellect.PowerCollections;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.Parser;
using Sytato.Utility.Tokenizer;
using Sytato.DataTypes;
using Sytato.DataTypes.Collections;
using Sytato.DataTypes.ExegesisSupport;
using Sytato.DataTypes.ExegesisSupport.BibleVersification;
using Sytato.DataTypes.Factories;
using Sytato.DataTypes.References;
using Sytato.DataTypes.References.Factories;
using Sytato.DataTypes.References.Slices;
using Sytato.DataTypes.TextModels;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class BookOfCommonPrayer1979LiturgicalCalendarDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Six field names, one for each field the reference pattern can yield; EndHierarchy
        /// mirrors them in the same order.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" , "start-field6" }; }
        }
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" }; }
        }
        /// <summary>
        /// Fields one to three are decimal, fields four and five are decimal or one letter a-c, and
        /// field six is 1, 2 or a letter a-c. A field can appear only if the one before it does,
        /// and the anchors reject any trailing text. ExplicitCapture keeps the unnamed groups from
        /// capturing.
        /// </summary>
        private static readonly Regex s_catholicCalendarDataTypeReferencePattern = new Regex(@"^
			(?'segment1'\d+)
			(\.(?'segment2'\d+)
				(\.((?'segment3'\d+))
					(\.((?'segment4'\d+)|(?'segment5'[a-c]))
						(\.((?'segment6'\d+)|(?'segment7'[a-c]))
							(\.((?'segment8'[12])|(?'segment9'[a-c])))?
						)?
					)?
				)?
			)?$", RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

        /// <summary>
        /// Appends suffixes to the base render case: a "Named" form for listed references, "Proper"
        /// for other references starting with 11, then "Office" when IsOfficeLiturgy holds.
        /// Example: [9,1,1,1,2] is named and has both the week and the liturgy field, and five
        /// values give "Named9-1-1"; values[3] is 1, so "Office" is not added.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder strRenderCase = new StringBuilder(base.DeterminePointRenderCase(point));            

            string str = ((DataTypeReference)point).SaveToString();
            
            if (point.Values.Count > 1)
            {
                if (IsNamedReference(point.Values))
                {
                    // Neither field is present, so only the first value goes into the suffix, e.g.
                    // [20,3] gives "Named20".
                    if (!HasWeekField(point.Values) && !HasLiturgyField(point.Values))
                    {
                        strRenderCase.Append(StringUtility.FormatInvariant("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
                    }
                    else if (!HasLiturgyField(point.Values) || !HasWeekField(point.Values))
                    {
                        // Reached when exactly one of the week and liturgy fields is present; a
                        // point of three or more values adds its second value.
                        if (point.Values.Count == 2)
                            strRenderCase.Append(StringUtility.FormatInvariant("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
                        else
                            strRenderCase.Append(StringUtility.FormatInvariant("Named{0}-{1}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture)));
                    }
                    else if (HasWeekField(point.Values))
                    {
                        // Both fields are present here; up to three leading values go into the
                        // suffix, depending on the count.
                        if (point.Values.Count == 2)
                            strRenderCase.Append(StringUtility.FormatInvariant("Named{0}", point.Values[0].ToString(CultureInfo.InvariantCulture)));
                        else if (point.Values.Count == 3)
                            strRenderCase.Append(StringUtility.FormatInvariant("Named{0}-{1}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture)));
                        else
                            strRenderCase.Append(StringUtility.FormatInvariant("Named{0}-{1}-{2}", point.Values[0].ToString(CultureInfo.InvariantCulture), point.Values[1].ToString(CultureInfo.InvariantCulture), point.Values[2].ToString(CultureInfo.InvariantCulture)));
                    }                    
                }                
                else if (point.Values[0] == 11) 
                {
                    // Only reached for points with two or more values that IsNamedReference
                    // rejects, e.g. [11,4,2].
                    strRenderCase.Append("Proper");
                }                
            }

            // Applied after the named or proper suffix, so a point can end in e.g.
            // "Named9-1Office".
            if (IsOfficeLiturgy(point.Values))
                strRenderCase.Append("Office");

            return strRenderCase.ToString();
        }

        /// <summary>
        /// Inverse of PointValuesFromStringData: fields are joined with dots, and the first three
        /// are always decimal. Fields four to six are decimal or a letter from AlphabeticNumerals,
        /// chosen by the predicates, so the same integer can come out in either form depending on
        /// the leading values.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            if (point.Values.Count > 0)
            {
                sb.Append(point.Values[0].ToString(CultureInfo.InvariantCulture));
                if (point.Values.Count > 1)
                {
                    sb.Append(".");
                    sb.Append(point.Values[1].ToString(CultureInfo.InvariantCulture));
                    if (point.Values.Count > 2)
                    {
                        sb.Append(".");
                        sb.Append(point.Values[2].ToString(CultureInfo.InvariantCulture));
                        if (point.Values.Count > 3)
                        {
                            sb.Append(".");
                            if (HasWeekField(point.Values) || HasLiturgyField(point.Values) || IsOfficeLiturgy(point.Values))
                                sb.Append(point.Values[3].ToString(CultureInfo.InvariantCulture));
                            else
                                sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[3]));
                            if (point.Values.Count > 4)
                            {
                                sb.Append(".");
                                // The fifth field stays decimal only when both the week and the
                                // liturgy field are present, or for an office point.
                                if (HasLiturgyField(point.Values) && HasWeekField(point.Values) || IsOfficeLiturgy(point.Values))
                                    sb.Append(point.Values[4]);
                                else
                                    sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[4]));

                                if (point.Values.Count > 5)
                                {
                                    sb.Append(".");
                                    // The sixth field is decimal only for office points.
                                    if (IsOfficeLiturgy(point.Values))
                                        sb.Append(point.Values[5]);
                                    else
                                        sb.Append(AlphabeticNumerals.ToLowerCaseString(point.Values[5]));
                                }
                            }
                        }
                    }
                }
            }
            return sb.ToString();
        }       

        /// <summary>
        /// Yields one integer per matched field, from one to six, with letters turned into integers
        /// by AlphabeticNumerals.ToInteger.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> listValues = new List<int>();

            Match s = s_catholicCalendarDataTypeReferencePattern.Match(segData.ToString());

            // Any text the pattern rejects, including an empty string, throws FormatException.
            if (!s.Success)
                throw new FormatException(Messages.InvalidLoadReferenceFormat);

            listValues.Add(int.Parse(s.Groups["segment1"].Value));
            if (s.Groups["segment2"].Success)
                listValues.Add(int.Parse(s.Groups["segment2"].Value));
            if (s.Groups["segment3"].Success)
                listValues.Add(int.Parse(s.Groups["segment3"].Value));
            // The pattern lets only one of each paired group match, so else-if adds one value per
            // field position.
            if (s.Groups["segment4"].Success)
                listValues.Add(int.Parse(s.Groups["segment4"].Value));
            else if (s.Groups["segment5"].Success)
                listValues.Add(AlphabeticNumerals.ToInteger(s.Groups["segment5"].Value));
            if (s.Groups["segment6"].Success)
                listValues.Add(int.Parse(s.Groups["segment6"].Value));
            else if (s.Groups["segment7"].Success)
                listValues.Add(AlphabeticNumerals.ToInteger(s.Groups["segment7"].Value));
            if (s.Groups["segment8"].Success)
                listValues.Add(int.Parse(s.Groups["segment8"].Value));
            else if (s.Groups["segment9"].Success)
                listValues.Add(AlphabeticNumerals.ToInteger(s.Groups["segment9"].Value));
            
            return listValues.ToArray();            
        }

        /// <summary>
        /// False when the first value is 2, 7, 20, 21, 25 or 31, or when the point starts with 11
        /// followed by 0; true otherwise. Example: [11,0,1] gives false and [11,3] gives true.
        /// </summary>
        private static bool HasWeekField(NumericHierarchyReferencePointValueCollection values)
        {
            return !((values[0] == 2
                || values[0] == 7
                || (values.Count > 1 && values[0] == 11 && values[1] == 0))
                || values[0] == 20
                || values[0] == 21
                || values[0] == 25
                || values[0] == 31);
        }

        private static bool HasLiturgyField(NumericHierarchyReferencePointValueCollection values)
        {
            // Matches fixed leading prefixes such as [2,1,1] or [9,1,1,1], and each needs at least
            // one value past the prefix. Each Count test comes before the index reads, and &&
            // stops early, so short points never index out of range.
            return (values.Count > 3 && (values[0] == 2 && values[1] == 1 && values[2] == 1))
                || (values.Count > 3 && (values[0] == 7 && values[1] == 1 && values[2] == 1))
                || (values.Count > 4 && (values[0] == 9 && values[1] == 1 && values[2] == 1 && values[3] == 1))
                || (values.Count > 4 && (values[0] == 9 && values[1] == 7 && values[2] == 8 && values[3] == 1))
                || (values.Count > 3 && (values[0] == 25))
                || (values.Count > 3 && (values[0] == 31 && values[1] == 15 && values[2] == 1))
                || (values.Count > 3 && (values[0] == 31 && values[1] == 16 && values[2] == 1))
                || (values.Count > 3 && (values[0] == 31 && values[1] == 19 && values[2] == 1));
        }

        private static bool IsOfficeLiturgy(NumericHierarchyReferencePointValueCollection values)
        {
            // The office marker is 2, found one position earlier when there is no week field.
            // Example: [5,3,2,2,1] has a week field and values[3] is 2, so it is true; [25,1,2,1]
            // has no week field and values[2] is 2, so it is also true.
            return (HasWeekField(values) && values.Count > 4 && values[3] == 2) || (!HasWeekField(values) && values.Count > 3 && values[2] == 2);
        }

        private static bool IsNamedReference(NumericHierarchyReferencePointValueCollection values)
        {
            // True for the listed prefixes of one to three leading values; every branch also needs
            // at least two values, so a single-value point is never named.
            return (values.Count > 2 && (values[0] == 1 && values[1] == 4 && values[2] == 24))
                   || values.Count > 1 && (values[0] == 2)
                   || (values.Count > 1 && (values[0] == 3 && values[1] == 0))
                   || (values.Count > 1 && (values[0] == 3 && values[1] == 10))
                   || (values.Count > 1 && (values[0] == 5 && values[1] == 0))
                   || (values.Count > 1 && values[0] == 7)
                   || (values.Count > 1 && (values[0] == 9 && values[1] == 1))
                   || (values.Count > 2 && (values[0] == 9 && values[1] == 6 && values[2] == 5))
                   || (values.Count > 2 && (values[0] == 9 && values[1] == 7 && values[2] == 8))
                   || (values.Count > 1 && (values[0] == 11 && values[1] == 0))
                   || (values.Count > 1 && values[0] == 20)
                   || (values.Count > 1 && values[0] == 21)
                   || (values.Count > 1 && values[0] == 25)
                   || (values.Count > 1 && values[0] == 31);
        }

        public BookOfCommonPrayer1979LiturgicalCalendarDataType(string strName) : base(strName)
        {
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new BookOfCommonPrayer1979LiturgicalCalendarDataType(strName);
            // Initialize is called on the new instance before it is returned, so callers of Create
            // never get an instance that skipped it.
            dt.Initialize();
            return dt;
        }
    }
}
