/*
 * Defines a reference data type whose points are a work number followed by up to five further
 * values, and supplies the pieces its grammar-driven base calls. PointToStringData writes a point
 * as dot-separated text such as 12.3.40, and PointValuesFromStringData reads that text back into
 * an int array; for a few work numbers one level is written and read as letters instead of digits.
 * DeterminePointRenderCase takes the base render case and may append a suffix chosen by the work
 * number and how many values the point has. GenerateGrammar builds a table of named grammar
 * elements from Field5 up to the work, and tags each matched number or title with the same start
 * and end field names that StartHierarchy and EndHierarchy list. Each grammar element is created
 * on its first lookup by name, so rules can name elements whose productions are added further
 * down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Wintellect.PowerCollections;
using Sytato.Utility.With;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven {
    /// <summary>
    /// Create is the factory that also calls Initialize; the overrides below fill in the text form,
    /// the render case and the grammar for this data type.
    /// </summary>
    public sealed class NTApocryphaDataType : GrammarDrivenDataTypeBase {

        // indexes into the point values, which start at 0
        const int IndexWork = 0;
        /// <summary>
        /// Field2 through Field6 sit at positions 1 to 5 after the work, so a point holds at most
        /// six values in the text form that PointToStringData writes and the regex reads.
        /// </summary>
        const int IndexField2 = 1;
        const int IndexField3 = 2;
        const int IndexField4 = 3;
        const int IndexField5 = 4;
        const int IndexField6 = 5;

        // references of the form #{4Ezra}#, or #{4Ezra}:1, or #{4Ezra}:1.1

        protected override int ScoreDetectResult(GrammarParsingResult result) {
            // Returns the base score unchanged; this override makes no adjustment of its own.
            return base.ScoreDetectResult( result );
        }

        /// <summary>
        /// Starts from the base render case and appends at most one suffix. A point with a single
        /// value, or with a work number that no branch names, keeps the base case as it is. The
        /// suffix depends on both the work number and whether the point has exactly two values or
        /// three or more, so the same work can render differently at different depths.
        /// </summary>
        override protected string DeterminePointRenderCase( NumericHierarchyReferencePoint point ) {
            string renderCase = base.DeterminePointRenderCase( point );

            // apocrypha can't use AcnumFromLevel or RefFromLevel so we need two different rendercases

            NumericHierarchyReferencePointValueCollection idValues = point.Values;
            // The work value is read before the count is checked, so a point reaching this method
            // is expected to hold at least one value.
            int nLevel0 = idValues[IndexWork];
            // The count includes the work itself: 2 means work plus Field2, and 3 or more means at
            // least Field3 is present.
            int nTotalFields = idValues.Count; // zero based, the first is the Work, second Field 2, etc.

            // Rev and Jar prefixed to Field2 if it's ascending
            if( nTotalFields > 1 ) {
                // Three or more values. The tests run in order and the first match wins. Work 95
                // also needs Field2 to equal 7, so for example [95, 7, 2] gets aplltr while [95,
                // 6, 2] gets no suffix at all.
                if ( nTotalFields > 2 ) {
                    if( nLevel0 == 8 ) {
                        renderCase += "gphil";  // starting page/word
                    } else if( nLevel0 == 41 ) {
                        renderCase += "gosth";  // starting page/word
                    } else if( nLevel0 == 89 ) {
                        renderCase += "rvnum";  // "Rev X:Y-Z"
                    } else if ( nLevel0 == 22 ||    // "2 Col 4, Ver"
                                // "1En 3, Rev 4-7"
                                ( nLevel0 >= 24 && nLevel0 <= 27 ) || nLevel0 == 29 || nLevel0 == 30 || nLevel0 == 80 // Rev
                                // "Gal 1, Rev 1-2"--added gal: jar and pap
                                || ( nLevel0 >= 165 && nLevel0 <= 174 )  
                              ) 
                    {
                        // Matches work 22, 24 through 27 inclusive, 29, 30, 80 and 165 through 174
                        // inclusive. For example, [26, 3, 5] and [170, 1, 2] both get the base
                        // case plus numrvnum, while [28, 1, 2] falls through to the frapt branch
                        // below.
                        renderCase += "numrvnum";
                    } else if( 
                                // "Ps 151 4, Col 4, Ver B-D";  "Prol Man", "Vis Herm" 
                                nLevel0 == 65
                                // "Psa 151 4, Col 4, Ver C"; "Psa 151 2-4, Col A-B";
                                || nLevel0 == 115 || nLevel0 == 116
                          ) 
                    {
                        // Matches work 65, 115 and 116 only. With three or more values these
                        // render as numnumnum. With exactly two values they take the else branch
                        // below, which adds nothing for them.
                        renderCase += "numnumnum";
                    } else if( nLevel0 == 95 && idValues[IndexField2] == 7 ) {
                        // "Jar I, Col B-Col S"
                        renderCase += "aplltr";
                    } else if( nLevel0 == 28 ) { // frag Ps-Sol { sup std marg}
                        // Work 28 gets frapt at every depth past one value. Work 99 gets frapt
                        // only in the two-value branch below.
                        renderCase += "frapt";
                    } 
                } else {
                    // Exactly two values, meaning work plus Field2. Only 28, 99 and 89 get a
                    // suffix here. Works 8, 41 and the numrvnum and numnumnum numbers keep the
                    // base case at this depth.
                    if( nLevel0 == 28 || nLevel0 == 99 ) { // frag Ps-Sol in 2 Clem, p. 99 (the page on which it resides)
                        // frag Ps-Sol { top marg; sup std; sup head}
                        // "2 Clem 98
                        renderCase += "frapt";
                    } else if( nLevel0 == 89 ) {
                        // "Rev X:Y-Z"
                        renderCase += "rvnum";
                    }
                }
            } 
            // The caller receives the base case, possibly with one suffix appended.
            return renderCase;
        }

        /// <summary>
        /// Joins the values with dots and puts no dot after the last one. An empty value list gives
        /// an empty string. Values past the sixth are not written. For example, [12, 3, 40] becomes
        /// "12.3.40".
        /// </summary>
        override protected string PointToStringData( NumericHierarchyReferencePoint point ) {
            // example of valid strings "2Esdras", "2Esdras.1", "2Esdras.1.40" "2Esdras.1.40.40.40.40"
            StringBuilder sb = new StringBuilder();

            NumericHierarchyReferencePointValueCollection idValues = point.Values;
            int nTotalLevels = idValues.Count;
            if( nTotalLevels > 0 ) {
                int nLevel0 = idValues[IndexWork];
                // The work is always written as a decimal number, which is what the regex's field1
                // expects when reading it back.
                sb.Append( nLevel0.ToString() );
                if( nTotalLevels > 1 ) {
                    // A dot goes in front of each value after the work, so the number of dots is
                    // always one less than the number of values written.
                    sb.Append( '.' );
                    // follow the rules for writing the next item
                    if( nLevel0 == 28 || nLevel0 == 99 ) { // meaning frag Ps-Sol
                        // For work 28 or 99, Field2 is written as its lowercase letter form.
                        // PointValuesFromStringData reads such text through field2Letter and
                        // converts it with AlphabeticNumerals.ToInteger.
                        sb.Append( Sytato.Utility.Numerals.AlphabeticNumerals.ToLowerCaseString( idValues[IndexField2] ) );
                    } else {
                        // Every other work writes Field2 in plain decimal, for example [12, 3]
                        // becomes "12.3".
                        sb.Append( idValues[IndexField2].ToString() );
                    }

                    if( nTotalLevels > 2 ) {
                        sb.Append( '.' );
                        // Field3 is written as letters for work 8, and for work 95 when Field2 is
                        // 7. These are the same conditions that select gphil and aplltr in
                        // DeterminePointRenderCase.
                        if( nLevel0 == 8 || ( nLevel0 == 95 && idValues[IndexField2] == 7 ) ) {
                            // (jar Phil page xx aa-ap) or (Jar I, Col B-Z)
                            sb.Append( Sytato.Utility.Numerals.AlphabeticNumerals.ToLowerCaseString( idValues[IndexField3] ) );
                        } else {
                            // All other points write Field3 as decimal digits.
                            sb.Append( idValues[IndexField3].ToString() );
                        }

                        // Field4 onward are always written as decimal digits, whatever the work
                        // number.
                        if( nTotalLevels > 3 ) {
                            sb.Append( '.' );
                            sb.Append( idValues[IndexField4].ToString() );
                            if( nTotalLevels > 4 ) {
                                sb.Append( '.' );
                                sb.Append( idValues[IndexField5].ToString() );
                                if( nTotalLevels > 5 ) {
                                    sb.Append( '.' );
                                    // The sixth value is the deepest level this method writes; its
                                    // regex counterpart is field6.
                                    sb.Append( idValues[IndexField6].ToString() );
                                 }
                            }
                        }
                    }
                }
            }

            // The caller gets the dot-joined string; it has no leading or trailing separator.
            return sb.ToString();
        }

        /// <summary>
        /// Anchored at both ends, so the whole string must match. Levels 2 to 4 accept either a
        /// digit run or a letter run, and levels 5 and 6 accept digits only. Each deeper level is
        /// nested inside the optional group of the level above, so a level can appear only when
        /// every level before it is present. ExplicitCapture keeps the unnamed groups from
        /// capturing, and IgnoreCase lets uppercase letters match [a-z].
        /// </summary>
        static readonly Regex s_reStringFormatReference = // regex for text format references beginning with a Work followed by parts
            new Regex( @"^(?'field1'[0-9]+)(\.((?'field2Number'[0-9]+)|(?'field2Letter'[a-z]+))(\.((?'field3Number'[0-9]+)|(?'field3Letter'[a-z]+))(\.((?'field4Number'[0-9]+)|(?'field4Letter'[a-z]+))(\.(?'field5'[0-9]+)(\.(?'field6'[0-9]+))?)?)?)?)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace );
        /// <summary>
        /// Parses the dot-separated text form into values in level order, one per matched level.
        /// For example, "12.3.40" gives [12, 3, 40], and "8.5.c" gives [8, 5,
        /// AlphabeticNumerals.ToInteger("c")]. An empty string or any text the regex rejects throws
        /// FormatException.
        /// </summary>
        protected override int[] PointValuesFromStringData( StringSegment segData ) {
            var values = new List<int>();

            // The segment is turned into its own string before matching, so the ^ and $ anchors
            // apply to the segment and not to the owning string.
            Match match = s_reStringFormatReference.Match( segData.ToString() );
            if( !match.Success ) {
                // The error message quotes segData.Owner, the string that holds the segment.
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );
            }

            // field1 is the one level the pattern does not make optional, so after a successful
            // match it always holds the digits of the work.
            Group group1 = match.Groups["field1"];
            if( group1.Success ) {
                // A digit run too large for an int makes int.Parse throw OverflowException rather
                // than FormatException.
                values.Add( int.Parse( group1.Value ) );

                // now we have at least the .XX for the second level

                Group group2Number = match.Groups["field2Number"];
                // At most one of the number or letter groups can match for a level, because the
                // regex alternation picks one branch.
                Group group2Letter = match.Groups["field2Letter"];
                if( group2Number.Success ) {
                    // we don't use regex to do the number conversion
                    values.Add( int.Parse( group2Number.Value ) );
                } else if( group2Letter.Success ) {
                    // Letter runs go to AlphabeticNumerals.ToInteger exactly as typed; because of
                    // IgnoreCase they may be uppercase.
                    values.Add( AlphabeticNumerals.ToInteger( group2Letter.Value ) );
                }

                // now we have at least the .XX.XX for the third level
                if( group2Number.Success || group2Letter.Success) {
                    // pick between Field3Number and Field3Letter
                    Group group3Number = match.Groups["field3Number"];
                    // Each deeper level is read only when the level above it was read. This keeps
                    // the output array contiguous, so its length equals the number of
                    // dot-separated parts.
                    Group group3Letter = match.Groups["field3Letter"];
                    if( group3Number.Success ) {
                        // we don't use regex to do the number conversion
                        values.Add( int.Parse( group3Number.Value ) );
                    } else if( group3Letter.Success ) {
                        // A letter Field3, such as the letter form written for work 8, is
                        // converted back to its number here.
                        values.Add( AlphabeticNumerals.ToInteger( group3Letter.Value ) );
                    }

                    // now we have at least .XX.XX.XX for the fourth level
                    if( group3Number.Success || group3Letter.Success) {
                        // pick between Field4Number and Field4Letter
                        Group group4Number = match.Groups["field4Number"];
                        Group group4Letter = match.Groups["field4Letter"];
                        // Field4 accepts letters here too, although PointToStringData always
                        // writes Field4 as digits.
                        if( group4Number.Success ) {
                            // we don't use regex to do the number conversion
                            values.Add( int.Parse( group4Number.Value ) );
                        } else if( group4Letter.Success ) {
                            // Letter Field4 text goes through the same conversion as the letter
                            // forms at levels 2 and 3.
                            values.Add( AlphabeticNumerals.ToInteger( group4Letter.Value ) );
                        }

                        // now we have at least .XX.XX.XX.XX for the fifth level
                        if( group4Number.Success || group4Letter.Success ) {
                            // field5 and field6 are digit-only in the pattern, so no letter branch
                            // is needed from here down.
                            Group group5 = match.Groups["field5"];
                            if( group5.Success ) {
                                // we don't use regex to do the number conversion
                                values.Add( int.Parse( group5.Value ) );

                                // .XX.XX.XX.XX.XX
                                Group group6 = match.Groups["field6"];
                                // The sixth value is the last one the pattern can capture; a
                                // seventh dot-separated part makes the whole match fail.
                                if( group6.Success ) {
                                    // we don't use regex to do the number conversion
                                    values.Add( int.Parse( group6.Value ) );
                                }
                            }
                        }
                    }
                }
            }

            // The result holds between one and six values.
            return values.ToArray();
        }

        /// <summary>
        /// Lists the start field names in level order, from the work to Field5. These are the same
        /// labels that the start-*-default grammar rules attach through AsField. Each read returns
        /// a new array.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get {
                return new string[] {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                    "start-field4",
                    "start-field5"
                };
            }
        }

        /// <summary>
        /// The end field names, in the same order as StartHierarchy. The end-*-default rules use
        /// these labels for the values that come after a range separator.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get {
                return new string[] {
                    "end-field1",
                    "end-field2",
                    "end-field3",
                    "end-field4",
                    "end-field5"
                };
            }
        }

        #region constructor, factory method
        /// <summary>
        /// Passes the name to the base class and does nothing else.
        /// </summary>
        public NTApocryphaDataType( String strName )
            : base( strName ) {
        }

        /// <summary>
        /// Builds the instance and calls Initialize before returning it.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, String strName ) {
            var inst = new NTApocryphaDataType( strName );
            inst.Initialize( );
            return inst;
        }
        #endregion

        /// <summary>
        /// Builds a new element table on each call. culture and parseType are passed to MatchString
        /// and to the title tables. parseType also decides whether the list-continuation
        /// productions are added; they are left out for SingleAnchor.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>>
            GenerateGrammar( Culture culture, ParseType parseType ) {

            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks up an element by name and, if it is missing, creates an empty NonTerminal
            // under that name. A rule can therefore refer to a nonterminal before its productions
            // are added, and every later reference to the same name shares that one object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                (str) => DictionaryUtility.GetOrAddValue(
                    dictElements,
                    str,
                    () => new NonTerminal<string, GrammarParsingResult>(str)
                );

            // Uses an as-cast, so a name that maps to an element that is not a NonTerminal yields
            // null. It is used here for names whose productions this method builds.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                (str) => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

            // Dictionary.Add throws on a duplicate key, so these shared elements must be added
            // before any fnGetElement call asks for the same names; otherwise an empty NonTerminal
            // would already be stored under them.
            dictElements.Add( "ws", Whitespace );
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );

            // 1000,000(regex)

            dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal => {
                // A single production over three tokens: one or two digits, a comma matched for
                // the culture, then three digits.
                nonTerminal.AddProduction( new Production<string, GrammarParsingResult>(
                    list => {
                        // Concatenates the original text of all three tokens and computes the
                        // value from the first and third. For "12,345" that is 12 × 1000 + 345 =
                        // 12345. list[1] is the comma and adds nothing to the value.
                        return new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) ) {
                            // The combined result is marked as an Arabic number style, just like
                            // each of its two digit parts.
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                        };
                    },
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult( str ) {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse( str )
                        },
                        str => Regex.IsMatch( str, @"[0-9]{1,2}" )
                    ),
                    MatchString( ",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult( str ) {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = int.Parse( str )
                        },
                        str => Regex.IsMatch( str, @"[0-9]{3}" )
                    )
                ) );
            }));

            // #{Work Table}# <=> #{Work}#

            dictElements.Add( "Work-table", ValuesFromTitleTable( culture, parseType,
                "Work-table",
                "work"
            ) );

            // Recto and verso titles are looked up in a title table, and the field rules below
            // accept them at Field2 and Field3.
            dictElements.Add( "recto-verso-table", ValuesFromTitleTable( culture, parseType,
                "recto-verso-table",
                "recto-verso"
            ) );

            // Prologue titles are accepted at Field2 only.
            dictElements.Add( "prologue-table", ValuesFromTitleTable( culture, parseType,
                "prologue-table",
                "prologue"
            ) );

            // all the part-level tokens in the system - words and symbols

            fnGetNonTerminal("dash").AddProduction(
                // flexible dash (supports word separations)
                CreateProduction(
                    fnGetElement("ws").AsOptional( GrammarParsingResult.Empty ),
                    // flexible dash (supports word separations)
                    MatchRegex( @"\p{Pd}" ),
                    fnGetElement("ws").AsOptional( GrammarParsingResult.Empty )
                )
            );
            
            // Like the dash above it, which matches any Unicode dash punctuation through \p{Pd},
            // the period allows optional whitespace on both sides.
            fnGetNonTerminal("period").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional( GrammarParsingResult.Empty ),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws").AsOptional( GrammarParsingResult.Empty )
                )
            );
            // The colon also allows optional whitespace on both sides.
            fnGetNonTerminal("colon").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional( GrammarParsingResult.Empty ),
                    MatchString(":", culture, parseType),
                    fnGetElement("ws").AsOptional( GrammarParsingResult.Empty )
                )
            );
            // Whitespace after the semicolon is required, not optional, which sets semicolon-ws
            // apart from the period and colon rules.
            fnGetNonTerminal("semicolon-ws").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional( GrammarParsingResult.Empty ),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")
                )
            );
            // As with the semicolon, the comma must be followed by whitespace.
            fnGetNonTerminal("comma-ws").AddProduction(
                CreateProduction(
                    fnGetElement("ws").AsOptional( GrammarParsingResult.Empty ),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws")
                )
            );
            // Matches whitespace or nothing at all; X-Y-separator uses it so that two levels can
            // sit directly next to each other.
            fnGetNonTerminal("optional-ws").AddProduction(
                CreateProduction(
                        fnGetElement("ws").AsOptional( GrammarParsingResult.Empty )
                )
            );

            // and names that are not exactly the same as the level name, e.g. "Ch" instead of "Work".
            fnGetNonTerminal("end-Field5-default").AddProduction(
                CreateProduction( fnGetElement("arabic").Transform( GrammarParsingResult.AsField("end-field5") ) )
            );
            // Field5 accepts only Arabic numbers, at both start and end.
            fnGetNonTerminal("start-Field5-default").AddProduction(
                CreateProduction( fnGetElement("arabic").Transform( GrammarParsingResult.AsField("start-field5") ) )
            );
            // Field4 ends can be a lowercase letter, an uppercase letter or an Arabic number,
            // tried as three separate alternatives.
            fnGetNonTerminal("end-Field4-default").AddProduction(
                CreateProduction( fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField("end-field4") ) )
            );
            fnGetNonTerminal("end-Field4-default").AddProduction(
                CreateProduction( fnGetElement("upper-letter").Transform( GrammarParsingResult.AsField("end-field4") ) )
            );
            fnGetNonTerminal("end-Field4-default").AddProduction(
                CreateProduction( fnGetElement("arabic").Transform( GrammarParsingResult.AsField("end-field4") ) )
            );
            // Field4 starts take the same three forms as Field4 ends.
            fnGetNonTerminal("start-Field4-default").AddProduction(
                CreateProduction( fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField("start-field4") ) )
            );
            fnGetNonTerminal("start-Field4-default").AddProduction(
                CreateProduction( fnGetElement("upper-letter").Transform( GrammarParsingResult.AsField("start-field4") ) )
            );
            fnGetNonTerminal("start-Field4-default").AddProduction(
                CreateProduction( fnGetElement("arabic").Transform( GrammarParsingResult.AsField("start-field4") ) )
            );
            // Field3 adds the recto-verso table to the letter and number forms that Field4
            // accepts.
            fnGetNonTerminal("end-Field3-default").AddProduction(
                CreateProduction( fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField("end-field3") ) )
            );
            fnGetNonTerminal("end-Field3-default").AddProduction(
                CreateProduction( fnGetElement("upper-letter").Transform( GrammarParsingResult.AsField("end-field3") ) )
            );
            fnGetNonTerminal("end-Field3-default").AddProduction(
                CreateProduction( fnGetElement("arabic").Transform( GrammarParsingResult.AsField("end-field3") ) )
            );
            // A recto-verso title can close a Field3 range.
            fnGetNonTerminal("end-Field3-default").AddProduction(
                CreateProduction( fnGetElement("recto-verso-table").Transform( GrammarParsingResult.AsField("end-field3") ) )
            );
            // Field3 starts take the same forms as Field3 ends, recto-verso included.
            fnGetNonTerminal("start-Field3-default").AddProduction(
                CreateProduction( fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField("start-field3") ) )
            );
            fnGetNonTerminal("start-Field3-default").AddProduction(
                CreateProduction( fnGetElement("upper-letter").Transform( GrammarParsingResult.AsField("start-field3") ) )
            );
            fnGetNonTerminal("start-Field3-default").AddProduction(
                CreateProduction( fnGetElement("arabic").Transform( GrammarParsingResult.AsField("start-field3") ) )
            );
            fnGetNonTerminal("start-Field3-default").AddProduction(
                CreateProduction( fnGetElement("recto-verso-table").Transform( GrammarParsingResult.AsField("start-field3") ) )
            );
            // Field2 ends accept letters, Arabic numbers, prologue titles and recto-verso titles.
            fnGetNonTerminal("end-Field2-default").AddProduction(
                CreateProduction( fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField("end-field2") ) )
            );
            fnGetNonTerminal("end-Field2-default").AddProduction(
                CreateProduction( fnGetElement("upper-letter").Transform( GrammarParsingResult.AsField("end-field2") ) )
            );
            fnGetNonTerminal("end-Field2-default").AddProduction(
                CreateProduction( fnGetElement("arabic").Transform( GrammarParsingResult.AsField("end-field2") ) )
            );
            fnGetNonTerminal("end-Field2-default").AddProduction(
                CreateProduction( fnGetElement("prologue-table").Transform( GrammarParsingResult.AsField("end-field2") ) )
            );
            fnGetNonTerminal("end-Field2-default").AddProduction(
                CreateProduction( fnGetElement("recto-verso-table").Transform( GrammarParsingResult.AsField("end-field2") ) )
            );
            // Field2 starts mirror the Field2 end forms.
            fnGetNonTerminal("start-Field2-default").AddProduction(
                CreateProduction( fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField("start-field2") ) )
            );
            fnGetNonTerminal("start-Field2-default").AddProduction(
                CreateProduction( fnGetElement("upper-letter").Transform( GrammarParsingResult.AsField("start-field2") ) )
            );
            fnGetNonTerminal("start-Field2-default").AddProduction(
                CreateProduction( fnGetElement("arabic").Transform( GrammarParsingResult.AsField("start-field2") ) )
            );
            fnGetNonTerminal("start-Field2-default").AddProduction(
                CreateProduction( fnGetElement("prologue-table").Transform( GrammarParsingResult.AsField("start-field2") ) )
            );
            fnGetNonTerminal("start-Field2-default").AddProduction(
                CreateProduction( fnGetElement("recto-verso-table").Transform( GrammarParsingResult.AsField("start-field2") ) )
            );
            // The work is matched only through its title table, never as a bare number; its end is
            // tagged end-field1.
            fnGetNonTerminal("end-Work-default").AddProduction(
                CreateProduction( fnGetElement("Work-table").Transform( GrammarParsingResult.AsField("end-field1") ) )
            );
            // A work title at the start of a reference is tagged start-field1, the first name in
            // StartHierarchy.
            fnGetNonTerminal("start-Work-default").AddProduction(
                CreateProduction( fnGetElement("Work-table").Transform( GrammarParsingResult.AsField("start-field1") ) )
            );

            // use these names in all the reference rules.

            fnGetNonTerminal("list-separator").AddProduction(
                CreateProduction( fnGetElement("semicolon-ws") )
            );
            // A list item is separated by a semicolon or a comma, and each must be followed by
            // whitespace.
            fnGetNonTerminal("list-separator").AddProduction(
                CreateProduction( fnGetElement("comma-ws") )
            );
            // Ranges are joined only by a dash.
            fnGetNonTerminal("range-separator").AddProduction(
                CreateProduction( fnGetElement("dash") )
            );
            // Between two levels below the work, the separator can be whitespace, a colon, a
            // period, a comma with whitespace, or nothing at all. For example, a title followed by
            // " 3:5" and by " 3.5" both reach Field3 5.
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction( fnGetElement("ws") )
            );
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction( fnGetElement("colon") )
            );
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction( fnGetElement("period") )
            );
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction( fnGetElement("comma-ws") )
            );
            fnGetNonTerminal("X-Y-separator").AddProduction(
                CreateProduction( fnGetElement("optional-ws") )
            );
            // Between the work and Field2, only whitespace or a comma with whitespace is accepted,
            // so a colon or period cannot directly follow the title.
            fnGetNonTerminal("X-YWord-separator").AddProduction(
                CreateProduction( fnGetElement("ws") )
            );
            fnGetNonTerminal("X-YWord-separator").AddProduction(
                CreateProduction( fnGetElement("comma-ws") )
            );
            // An external anchor always begins with a work title, through Work-ending or
            // Work-range.
            fnGetNonTerminal("external-anchored-ending").AddProduction(
                CreateProduction( fnGetElement("Work-ending") )
            );
            // The detect and parse entry points below all lead to this rule.
            fnGetNonTerminal("external-anchored-range").AddProduction(
                CreateProduction( fnGetElement("Work-range") )
            );
            // An anchored ending is either internal or external; the external form restarts from a
            // work title.
            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction( fnGetElement("internal-anchored-ending") )
            );
            fnGetNonTerminal("anchored-ending").AddProduction(
                CreateProduction( fnGetElement("external-anchored-ending") )
            );
            // The same choice applies to a range that starts a new anchor.
            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction( fnGetElement("internal-anchored-range") )
            );
            fnGetNonTerminal("anchored-range").AddProduction(
                CreateProduction( fnGetElement("external-anchored-range") )
            );

            // After a list separator at Field5 depth, the next item can be a whole new anchored
            // reference or just another Field5 range that reuses the levels already read.
            fnGetNonTerminal("next-Field5").AddProduction(
                CreateProduction( fnGetElement("anchored-range") )
            );
            fnGetNonTerminal("next-Field5").AddProduction(
                CreateProduction( fnGetElement("Field5-range") )
            );

            // List continuation is added only when parseType is not SingleAnchor. The same guard
            // appears at every level below, so a SingleAnchor parse cannot go past one reference
            // into a list.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Field5-ending").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Field5").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // The other alternative is an optional undefined element, so this continuation can
            // also match nothing.
            fnGetNonTerminal("more-Field5-ending").AddProduction(
                CreateProduction( fnGetElement("undefined").AsOptional( GrammarParsingResult.Empty ) )
            );

            // Wrapped as optional, so a Field5 ending may stand alone with nothing after it.
            fnGetNonTerminal("Field5-ending-cont").AddProduction(
                CreateProduction( fnGetElement("more-Field5-ending").AsOptional( GrammarParsingResult.Empty ) )
            );

            // At Field5 the default continuation has just this one alternative, since there is no
            // deeper level to move down into.
            fnGetNonTerminal("Field5-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("Field5-ending-cont") )
            );

            // Lets a range ending repeat higher levels before its Field5. An end Field4 and a
            // separator are required here, and an optional chain of still higher levels may come
            // before them.
            fnGetNonTerminal("desc-from-Field5-ending").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field4-ending").AsOptional( GrammarParsingResult.Empty ), fnGetElement("end-Field4-default"), fnGetElement("X-Y-separator") )
            );

            // An end Field5 number followed by its optional continuation.
            fnGetNonTerminal("Field5-ending-asc").AddProduction(
                CreateProduction( fnGetElement("end-Field5-default"), fnGetElement("Field5-default-ending-cont") )
            );

            // A Field5 range can end in a whole new anchored reference.
            fnGetNonTerminal("Field5-ending").AddProduction(
                CreateProduction( fnGetElement("anchored-ending") )
            );
            // Or it can end within the same work, optionally restating the higher levels first.
            fnGetNonTerminal("Field5-ending").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field5-ending").AsOptional( GrammarParsingResult.Empty ),
                                  fnGetElement("Field5-ending-asc"))
            );

            if( parseType != ParseType.SingleAnchor ) {
                // This list continuation appears only when parseType is not SingleAnchor.
                fnGetNonTerminal("more-Field5").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Field5").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // After a dash, the end can be a new anchored reference.
            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("anchored-ending") )
            );
            // Or it can be a Field5 ending, possibly with higher levels. For example, after start
            // Field5 3, the text "-7" reads as range separator plus end-field5 7.
            fnGetNonTerminal("more-Field5").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("Field5-ending") )
            );

            // Wrapped as optional, so a lone Field5 start is complete on its own.
            fnGetNonTerminal("Field5-cont").AddProduction(
                CreateProduction( fnGetElement("more-Field5").AsOptional( GrammarParsingResult.Empty ) )
            );

            fnGetNonTerminal("Field5-default-cont").AddProduction(
                CreateProduction( fnGetElement("Field5-cont") )
            );

            // Higher levels in front of a Field5 start: a start Field4 and a separator, optionally
            // preceded by higher levels.
            fnGetNonTerminal("desc-from-Field5").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field4").AsOptional( GrammarParsingResult.Empty ), fnGetElement("start-Field4-default"), fnGetElement("X-Y-separator") )
            );

            // A start Field5 number and its optional continuation; no deeper level follows it.
            fnGetNonTerminal("Field5-asc").AddProduction(
                CreateProduction( fnGetElement("start-Field5-default"), fnGetElement("Field5-default-cont") )
            );

            // A Field5 range is an optional prefix of higher levels followed by Field5 itself.
            fnGetNonTerminal("Field5-range").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field5").AsOptional( GrammarParsingResult.Empty ), fnGetElement("Field5-asc") )
            );

            // At Field4 depth, the next list item is either a new anchor or another Field4 range.
            fnGetNonTerminal("next-Field4").AddProduction(
                CreateProduction( fnGetElement("anchored-range") )
            );
            fnGetNonTerminal("next-Field4").AddProduction(
                CreateProduction( fnGetElement("Field4-range") )
            );

            // As at Field5, list continuation is added only when parseType is not SingleAnchor.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Field4-ending").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Field4").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // Like at Field5, the undefined alternative lets this continuation also match nothing.
            fnGetNonTerminal("more-Field4-ending").AddProduction(
                CreateProduction( fnGetElement("undefined").AsOptional( GrammarParsingResult.Empty ) )
            );
            // Wrapped as optional, so a Field4 ending needs nothing after it.
            fnGetNonTerminal("Field4-ending-cont").AddProduction(
                CreateProduction( fnGetElement("more-Field4-ending").AsOptional( GrammarParsingResult.Empty ) )
            );
            fnGetNonTerminal("Field4-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("Field4-ending-cont") )
            );
            // Unlike Field5, a Field4 ending can move on through a separator into a Field5 ending,
            // so an end position can go one level deeper.
            fnGetNonTerminal("Field4-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("X-Y-separator"), fnGetElement("Field5-ending-asc") )
            );

            // Repeats only the single level directly above: an end Field3 and a separator.
            fnGetNonTerminal("desc-some-from-Field4-ending").AddProduction(
                CreateProduction( fnGetElement("end-Field3-default"), fnGetElement("X-Y-separator") )
            );
            // Requires the full chain from Field2 down, through desc-from-Field3-ending, before
            // Field3.
            fnGetNonTerminal("desc-all-from-Field4-ending").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field3-ending"), fnGetElement("end-Field3-default"), fnGetElement("X-Y-separator") )
            );
            // The same shape as desc-all, except that the levels above Field3 are optional.
            // desc-from-Field5-ending builds on it.
            fnGetNonTerminal("desc-from-Field4-ending").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field3-ending").AsOptional( GrammarParsingResult.Empty ),
                                  fnGetElement("end-Field3-default"), fnGetElement("X-Y-separator") )
            );

            // An end Field4 whose continuation may go on into Field5.
            fnGetNonTerminal("Field4-ending-asc").AddProduction(
                CreateProduction( fnGetElement("end-Field4-default"), fnGetElement("Field4-default-ending-cont") )
            );

            // A Field4 range can end in a whole new anchored reference.
            fnGetNonTerminal("Field4-ending").AddProduction(
                CreateProduction( fnGetElement("anchored-ending") )
            );
            // A shallow ending: an optional Field3 restated, then Field4, then an optional list
            // continuation.
            fnGetNonTerminal("Field4-ending").AddProduction(
                CreateProduction( fnGetElement("desc-some-from-Field4-ending").AsOptional( GrammarParsingResult.Empty ),
                                  fnGetElement("end-Field4-default"),
                                  fnGetElement("more-Field4-ending").AsOptional( GrammarParsingResult.Empty ))
            );
            // A deep ending: the full higher chain, then Field4, which can go on into Field5.
            fnGetNonTerminal("Field4-ending").AddProduction(
                CreateProduction( fnGetElement("desc-all-from-Field4-ending"), fnGetElement("Field4-ending-asc"))
            );

            // Field4 list continuation is added only when parseType is not SingleAnchor.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Field4").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Field4").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // After a dash, the end can be a new anchored reference.
            fnGetNonTerminal("more-Field4").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("anchored-ending") )
            );
            // Or it can be a Field4 ending, in any of the three forms above.
            fnGetNonTerminal("more-Field4").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("Field4-ending") )
            );

            // Wrapped as optional, so a lone Field4 start is complete.
            fnGetNonTerminal("Field4-cont").AddProduction(
                CreateProduction( fnGetElement("more-Field4").AsOptional( GrammarParsingResult.Empty ) )
            );
            fnGetNonTerminal("Field4-default-cont").AddProduction(
                CreateProduction( fnGetElement("Field4-cont") )
            );
            // Descends through a separator into a Field5 range start, which is how a reference
            // reaches the deepest level.
            fnGetNonTerminal("Field4-default-cont").AddProduction(
                CreateProduction( fnGetElement("X-Y-separator"), fnGetElement("Field5-asc") )
            );

            // A start Field3 and a separator placed before a Field4 start.
            fnGetNonTerminal("desc-some-from-Field4").AddProduction(
                CreateProduction( fnGetElement("start-Field3-default"), fnGetElement("X-Y-separator") )
            );
            // The full chain from Field2, then Field3, placed before a Field4 start.
            fnGetNonTerminal("desc-all-from-Field4").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field3"), fnGetElement("start-Field3-default"), fnGetElement("X-Y-separator") )
            );
            // Higher levels are optional before Field3; desc-from-Field5 builds on this rule.
            fnGetNonTerminal("desc-from-Field4").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field3").AsOptional( GrammarParsingResult.Empty ),
                                  fnGetElement("start-Field3-default"), fnGetElement("X-Y-separator") )
            );

            // A start Field4 whose continuation can be a range, a list, or a step down into
            // Field5.
            fnGetNonTerminal("Field4-asc").AddProduction(
                CreateProduction( fnGetElement("start-Field4-default"), fnGetElement("Field4-default-cont") )
            );

            // A shallow Field4 range: optional Field3, Field4, then an optional dash or list
            // continuation.
            fnGetNonTerminal("Field4-range").AddProduction(
                CreateProduction( fnGetElement("desc-some-from-Field4").AsOptional( GrammarParsingResult.Empty ),
                                  fnGetElement("start-Field4-default"),
                                  fnGetElement("more-Field4").AsOptional( GrammarParsingResult.Empty ))
            );
            // A deep Field4 range: the full higher chain, then Field4 with possible descent into
            // Field5.
            fnGetNonTerminal("Field4-range").AddProduction(
                CreateProduction( fnGetElement("desc-all-from-Field4"), fnGetElement("Field4-asc"))
            );

            // At Field3 depth, the next list item is a new anchor or another Field3 range.
            fnGetNonTerminal("next-Field3").AddProduction(
                CreateProduction( fnGetElement("anchored-range") )
            );
            fnGetNonTerminal("next-Field3").AddProduction(
                CreateProduction( fnGetElement("Field3-range") )
            );

            // Field3 list continuation is added only when parseType is not SingleAnchor.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Field3-ending").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Field3").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // Here too the undefined alternative lets this continuation match nothing.
            fnGetNonTerminal("more-Field3-ending").AddProduction(
                CreateProduction( fnGetElement("undefined").AsOptional( GrammarParsingResult.Empty ) )
            );
            // Wrapped as optional, so a Field3 ending needs nothing after it.
            fnGetNonTerminal("Field3-ending-cont").AddProduction(
                CreateProduction( fnGetElement("more-Field3-ending").AsOptional( GrammarParsingResult.Empty ) )
            );
            fnGetNonTerminal("Field3-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("Field3-ending-cont") )
            );
            // A Field3 ending can continue through a separator into a Field4 ending.
            fnGetNonTerminal("Field3-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("X-Y-separator"), fnGetElement("Field4-ending-asc") )
            );

            // The descending chain stops at Field2. An ending never restates the work here; a new
            // work goes through the anchored rules instead.
            fnGetNonTerminal("desc-from-Field3-ending").AddProduction(
                CreateProduction( fnGetElement("end-Field2-default"), fnGetElement("X-Y-separator") )
            );

            // An end Field3 whose continuation may go deeper.
            fnGetNonTerminal("Field3-ending-asc").AddProduction(
                CreateProduction( fnGetElement("end-Field3-default"), fnGetElement("Field3-default-ending-cont") )
            );

            // A Field3 range can end in a whole new anchored reference.
            fnGetNonTerminal("Field3-ending").AddProduction(
                CreateProduction( fnGetElement("anchored-ending") )
            );
            // A bare Field3 end with an optional list continuation. For example, after a title, "
            // 3:5" and "-7", the 7 becomes end-field3.
            fnGetNonTerminal("Field3-ending").AddProduction(
                CreateProduction( fnGetElement("end-Field3-default"),
                                  fnGetElement("more-Field3-ending").AsOptional( GrammarParsingResult.Empty ))
            );
            // Or Field2 can be restated. With "3:5-4:2", the 4 becomes end-field2 and the 2
            // becomes end-field3.
            fnGetNonTerminal("Field3-ending").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field3-ending"), fnGetElement("Field3-ending-asc"))
            );

            // Field3 list continuation is added only when parseType is not SingleAnchor.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Field3").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Field3").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // After a dash, the end can be a new anchored reference.
            fnGetNonTerminal("more-Field3").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("anchored-ending") )
            );
            // Or it can be a Field3 ending in one of the forms above.
            fnGetNonTerminal("more-Field3").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("Field3-ending") )
            );

            // Wrapped as optional, so a lone Field3 start is complete.
            fnGetNonTerminal("Field3-cont").AddProduction(
                CreateProduction( fnGetElement("more-Field3").AsOptional( GrammarParsingResult.Empty ) )
            );
            fnGetNonTerminal("Field3-default-cont").AddProduction(
                CreateProduction( fnGetElement("Field3-cont") )
            );
            // Descends through a separator into a Field4 start.
            fnGetNonTerminal("Field3-default-cont").AddProduction(
                CreateProduction( fnGetElement("X-Y-separator"), fnGetElement("Field4-asc") )
            );

            // A start Field2 and a separator placed before a Field3 start.
            fnGetNonTerminal("desc-from-Field3").AddProduction(
                CreateProduction( fnGetElement("start-Field2-default"), fnGetElement("X-Y-separator") )
            );

            // A start Field3 whose continuation may step down into Field4.
            fnGetNonTerminal("Field3-asc").AddProduction(
                CreateProduction( fnGetElement("start-Field3-default"), fnGetElement("Field3-default-cont") )
            );

            // A Field3 range that stands on its own, with an optional continuation.
            fnGetNonTerminal("Field3-range").AddProduction(
                CreateProduction( fnGetElement("start-Field3-default"),
                                  fnGetElement("more-Field3").AsOptional( GrammarParsingResult.Empty ))
            );
            // Or a Field3 range preceded by a Field2, which allows descent below Field3.
            fnGetNonTerminal("Field3-range").AddProduction(
                CreateProduction( fnGetElement("desc-from-Field3"), fnGetElement("Field3-asc"))
            );
            // At Field2 depth, the next list item is a new anchor or another Field2 range.
            fnGetNonTerminal("next-Field2").AddProduction(
                CreateProduction( fnGetElement("anchored-range") )
            );
            fnGetNonTerminal("next-Field2").AddProduction(
                CreateProduction( fnGetElement("Field2-range") )
            );

            // Field2 list continuation is added only when parseType is not SingleAnchor.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Field2-ending").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Field2").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // As at deeper levels, the undefined alternative lets this match nothing.
            fnGetNonTerminal("more-Field2-ending").AddProduction(
                CreateProduction( fnGetElement("undefined").AsOptional( GrammarParsingResult.Empty ) )
            );
            // Wrapped as optional, so a Field2 ending needs nothing after it.
            fnGetNonTerminal("Field2-ending-cont").AddProduction(
                CreateProduction( fnGetElement("more-Field2-ending").AsOptional( GrammarParsingResult.Empty ) )
            );
            fnGetNonTerminal("Field2-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("Field2-ending-cont") )
            );
            // A Field2 ending can continue into a Field3 ending.
            fnGetNonTerminal("Field2-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("X-Y-separator"), fnGetElement("Field3-ending-asc") )
            );

            // An end Field2 followed by its optional continuation.
            fnGetNonTerminal("Field2-ending-asc").AddProduction(
                CreateProduction( fnGetElement("end-Field2-default"), fnGetElement("Field2-default-ending-cont") )
            );

            // Field2 has no higher-level prefix within a work, so its only ending form is the
            // ascending one.
            fnGetNonTerminal("Field2-ending").AddProduction(
                CreateProduction( fnGetElement("Field2-ending-asc") )
            );

            // Field2 list continuation is added only when parseType is not SingleAnchor.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Field2").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Field2").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // After a dash, the end can be a new anchored reference.
            fnGetNonTerminal("more-Field2").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("anchored-ending") )
            );
            // Or it can be a Field2 ending.
            fnGetNonTerminal("more-Field2").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("Field2-ending") )
            );

            // Wrapped as optional, so a lone Field2 start is complete.
            fnGetNonTerminal("Field2-cont").AddProduction(
                CreateProduction( fnGetElement("more-Field2").AsOptional( GrammarParsingResult.Empty ) )
            );
            fnGetNonTerminal("Field2-default-cont").AddProduction(
                CreateProduction( fnGetElement("Field2-cont") )
            );
            // Descends through a separator into a Field3 start. For example, "3:5" after a title
            // is start-field2 3, the colon, then start-field3 5.
            fnGetNonTerminal("Field2-default-cont").AddProduction(
                CreateProduction( fnGetElement("X-Y-separator"), fnGetElement("Field3-asc") )
            );

            // A start Field2 and its continuation.
            fnGetNonTerminal("Field2-asc").AddProduction(
                CreateProduction( fnGetElement("start-Field2-default"), fnGetElement("Field2-default-cont") )
            );

            // A Field2 range has this single form.
            fnGetNonTerminal("Field2-range").AddProduction(
                CreateProduction( fnGetElement("Field2-asc"))
            );

            // After a work-level list separator, the next item must be a new anchored reference
            // that begins with a title.
            fnGetNonTerminal("next-Work").AddProduction(
                CreateProduction( fnGetElement("anchored-range") )
            );

            // Work list continuation is added only when parseType is not SingleAnchor.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Work-ending").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Work").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // The undefined alternative lets the work-level continuation match nothing.
            fnGetNonTerminal("more-Work-ending").AddProduction(
                CreateProduction( fnGetElement("undefined").AsOptional( GrammarParsingResult.Empty ) )
            );

            // This overload takes parseType and can return null; in that case Work-ending-cont
            // gets no production from it.
            Production<string, GrammarParsingResult> production = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("more-Work-ending").AsOptional( GrammarParsingResult.Empty )
            );
            if( production != null ) {
                // The production is added only when the overload returned one.
                fnGetNonTerminal("Work-ending-cont").AddProduction( production );
            }

            // A work ending can stop here, or go on with the next alternative.
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("Work-ending-cont") )
            );
            // Reaches Field2 through whitespace or a comma, the only separators allowed after a
            // title.
            fnGetNonTerminal("Work-default-ending-cont").AddProduction(
                CreateProduction( fnGetElement("X-YWord-separator"), fnGetElement("Field2-ending-asc") )
            );

            // An end work title and its continuation.
            fnGetNonTerminal("Work-ending-asc").AddProduction(
                CreateProduction( fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont") )
            );

            // Work-ending has this single form; external-anchored-ending leads to it.
            fnGetNonTerminal("Work-ending").AddProduction(
                CreateProduction( fnGetElement("Work-ending-asc") )
            );

            // Work list continuation is added only when parseType is not SingleAnchor.
            if( parseType != ParseType.SingleAnchor ) {
                fnGetNonTerminal("more-Work").AddProduction(
                    CreateProduction( fnGetElement("list-separator"), fnGetElement("next-Work").Transform( GrammarParsingResult.AsNext ) )
                );
            }
            // A work range can only end in another anchored reference, so its end must also start
            // with a title.
            fnGetNonTerminal("more-Work").AddProduction(
                CreateProduction( fnGetElement("range-separator"), fnGetElement("anchored-ending") )
            );

            // As with Work-ending-cont, a null result adds nothing to Work-cont.
            production = CreateProduction(
                parseType,
                null,
                0,
                null,
                fnGetElement("more-Work").AsOptional( GrammarParsingResult.Empty )
            );
            if( production != null ) {
                // The production is added only when the overload returned one.
                fnGetNonTerminal("Work-cont").AddProduction( production );
            }

            // A work start can stop here, or go on with the next alternative.
            fnGetNonTerminal("Work-default-cont").AddProduction(
                CreateProduction( fnGetElement("Work-cont") )
            );
            // Moves from the title into the Field2 levels. For example, a title, a space and "3:5"
            // becomes start-field1, start-field2 3 and start-field3 5.
            fnGetNonTerminal("Work-default-cont").AddProduction(
                CreateProduction( fnGetElement("X-YWord-separator"), fnGetElement("Field2-asc") )
            );

            // A start work title and its continuation.
            fnGetNonTerminal("Work-asc").AddProduction(
                CreateProduction( fnGetElement("start-Work-default"), fnGetElement("Work-default-cont") )
            );

            // Work-range has this single form; external-anchored-range leads to it.
            fnGetNonTerminal("Work-range").AddProduction(
                CreateProduction( fnGetElement("Work-asc"))
            );

            // parse *is* detect
            fnGetNonTerminal("detect").AddProduction(
                CreateProduction( fnGetElement("external-anchored-range") )
            );

            // parse-none is the same as detect, so both accept only references that begin with a
            // work title.
            fnGetNonTerminal("parse-none").AddProduction(
                CreateProduction( fnGetElement("detect") )
            );

            // Parsing the data type also requires a leading work title.
            fnGetNonTerminal("parse-data-type").AddProduction(
                CreateProduction( fnGetElement("external-anchored-range") )
            );

            // The anchor chain starts here and each deeper level builds on the one above, so every
            // parse-levelN-anchors accepts exactly what external-anchored-range accepts.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(
                CreateProduction( fnGetElement("external-anchored-range") )
            );
            // Levels 0 and 1 accept only anchored references.
            fnGetNonTerminal("parse-level0").AddProduction(
                CreateProduction( fnGetElement("parse-level0-anchors") )
            );
            // Each anchors rule simply forwards to the one above it.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(
                CreateProduction( fnGetElement("parse-level0-anchors") )
            );
            fnGetNonTerminal("parse-level1").AddProduction(
                CreateProduction( fnGetElement("parse-level1-anchors") )
            );
            fnGetNonTerminal("parse-level2-anchors").AddProduction(
                CreateProduction( fnGetElement("parse-level1-anchors") )
            );
            fnGetNonTerminal("parse-level2").AddProduction(
                CreateProduction( fnGetElement("parse-level2-anchors") )
            );
            // From level 2 down, a parse also accepts a bare range that starts at that level, with
            // no work title.
            fnGetNonTerminal("parse-level2").AddProduction(
                CreateProduction( fnGetElement("Field2-range") )
            );
            fnGetNonTerminal("parse-level3-anchors").AddProduction(
                CreateProduction( fnGetElement("parse-level2-anchors") )
            );
            fnGetNonTerminal("parse-level3").AddProduction(
                CreateProduction( fnGetElement("parse-level3-anchors") )
            );
            // At level 3, a bare Field3 range is accepted alongside anchored references.
            fnGetNonTerminal("parse-level3").AddProduction(
                CreateProduction( fnGetElement("Field3-range") )
            );
            fnGetNonTerminal("parse-level4-anchors").AddProduction(
                CreateProduction( fnGetElement("parse-level3-anchors") )
            );
            fnGetNonTerminal("parse-level4").AddProduction(
                CreateProduction( fnGetElement("parse-level4-anchors") )
            );
            // At level 4, a bare Field4 range is accepted as well.
            fnGetNonTerminal("parse-level4").AddProduction(
                CreateProduction( fnGetElement("Field4-range") )
            );
            fnGetNonTerminal("parse-level5-anchors").AddProduction(
                CreateProduction( fnGetElement("parse-level4-anchors") )
            );
            fnGetNonTerminal("parse-level5").AddProduction(
                CreateProduction( fnGetElement("parse-level5-anchors") )
            );
            // At level 5, a bare Field5 range, which is Arabic only, is accepted as well.
            fnGetNonTerminal("parse-level5").AddProduction(
                CreateProduction( fnGetElement("Field5-range") )
            );
            // The returned table holds the shared elements, the title tables and every nonterminal
            // created by name above.
            return dictElements;
        }
    }
}
