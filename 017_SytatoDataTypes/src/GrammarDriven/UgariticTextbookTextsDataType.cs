/*
 * Parses and formats references that start either with a number followed by up to four dotted
 * segments mixing letters and numbers, or with a letter group optionally followed by one number.
 * PointValuesFromStringData encodes each reference into a flat list whose index 0 is 0 for the
 * number-first form and 1 for the letter-first form. Later segments go to positions chosen by
 * segment kind and by whether a letter group's AlphabeticNumerals value is at least 5, with zeros
 * and flag values as padding so each kind lands at a fixed index. PointToStringData walks the same
 * positions and flags to rebuild the dotted text, so the two methods must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;


namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Represents a grammar driven, numbers with letters type of data type.
    /// </summary>
    public sealed class UgariticTextbookTextsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Two alternatives. The first is a number followed by up to four more segments, where
        /// segments two to four are each a letter group or a number and the fifth is a number. The
        /// second is a letter group with an optional number. The named groups for segments two to
        /// four come in alternative pairs, so at most one of each pair succeeds.
        /// </summary>
        static readonly Regex s_reUgariticTextbookTextsDataTypeReference
          = new Regex( @"^
	((?'segment2number'[0-9]+)
	(\.((?'segment4letter'[a-z]+)|(?'segment8anumber'[0-9]+))
		(\.((?'segment6letter'[a-z]+)|(?'segment8bnumber'[0-9]+))
			(\.((?'segment8letter'[a-z]+)|(?'segment8cnumber'[0-9]+))
				(\.(?'segment9'[0-9]+))?)?)?)?)|
	((?'segment2letter'[a-z]+)
	(\.(?'segment3'[0-9]+))?)
	$",
                RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);




        /// <summary>
        /// Rebuilds the text from the layout written by PointValuesFromStringData; a point with
        /// fewer than two values yields "". Letter groups come back through AlphabeticNumerals in
        /// lower case, and numbers in invariant digits.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            NumericHierarchyReferencePointValueCollection  values = point.Values;
            int nCount = values.Count;

            if (nCount > 1)
            {
              // An index 0 of 0 marks the number-first form, whose leading number is at index 1.
              if (values[0] == 0)
              {
                sb.Append (values[1].ToString (CultureInfo.InvariantCulture));

                if (nCount > 3)
                {
                    sb.Append (".");
                    // An index 2 of 1 means the second segment was a letter group. An index 2 of 0
                    // means it was a number, stored at index 7.
                    if (values[2] == 1)
                    {
                        // A nonzero index 3 holds a letter group of value 5 or more. A 0 here
                        // marks the layout for a smaller letter value, which is stored at index 7
                        // instead.
                        if (values[3] != 0)
                        {
                            sb.Append (AlphabeticNumerals.ToLowerCaseString (values[3]));
                            if (nCount > 5)
                            {
                                sb.Append (".");
                                // An index 4 of 1 means the third segment is a letter group of
                                // value 5 or more at index 5, and the fourth segment follows as a
                                // flag at index 6 and a value at index 7. Example, with X and Y as
                                // letter values: [0, 12, 1, X, 1, Y, 0, 3] gives "12.x.y.3".
                                if (values[4] == 1)
                                {
                                    sb.Append(AlphabeticNumerals.ToLowerCaseString(values[5]));
                                    if (nCount > 7)
                                    {
                                        sb.Append(".");
                                        if (values[6] == 0)
                                        {
                                            sb.Append(values[7].ToString(CultureInfo.InvariantCulture));
                                        }
                                        else
                                        {
                                            sb.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));
                                        }
                                        if (nCount > 8)
                                        {
                                            sb.Append(".");
                                            sb.Append(values[8].ToString(CultureInfo.InvariantCulture));
                                        }
                                    }
                                }
                                else
                                {
                                    // The third segment is at index 7: a letter group when index 6
                                    // is 1, a number when it is 0. A fourth-segment letter group
                                    // has flag 1 at index 10 and its value at index 11; otherwise
                                    // a fourth-segment number sits at index 8 and a fifth at index
                                    // 9.
                                    if (nCount > 7)
                                    {
                                        if (values[6] == 0)
                                        {
                                            sb.Append(values[7].ToString(CultureInfo.InvariantCulture));
                                        }
                                        else
                                        {
                                            sb.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));
                                        }
                                        if (nCount > 8)
                                        {
                                            sb.Append(".");
                                            if (nCount > 11 && values[10] == 1)
                                            {
                                                sb.Append(AlphabeticNumerals.ToLowerCaseString(values[11]));
                                                if (nCount > 12)
                                                {
                                                    sb.Append(".");
                                                    sb.Append(values[12].ToString(CultureInfo.InvariantCulture));
                                                }
                                            }
                                            else
                                            {
                                                sb.Append(values[8].ToString(CultureInfo.InvariantCulture));
                                                if (nCount > 9)
                                                {
                                                    sb.Append(".");
                                                    sb.Append(values[9].ToString(CultureInfo.InvariantCulture));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                         }
                        else
                        {
                            // Smaller-letter layout: the letter group sits at index 7 and an
                            // optional number at index 8. Example, with X below 5: [0, 12, 1, 0,
                            // 0, 0, 1, X, 5] gives "12.x.5".
                            if (nCount > 7)
                            {
                                    sb.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));
                            }
                            if (nCount > 8)
                            {
                                    sb.Append(".");
                                    sb.Append(values[8].ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                    else if (nCount>7)
                    {
                        // Numeric second segment: the number at index 7 and an optional one at
                        // index 8. Example: [0, 12, 0, 0, 0, 0, 0, 3, 4] gives "12.3.4".
                        sb.Append (values[7].ToString (CultureInfo.InvariantCulture));
                        if (nCount>8)
                        {
                            sb.Append (".");
                            sb.Append (values[8].ToString (CultureInfo.InvariantCulture));
                        }
                    }
                }
              }
              else
              {
                  // Letter-first form: the letter group at index 1 and an optional number at index
                  // 2, so [1, X, 4] gives "x.4".
                  sb.Append (AlphabeticNumerals.ToLowerCaseString (values[1]));
                  if (nCount> 2)
                  {
                      sb.Append (".");
                      sb.Append (values[2].ToString (CultureInfo.InvariantCulture));
                  }
              }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each successful match starts with a 0 or 1 form flag and the first segment's value.
        /// Every later branch appends flags, zero padding and values so that PointToStringData
        /// finds them at fixed indexes. A letter group whose AlphabeticNumerals.ToInteger value is
        /// 5 or more is stored in a different layout from a smaller one.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> values = new List<int>();
            Match m = s_reUgariticTextbookTextsDataTypeReference.Match(segData.ToString());

            if (!m.Success)
            {
                throw new System.FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.",
                                                                               segData.Owner));
            }

            if (m.Groups["segment2number"].Success)
            {
              values.Add(0);
              // The pattern does not limit digit count, so Int32.Parse throws OverflowException
              // for digit runs beyond the Int32 range.
              values.Add(Int32.Parse(m.Groups["segment2number"].Value, CultureInfo.InvariantCulture));
              if (m.Groups["segment4letter"].Success)
              {
                 // A second-segment letter group of value 5 or more gets flag 1 and its value at
                 // indexes 2 and 3; the third segment then decides the rest of the layout.
                 if (AlphabeticNumerals.ToInteger (m.Groups["segment4letter"].Value)>=5)
                 {
                     values.Add (1);
                     values.Add (AlphabeticNumerals.ToInteger (m.Groups["segment4letter"].Value));
                     if (m.Groups["segment6letter"].Success)
                     {
                        // When both letter groups have value 5 or more, their pairs fill indexes 2
                        // to 5 and the fourth segment fills 6 and 7. So "12.x.y.3" gives [0, 12,
                        // 1, X, 1, Y, 0, 3].
                        if (AlphabeticNumerals.ToInteger (m.Groups["segment6letter"].Value)>=5)
                        {
                            values.Add(1);
                            values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment6letter"].Value));
                            if (m.Groups["segment8cnumber"].Success)
                            {
                                values.Add(0);
                                values.Add(Int32.Parse(m.Groups["segment8cnumber"].Value, CultureInfo.InvariantCulture));
                                if (m.Groups["segment9"].Success)
                                {
                                    values.Add(Int32.Parse(m.Groups["segment9"].Value, CultureInfo.InvariantCulture));
                                }
                            }
                            // segment8letter and segment8cnumber are alternatives in the pattern,
                            // so at most one of these two blocks runs.
                            if (m.Groups["segment8letter"].Success)
                            {
                                values.Add(1);
                                values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment8letter"].Value));
                                if (m.Groups["segment9"].Success)
                                {
                                    values.Add(Int32.Parse(m.Groups["segment9"].Value, CultureInfo.InvariantCulture));
                                }
                            }
                        }
                        else
                        {
                            // A third-segment letter group below 5 gets two zeros and flag 1,
                            // which move it to index 7, and a following number goes straight to
                            // index 8. This matches the branch of PointToStringData that reads
                            // index 7 when index 4 is not 1.
                            values.Add(0);
                            values.Add(0);
                            values.Add(1);
                            values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment6letter"].Value));
                            if (m.Groups["segment8cnumber"].Success)
                            {
                                values.Add(Int32.Parse(m.Groups["segment8cnumber"].Value, CultureInfo.InvariantCulture));
                                if (m.Groups["segment9"].Success)
                                {
                                    values.Add(Int32.Parse(m.Groups["segment9"].Value, CultureInfo.InvariantCulture));
                                }
                            }
                            if (m.Groups["segment8letter"].Success)
                            {
                                // A fourth-segment letter group after a small third one gets its
                                // own zero padding and flag, so its flag lands at index 10 and its
                                // value at index 11.
                                values.Add(0);
                                values.Add(0);
                                values.Add(1);
                                values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment8letter"].Value));
                                if (m.Groups["segment9"].Success)
                                {
                                    values.Add(Int32.Parse(m.Groups["segment9"].Value, CultureInfo.InvariantCulture));
                                }
                            }

                        }
                     }
                     else
                     {
                        // Numeric third segment: three zeros put it at index 7, with flag 0 at
                        // index 6. A letter group after it again lands at index 11.
                        if (m.Groups["segment8bnumber"].Success)
                        {
                            values.Add(0);
                            values.Add(0);
                            values.Add(0);
                            values.Add(Int32.Parse(m.Groups["segment8bnumber"].Value, CultureInfo.InvariantCulture));
                            if (m.Groups["segment8cnumber"].Success)
                            {
                                values.Add(Int32.Parse(m.Groups["segment8cnumber"].Value, CultureInfo.InvariantCulture));
                                if (m.Groups["segment9"].Success)
                                {
                                    values.Add(Int32.Parse(m.Groups["segment9"].Value, CultureInfo.InvariantCulture));
                                }
                            }
                            if (m.Groups["segment8letter"].Success)
                            {
                                values.Add(0);
                                values.Add(0);
                                values.Add(1);
                                values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment8letter"].Value));
                                if (m.Groups["segment9"].Success)
                                {
                                    values.Add(Int32.Parse(m.Groups["segment9"].Value, CultureInfo.InvariantCulture));
                                }
                            }
                        }
                     }
                 }
                 else
                 {
                     // A second-segment letter group below 5 gets flag 1 at index 2 and zeros at
                     // indexes 3 to 5, which puts it at index 7 behind flag 1 at index 6. Example:
                     // "12.x.5" with X below 5 gives [0, 12, 1, 0, 0, 0, 1, X, 5].
                     values.Add(1);
                     values.Add(0);
                     values.Add(0);
                     values.Add(0);
                     values.Add(1);
                     values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment4letter"].Value));

                     if (m.Groups["segment8bnumber"].Success)
                     {
                         values.Add(Int32.Parse(m.Groups["segment8bnumber"].Value, CultureInfo.InvariantCulture));
                     }

                 }
              }
              else
              {
                  // Numeric second segment: five zeros place it at index 7, and a third number
                  // goes to index 8. So "12.3.4" gives [0, 12, 0, 0, 0, 0, 0, 3, 4].
                  if (m.Groups["segment8anumber"].Success)
                  {
                    values.Add(0);
                    values.Add(0);
                    values.Add(0);
                    values.Add(0);
                    values.Add(0);
                    values.Add(Int32.Parse(m.Groups["segment8anumber"].Value, CultureInfo.InvariantCulture));

                    if (m.Groups["segment8bnumber"].Success)
                    {
                        values.Add(Int32.Parse(m.Groups["segment8bnumber"].Value, CultureInfo.InvariantCulture));
                    }
                  }
              }
            }
            else if (m.Groups["segment2letter"].Success)
            {
                // Letter-first form, with form flag 1 at index 0: "x.4" gives [1, X, 4].
                values.Add(1);
                values.Add(AlphabeticNumerals.ToInteger(m.Groups["segment2letter"].Value));
                if (m.Groups["segment3"].Success)
                {
                    values.Add(Int32.Parse(m.Groups["segment3"].Value, CultureInfo.InvariantCulture));
                }
            }


            return values.ToArray();
        }

        public UgariticTextbookTextsDataType(string strName)
          : base(strName)
        {
        }

        /// <summary>
        /// Pairs construction with Initialize before returning the instance.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            UgariticTextbookTextsDataType dt = new UgariticTextbookTextsDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Nine start field names, one per level of the hierarchy, matched one to one by
        /// EndHierarchy.
        /// </summary>
        protected override string[] StartHierarchy
        {
          get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7", "start-field8", "start-field9" }; }
        }

        protected override string[] EndHierarchy
        {
          get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7", "end-field8", "end-field9" }; }
        }
    }

}
