/*
 * Defines a grammar-driven data type for references of up to five levels, written as a number
 * followed by dot-separated letters or numbers. AddTerminals registers start and end tokens for
 * the base grammar, and each one turns the letters of a token into numbered fields named after the
 * five-level StartHierarchy and EndHierarchy. PointToStringData and PointValuesFromStringData
 * convert between a point's integer values and its text using the same per-value offsets, so a
 * change to one must be mirrored in the other. DeterminePointRenderCase and
 * DetermineParseContextType extend the base class's case strings based on a point's values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class JouonDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Adds every terminal and non-terminal this type contributes to dictElements, keyed by
        /// element name. Dictionary.Add throws on a repeated key, so each name below may be
        /// registered only once.
        /// </summary>
        protected override void AddTerminals(Dictionary<string, Grammar.IProductionElement<string, GrammarParsingResult>> dictElements, Globalization.Culture culture, ParseType parseType)
        {
            // Given an ordered list of field names, returns a converter that maps character i of a
            // token to field i. Characters beyond the field count, such as a trailing "N", get no
            // field.
            Func<IEnumerable<string>, Func<string, GrammarParsingResult>> fnCreateConversionFunction = seqFields =>
                {
                    return strToken =>
                        {
                            var result = new GrammarParsingResult(strToken);

                            Utility.EnumerableUtility.ForEach(seqFields, (strField, nIndex) =>
                                {
                                    // Indexing assumes the token has at least as many characters
                                    // as there are fields; every accept pattern that is paired
                                    // with this converter guarantees that.
                                    string strChar = strToken[nIndex].ToString();

                                    // Case decides the style. A letter's value is ToInteger + 1,
                                    // matching the "- 1" that PointToStringData applies before
                                    // rendering letters. Each field covers one character.
                                    result.Fields.Add(strField, new GrammarParsingResult(strChar)
                                        {
                                            NumberStyle = (strChar == strChar.ToUpperInvariant()) ? NumberStyle.UpperCaseAlphabetic : NumberStyle.LowerCaseAlphabetic,
                                            NumericValue = Utility.Numerals.AlphabeticNumerals.ToInteger(strChar) + 1,
                                            ReferenceStart = 0,
                                            ReferenceLength = 1
                                        }
                                    );
                                }
                            );
                        

                            result.ReferenceStart = 0;
                            // The length equals the number of fields, not the token length; for
                            // example, "BaN" with fields field2 and field3 gives 2, because the
                            // "N" is not counted.
                            result.ReferenceLength = result.Fields.Sum(field => field.Value.ReferenceLength); 

                            return result;
                        };
                };



            // Registers a pair of terminals, "start-{name}-default" and "end-{name}-default", that
            // share one accept predicate. Their field names get the matching "start-" or "end-"
            // prefix so that they line up with StartHierarchy and EndHierarchy.
            Action<string, IEnumerable<string>, Func<string, bool>> fnAdd = 
                (strName, seqFields, fnAccept) =>
                {
                    dictElements.Add("start-" + strName + "-default", new Grammar.Terminal<string, GrammarParsingResult>(
                        fnCreateConversionFunction(seqFields.Select(strField => "start-" + strField)),
                        fnAccept)
                    );
                    dictElements.Add("end-" + strName + "-default", new Grammar.Terminal<string, GrammarParsingResult>(
                        fnCreateConversionFunction(seqFields.Select(strField => "end-" + strField)),
                        fnAccept)
                    );
                };




            // The first letter may be either case and sets field2. In the patterns that follow,
            // letters after the first must be lowercase.
            fnAdd("ParagraphParagraphNoteWord", new string[] { "field2" }, strToken => Regex.IsMatch(strToken, "^[a-zA-Z]N$"));
            fnAdd("ParagraphSubParagraphSubParagraphNoteWord", new string[] { "field2", "field3" }, strToken => Regex.IsMatch(strToken, "^[a-zA-Z][a-z]N$"));
            // Unlike its neighbours, this form has no trailing "N": exactly three letters fill
            // field2 to field4.
            fnAdd("ParagraphSubParagraphSubSubParagraph", new string[] { "field2", "field3", "field4" }, strToken => Regex.IsMatch(strToken, "^[a-zA-Z][a-z]{2}$"));
            fnAdd("ParagraphSubParagraphSubSubParagraphSubSubParagraphNoteWord", new string[] { "field2", "field3", "field4" }, strToken => Regex.IsMatch(strToken, "^[a-zA-Z][a-z]{2}N$"));

            // This pattern is the same as the one on the SubSubParagraph line below. The two
            // differ only in their element names and in which field, field3 or field4, receives
            // the letter.
            fnAdd("SubParagraphSubParagraphNoteWord", new string[] { "field3" }, strToken => Regex.IsMatch(strToken, "^[a-z]N$"));
            fnAdd("SubParagraphSubSubParagraph", new string[] { "field3", "field4" }, strToken => Regex.IsMatch(strToken, "^[a-z]{2}$"));
            fnAdd("SubParagraphSubSubParagraphSubSubParagraphNoteWord", new string[] { "field3", "field4" }, strToken => Regex.IsMatch(strToken, "^[a-z]{2}N$"));

            fnAdd("SubSubParagraphSubSubParagraphNoteWord", new string[] { "field4" }, strToken => Regex.IsMatch(strToken, "^[a-z]N$"));




            // Other things


            dictElements.Add("lower-letter-special", new Grammar.Terminal<string, GrammarParsingResult>(
                str => { return new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerCaseAlphabetic, NumericValue = Utility.Numerals.AlphabeticNumerals.ToInteger(str) + 1 }; },
                str => str.Length == 1 && str == str.ToLowerInvariant() && Utility.Numerals.AlphabeticNumerals.ToInteger(str) != 0,
                "lower-letter-special")
            );

            // The accept test requires exactly one character that is unchanged by upper-casing and
            // that has a non-zero ToInteger.
            dictElements.Add("upper-letter-special", new Grammar.Terminal<string, GrammarParsingResult>(
                str => { return new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerCaseAlphabetic, NumericValue = Utility.Numerals.AlphabeticNumerals.ToInteger(str) + 1 }; },
                str => str.Length == 1 && str == str.ToUpperInvariant() && Utility.Numerals.AlphabeticNumerals.ToInteger(str) != 0,
                "upper-letter-special")
            );


            // terminalA and terminalAsterisk are not registered under names of their own; they are
            // used only as parts of the productions below.
            var terminalA = new Grammar.Terminal<string, GrammarParsingResult>(
                str => new GrammarParsingResult("a") { NumberStyle = NumberStyle.LowerCaseAlphabetic, NumericValue = 1 },
                str => str == "a"
            );
            var terminalAsterisk = new Grammar.Terminal<string, GrammarParsingResult>(
                str => new GrammarParsingResult(str),
                str => str == "*"
            );



            dictElements.Add(
                "a-asterisk",
                new Grammar.NonTerminal<string, GrammarParsingResult>("a-asterisk").With(nonTerminal =>
                    {
                        nonTerminal.AddProduction(
                            new Grammar.Production<string, GrammarParsingResult>(
                                list => {
                                    // The result text joins the parts' Original strings, so "a"
                                    // followed by "*" gives "a*". The value is fixed at 1 whatever
                                    // the input.
                                    return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                    {
                                        NumberStyle = NumberStyle.Other,
                                        NumericValue = 1
                                    };
                                },
                                terminalA, 
                                terminalAsterisk
                            )
                        );
                    }
                )
            );





            // Only the exact token "Ca" starts the asterisk form. "Ca" also matches the general
            // two-letter pattern below, so the asterisk token that follows is what selects the
            // first production.
            Func<string, bool> fnAcceptParagraphSubParagraphBeforeAsterisk = strToken => strToken == "Ca";
            Func<string, bool> fnAcceptParagraphSubParagraph = strToken => Regex.IsMatch(strToken, "^[a-zA-Z][a-z]$");


            Func<string, GrammarParsingResult> fnConvertStartParagraphSubParagraphBeforeAsterisk = strToken =>
            {
                var parsingResult = new GrammarParsingResult(strToken);
                // Instead of decoding the letters, the asterisk form sets fixed values: field2 = 4
                // and field3 = 1. These fields carry no reference span. The pair (88, 4) is
                // special-cased in the string conversions below, and there the third segment is
                // not shifted by one.
                parsingResult.Fields.Add("start-field2", new GrammarParsingResult(string.Empty) { NumberStyle = NumberStyle.UpperCaseAlphabetic, NumericValue = 4 });
                parsingResult.Fields.Add("start-field3", new GrammarParsingResult(string.Empty) { NumberStyle = NumberStyle.Other, NumericValue = 1 });
                return parsingResult;
            };


            // This name is built by hand rather than through fnAdd, so that two productions can
            // share it. Adding it through fnAdd as well would throw on the duplicate key.
            dictElements.Add(
                "start-ParagraphSubParagraph-default",
                new Grammar.NonTerminal<string, GrammarParsingResult>(string.Empty).With(nonTerminal =>
                    {
                        nonTerminal.AddProduction(
                            new Grammar.Production<string, GrammarParsingResult>(
                                list => GrammarParsingResult.Combine(list),
                                    new Grammar.Terminal<string, GrammarParsingResult>(fnConvertStartParagraphSubParagraphBeforeAsterisk, fnAcceptParagraphSubParagraphBeforeAsterisk),
                                    terminalAsterisk
                                )
                            );

                        // Fallback for any other two-letter token, decoded letter by letter into
                        // start-field2 and start-field3.
                        nonTerminal.AddProduction(
                            new Grammar.Production<string, GrammarParsingResult>(
                                list => GrammarParsingResult.Combine(list),
                                    new Grammar.Terminal<string, GrammarParsingResult>(fnCreateConversionFunction(new string[] { "start-field2", "start-field3" }), fnAcceptParagraphSubParagraph)
                                )
                            );
                    }
                )
            );




            Func<string, GrammarParsingResult> fnConvertEndParagraphSubParagraphBeforeAsterisk = strToken =>
            {
                var parsingResult = new GrammarParsingResult(strToken);
                parsingResult.Fields.Add("end-field2", new GrammarParsingResult(string.Empty) { NumberStyle = NumberStyle.UpperCaseAlphabetic, NumericValue = 4 });
                parsingResult.Fields.Add("end-field3", new GrammarParsingResult(string.Empty) { NumberStyle = NumberStyle.Other, NumericValue = 1 });
                return parsingResult;
            };


            // Mirrors the start non-terminal above, writing end-field2 and end-field3 instead.
            dictElements.Add(
                "end-ParagraphSubParagraph-default",
                new Grammar.NonTerminal<string, GrammarParsingResult>(string.Empty).With(nonTerminal =>
                    {
                        nonTerminal.AddProduction(
                            new Grammar.Production<string, GrammarParsingResult>(
                                list => GrammarParsingResult.Combine(list),
                                    new Grammar.Terminal<string, GrammarParsingResult>(fnConvertEndParagraphSubParagraphBeforeAsterisk, fnAcceptParagraphSubParagraphBeforeAsterisk),
                                    terminalAsterisk
                                )
                            );

                        nonTerminal.AddProduction(
                            new Grammar.Production<string, GrammarParsingResult>(
                                list => GrammarParsingResult.Combine(list),
                                    new Grammar.Terminal<string, GrammarParsingResult>(fnCreateConversionFunction(new string[] { "end-field2", "end-field3" }), fnAcceptParagraphSubParagraph)
                                )
                            );
                    }
                )
            );
        }

        /// <summary>
        /// Extends the base render case with "upper2" only when the point has at least two values,
        /// the first is 88, 96 or 97, and the second is non-zero. This is the same condition under
        /// which PointToStringData writes the second segment in upper case.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder();
            sb.Append(base.DeterminePointRenderCase(point));

            if (point.Values.Count > 1)
            {
                switch (point.Values[0])
                {
                    case 88:
                    case 96:
                    case 97:
                        if (point.Values[1] != 0)
                            sb.Append("upper2");
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Prefixes the base context type with a level name, but only for a
        /// NumericHierarchyReference whose end point has exactly five values. The deepest non-zero
        /// value among indexes 1 to 3 decides the prefix; for example, {5, 2, 0, 0, 0} gives
        /// "paragraph-". Index 4 is ignored.
        /// </summary>
        protected override string DetermineParseContextType(object context)
        {
            string strPreliminary = "";
            var reference = context as NumericHierarchyReference;
            if (reference != null)
            {
                var values = reference.EndPoint.Values;
                if (values.Count == 5)
                {
                    if (values[3] == 0)
                    {
                        if (values[2] == 0)
                        {
                            if (values[1] == 0)
                            {
                                strPreliminary = "section-";
                            }
                            else
                            {
                                strPreliminary = "paragraph-";
                            }
                        }
                        else
                        {
                            strPreliminary = "sub-paragraph-";
                        }
                    }
                    else
                    {
                        strPreliminary = "sub-sub-paragraph-";
                    }
                }
            }

            return strPreliminary + base.DetermineParseContextType(context);
        }

        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
        }

        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder();
            var values = point.Values;
            int nCount = values.Count;


            if (nCount > 0)
            {
                int nValue1 = values[0];
                sb.Append(nValue1.ToString(CultureInfo.InvariantCulture));

                if (nCount > 1)
                {
                    sb.Append('.');

                    int nValue2 = values[1];
                    switch (nValue1)
                    {
                        case 88:
                        case 96:
                        case 97:
                            // For these first values the second segment is upper case. The
                            // case-insensitive parse regex reads it back.
                            sb.Append((nValue2 == 0) ? "0" : Utility.Numerals.AlphabeticNumerals.ToUpperCaseString(nValue2 - 1));
                            break;
                        default:
                            // When the first value is 158, the letter is not shifted by one.
                            // PointValuesFromStringData adds nothing in that case, so the pair
                            // round-trips.
                            sb.Append((nValue2 == 0) ? "0" : Utility.Numerals.AlphabeticNumerals.ToLowerCaseString(nValue2 - (nValue1 == 158 ? 0 : 1)));
                            break;
                    }


                    if (nCount > 2)
                    {
                        sb.Append('.');

                        int nValue3 = values[2];
                        // The offset is skipped only for the pair (88, 4). This matches the parser
                        // and the fixed value 4 set by the "Ca*" conversion.
                        sb.Append((nValue3 == 0) ? "0" : Utility.Numerals.AlphabeticNumerals.ToLowerCaseString(nValue3 - ((nValue1 == 88 && nValue2 == 4) ? 0 : 1)));

                        if (nCount > 3)
                        {
                            int nValue4 = values[3];
                            // A zero fourth value means the text had a numeric fourth segment.
                            // Skipping it here lets the fifth value appear directly after the
                            // third segment.
                            if (nValue4 != 0)
                            {
                                sb.Append('.');
                                sb.Append(Utility.Numerals.AlphabeticNumerals.ToLowerCaseString(nValue4 - 1));
                            }

                            if (nCount == 5)
                            {
                                sb.Append('.');
                                sb.Append(values[4].ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// Parses text back into up to five values. The regex enforces the order of segments, so
        /// each later segment exists only if all earlier ones do. Text that does not match throws
        /// FormatException; a number too large for int makes int.Parse throw OverflowException.
        /// </summary>
        protected override int[] PointValuesFromStringData(Utility.StringSegment segData)
        {
            var values = new int[5];
            Match match = s_reJouonDataTypeReference.Match(segData.ToString());
            if (!match.Success)
            {
                throw new FormatException(Utility.StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }


            System.Text.RegularExpressions.Group group = match.Groups["segment1"];
            if (group.Success)
            {
                // NumberStyles.None accepts digits only. The regex already guarantees that the
                // group is all digits.
                values[0] = int.Parse(group.Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture);
                group = match.Groups["segment2"];
                System.Text.RegularExpressions.Group group2 = match.Groups["segment2zero"];
                if (group.Success || group2.Success)
                {
                    if (group.Success)
                        values[1] = Utility.Numerals.AlphabeticNumerals.ToInteger(group.Value) + ((values[0] == 158) ? 0 : 1);
                    else
                        values[1] = 0;

                    group = match.Groups["segment3"];
                    group2 = match.Groups["segment3zero"];
                    if (group.Success || group2.Success)
                    {
                        if (group.Success)
                            values[2] = Utility.Numerals.AlphabeticNumerals.ToInteger(group.Value) + ((values[0] == 88 && values[1] == 4) ? 0 : 1);
                        else
                            values[2] = 0;

                        var group3 = match.Groups["segment4letter"];
                        var group4 = match.Groups["segment4number"];
                        if (group3.Success)
                        {
                            values[3] = Utility.Numerals.AlphabeticNumerals.ToInteger(group3.Value) + 1;
                            var group5 = match.Groups["segment5"];
                            if (group5.Success)
                            {
                                values[4] = int.Parse(group5.Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture);
                            }
                        }
                        else if (group4.Success)
                        {
                            values[3] = 0;
                            values[4] = int.Parse(group4.Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            // Trailing zero values are trimmed off, so "12" yields a one-element array rather than
            // five.
            return values.TrimEndWhere(nValue => nValue == 0).ToArray();
        }

        /// <summary>
        /// IgnorePatternWhitespace lets the pattern span several lines, and ExplicitCapture limits
        /// capturing to the named groups. The nested optional groups allow between one and five
        /// segments.
        /// </summary>
        private static readonly Regex s_reJouonDataTypeReference = new Regex(
@"^
(?'segment1' [0-9]+)
(\.((?'segment2' [a-z])|(?'segment2zero' 0))
(\.((?'segment3' [a-z])|(?'segment3zero' 0))
(\.((?'segment4letter' [a-z])|(?'segment4number' [0-9]+))
(\.(?'segment5' [0-9]+))?)?)?)?
$
", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

        public JouonDataType(string strName)
            : base(strName)
        {
        }


        /// <summary>
        /// Factory that builds the instance and runs Initialize before handing it out.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new JouonDataType(strName);
            dt.Initialize();
            return dt;
        }
    }
}
