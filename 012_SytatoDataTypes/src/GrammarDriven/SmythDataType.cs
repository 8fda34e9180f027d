/*
 * Implements a grammar-driven data type whose points hold up to ten integer levels. Levels 0, 2, 4
 * and 6 are numbers, levels 1, 3, 5 and 7 are letters, and levels 8 and 9 are plain numbers.
 * PointValuesFromStringData parses a period-separated string into those ten slots, and
 * PointToStringData writes slots back out as text. DeterminePointRenderCase and
 * DetermineParseContextType derive short codes from which levels are non-zero and whether level 0
 * is listed in s_anExceptions. GenerateGrammar gives the shared numbered-levels grammar builder
 * the extra letter-plus-note terminals from AddTerminals, whose field names follow the
 * StartHierarchy and EndHierarchy entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.Globalization;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven {
    public sealed class SmythDataType : GrammarDrivenDataTypeBase {
        #region Constructors and Initialization
        /// <summary>
        /// Hides the base Create: it builds the instance through the constructor and then calls
        /// Initialize, which the public constructor alone does not do.
        /// </summary>
        public static new DataType Create(DataTypeManager dtm, string strName) {
            SmythDataType dt = new SmythDataType(strName);
            dt.Initialize();
            return dt;
        }

        public SmythDataType(string strName)
            :base(strName) {
        }

        /// <summary>
        /// Registers terminals for two-character tokens made of a letter followed by N or D, and
        /// for bare note tokens. Each letter-note kind is added twice, under a start- and an end-
        /// key, so the token can fill a level of either end point.
        /// </summary>
        private void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements,
                                  Culture culture, ParseType parseType) {
            // Given a list of field names, builds a converter that maps character i of the token
            // to field i. It reads one character per field, so the accept predicates must only
            // pass tokens at least as long as the field list; every one here is exactly two
            // characters.
            var fnCreateConversionFunction =
                new Func<IEnumerable<string>, Func<string, GrammarParsingResult>>(seqFields =>
                    new Func<string, GrammarParsingResult>(
                        strToken => {
                            var finalResult = new GrammarParsingResult(strToken);
                            seqFields.ForEach((strField, nIndex) => {
                                string strFieldToken = strToken[nIndex].ToString();
                                // Field 0 is the letter: AlphabeticNumerals supplies its value and
                                // the style records its case, so 'C' from an exception terminal is
                                // marked upper-case and 'c' lower-case.
                                if (nIndex == 0) {
                                    finalResult.Fields.Add(
                                        strField,
                                        new GrammarParsingResult(strFieldToken) {
                                            NumberStyle =
                                                strFieldToken == strFieldToken.ToUpperInvariant()
                                                    ? NumberStyle.PrefixedAlphaUpperCase
                                                    : NumberStyle.PrefixedAlphaLowerCase,
                                            NumericValue = AlphabeticNumerals.ToInteger(strFieldToken),
                                            ReferenceStart = 0,
                                            ReferenceLength = 1
                                        });
                                } else {
                                    // Every later field is the note character: 'N' becomes 99 and
                                    // anything else ('D' here) becomes 100, which is the range
                                    // PointValuesFromStringData sends to level 8 (99 or more).
                                    finalResult.Fields.Add(
                                        strField,
                                        new GrammarParsingResult(strFieldToken) {
                                            NumberStyle = NumberStyle.Other,
                                            NumericValue = strFieldToken == "N" ? 99 : 100,
                                            ReferenceStart = 0,
                                            ReferenceLength = 1
                                        });
                                }
                            });
                            finalResult.ReferenceStart = 0;
                            // The whole token's length is the sum of its field lengths, so a token
                            // such as 'bN' spans 2 characters from offset 0.
                            finalResult.ReferenceLength = finalResult.Fields.Sum(field => field.Value.ReferenceLength);
                            return finalResult;
                        }));
            // Registers one accept predicate under both a start- and an end- key and gives the
            // field names the same prefix, so 'field4' becomes 'start-field4' or 'end-field4' to
            // match StartHierarchy and EndHierarchy. Dictionary.Add throws on a duplicate key, so
            // each name may be passed only once.
            Action<string, IEnumerable<string>, Func<string, bool>> fnAdd = (strName, seqFields, fnAccept) => {
                dictElements.Add("start-" + strName + "-default",
                                 new Terminal<string, GrammarParsingResult>(
                                        fnCreateConversionFunction(seqFields.Select(strField => "start-" + strField)),
                                        fnAccept));
                dictElements.Add("end-" + strName + "-default",
                                 new Terminal<string, GrammarParsingResult>(
                                        fnCreateConversionFunction(seqFields.Select(strField => "end-" + strField)),
                                        fnAccept));
            };
            // A lower-case letter plus N or D fills level 3 (field4) and the note level 8
            // (field9). For example, 'bD' gives field4 the alphabetic value of 'b' and field9 the
            // value 100.
            fnAdd("Field2LetterNote", new[] { "field4", "field9" }, strToken => Regex.IsMatch(strToken, "^[a-z][ND]$"));
            // The same letter-note shape for level 5 (field6), and on the next line for level 7
            // (field8).
            fnAdd("Field3LetterNote", new[] { "field6", "field9" }, strToken => Regex.IsMatch(strToken, "^[a-z][ND]$"));
            fnAdd("Field4LetterNote", new[] { "field8", "field9" }, strToken => Regex.IsMatch(strToken, "^[a-z][ND]$"));
            // Exception variants accept only an upper-case A to M followed by N, and exist only
            // for levels 3 and 5. DeterminePointRenderCase likewise switches to upper-case codes
            // only at those two levels.
            fnAdd("Field2ExceptionLetterNoteException", new[] { "field4", "field9" }, strToken => Regex.IsMatch(strToken, "^[A-M][N]$"));
            fnAdd("Field3ExceptionLetterNoteException", new[] { "field6", "field9" }, strToken => Regex.IsMatch(strToken, "^[A-M][N]$"));
            // Converter for a lone note token, with the same 99/100 values as the letter-note
            // fields. It sets no fields or reference offsets.
            Func<string, GrammarParsingResult> fnConv = str => new GrammarParsingResult(str) {
                NumberStyle = NumberStyle.Other,
                NumericValue = str == "N" ? 99 : 100
            };
            // 'note' accepts N or D, while 'note-exception' accepts only N, mirroring the
            // letter-note and exception terminals above.
            dictElements.Add(
                "note",
                new Terminal<string, GrammarParsingResult>(fnConv, str => str == "N" || str == "D", "note"));
            dictElements.Add(
                "note-exception",
                new Terminal<string, GrammarParsingResult>(fnConv, str => str == "N", "note-exception"));
        }
        #endregion //Constructors and initialization

        #region Protected methods overriding the relevant base class implementations
        /// <summary>
        /// Prefixes the base context type with the depth of the reference's end point, plus 'e'
        /// when level 0 is an exception. Depth starts at 4 and drops by one for each all-zero level
        /// pair, checked in the order (6,7), then (4,5), then (2,3), stopping at the first pair
        /// that is not all zero. For example, [414,1,2,0,0,0,0,0,99] gives '2', since level 2 is
        /// non-zero, and then '2e', so the result is '2e-' followed by the base type.
        /// </summary>
        protected override string DetermineParseContextType(object context) {
            string strContextType = base.DetermineParseContextType(context);
            string strNumericType = "";
            var reference = context as NumericHierarchyReference;
            if (reference != null) {
                var values = reference.EndPoint.Values;
                // An end point with fewer than nine values, such as one whose trailing zero levels
                // stop before the note level, gets no prefix.
                if (values.Count > 8) {
                    strNumericType = "4";
                    if (values[7] == 0 && values[6] == 0) {
                        strNumericType = "3";
                        if (values[5] == 0 && values[4] == 0) {
                            strNumericType = "2";
                            if (values[3] == 0 && values[2] == 0) {
                                strNumericType = "1";
                            }
                        }
                    }

                    // The exception test looks only at level 0 and applies at every depth, so the
                    // codes run from '1' to '4' and '1e' to '4e'.
                    int nUnit = values[0];
                    if (s_anExceptions.Contains(nUnit))
                        strNumericType += "e";
                }
            }
            // With no prefix, the base result is returned unchanged; this is also the case for any
            // context that is not a NumericHierarchyReference.
            return strNumericType == "" ? strContextType : (strNumericType + "-" + strContextType);
        }

        /// <summary>
        /// Builds a render-case code with one character per non-zero level, in level order: 1, A,
        /// 2, b, 3, c, 4, d, N, 5 for levels 0 to 9. Levels 3 and 5 switch to B and C when level 0
        /// is in s_anExceptions, but level 7 always stays d. For example, [12,1,3] gives '1A2' and
        /// [414,0,0,2] gives '1B'. All-zero values give an empty string, and only an empty value
        /// list falls back to the base class.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point) {
            var values = point.Values;
            int nNumValues = values.Count;
            string strRenderCase = "";
            var sbRenderCase = new StringBuilder();

            if (nNumValues > 0) {
                int nFieldValue = values[0];
                bool fIsException = s_anExceptions.Contains(nFieldValue);
                if (nFieldValue != 0)
                    sbRenderCase.Append("1");
                if (nNumValues > 1) {
                    nFieldValue = values[1];
                    if (nFieldValue != 0)
                        sbRenderCase.Append("A");
                    if (nNumValues > 2) {
                        nFieldValue = values[2];
                        if (nFieldValue != 0)
                            sbRenderCase.Append("2");
                        if (nNumValues > 3) {
                            nFieldValue = values[3];
                            if (nFieldValue != 0) {
                                if (!fIsException)
                                    sbRenderCase.Append("b");
                                else
                                    sbRenderCase.Append("B");
                            }
                            if (nNumValues > 4) {
                                nFieldValue = values[4];
                                if (nFieldValue != 0)
                                    sbRenderCase.Append("3");
                                if (nNumValues > 5) {
                                    nFieldValue = values[5];
                                    if (nFieldValue != 0) {
                                        if (!fIsException)
                                            sbRenderCase.Append("c");
                                        else
                                            sbRenderCase.Append("C");
                                    }
                                    if (nNumValues > 6) {
                                        nFieldValue = values[6];
                                        if (nFieldValue != 0)
                                            sbRenderCase.Append("4");
                                        if (nNumValues > 7) {
                                            nFieldValue = values[7];
                                            if (nFieldValue != 0)
                                                sbRenderCase.Append("d");
                                            if (nNumValues > 8) {
                                                nFieldValue = values[8];
                                                if (nFieldValue != 0)
                                                    sbRenderCase.Append("N");
                                                if (nNumValues > 9) {
                                                    nFieldValue = values[9];
                                                    if (nFieldValue != 0)
                                                        sbRenderCase.Append("5");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                strRenderCase = sbRenderCase.ToString();
            } else
                strRenderCase = base.DeterminePointRenderCase(point);
            return strRenderCase;
        }

        /// <summary>
        /// Writes the levels as text. Level 0 is a number, and level 1 is a lower-case letter
        /// placed straight after it. Levels 2 to 7 alternate number and lower-case letter, each
        /// after a period, and are skipped when zero. For example, [12,0,3] gives '12.3' and
        /// [5,0,0,0,0,0,0,0,99] gives '5.99'.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point) {
            var sb = new StringBuilder();
            var values = point.Values;
            int nValues = values.Count;
            if (nValues > 0) {
                int nValue = values[0];
                if (nValue != 0) {
                    sb.Append(nValue);
                }
                if (nValues > 1) {
                    nValue = values[1];
                    if (nValue != 0) {
                        sb.Append(AlphabeticNumerals.ToLowerCaseString(nValue));
                    }
                    if (nValues > 2) {
                        nValue = values[2];
                        if (nValue != 0) {
                            sb.Append(".");
                            sb.Append(nValue);
                        }
                        if (nValues > 3) {
                            nValue = values[3];
                            if (nValue != 0) {
                                sb.Append(".");
                                sb.Append(AlphabeticNumerals.ToLowerCaseString(nValue));
                            }
                            if (nValues > 4) {
                                nValue = values[4];
                                if (nValue != 0) {
                                    sb.Append(".");
                                    sb.Append(nValue);
                                }
                                if (nValues > 5) {
                                    nValue = values[5];
                                    if (nValue != 0) {
                                        sb.Append(".");
                                        sb.Append(AlphabeticNumerals.ToLowerCaseString(nValue));
                                    }
                                    if (nValues > 6) {
                                        nValue = values[6];
                                        if (nValue != 0) {
                                            sb.Append(".");
                                            sb.Append(nValue);
                                        }
                                        if (nValues > 7) {
                                            nValue = values[7];
                                            if (nValue != 0) {
                                                sb.Append(".");
                                                sb.Append(AlphabeticNumerals.ToLowerCaseString(nValue));
                                            }
                                            // Levels 8 and 9 have no zero check, so a zero that is
                                            // present still prints as '.0'.
                                            if (nValues > 8) {
                                                sb.Append(".");
                                                sb.Append(values[8]);
                                                if (nValues > 9) {
                                                    sb.Append(".");
                                                    sb.Append(values[9]);
                                                }
                                            }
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

        /// <summary>
        /// Up to four number-or-letter fields, then at most two numeric-only fields. The first
        /// field may be a number with its letter right after it, as PointToStringData writes
        /// levels 1 and 2. IgnoreCase makes [a-z] accept uppercase letters too. An empty string
        /// does not match.
        /// </summary>
        private static readonly Regex s_reStringFormatReference =
             new Regex(
                @"^((?'field1Number'[0-9]+)(?'field1Letter'[a-z])?|(?'field1Letter'[a-z]))(\.((?'field2Number'[0-9]+)|(?'field2Letter'[a-z]))(\.((?'field3Number'[0-9]+)|(?'field3Letter'[a-z]))(\.((?'field4Number'[0-9]+)|(?'field4Letter'[a-z]))(\.(?'field5Number'[0-9]+)(\.(?'field6Number'[0-9]+))?)?)?)?)?$",
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
                    | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Fills ten slots by field position and kind. Field 1 gives levels 0 and 1; fields 2 to 4
        /// give a number to level 2, 4 or 6, or a letter to level 3, 5 or 7; fields 5 and 6 give
        /// levels 8 and 9. Trailing zero levels are then trimmed, so '3.4' returns [3,0,4].
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData) {
            var nValues = new int[10];
            var match = s_reStringFormatReference.Match(segData.ToString());
            // Anything the pattern rejects, including an empty segment, throws FormatException.
            // int.Parse below can still throw OverflowException for a digit run too large for an
            // int.
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            var fieldLevel1Number = match.Groups["field1Number"];
            var fieldLevel1Letter = match.Groups["field1Letter"];
            if (fieldLevel1Number.Success) {
                nValues[0] = int.Parse(fieldLevel1Number.Value);
            }
            if (fieldLevel1Letter.Success) {
                nValues[1] = AlphabeticNumerals.ToInteger(fieldLevel1Letter.Value);
            }

            // Becomes true once a number of 99 or more in fields 2 to 4 has been placed at level
            // 8; after that, every later numeric field goes to level 9. For example, '3.100.2'
            // gives [3,0,0,0,0,0,0,0,100,2].
            bool fUseSubfieldAsColumn = false;

            var fieldLevel2Number = match.Groups["field2Number"];
            var fieldLevel2Letter = match.Groups["field2Letter"];
            if (fieldLevel2Number.Success) {
                int nValue = int.Parse(fieldLevel2Number.Value);
                if (nValue < 99) {
                    nValues[2] = nValue;
                } else {
                    nValues[8] = nValue;
                    fUseSubfieldAsColumn = true;
                }
            } else if (fieldLevel2Letter.Success) {
                nValues[3] = AlphabeticNumerals.ToInteger(fieldLevel2Letter.Value);
            }

            var fieldLevel3Number = match.Groups["field3Number"];
            var fieldLevel3Letter = match.Groups["field3Letter"];
            if (fieldLevel3Number.Success) {
                int nValue = int.Parse(fieldLevel3Number.Value);
                if (!fUseSubfieldAsColumn) {
                    if (nValue < 99)
                        nValues[4] = nValue;
                    else {
                        nValues[8] = nValue;
                        fUseSubfieldAsColumn = true;
                    }
                } else
                    nValues[9] = nValue;
            } else if (fieldLevel3Letter.Success) {
                nValues[5] = AlphabeticNumerals.ToInteger(fieldLevel3Letter.Value);
            }

            var fieldLevel4Number = match.Groups["field4Number"];
            var fieldLevel4Letter = match.Groups["field4Letter"];
            if (fieldLevel4Number.Success) {
                int nValue = int.Parse(fieldLevel4Number.Value);
                if (!fUseSubfieldAsColumn) {
                    if (nValue < 99)
                        nValues[6] = nValue;
                    else {
                        nValues[8] = nValue;
                        fUseSubfieldAsColumn = true;
                    }
                } else
                    nValues[9] = nValue;
            } else if (fieldLevel4Letter.Success) {
                nValues[7] = AlphabeticNumerals.ToInteger(fieldLevel4Letter.Value);
            }

            var fieldLevel5Number = match.Groups["field5Number"];
            if (fieldLevel5Number.Success) {
                int nValue = int.Parse(fieldLevel5Number.Value);
                // Without an earlier value of 99 or more, field 5 goes to level 8 whatever its
                // size, and field 6 goes to level 9. With such a value, field 5 goes to level 9
                // and field 6 is not read.
                if (!fUseSubfieldAsColumn) {
                    nValues[8] = nValue;

                    var fieldLevel6Number = match.Groups["field6Number"];
                    if (fieldLevel6Number.Success) {
                        nValues[9] = int.Parse(fieldLevel6Number.Value);
                    }
                } else
                    nValues[9] = nValue;
            }

            // Because trailing zeros are dropped, an all-zero parse such as '0' yields an empty
            // array.
            return nValues.TrimEndWhere(nValue => nValue == 0).ToArray();
        }

        /// <summary>
        /// Level-0 values that select the exception forms: the 'e' suffix in
        /// DetermineParseContextType and the upper-case B and C in DeterminePointRenderCase.
        /// Contains scans these ten entries linearly.
        /// </summary>
        private static readonly int[] s_anExceptions
            = new int[] { 414, 1840, 2046, 2058, 2059, 2076, 2155, 2163, 2383, 2395 };

        #endregion

        #region Properties
        /// <summary>
        /// Names levels 0 to 9 of a range's start, in level order; AddTerminals field names such as
        /// 'start-field4' (level 3) refer to these. Each read returns a new array.
        /// </summary>
        protected override string[] StartHierarchy {
            get {
                return new string[] {"start-field1", "start-field2", "start-field3", "start-field4", "start-field5",
                                     "start-field6", "start-field7", "start-field8", "start-field9", "start-field10"};
            }
        }

        /// <summary>
        /// The same ten names with the end- prefix, matching the end-default terminals.
        /// </summary>
        protected override string[] EndHierarchy {
            get {
                return new string[] {"end-field1", "end-field2", "end-field3", "end-field4", "end-field5",
                                     "end-field6", "end-field7", "end-field8", "end-field9", "end-field10"};
            }
        }

        /// <summary>
        /// The grammar of the 10 levels this type holds: the numbers of a point joined by periods (as its string
        /// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
        /// by a comma or semicolon. The tokens AddTerminals registers stand for the levels they fill, after the
        /// level before them.
        /// No titles are read, so a detection finds nothing; an untitled parse scores 60.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Each pair gives a level index and a terminal kind from AddTerminals; the index is
            // that of the terminal's first field (3 for field4, 5 for field6, 7 for field8). The
            // parse names carry the same '1' to '4' and '1e' to '4e' codes that
            // DetermineParseContextType produces.
            return GenerateNumberedLevelsGrammar(culture, parseType, dict => AddTerminals(dict, culture, parseType), new[] { (3, "Field2LetterNote"), (5, "Field3LetterNote"), (7, "Field4LetterNote"), (3, "Field2ExceptionLetterNoteException"), (5, "Field3ExceptionLetterNoteException") }, new[] { "parse-1", "parse-2", "parse-3", "parse-4", "parse-1e", "parse-2e", "parse-3e", "parse-4e" });
        }
        #endregion
    }
}
