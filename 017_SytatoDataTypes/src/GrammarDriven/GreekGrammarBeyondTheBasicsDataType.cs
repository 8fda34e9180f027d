/*
 * Models references of up to seventeen values: a leading decimal number followed by as many as
 * eight further segments. Each of those is stored as a pair of a kind flag, 0 for a decimal
 * segment and 1 for a letter segment, and the segment's value. PointValuesFromStringData builds
 * those pairs from a dotted string through the class regex. PointToStringData reads each pair's
 * flag to decide whether the value is written as digits or as a lowercase alphabetic numeral. The
 * seventeen start and end fields match 1 + 8 × 2 values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Provider;
using Sytato.Utility.Numerals;
using Sytato.Utility;
using System.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class GreekGrammarBeyondTheBasicsDataType : GrammarDrivenDataTypeBase
    {
        public GreekGrammarBeyondTheBasicsDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Initialize runs on the new instance before it is returned.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            GreekGrammarBeyondTheBasicsDataType dataTypeMain = new GreekGrammarBeyondTheBasicsDataType(strName);
            dataTypeMain.Initialize();
            return dataTypeMain;
        }

        /// <summary>
        /// Seventeen fields because a point holds the leading number plus up to eight
        /// flag-and-value pairs: 1 + 8 × 2 = 17, the most the regex and parser can produce.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7", "start-field8", "start-field9", "start-field10", "start-field11", "start-field12", "start-field13", "start-field14", "start-field15", "start-field16", "start-field17" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7", "end-field8", "end-field9", "end-field10", "end-field11", "end-field12", "end-field13", "end-field14", "end-field15", "end-field16", "end-field17" };
            }
        }

        /// <summary>
        /// Walks the pairs at indexes (1,2), (3,4) up to (15,16), each nested under a length check
        /// on the flag index. For example, values [3, 0, 12, 1, n] render as "3.12." followed by
        /// the lowercase form of n. Points built by PointValuesFromStringData have an odd count, so
        /// each checked flag index is followed by its value.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder builder = new StringBuilder();

            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nLength = values.Count;
            if (nLength > 0)
            {
                builder.Append(values[0].ToString(CultureInfo.InvariantCulture));

                if (nLength > 1)
                {
                    builder.Append(".");


                    // Flag 0 means the segment was digits in the source text, so the value is
                    // written in decimal; any other flag writes it as a lowercase alphabetic
                    // numeral.
                    if (values[1] == 0)
                        builder.Append(values[2].ToString(CultureInfo.InvariantCulture));
                    else
                        builder.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
                    
                    
                    // The same pattern repeats for each later pair, comparing the length against
                    // the flag index 3, 5, 7 and so on up to 15.
                    if (nLength > 3)
                    {
                        builder.Append(".");

                        if (values[3] == 0)
                            builder.Append(values[4].ToString(CultureInfo.InvariantCulture));
                        else
                            builder.Append(AlphabeticNumerals.ToLowerCaseString(values[4]));
                        
                        
                        if (nLength > 5)
                        {
                            builder.Append(".");


                            if (values[5] == 0)
                                builder.Append(values[6].ToString(CultureInfo.InvariantCulture));
                            else
                                builder.Append(AlphabeticNumerals.ToLowerCaseString(values[6]));
                            
                            
                            if (nLength > 7)
                            {
                                builder.Append(".");


                                if (values[7] == 0)
                                    builder.Append(values[8].ToString(CultureInfo.InvariantCulture));
                                else
                                    builder.Append(AlphabeticNumerals.ToLowerCaseString(values[8]));
                                

                                if (nLength > 9)
                                {
                                    builder.Append(".");


                                    if (values[9] == 0)
                                        builder.Append(values[10].ToString(CultureInfo.InvariantCulture));
                                    else
                                        builder.Append(AlphabeticNumerals.ToLowerCaseString(values[10]));
                                    

                                    if (nLength > 11)
                                    {
                                        builder.Append(".");


                                        if (values[11] == 0)
                                            builder.Append(values[12].ToString(CultureInfo.InvariantCulture));
                                        else
                                            builder.Append(AlphabeticNumerals.ToLowerCaseString(values[12]));
                                        

                                        if (nLength > 13)
                                        {
                                            builder.Append(".");


                                            if (values[13] == 0)
                                                builder.Append(values[14].ToString(CultureInfo.InvariantCulture));
                                            else
                                                builder.Append(AlphabeticNumerals.ToLowerCaseString(values[14]));
                                            

                                            if (nLength > 15)
                                            {
                                                builder.Append(".");


                                                if (values[15] == 0)
                                                    builder.Append(values[16].ToString(CultureInfo.InvariantCulture));
                                                else
                                                    builder.Append(AlphabeticNumerals.ToLowerCaseString(values[16]));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Up to nine dot-separated segments: digits first, then each later segment is either
        /// digits or lowercase ASCII letters, captured in separate number and letter groups so the
        /// parser can tell them apart. Every optional group nests inside the previous one, so a
        /// segment can appear only if all earlier ones did. With IgnorePatternWhitespace the layout
        /// whitespace is not matched, and without IgnoreCase uppercase letters fail.
        /// </summary>
        private static readonly Regex s_reGreekGrammarBeyondTheBasicsDataTypeReference = new Regex(@"
^
(?'segment1'[0-9]+)
(
	\.
    (
		(?'segment2number'[0-9]+)
		|
		(?'segment2letter'[a-z]+)
	)
	(
		\.
		(
			(?'segment3number'[0-9]+)
			|
			(?'segment3letter'[a-z]+)
		)
		(
			\.
			(
				(?'segment4number'[0-9]+)
				|
				(?'segment4letter'[a-z]+)
			)
			(
				\.
				(
					(?'segment5number'[0-9]+)
					|
					(?'segment5letter'[a-z]+)
				)
				(
					\.
					(
						(?'segment6number'[0-9]+)
						|
						(?'segment6letter'[a-z]+)		
					)
					(
						\.
						(
							(?'segment7number'[0-9]+)
							|
							(?'segment7letter'[a-z]+)
						)
						(
							\.
							(
								(?'segment8number'[0-9]+)
								|
								(?'segment8letter'[a-z]+)
							)
							(
								\.
								(
									(?'segment9number'[0-9]+)
									|
									(?'segment9letter'[a-z]+)
								)
							)?
						)?
					)?
				)?
			)?
		)?
	)?
)?
$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Emits the required first segment as one value, then for each of segments two to nine
        /// that matched adds its flag and its value, in order. Example: "3.12.b" gives [3, 0, 12,
        /// 1, ToInteger("b")]. Segments that did not match add nothing.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> intValueContainer = new List<int>();

            Match match = s_reGreekGrammarBeyondTheBasicsDataTypeReference.Match(segData.ToString());
            if (!match.Success)
            {
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            if (match.Groups["segment1"].Success)
            {
                // NumberStyles.None accepts digits only; a digit run too large for an int throws
                // OverflowException.
                intValueContainer.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }

            // The number group is tried first, but since the two alternatives match disjoint
            // character sets only one can succeed for a given segment.
            if (match.Groups["segment2number"].Success)
            {
                // PointToStringData reads the 0 flag to write the value back in decimal; int.Parse
                // drops leading zeros, so "3.07" renders as "3.7".
                intValueContainer.Add(0);
                intValueContainer.Add(int.Parse(match.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment2letter"].Success)
            {
                // Flag 1 marks a letter segment, whose letters AlphabeticNumerals.ToInteger turns
                // into the stored number.
                intValueContainer.Add(1);
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment2letter"].Value)));
            }

            if (match.Groups["segment3number"].Success)
            {
                intValueContainer.Add(0);
                intValueContainer.Add(int.Parse(match.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment3letter"].Success)
            {
                intValueContainer.Add(1);
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment3letter"].Value)));
            }

            if (match.Groups["segment4number"].Success)
            {
                intValueContainer.Add(0);
                intValueContainer.Add(int.Parse(match.Groups["segment4number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment4letter"].Success)
            {
                intValueContainer.Add(1);
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment4letter"].Value)));
            }

            if (match.Groups["segment5number"].Success)
            {
                intValueContainer.Add(0);
                intValueContainer.Add(int.Parse(match.Groups["segment5number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment5letter"].Success)
            {
                intValueContainer.Add(1);
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment5letter"].Value)));
            }

            if (match.Groups["segment6number"].Success)
            {
                intValueContainer.Add(0);
                intValueContainer.Add(int.Parse(match.Groups["segment6number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment6letter"].Success)
            {
                intValueContainer.Add(1);
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment6letter"].Value)));
            }

            if (match.Groups["segment7number"].Success)
            {
                intValueContainer.Add(0);
                intValueContainer.Add(int.Parse(match.Groups["segment7number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment7letter"].Success)
            {
                intValueContainer.Add(1);
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment7letter"].Value)));
            }

            if (match.Groups["segment8number"].Success)
            {
                intValueContainer.Add(0);
                intValueContainer.Add(int.Parse(match.Groups["segment8number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment8letter"].Success)
            {
                intValueContainer.Add(1);
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment8letter"].Value)));
            }

            if (match.Groups["segment9number"].Success)
            {
                intValueContainer.Add(0);
                intValueContainer.Add(int.Parse(match.Groups["segment9number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            else if (match.Groups["segment9letter"].Success)
            {
                intValueContainer.Add(1);
                intValueContainer.Add(AlphabeticNumerals.ToInteger(Convert.ToString(match.Groups["segment9letter"].Value)));
            }

            // Pairs are always added as a unit after the single first value, so the result has an
            // odd length from 1 to 17.
            return intValueContainer.ToArray();
        }
    }
}
