/*
 * Parses, formats and classifies references made of up to nine integer fields. Field1 is 1 for a
 * main reference and 2 for an appendix, and field2 holds the section. Fields 3, 5 and 7 are flags:
 * each is 1 when the next field was written as a letter and 0 when it was written as a number. The
 * Line productions fill field9. GenerateGrammar builds named productions that write these fields,
 * using the names from StartHierarchy and EndHierarchy, for points, dash ranges and (unless the
 * parse type is Simple) lists. PointToStringData and PointValuesFromStringData convert the values
 * to a dot-joined string and back, and the reader rebuilds the flag fields that the writer leaves
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed subclass of GrammarDrivenDataTypeBase that supplies the field names, the string
    /// encoding of points and the grammar through protected overrides. It keeps no per-call state.
    /// Its only fields are three readonly instances for the separator and the flag positions, plus
    /// one static regex.
    /// </summary>
    public sealed class ManualOfPalestinianAramaicTextsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Separator written between emitted fields by PointToStringData. PointValuesFromStringData
        /// splits on the matching character in m_referenceSeparator, so both must stay the same
        /// character or stored strings no longer convert back.
        /// </summary>
        private const String c_fieldSeparator = ".";
        /// <summary>
        /// Character-array form of the same '.' separator, built once because String.Split takes a
        /// char array here. It must agree with c_fieldSeparator.
        /// </summary>
        private readonly Char[] m_referenceSeparator = ".".ToCharArray();
        /// <summary>
        /// One-based numbers of the flag fields: field3, field5 and field7. PointToStringData
        /// compares them with i+1 for value index i, so indices 2, 4 and 6 are flags. The grammar
        /// sets each one to 1 beside a letter and to 0 beside an arabic number, and the flag itself
        /// is never written to the string form.
        /// </summary>
        private readonly Int32[] m_alphaFlagFields = new Int32[] { 3, 5, 7 };
        
        /// <summary>
        /// Only passes the name to the base constructor. Create pairs this constructor with the
        /// Initialize call.
        /// </summary>
        public ManualOfPalestinianAramaicTextsDataType(String strName)
            : base(strName)
        {
        }
        /// <summary>
        /// Names of the nine start fields in order. A position in this array lines up with value
        /// index i as PointToStringData reads it, as field number i+1. Each name must match the
        /// strings given to AsField and to aFieldAssignments in GenerateGrammar, so a rename has to
        /// be made in both places. A new array is returned on every read.
        /// </summary>
        protected override String[] StartHierarchy { get { return new String[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7", "start-field8", "start-field9" }; } }
        /// <summary>
        /// End-side counterpart of StartHierarchy, with the same nine positions. The ending
        /// productions in GenerateGrammar write these exact names, so this list and those strings
        /// must change together.
        /// </summary>
        protected override String[] EndHierarchy { get { return new String[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7", "end-field8", "end-field9" }; } }

        /// <summary>
        /// Factory that constructs the type and runs Initialize on it before handing it out. The
        /// dtm argument is not read here, and strName goes straight to the constructor.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, String strName)
        {
            ManualOfPalestinianAramaicTextsDataType dt = new ManualOfPalestinianAramaicTextsDataType(strName);
            dt.Initialize();
            return dt;
        }
        
        /// <summary>
        /// Starts from the base render case for the point and appends the text "appendix" when the
        /// point has at least two values and the first value is 2. Example: values [2, 3, 4] give
        /// the base case followed by "appendix", while values [2] alone or [1, 5] return the base
        /// case unchanged.
        /// </summary>
        protected override String DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            StringBuilder dataField = new StringBuilder();
            dataField.Append(base.DeterminePointRenderCase(point));
            
            // only add this to non-title endings. 
            if (point.Values.Count > 1 && point.Values[0] == 2)
            {
                // Appended with no separator, so the result is the base string immediately
                // followed by the suffix.
                dataField.Append("appendix");
            }
            
            return dataField.ToString();
        }
        
        /// <summary>
        /// Formats a point as dot-joined fields. Index 0 yields "a" for an appendix (2) and nothing
        /// otherwise. Flag indices 2, 4 and 6 yield nothing but decide how the next value is
        /// written, and every other index yields its number. Example: [1, 5, 1, 3, 0, 2] gives "5",
        /// then 3 through ToLowerCaseString, then "2". The output therefore has fewer parts than
        /// the point has values, and PointValuesFromStringData puts the missing ones back.
        /// </summary>
        protected override String PointToStringData(NumericHierarchyReferencePoint point)
        {
            List<String> fields = new List<string>();
            
            // Carries a flag from a flag index to the value right after it. It is cleared once
            // used, so one flag affects exactly one following field.
            Boolean hasAlphabeticFlag = false;
            
            for (int i = 0; i < point.Values.Count; i++)
            {
                int n = point.Values[i];
                // Position decides the meaning of a value: index 0 is the main/appendix marker,
                // and every other index goes to the default branch.
                switch (i)
                {
                    case 0: // title/appendix flag
                        // Any value other than 2 at index 0, such as the main-reference value 1,
                        // emits nothing, so main references start directly with the section
                        // number.
                        if (n == 2)
                            fields.Add("a");
                        break;
                    
                    default:
                       // i+1 turns the zero-based index into the one-based field number held in
                       // m_alphaFlagFields. A flag value of 1 arms letter mode for the next index.
                       // A flag of 0, or any other value, leaves it off. The flag value itself
                       // never reaches the output.
                       if (m_alphaFlagFields.Contains(i+1))
                       {
                            // set the flag for the next position
                            if (n == 1)
                                hasAlphabeticFlag = true;
                        }
                        else
                        {
                            // A value preceded by an armed flag is written through
                            // ToLowerCaseString, and a plain value through ToString. The
                            // upper-letter and lower-letter grammar rules both set the flag to 1,
                            // so a letter parsed in either case is written back the same way.
                            if (hasAlphabeticFlag)
                            {
                                fields.Add(n.ToLowerCaseString());
                                hasAlphabeticFlag = false;
                            }
                            else
                            fields.Add(n.ToString());
                        }
                        break;
                }
            }
            
            // Joins the collected parts with "." through the Join extension. Example: the appendix
            // point [2, 3, 0, 4] gives "a", "3", the skipped flag 0, and "4", so the result is
            // "a.3.4". An empty point gives no parts at all.
            return fields.Join(c_fieldSeparator);
        }
        
        /// <summary>
        /// Rebuilds the full value array from the string form. It first restores the index-0
        /// marker, then walks the word tokens. For the third to fifth tokens it inserts the flag
        /// that PointToStringData left out. Finally it splits on '.' and converts each piece with
        /// Convert.ToInt32.
        /// </summary>
        protected override Int32[] PointValuesFromStringData(StringSegment segData)
        {
            String data = segData.ToString();
            
            // Only the exact prefix "a." marks an appendix. It is replaced by "2.", so the marker
            // becomes a number like every other field. Example: "a.3.4" becomes "2.3.4".
            if (data.StartsWith("a."))
            {
                data = "2." + data.Substring(2);
            }
            else
            {
                // Strings without that prefix are main references and get a leading "1.", the
                // value that PointToStringData suppresses at index 0. Example: "5.c.2" becomes
                // "1.5.c.2".
                data = "1." + data;
            }
            
            // Counts \w+ tokens in order of appearance inside the replacement callback. The lambda
            // captures it, so it only has meaning within this one Replace call.
            Int32 fieldCounter = 0;
            data = s_fieldMatch.Replace(data, match =>
            {
                fieldCounter++;
                String field = match.Value;
                // Token 1 is the marker and token 2 the section. Tokens 3 to 5 are the values that
                // follow the flags at field3, field5 and field7, so each gets its flag inserted in
                // front. Token 6 and later, such as the line number, pass through unchanged. In an
                // appendix string like "2.3.4" the line is token 3, so it gets the flag too.
                if (fieldCounter >= 3 && fieldCounter <= 5)
                {
                    if (Regex.IsMatch(field, @"^\d+$"))
                    {
                        // An all-digit token was written as a number, so flag 0 is inserted and
                        // the digits are kept. Example: "2" becomes "0.2".
                        field = "0." + field;
                    }
                    else
                    {
                        // Any other token is taken as a letter. Flag 1 is inserted, and the token
                        // is replaced by its ToInteger value, whose string form must then be
                        // accepted by Convert.ToInt32 at the end.
                        field = "1." + field.ToInteger();
                    }
                }
                return field;
            });

            // Splits the rewritten string on '.' and converts each piece. Example: "1.5.c.2"
            // becomes "1.5.1.N.0.2", where N is the ToInteger value of "c", giving [1, 5, 1, N, 0,
            // 2]. That is the same shape PointToStringData reads, with the flags back at indices 2
            // and 4.
            return data.Split(m_referenceSeparator).Select(x => Convert.ToInt32(x)).ToArray();
        }
        
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Registry of every named grammar element, keyed by name. The method returns it whole,
            // so each nonterminal built below, including the parse entry points near the end, is
            // found by its key.
            Dictionary<String, IProductionElement<String, GrammarParsingResult>> dictElements =
                new Dictionary<String, IProductionElement<String, GrammarParsingResult>>();

            // Looks up a name and, through GetOrAddValue, registers a fresh NonTerminal for a name
            // not yet present. This lets a production refer to a nonterminal before that
            // nonterminal's own productions are added, which the ordering below relies on
            // throughout. For example, SectionWord-ending is referenced long before it gets its
            // production.
            Func<String, IProductionElement<String, GrammarParsingResult>> fnGetElement = str =>
            {
                return dictElements.GetOrAddValue(str, () => new NonTerminal<String, GrammarParsingResult>(str));
            };

            // Same lookup, cast with 'as' to NonTerminal so that AddProduction can be called. For
            // a name registered with an element that is not a NonTerminal the cast gives null, so
            // it is only called with names that are nonterminals.
            Func<String, NonTerminal<String, GrammarParsingResult>> fnGetNonTerminal = str =>
            {
                return fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;
            };

            // The fixed elements are added with Dictionary.Add, which throws on a duplicate key.
            // These registrations must therefore run before any fnGetElement call for the same
            // name, which would already have created a placeholder NonTerminal under it.
            dictElements.Add("ws", GrammarDrivenDataTypeBase.Whitespace);

            //
            // This section is the basic number patterns (IE: upper roman, lower roman, arabic, upper letter, lower letter).
            //
            dictElements.Add("upper-roman", GrammarDrivenDataTypeBase.UpperRomanNumber);
            dictElements.Add("lower-roman", GrammarDrivenDataTypeBase.LowerRomanNumber);
            // The arabic element is the number source for every numbered level below: sections,
            // subsections, appendix sections, appendix lines and lines.
            dictElements.Add("arabic", GrammarDrivenDataTypeBase.ArabicNumber);
            // The two letter elements feed only the letter alternatives of the subsection levels,
            // and each of those alternatives also sets its flag field to 1.
            dictElements.Add("upper-letter", GrammarDrivenDataTypeBase.UpperLetterNumber);
            dictElements.Add("lower-letter", GrammarDrivenDataTypeBase.LowerLetterNumber);

            // add a long arabic number thing
            dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic").With
				(
            nonTerminal => nonTerminal.AddProduction(new Production<String, GrammarParsingResult>(
				list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                {
                    // The value combines the first and third children: the part before the comma
                    // times 1000, plus the three-digit part. Example: "12,345" gives 12 * 1000 +
                    // 345 = 12345. Original is the concatenation of every child, comma included,
                    // so it reads "12,345".
                    NumberStyle = NumberStyle.Arabic,
                    NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                },
				new Terminal<String, GrammarParsingResult>(
                                str => new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = Int32.Parse(str)
                                },
                                str => Regex.IsMatch(str, "[0-9]{1,2}")
							),
                            GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
                            new Terminal<String, GrammarParsingResult>(
                                str => new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = Int32.Parse(str)
                                },
                                str => Regex.IsMatch(str, "[0-9]{3}")
                            )
							))));
          
            // Each word table is built by ValuesFromTitleTable from the culture and parse type,
            // keyed by the last argument. It is registered under the -table name that the matching
            // *-default nonterminals below wrap.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            dictElements.Add("SectionWord-table", ValuesFromTitleTable(culture, parseType, "SectionWord-table", "section"));
            dictElements.Add("AppendixWord-table", ValuesFromTitleTable(culture, parseType, "AppendixWord-table", "appendix"));
            dictElements.Add("SubSectionWord-table", ValuesFromTitleTable(culture, parseType, "SubSectionWord-table", "subsection"));
            dictElements.Add("LineWord-table", ValuesFromTitleTable(culture, parseType, "LineWord-table", "line"));
        
        
            // dash - match space-dash-space
            Production<String, GrammarParsingResult> prodDash = GrammarDrivenDataTypeBase.CreateProduction
            (
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Whitespace is optional on both sides of any Unicode dash-punctuation character
            // (\p{Pd}), so "3-5" and "3 - 5" both match, as does an en dash in place of the
            // hyphen.
            fnGetNonTerminal("dash").AddProduction(prodDash);            
            
            
            // period with optional
            Production<String, GrammarParsingResult> prodPeriod = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Optional whitespace on either side lets "5.2" and "5 . 2" both match. Period is one
            // of the alternatives of the field separators built further down.
            fnGetNonTerminal("period").AddProduction(prodPeriod);
            
            // colon with optional
            Production<String, GrammarParsingResult> prodColon = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            // Same shape as period but with ":", so "5:2" and "5 : 2" both match.
            fnGetNonTerminal("colon").AddProduction(prodColon);
            
            
            // semicolon mandatory
            Production<String, GrammarParsingResult> prodSemicolon = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(";", culture, parseType),
                fnGetElement("ws")
            );
            // Whitespace after the semicolon is required, while whitespace before it is optional:
            // "3; 4" matches but "3;4" does not.
            fnGetNonTerminal("semicolon-ws").AddProduction(prodSemicolon);
            
            // comma mandatory
            Production<String, GrammarParsingResult> prodComma = GrammarDrivenDataTypeBase.CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
                fnGetElement("ws")
            );
            // The comma likewise needs trailing whitespace, so "3, 4" matches but "3,4" does not.
            fnGetNonTerminal("comma-ws").AddProduction(prodComma);
        
        
			// optional ws
			Production<String, GrammarParsingResult> prodOptionalWhitespace = GrammarDrivenDataTypeBase.CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			);
			// Wraps optional whitespace in a nonterminal of its own, so that a separator such as
			// Section-Letter-separator can accept nothing at all between two parts.
			fnGetNonTerminal("optional-ws").AddProduction(prodOptionalWhitespace);
            
            
            // End-Line-Default
            Production<String, GrammarParsingResult> prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field9"))
            );
            // The line number is a plain arabic number written to end-field9. No flag field
            // precedes field9, so letters are not accepted at line level.
            fnGetNonTerminal("end-Line-default").AddProduction(prodEndLineDefault);
            
            
            // Start-Line-Default
            Production<String, GrammarParsingResult> prodStartLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field9"))
            );
            // Start-side twin of the line rule, writing start-field9.
            fnGetNonTerminal("start-Line-default").AddProduction(prodStartLineDefault);

			// LineWord-default
			Production<String, GrammarParsingResult> prodLineWordDefault = GrammarDrivenDataTypeBase.CreateProduction(
				fnGetElement("LineWord-table")
			);
			// Word alternative for line level. It takes whatever LineWord-table matches and sets
			// no field itself.
			fnGetNonTerminal("LineWord-default").AddProduction(prodLineWordDefault);



            //----------------------------END-SubSection3-Production-----------------------------------
            // we have NESTED inside Section2 SubSection3 - Section2 is specified by a letter ("break=2 rank=3").
            //
            // End-SubSection3-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field7", 1) },
            	elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field8"))
            );
            // This CreateProduction overload takes the parse type and fixed field assignments, and
            // it may return null. Only non-null productions are added, which is why each one is
            // checked. Here an upper-case letter writes its value to end-field8 and fixes
            // end-field7 at 1.
            if (prodEndLineDefault != null)
            {
            	fnGetNonTerminal("end-SubSection3-default").AddProduction(prodEndLineDefault);
			}

            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field7", 1) },
            	elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field8"))
            );
            // Lower-case letters also set the flag to 1, so the flag does not record the case of
            // the letter.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSection3-default").AddProduction(prodEndLineDefault);
            }

            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field7", 0) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field8"))
            );
            // An arabic number at this level sets end-field7 to 0, which PointToStringData and
            // PointValuesFromStringData both treat as a plain number.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSection3-default").AddProduction(prodEndLineDefault);
            }


			//--------------------------START-SubSection3-Production-----------------------------------
            // we have NESTED inside Section2 SubSection3 - Section2 is specified by a letter ("break=2 rank=3").
            //
            // Start-SubSection3-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field7", 1) },
            	elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field8"))
            );
            
            // Start-side upper-letter rule for field8, with start-field7 set to 1. It is skipped
            // when CreateProduction returns null.
            if (prodEndLineDefault != null)
            	fnGetNonTerminal("start-SubSection3-default").AddProduction(prodEndLineDefault);
            
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field7", 1) },
            	elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field8"))
            );
            
            // Start-side lower-letter rule, also with start-field7 set to 1.
            if (prodEndLineDefault != null)
            	fnGetNonTerminal("start-SubSection3-default").AddProduction(prodEndLineDefault);

            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field7", 0) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field8"))
            );
            
            // Start-side arabic rule for field8, with flag start-field7 set to 0.
            if (prodEndLineDefault != null)
				fnGetNonTerminal("start-SubSection3-default").AddProduction(prodEndLineDefault);


			// SubSectionWord3-Default
			Production<String, GrammarParsingResult> prodSubSectionWord3Default = GrammarDrivenDataTypeBase.CreateProduction(
				fnGetElement("SubSectionWord-table")
			);
			// The word rules at all three subsection levels wrap the same SubSectionWord-table.
			// Separate nonterminal names let each level continue into a different deeper level
			// through its own -asc and -ending-asc rules.
			fnGetNonTerminal("SubSectionWord3-default").AddProduction(prodSubSectionWord3Default);


			//----------------------------END-SubSection2-Production-----------------------------------
			// End-SubSection2-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field5", 1) },
            	elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field6"))
            );
            // Second subsection level: the value goes in end-field6 and the flag in end-field5. It
            // uses the same letter=1, arabic=0 scheme as the field7/field8 pair.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSection2-default").AddProduction(prodEndLineDefault);
            }
            
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field5", 1) },
            	elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field6"))
            );
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSection2-default").AddProduction(prodEndLineDefault);
            }
            
            
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field5", 0) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field6"))
            );
            // An arabic number at this level sets end-field5 to 0.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSection2-default").AddProduction(prodEndLineDefault);
            }
            
            // Start-SubSection2-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
			    aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field5", 1) },
            	elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field6"))
            );
            // Start-side field5/field6 pair, upper-case letter, with flag 1.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-SubSection2-default").AddProduction(prodEndLineDefault);
            }
            
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field5", 1) },
            	elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field6"))
            );
            
            if (prodEndLineDefault != null)
            {
				// Start-side lower-case letter, also with flag 1.
				fnGetNonTerminal("start-SubSection2-default").AddProduction(prodEndLineDefault);
            }

            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field5", 0) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field6"))
            );
            // Start-side arabic number for field6, with flag 0.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-SubSection2-default").AddProduction(prodEndLineDefault);
            }

			// SubSectionWord2-Default
			Production<String, GrammarParsingResult> prodSubSectionWord2Default = GrammarDrivenDataTypeBase.CreateProduction(
				fnGetElement("SubSectionWord-table")
			);
			// Word rule for the second subsection level, wrapping SubSectionWord-table.
			fnGetNonTerminal("SubSectionWord2-default").AddProduction(prodSubSectionWord2Default);


			//----------------------------END-SubSectionLetter-Production-----------------------------------
			// End-SubSectionLetter-Default
			// break=2 rank=2
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 1) },
            	elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4"))
            );
            
            // Letter-only level writing end-field4 with end-field3 set to 1. It has no arabic
            // alternative, unlike SubSection, which writes the same two fields but also accepts
            // numbers.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSectionLetter-default").AddProduction(prodEndLineDefault);
            }

            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 1) },
            	elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))
            );
            
            if (prodEndLineDefault != null)
            {
				// Lower-case letters are accepted here as well and give the same flag.
				fnGetNonTerminal("end-SubSectionLetter-default").AddProduction(prodEndLineDefault);
            }


			// Start-SubSectionLetter-Default
			// break=2 rank=2
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 1) },
            	elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))
            );
            // Start-side letter rule for field4. What lets it follow a section number directly is
            // the Section-Letter-separator chosen later, not this rule.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-SubSectionLetter-default").AddProduction(prodEndLineDefault);
			}
            
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 1) },
            	elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))
            );
            
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-SubSectionLetter-default").AddProduction(prodEndLineDefault);
            }

            
            //----------------------------END-SubSection-Production-----------------------------------

            // End-SubSection-Default
            // break=2 rank=1
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 1) },
            	elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4"))
            );

            // First subsection level, which shares end-field3 and end-field4 with SubSectionLetter
            // and AppendixLine. Here letters set the flag to 1.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSection-default").AddProduction(prodEndLineDefault);
            }

            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 1) },
            	elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4"))
            );
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSection-default").AddProduction(prodEndLineDefault);
            }
            
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 0) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
            );
			            
            // The arabic variant sets end-field3 to 0, so a subsection written "2" and one written
            // "b" differ in the flag as well as in the value.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-SubSection-default").AddProduction(prodEndLineDefault);
            }
            
            
            // Start-SubSection-Default
            // break=2 rank=1
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 1) },
            	elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4"))
            );
            
            // Start-side upper-letter rule for the field3/field4 pair.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-SubSection-default").AddProduction(prodEndLineDefault);
            }

            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 1) },
            	elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4"))
            );
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-SubSection-default").AddProduction(prodEndLineDefault);
            }
            
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 0) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
            );
            
            // Start-side arabic rule, with start-field3 set to 0.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-SubSection-default").AddProduction(prodEndLineDefault);
            }


			// SubSectionWord-Default
			Production<String, GrammarParsingResult> prodSubSectionWordDefault = GrammarDrivenDataTypeBase.CreateProduction(
				fnGetElement("SubSectionWord-table")
			);
			// Word rule for the first subsection level.
			fnGetNonTerminal("SubSectionWord-default").AddProduction(prodSubSectionWordDefault);

            //----------------------------END-Section-Production-----------------------------------
            // this is our declaration of our anchor points
            
            // End-Section-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field1", 1) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
            );

            // Section level: the arabic number goes to end-field2, and end-field1 is fixed at 1.
            // That is the main-reference marker that PointToStringData omits and
            // PointValuesFromStringData restores as the leading "1.".
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-Section-default").AddProduction(prodEndLineDefault);
            }
            
            
            //--------------------------START-Section-Production-----------------------------------

            // Start-Section-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field1", 1) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
            );

            // Start-side section rule, with start-field1 set to 1.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-Section-default").AddProduction(prodEndLineDefault);
            }


			// SectionWord-Default
			Production<String, GrammarParsingResult> prodSectionWordDefault = GrammarDrivenDataTypeBase.CreateProduction(
				fnGetElement("SectionWord-table")
			);
			// Word rule for the section level, wrapping SectionWord-table.
			fnGetNonTerminal("SectionWord-default").AddProduction(prodSectionWordDefault);


			// Appendix lines. Title is a special appendix with only one entry. 

			//--------------------------START-Appendix-Production-----------------------------------
			// End-AppendixLine-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 0) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
            );
            
            // Appendix lines are plain numbers stored in end-field4 with end-field3 set to 0.
            // These are the same fields and flag value as an arabic subsection, which is why
            // "a.3.4" reads back as [2, 3, 0, 4].
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-AppendixLine-default").AddProduction(prodEndLineDefault);
            }
            
            // Start-AppendixLine-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
				aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 0) },
            	elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
            );
            
            // Start-side appendix line, with start-field3 set to 0.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-AppendixLine-default").AddProduction(prodEndLineDefault);
            }
            
            
            //----------------------------END-Appendix-Production-----------------------------------
            
            //--------------------------START-Appendix-Production-----------------------------------

            // End-AppendixSection-Default
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction(
            	fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
            );
            // The appendix section writes only end-field2, through the plain CreateProduction that
            // takes no parse type and no field assignments, so it is added without a null check.
            // Field1 comes from the AppendixWord rule instead.
            fnGetNonTerminal("end-AppendixSection-default").AddProduction(prodEndLineDefault);


            // Start-AppendixSection-Default
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
            	fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
            );
            

			// Start-side appendix section, writing start-field2.
			fnGetNonTerminal("start-AppendixSection-default").AddProduction(prodEndLineDefault);



            // End-AppendixWord-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field1", 2) },
            	elements: fnGetElement("AppendixWord-table")
            );
            // The appendix word writes end-field1 = 2. PointToStringData turns that value into the
            // "a" prefix, and DeterminePointRenderCase turns it into the appendix suffix.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("end-AppendixWord-default").AddProduction(prodEndLineDefault);
            }
            
            
            // Start-AppendixWord-Default
            prodEndLineDefault = CreateProduction(
            	parseType: parseType,
            	aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field1", 2) },
            	elements: fnGetElement("AppendixWord-table")
            );
            // Start-side appendix word, with start-field1 set to 2.
            if (prodEndLineDefault != null)
            {
				fnGetNonTerminal("start-AppendixWord-default").AddProduction(prodEndLineDefault);
            }


			// Title-Default
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("Title-table")
            );
            
			// The title entry wraps Title-table and makes no field assignment here.
			fnGetNonTerminal("Title-default").AddProduction(prodEndLineDefault);



			// Section-Letter-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("optional-ws")
            );
			// Between a section number and a subsection letter any of four separators is accepted,
			// the first being optional whitespace. So "5b", "5 b", "5, b", "5:b" and "5.b" are all
			// candidates.
			fnGetNonTerminal("Section-Letter-separator").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("comma-ws")
            );
			fnGetNonTerminal("Section-Letter-separator").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("colon")
            );
			fnGetNonTerminal("Section-Letter-separator").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("period")
            );
			fnGetNonTerminal("Section-Letter-separator").AddProduction(prodEndLineDefault);


			// X-Y-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("ws")
            );
			// Between two numbered levels this alternative requires whitespace, unlike
			// Section-Letter-separator. The other choices are comma-ws, colon and period.
			fnGetNonTerminal("X-Y-separator").AddProduction(prodEndLineDefault);
       		
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("comma-ws")
            );
			fnGetNonTerminal("X-Y-separator").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("colon")
            );
			fnGetNonTerminal("X-Y-separator").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("period")
            );
			fnGetNonTerminal("X-Y-separator").AddProduction(prodEndLineDefault);
					

			// list-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("semicolon-ws")
            );
			// Items of a list are divided by a semicolon or a comma, each with the trailing
			// whitespace its rule requires. The list alternatives that use this separator are only
			// built when the parse type is not Simple.
			fnGetNonTerminal("list-separator").AddProduction(prodEndLineDefault);
       		
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("comma-ws")
            );
			fnGetNonTerminal("list-separator").AddProduction(prodEndLineDefault);


			// range-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("dash")
            );
			// Parts of a range are joined only through the dash rule.
			fnGetNonTerminal("range-separator").AddProduction(prodEndLineDefault);

			// X-YWord-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("ws")
            );
			// Before a level word only whitespace or comma-ws is allowed, with no colon or period
			// choice.
			fnGetNonTerminal("X-YWord-separator").AddProduction(prodEndLineDefault);
       		
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("comma-ws")
            );
			fnGetNonTerminal("X-YWord-separator").AddProduction(prodEndLineDefault);


			// XWord-Y-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("ws")
            );
			// After a level word the following number needs whitespace, with no punctuation
			// alternative.
			fnGetNonTerminal("XWord-Y-separator").AddProduction(prodEndLineDefault);

			// AppXWord-Y-separator
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("optional-ws")
			);
			// After the appendix word the whitespace is optional, so the word may touch the number
			// that follows it.
			fnGetNonTerminal("AppXWord-Y-separator").AddProduction(prodEndLineDefault);

			// internal-anchored-ending
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("SectionWord-ending")
			);
			// Internal anchors are references that begin with a section word or with an appendix
			// word.
			fnGetNonTerminal("internal-anchored-ending").AddProduction(prodEndLineDefault);

			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("AppendixWord-ending")
			);
			fnGetNonTerminal("internal-anchored-ending").AddProduction(prodEndLineDefault);


			// internal-anchored-range
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("SectionWord-range")
			);
			fnGetNonTerminal("internal-anchored-range").AddProduction(prodEndLineDefault);

			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("AppendixWord-range")
			);
			fnGetNonTerminal("internal-anchored-range").AddProduction(prodEndLineDefault);


			// external-anchored-ending
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("Title-ending")
			);
			// The external anchor is the title form.
			fnGetNonTerminal("external-anchored-ending").AddProduction(prodEndLineDefault);


			// external-anchored-range
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("Title-range")
			);
			fnGetNonTerminal("external-anchored-range").AddProduction(prodEndLineDefault);

			// anchored-ending
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("internal-anchored-ending")
			);
			// anchored-ending and anchored-range gather both kinds of anchor. Every level below
			// offers them as an alternative, so a range end point or a list item can restart from
			// a word or title anchor.
			fnGetNonTerminal("anchored-ending").AddProduction(prodEndLineDefault);

			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("external-anchored-ending")
			);
			fnGetNonTerminal("anchored-ending").AddProduction(prodEndLineDefault);


			// anchored-range
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("internal-anchored-range")
			);
			fnGetNonTerminal("anchored-range").AddProduction(prodEndLineDefault);

			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
			(
				fnGetElement("external-anchored-range")
			);
			fnGetNonTerminal("anchored-range").AddProduction(prodEndLineDefault);


       		// next-AppendixLine
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-range")
       		);
			// A list item following an appendix line may be an anchored range or another appendix
			// line range.
			fnGetNonTerminal("next-AppendixLine").AddProduction(prodEndLineDefault);
       		
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixLine-range")
       		);
			fnGetNonTerminal("next-AppendixLine").AddProduction(prodEndLineDefault);

			// List continuations exist only when the parse type is not Simple. In Simple mode
			// more-AppendixLine-ending keeps only the optional alternative that follows.
			if (parseType != ParseType.Simple)
			{
				// more-AppendixLine-ending (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-AppendixLine").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-AppendixLine-ending").AddProduction(prodEndLineDefault);
			}

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-AppendixLine-ending").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-AppendixLine-ending").AsOptional(GrammarParsingResult.Empty)
			);
			// Each level gets a chain of *-ending-cont and *-default-ending-cont rules. For
			// appendix lines the default continuation has only this one alternative, since nothing
			// in the grammar lies below the line.
			fnGetNonTerminal("AppendixLine-ending-cont").AddProduction(prodEndLineDefault);
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixLine-ending-cont")
			);
			fnGetNonTerminal("AppendixLine-default-ending-cont").AddProduction(prodEndLineDefault);


       		// desc-from-AppendixLine-ending
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-AppendixSection-default"),
       			fnGetElement("X-Y-separator")
			);
			// Prefix that lets an appendix-line ending carry its section:
			// end-AppendixSection-default followed by an X-Y separator. For example, "3.4" can
			// serve as the end of a range.
			fnGetNonTerminal("desc-from-AppendixLine-ending").AddProduction(prodEndLineDefault);
			
       		// AppendixLine-ending-asc
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-AppendixLine-default"),
       			fnGetElement("AppendixLine-default-ending-cont")
			);
			// The ending proper: the line number written to end-field4 with end-field3 = 0, then
			// an optional list continuation.
			fnGetNonTerminal("AppendixLine-ending-asc").AddProduction(prodEndLineDefault);
			

       		// AppendixLine-ending
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("AppendixLine-ending").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-AppendixLine-ending").AsOptional(GrammarParsingResult.Empty),
       			fnGetElement("AppendixLine-ending-asc")
			);
			// An appendix line ending is either an anchored ending or an optional section prefix
			// followed by the line.
			fnGetNonTerminal("AppendixLine-ending").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-AppendixLine (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-AppendixLine").Transform(GrammarParsingResult.AsNext)
				);
				// The list item after the separator is passed through GrammarParsingResult.AsNext.
				// The range alternatives that follow add their end points without that transform.
				fnGetNonTerminal("more-AppendixLine").AddProduction(prodEndLineDefault);
			}

       		// more-AppendixLine (range-separator anchored-ending)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-AppendixLine").AddProduction(prodEndLineDefault);


       		// more-AppendixLine (range-separator SubSectionLetter-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSectionLetter-ending")
			);
			// A range from an appendix line may end at a SubSectionLetter, SubSection or
			// SubSectionWord ending. Each of these writes field3/field4, just as the appendix line
			// does.
			fnGetNonTerminal("more-AppendixLine").AddProduction(prodEndLineDefault);


       		// more-AppendixLine (range-separator SubSection-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSection-ending")
			);
			fnGetNonTerminal("more-AppendixLine").AddProduction(prodEndLineDefault);


       		// more-AppendixLine (range-separator SubSectionWord-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSectionWord-ending")
			);
			fnGetNonTerminal("more-AppendixLine").AddProduction(prodEndLineDefault);


       		// more-AppendixLine (range-separator AppendixLine-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("AppendixLine-ending")
			);
			// It may also end at another appendix line ending, with or without its section prefix.
			fnGetNonTerminal("more-AppendixLine").AddProduction(prodEndLineDefault);


       		// AppendixLine-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-AppendixLine").AsOptional(GrammarParsingResult.Empty)
			);
			// Continuation after a start point is optional, so a bare line number is a complete
			// AppendixLine-asc.
			fnGetNonTerminal("AppendixLine-cont").AddProduction(prodEndLineDefault);
			

			// AppendixLine-default-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixLine-cont")
			);
			fnGetNonTerminal("AppendixLine-default-cont").AddProduction(prodEndLineDefault);

			
       		// desc-from-AppendixLine
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-AppendixSection-default"),
       			fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-from-AppendixLine").AddProduction(prodEndLineDefault);
			
       		// AppendixLine-asc
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-AppendixLine-default"),
       			fnGetElement("AppendixLine-default-cont")
			);
			// Start point of an appendix line (start-field4, with start-field3 = 0), followed by
			// its optional continuation.
			fnGetNonTerminal("AppendixLine-asc").AddProduction(prodEndLineDefault);
			

       		// AppendixLine-range
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-AppendixLine").AsOptional(GrammarParsingResult.Empty),
       			fnGetElement("AppendixLine-asc")
			);
			fnGetNonTerminal("AppendixLine-range").AddProduction(prodEndLineDefault);
			

			// next-AppendixSection
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("anchored-range")
       		);
			// List items after an appendix section are anchored ranges or further appendix section
			// ranges.
			fnGetNonTerminal("next-AppendixSection").AddProduction(prodEndLineDefault);
       		
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("AppendixSection-range")
       		);
			fnGetNonTerminal("next-AppendixSection").AddProduction(prodEndLineDefault);
			

			if (parseType != ParseType.Simple)
			{
				// more-AppendixSection-ending (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-AppendixSection").Transform(GrammarParsingResult.AsNext)
				);
				// Added only outside Simple mode, like every list continuation.
				fnGetNonTerminal("more-AppendixSection-ending").AddProduction(prodEndLineDefault);
			}

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-AppendixSection-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-AppendixSection-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("AppendixSection-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixSection-ending-cont")
			);
			fnGetNonTerminal("AppendixSection-default-ending-cont").AddProduction(prodEndLineDefault);

			
       		// AppendixSection-ending-asc
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("AppendixLine-ending-asc")
			);
			// An appendix section ending may continue with an X-Y separator and an appendix line
			// ending, giving an end point that has both section and line.
			fnGetNonTerminal("AppendixSection-default-ending-cont").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-AppendixSection-default"),
       			fnGetElement("AppendixSection-default-ending-cont")
			);
			// The section number goes to end-field2 and is followed by one of the continuation
			// alternatives.
			fnGetNonTerminal("AppendixSection-ending-asc").AddProduction(prodEndLineDefault);
			

       		// AppendixSection-ending
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixSection-ending-asc")
			);
			// Unlike most levels, AppendixSection-ending has no anchored-ending alternative.
			fnGetNonTerminal("AppendixSection-ending").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-AppendixSection (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-AppendixSection").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-AppendixSection").AddProduction(prodEndLineDefault);
			}

       		// more-AppendixSection (range-separator anchored-ending)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			// Range end points after an appendix section can be an anchored ending, a main Section
			// ending, or another appendix section ending.
			fnGetNonTerminal("more-AppendixSection").AddProduction(prodEndLineDefault);

       		// more-AppendixSection (range-separator Section-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("Section-ending")
			);
			fnGetNonTerminal("more-AppendixSection").AddProduction(prodEndLineDefault);
			
			
       		// more-AppendixSection (range-separator AppendixSection-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("AppendixSection-ending")
			);
			fnGetNonTerminal("more-AppendixSection").AddProduction(prodEndLineDefault);
			

       		// AppendixSection-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-AppendixSection").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("AppendixSection-cont").AddProduction(prodEndLineDefault);
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixSection-cont")
			);
			fnGetNonTerminal("AppendixSection-default-cont").AddProduction(prodEndLineDefault);
       		
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("AppendixLine-asc")
			);
			// After the appendix section number, an X-Y separator can lead into an appendix line,
			// such as the "4" in "3.4".
			fnGetNonTerminal("AppendixSection-default-cont").AddProduction(prodEndLineDefault);
			

       		// AppendixSection-asc
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-AppendixSection-default"),
       			fnGetElement("AppendixSection-default-cont")
			);
			// Start point of an appendix section in start-field2, followed by its continuation.
			fnGetNonTerminal("AppendixSection-asc").AddProduction(prodEndLineDefault);
			

       		// AppendixSection-range
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixSection-asc")
			);
			// AppendixSection-range has a single production with no descending prefix. The word
			// above it is handled by AppendixWord-asc.
			fnGetNonTerminal("AppendixSection-range").AddProduction(prodEndLineDefault);

			
			//----------------------------END-Appendix-Production-----------------------------------
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppXWord-Y-separator"),
				fnGetElement("AppendixSection-ending-asc")
			);
			// After the appendix word and optional whitespace, the ending continues with an
			// appendix section ending.
			fnGetNonTerminal("AppendixWord-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-AppendixWord-default"),
				fnGetElement("AppendixWord-default-ending-cont")
			);
			// Appendix word ending: the word sets end-field1 to 2, and then come the section and
			// possibly the line.
			fnGetNonTerminal("AppendixWord-ending-asc").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixWord-ending-asc")
			);
			fnGetNonTerminal("AppendixWord-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppXWord-Y-separator"),
				fnGetElement("AppendixSection-asc")
			);
			// On the start side the appendix word is followed by optional whitespace and an
			// appendix section start.
			fnGetNonTerminal("AppendixWord-default-cont").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-AppendixWord-default"),
				fnGetElement("AppendixWord-default-cont")
			);
			// Start-side appendix word (start-field1 = 2) plus that continuation.
			fnGetNonTerminal("AppendixWord-asc").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("AppendixWord-asc")
			);
			// AppendixWord-range is the appendix word, optional whitespace, then an appendix
			// section range with its own optional line. It is one of the internal anchored ranges.
			fnGetNonTerminal("AppendixWord-range").AddProduction(prodEndLineDefault);


			//--------------------------START-SubSectionLetter-Production-----------------------------------
			// we have NESTED inside Section2 SubSectionLetter - Section2 is specified by a letter ("break=2 rank=2").
			//

       		// next-SubSectionLetter
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("anchored-range")
       		);
			// List items following a SubSectionLetter point.
			fnGetNonTerminal("next-SubSectionLetter").AddProduction(prodEndLineDefault);

			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("SubSectionLetter-range")
       		);
			fnGetNonTerminal("next-SubSectionLetter").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-SubSectionLetter-ending (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSectionLetter").Transform(GrammarParsingResult.AsNext)
				);
				// List tail for letter endings, added only outside Simple mode.
				fnGetNonTerminal("more-SubSectionLetter-ending").AddProduction(prodEndLineDefault);
			}
											
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-SubSectionLetter-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-SubSectionLetter-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSectionLetter-ending-cont").AddProduction(prodEndLineDefault);
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionLetter-ending-cont")
			);
			fnGetNonTerminal("SubSectionLetter-default-ending-cont").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
       			fnGetElement("SubSectionWord2-ending-asc")
			);
			// After a subsection letter the ending may go deeper: an X-YWord separator leads into
			// the second-level word, and an X-Y separator into the second-level number.
			fnGetNonTerminal("SubSectionLetter-default-ending-cont").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("SubSection2-ending-asc")
			);
			fnGetNonTerminal("SubSectionLetter-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-Section-default"),
				fnGetElement("Section-Letter-separator")
			);
			// Descending prefix for a letter ending: a section end number followed by a
			// Section-Letter-separator, so "6b" can end a range.
			fnGetNonTerminal("desc-from-SubSectionLetter-ending").AddProduction(prodEndLineDefault);


			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-SubSectionLetter-default"),
				fnGetElement("SubSectionLetter-default-ending-cont")
			);
			// The letter ending proper: end-field4 with end-field3 = 1, followed by its deeper
			// continuation.
			fnGetNonTerminal("SubSectionLetter-ending-asc").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("SubSectionLetter-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-SubSectionLetter-default"),
       			fnGetElement("more-SubSectionLetter-ending").AsOptional(GrammarParsingResult.Empty)
			);
			// A bare letter end point, with an optional list continuation after it.
			fnGetNonTerminal("SubSectionLetter-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionLetter-ending"),
				fnGetElement("SubSectionLetter-ending-asc")
			);
			// Section prefix, then the letter ending and its deeper continuation.
			fnGetNonTerminal("SubSectionLetter-ending").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-SubSectionLetter (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSectionLetter").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SubSectionLetter").AddProduction(prodEndLineDefault);
			}
											

       		// more-SubSectionLetter (range-separator anchored-ending)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			// Range end points after a letter include anchored endings and the same-level endings
			// listed next.
			fnGetNonTerminal("more-SubSectionLetter").AddProduction(prodEndLineDefault);


       		// more-SubSectionLetter (range-separator SubSectionLetter-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSectionLetter-ending")
			);
			fnGetNonTerminal("more-SubSectionLetter").AddProduction(prodEndLineDefault);
			
			
       		// more-SubSectionLetter (range-separator SubSection-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSection-ending")
			);
			fnGetNonTerminal("more-SubSectionLetter").AddProduction(prodEndLineDefault);

       		// more-SubSectionLetter (range-separator SubSectionWord-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSectionWord-ending")
			);
			fnGetNonTerminal("more-SubSectionLetter").AddProduction(prodEndLineDefault);

       		// more-SubSectionLetter (range-separator AppendixLine-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("AppendixLine-ending")
			);
			fnGetNonTerminal("more-SubSectionLetter").AddProduction(prodEndLineDefault);

			
       		// SubSectionLetter-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-SubSectionLetter").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSectionLetter-cont").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionLetter-cont")
			);
			fnGetNonTerminal("SubSectionLetter-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
       			fnGetElement("SubSectionWord2-asc")
			);
			// From a letter start point the reference may go down into the second subsection
			// level, either by word or by number.
			fnGetNonTerminal("SubSectionLetter-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("SubSection2-asc")
			);
			fnGetNonTerminal("SubSectionLetter-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-Section-default"),
				fnGetElement("Section-Letter-separator")
			);
			// Section number (start-field1 = 1, start-field2), then the Section-Letter-separator.
			fnGetNonTerminal("desc-from-SubSectionLetter").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-SubSectionLetter-default"),
				fnGetElement("SubSectionLetter-default-cont")
			);
			// Letter start point (start-field4, start-field3 = 1) plus its continuation.
			fnGetNonTerminal("SubSectionLetter-asc").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-SubSectionLetter-default"),
       			fnGetElement("more-SubSectionLetter").AsOptional(GrammarParsingResult.Empty)
			);
			// A letter alone with an optional range or list tail. This short form does not descend
			// to deeper levels.
			fnGetNonTerminal("SubSectionLetter-range").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-from-SubSectionLetter"),
				fnGetElement("SubSectionLetter-asc")
			);
			// Full form: the section prefix, then the letter and its deeper continuation.
			fnGetNonTerminal("SubSectionLetter-range").AddProduction(prodEndLineDefault);

			
			//--------------------------START-SubSectionWord2Word-Production---------------------------------

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("SubSection2-ending-asc")
			);
			// After a second-level word come whitespace and then a second-level subsection ending.
			fnGetNonTerminal("SubSectionWord2-default-ending-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionLetter-ending"),
				fnGetElement("end-SubSectionLetter-default"),
				fnGetElement("X-YWord-separator")
			);
			// The all-prefix for a second-level word ending requires one of two complete paths
			// before the X-YWord separator. One is section, separator and letter; the other is the
			// full first-level subsection path with its end point.
			fnGetNonTerminal("desc-all-from-SubSectionWord2-ending").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSection-ending"),
				fnGetElement("end-SubSection-default"),
				fnGetElement("X-YWord-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSectionWord2-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionLetter-ending").AsOptional(GrammarParsingResult.Empty),
       			fnGetElement("end-SubSectionLetter-default"),
				fnGetElement("X-YWord-separator")
			);
			// In this variant the higher levels are optional, so the word may be preceded only by
			// the letter or subsection end point.
			fnGetNonTerminal("desc-from-SubSectionWord2-ending").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection-default"),
				fnGetElement("X-YWord-separator")
			);
			fnGetNonTerminal("desc-from-SubSectionWord2-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionWord2-default"),
				fnGetElement("SubSectionWord2-default-ending-cont")
			);
			// Second-level word ending: the word, then the second-level subsection ending.
			fnGetNonTerminal("SubSectionWord2-ending-asc").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("SubSectionWord2-ending").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSectionWord2-ending"),
				fnGetElement("SubSectionWord2-ending-asc")
			);
			// Apart from the anchored form, a second-level word ending needs the all-prefix.
			fnGetNonTerminal("SubSectionWord2-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("SubSection2-asc")
			);
			// On the start side the word is followed by whitespace and the second-level start
			// point.
			fnGetNonTerminal("SubSectionWord2-default-cont").AddProduction(prodEndLineDefault);


			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionLetter"),
				fnGetElement("start-SubSectionLetter-default"),
				fnGetElement("X-YWord-separator")
			);
			// Start-side all-prefix: section then letter, or the first-level subsection path, then
			// the X-YWord separator.
			fnGetNonTerminal("desc-all-from-SubSectionWord2").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSection"),
				fnGetElement("start-SubSection-default"),
				fnGetElement("X-YWord-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSectionWord2").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionLetter").AsOptional(GrammarParsingResult.Empty),
       			fnGetElement("start-SubSectionLetter-default"),
				fnGetElement("X-YWord-separator")
			);
			// Start-side variant with optional higher levels, mirroring the ending side.
			fnGetNonTerminal("desc-from-SubSectionWord2").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection-default"),
				fnGetElement("X-YWord-separator")
			);
			fnGetNonTerminal("desc-from-SubSectionWord2").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionWord2-default"),
				fnGetElement("SubSectionWord2-default-cont")
			);
			fnGetNonTerminal("SubSectionWord2-asc").AddProduction(prodEndLineDefault);
			

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSectionWord2"),
				fnGetElement("SubSectionWord2-asc")
			);
			// SubSectionWord2-range requires the all-prefix before the word.
			fnGetNonTerminal("SubSectionWord2-range").AddProduction(prodEndLineDefault);
			
			
			//--------------------------END-SubSectionWord2Word-Production---------------------------------
			
			
			//--------------------------START-SubSectionWord3Word-Production---------------------------------
			// we have NESTED inside Section2 SubSection3Word - Section2 is specified by a letter ("break=2 rank=3").
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("SubSection3-ending-asc")
			);
			// A third-level word ending leads into the third subsection ending.
			fnGetNonTerminal("SubSectionWord3-default-ending-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection2-ending"),
				fnGetElement("end-SubSection2-default"),
				fnGetElement("X-YWord-separator")
			);
			// All-prefix for a third-level word ending: the full second-level ending path,
			// end-SubSection2-default, then the X-YWord separator.
			fnGetNonTerminal("desc-all-from-SubSectionWord3-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection2-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection2-default"),
				fnGetElement("X-YWord-separator")
			);
			fnGetNonTerminal("desc-from-SubSectionWord3-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionWord3-default"),
				fnGetElement("SubSectionWord3-default-ending-cont")
			);
			// Third-level word ending: the word, then the third-level ending.
			fnGetNonTerminal("SubSectionWord3-ending-asc").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("SubSectionWord3-ending").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSectionWord3-ending"),
				fnGetElement("SubSectionWord3-ending-asc")
			);
			// Apart from the anchored form, a third-level word ending needs the all-prefix.
			fnGetNonTerminal("SubSectionWord3-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("SubSection3-asc")
			);
			fnGetNonTerminal("SubSectionWord3-default-cont").AddProduction(prodEndLineDefault);


			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection2"),
				fnGetElement("start-SubSection2-default"),
				fnGetElement("X-YWord-separator")
			);
			// Start-side all-prefix through the full second-level start path.
			fnGetNonTerminal("desc-all-from-SubSectionWord3").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection2").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection2-default"),
				fnGetElement("X-YWord-separator")
			);
			fnGetNonTerminal("desc-from-SubSectionWord3").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionWord3-default"),
				fnGetElement("SubSectionWord3-default-cont")
			);
			fnGetNonTerminal("SubSectionWord3-asc").AddProduction(prodEndLineDefault);
			

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSectionWord3"),
				fnGetElement("SubSectionWord3-asc")
			);
			// SubSectionWord3-range requires the all-prefix before the word.
			fnGetNonTerminal("SubSectionWord3-range").AddProduction(prodEndLineDefault);
			
			
			//--------------------------END-SubSectionWord3Word-Production---------------------------------
			

       		// next-Line
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("anchored-range")
       		);
			// Line list items are anchored ranges or further line ranges.
			fnGetNonTerminal("next-Line").AddProduction(prodEndLineDefault);

			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("Line-range")
       		);
			fnGetNonTerminal("next-Line").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-Line-ending (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-Line-ending").AddProduction(prodEndLineDefault);
			}
									

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			// The optional alternative keeps more-Line-ending usable in Simple mode, where no list
			// production exists.
			fnGetNonTerminal("more-Line-ending").AddProduction(prodEndLineDefault);
		

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("Line-ending-cont").AddProduction(prodEndLineDefault);
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("Line-ending-cont")
			);
			fnGetNonTerminal("Line-default-ending-cont").AddProduction(prodEndLineDefault);
						
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-from-LineWord-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("LineWord-default"),
				fnGetElement("XWord-Y-separator")
			);
			// One way to reach a line ending is an optional deeper-word prefix, then the line
			// word, then whitespace.
			fnGetNonTerminal("desc-from-Line-ending").AddProduction(prodEndLineDefault);



       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-from-SubSection3-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection3-default"),
				fnGetElement("X-Y-separator")
			);
			// The other is an optional third-subsection prefix, the field8 end point, and an X-Y
			// separator before the line number.
			fnGetNonTerminal("desc-from-Line-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-Line-default"),
				fnGetElement("Line-default-ending-cont")
			);
			// Line ending: the end-field9 number and an optional list tail, since lines have no
			// deeper level.
			fnGetNonTerminal("Line-ending-asc").AddProduction(prodEndLineDefault);
			

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("Line-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("Line-ending-asc")
			);
			fnGetNonTerminal("Line-ending").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-Line (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-Line").AddProduction(prodEndLineDefault);
			}


       		// more-Line (range-separator anchored-ending)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-Line").AddProduction(prodEndLineDefault);


       		// more-Line (range-separator Line-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("Line-ending")
			);
			// Range end points after a line can be another line ending (possibly with its prefix)
			// or a line word ending.
			fnGetNonTerminal("more-Line").AddProduction(prodEndLineDefault);

			
			
			
       		// more-Line (range-separator LineWord-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("LineWord-ending")
			);
			fnGetNonTerminal("more-Line").AddProduction(prodEndLineDefault);

			
			
       		// Line-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("Line-cont").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("Line-cont")
			);
			fnGetNonTerminal("Line-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-LineWord").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("LineWord-default"),
				fnGetElement("XWord-Y-separator")
			);
			// Start-side prefix through the line word.
			fnGetNonTerminal("desc-from-Line").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection3").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection3-default"),
				fnGetElement("X-Y-separator")
			);
			// Start-side prefix through a third-level subsection start point and an X-Y separator.
			fnGetNonTerminal("desc-from-Line").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("start-Line-default"),
				fnGetElement("Line-default-cont")
			);
			// A line start point is start-field9 followed by its optional continuation.
			fnGetNonTerminal("Line-asc").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("Line-asc")
			);
			fnGetNonTerminal("Line-range").AddProduction(prodEndLineDefault);
			
			
			//--------------------------START-LineWordWord-Production---------------------------------

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("Line-ending-asc")
			);
			// Line word ending: the word, whitespace, then the line ending.
			fnGetNonTerminal("LineWord-default-ending-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection3-ending"),
				fnGetElement("end-SubSection3-default"),
				fnGetElement("X-YWord-separator")
			);
			// The all-prefix for a line word ending requires desc-all-from-SubSection3-ending
			// before the field8 end point and the X-YWord separator.
			fnGetNonTerminal("desc-all-from-LineWord-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-from-SubSection3-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection3-default"),
				fnGetElement("X-YWord-separator")
			);
			fnGetNonTerminal("desc-from-LineWord-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("LineWord-default"),
				fnGetElement("LineWord-default-ending-cont")
			);
			// Line word ending proper: the word and its continuation into a line ending.
			fnGetNonTerminal("LineWord-ending-asc").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("LineWord-ending").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-LineWord-ending"),
				fnGetElement("LineWord-ending-asc")
			);
			// Apart from the anchored form, a line word ending needs the all-prefix.
			fnGetNonTerminal("LineWord-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("Line-asc")
			);
			// On the start side the line word is followed by whitespace and a line start point.
			fnGetNonTerminal("LineWord-default-cont").AddProduction(prodEndLineDefault);


			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection3"),
				fnGetElement("start-SubSection3-default"),
				fnGetElement("X-YWord-separator")
			);
			// Start-side all-prefix through the full third-level start path.
			fnGetNonTerminal("desc-all-from-LineWord").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection3").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection3-default"),
				fnGetElement("X-YWord-separator")
			);
			fnGetNonTerminal("desc-from-LineWord").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("LineWord-default"),
				fnGetElement("LineWord-default-cont")
			);
			fnGetNonTerminal("LineWord-asc").AddProduction(prodEndLineDefault);
			

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-LineWord"),
				fnGetElement("LineWord-asc")
			);
			// LineWord-range requires the all-prefix before the word.
			fnGetNonTerminal("LineWord-range").AddProduction(prodEndLineDefault);
			

			//--------------------------END-LineWordWord-Production---------------------------------
			
			
       		// next-SubSection3
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("anchored-range")
       		);
			// Third-level subsection list items.
			fnGetNonTerminal("next-SubSection3").AddProduction(prodEndLineDefault);
       		
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("SubSection3-range")
       		);
			fnGetNonTerminal("next-SubSection3").AddProduction(prodEndLineDefault);
			

			if (parseType != ParseType.Simple)
			{
				// more-SubSection3-ending (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSection3").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SubSection3-ending").AddProduction(prodEndLineDefault);
			}
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-SubSection3-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-SubSection3-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSection3-ending-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSection3-ending-cont")
			);
			fnGetNonTerminal("SubSection3-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("Line-ending-asc")
			);
			// From a third-level end point the ending can continue into a line, by number after an
			// X-Y separator or by line word after an X-YWord separator.
			fnGetNonTerminal("SubSection3-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
       			fnGetElement("LineWord-ending-asc")
			);
			fnGetNonTerminal("SubSection3-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSectionWord3-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord3-default"),
				fnGetElement("XWord-Y-separator")
			);
			// Some-prefix alternatives for third-level endings: the third-level word with
			// whitespace, or an optional second-level prefix with the field6 end point and an X-Y
			// separator.
			fnGetNonTerminal("desc-some-from-SubSection3-ending").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSection2-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection2-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-some-from-SubSection3-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSectionWord3-ending"),
				fnGetElement("SubSectionWord3-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection3-ending").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection2-ending"),
				fnGetElement("end-SubSection2-default"),
				fnGetElement("X-Y-separator")
			);
			// All-prefix alternatives, where each higher path is required rather than optional.
			fnGetNonTerminal("desc-all-from-SubSection3-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord3-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord3-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection3-ending").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection2-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection2-default"),
				fnGetElement("X-Y-separator")
			);
			// From-prefix alternatives, with the higher paths optional.
			fnGetNonTerminal("desc-from-SubSection3-ending").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("end-SubSection3-default"),
				fnGetElement("SubSection3-default-ending-cont")
			);
			// Third-level ending proper: end-field8 plus its continuation.
			fnGetNonTerminal("SubSection3-ending-asc").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("SubSection3-ending").AddProduction(prodEndLineDefault);



       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-some-from-SubSection3-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection3-default"),
       			fnGetElement("more-SubSection3-ending").AsOptional(GrammarParsingResult.Empty)
			);
			// Short form: an optional some-prefix, the field8 end point, and an optional list
			// tail, without going into lines.
			fnGetNonTerminal("SubSection3-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection3-ending"),
				fnGetElement("SubSection3-ending-asc")
			);
			// Full form: the all-prefix, then the ascending ending that can reach a line.
			fnGetNonTerminal("SubSection3-ending").AddProduction(prodEndLineDefault);
			

			if (parseType != ParseType.Simple)
			{
				// more-SubSection3 (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSection3").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SubSection3").AddProduction(prodEndLineDefault);
			}
			
       		// more-SubSection3 (range-separator anchored-ending)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-SubSection3").AddProduction(prodEndLineDefault);


       		// more-SubSection3 (range-separator SubSection3-ending-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSection3-ending")
			);
			// Range end points after the third level can be another third-level ending or a
			// third-level word ending.
			fnGetNonTerminal("more-SubSection3").AddProduction(prodEndLineDefault);
			
			
       		// more-SubSection3 (range-separator SubSectionWord3-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSectionWord3-ending")
			);
			fnGetNonTerminal("more-SubSection3").AddProduction(prodEndLineDefault);
			
			
       		// SubSection3-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-SubSection3").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSection3-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSection3-cont")
			);
			fnGetNonTerminal("SubSection3-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("Line-asc")
			);
			// From a third-level start point an X-Y separator leads to a line, and an X-YWord
			// separator to a line word.
			fnGetNonTerminal("SubSection3-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
       			fnGetElement("LineWord-asc")
			);
			fnGetNonTerminal("SubSection3-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSectionWord3").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord3-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-some-from-SubSection3").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSection2").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection2-default"),
				fnGetElement("X-Y-separator")
			);
			// Start-side some-prefix through the field6 start point.
			fnGetNonTerminal("desc-some-from-SubSection3").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSectionWord3"),
				fnGetElement("SubSectionWord3-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection3").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection2"),
				fnGetElement("start-SubSection2-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection3").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord3").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord3-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection3").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection2").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection2-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection3").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("start-SubSection3-default"),
				fnGetElement("SubSection3-default-cont")
			);
			// Third-level start point (start-field8) plus its continuation.
			fnGetNonTerminal("SubSection3-asc").AddProduction(prodEndLineDefault);
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSection3").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection3-default"),
				fnGetElement("more-SubSection3").AsOptional(GrammarParsingResult.Empty)
			);
			// Short start form: an optional some-prefix, the field8 start point, and an optional
			// range or list tail.
			fnGetNonTerminal("SubSection3-range").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSection3"),
				fnGetElement("SubSection3-asc")
			);
			// Full start form: the all-prefix, then the ascending path.
			fnGetNonTerminal("SubSection3-range").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-range")
			);
			// Second-level list items.
			fnGetNonTerminal("next-SubSection2").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("SubSection2-range")
			);
			fnGetNonTerminal("next-SubSection2").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-SubSection2-ending (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSection2").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SubSection2-ending").AddProduction(prodEndLineDefault);
			}
											
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-SubSection2-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-SubSection2-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSection2-ending-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSection2-ending-cont")
			);
			fnGetNonTerminal("SubSection2-default-ending-cont").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
       			fnGetElement("SubSectionWord3-ending-asc")
			);
			fnGetNonTerminal("SubSection2-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("SubSection3-ending-asc")
			);
			// A second-level ending can continue into the third level, by word or by number.
			fnGetNonTerminal("SubSection2-default-ending-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSectionWord2-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord2-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-some-from-SubSection2-ending").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-SubSectionLetter-default"),
				fnGetElement("X-Y-separator")
			);
			// One some-prefix alternative is just a letter end point (end-field4 with end-field3 =
			// 1) and an X-Y separator. Another is an optional first-level prefix, the field4
			// subsection end point and an X-Y separator.
			fnGetNonTerminal("desc-some-from-SubSection2-ending").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-some-from-SubSection-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-some-from-SubSection2-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSectionWord2-ending"),
				fnGetElement("SubSectionWord2-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection2-ending").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-from-SubSectionLetter-ending"),
				fnGetElement("end-SubSectionLetter-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection2-ending").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSection-ending"),
				fnGetElement("end-SubSection-default"),
				fnGetElement("X-Y-separator")
			);
			// All-prefix alternatives through the second-level word, the letter path, or the full
			// first-level subsection path.
			fnGetNonTerminal("desc-all-from-SubSection2-ending").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord2-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord2-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection2-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionLetter-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSectionLetter-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection2-ending").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection2-ending").AddProduction(prodEndLineDefault);


			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("end-SubSection2-default"),
				fnGetElement("SubSection2-default-ending-cont")
			);
			// Second-level ending proper: end-field6 plus its continuation.
			fnGetNonTerminal("SubSection2-ending-asc").AddProduction(prodEndLineDefault);
			

      		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("SubSection2-ending").AddProduction(prodEndLineDefault);


      		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-some-from-SubSection2-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection2-default"),
				fnGetElement("more-SubSection2-ending").AsOptional(GrammarParsingResult.Empty)
			);
			// Short form for second-level endings: an optional some-prefix, the field6 end point,
			// and an optional list tail.
			fnGetNonTerminal("SubSection2-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection2-ending"),
				fnGetElement("SubSection2-ending-asc")
			);
			// Full form with the required all-prefix.
			fnGetNonTerminal("SubSection2-ending").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-SubSection2 (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSection2").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SubSection2").AddProduction(prodEndLineDefault);
			}
			
       		// more-SubSection2 (range-separator anchored-ending)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-SubSection2").AddProduction(prodEndLineDefault);


       		// more-SubSection2 (range-separator SubSection2-ending-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSection2-ending")
			);
			// Range end points after the second level can be another second-level ending or a
			// second-level word ending.
			fnGetNonTerminal("more-SubSection2").AddProduction(prodEndLineDefault);
			
			
       		// more-SubSection2 (range-separator SubSectionWord2-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSectionWord2-ending")
			);
			fnGetNonTerminal("more-SubSection2").AddProduction(prodEndLineDefault);
			
			
       		// SubSection2-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-SubSection2").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSection2-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSection2-cont")
			);
			fnGetNonTerminal("SubSection2-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
       			fnGetElement("SubSectionWord3-asc")
			);
			// From a second-level start point the reference may descend to the third level by word
			// or by number.
			fnGetNonTerminal("SubSection2-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("SubSection3-asc")
			);
			fnGetNonTerminal("SubSection2-default-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSectionWord2").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord2-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-some-from-SubSection2").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-SubSectionLetter-default"),
				fnGetElement("X-Y-separator")
			);
			// Start-side some-prefix using only a letter start point and an X-Y separator.
			fnGetNonTerminal("desc-some-from-SubSection2").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-some-from-SubSection").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-some-from-SubSection2").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSectionWord2"),
				fnGetElement("SubSectionWord2-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection2").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-from-SubSectionLetter"),
				fnGetElement("start-SubSectionLetter-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection2").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSection"),
				fnGetElement("start-SubSection-default"),
				fnGetElement("X-Y-separator")
			);
			// Start-side all-prefix through the full first-level subsection path.
			fnGetNonTerminal("desc-all-from-SubSection2").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord2").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord2-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection2").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionLetter").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSectionLetter-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection2").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSection").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection2").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("start-SubSection2-default"),
				fnGetElement("SubSection2-default-cont")
			);
			// Second-level start point (start-field6) plus its continuation.
			fnGetNonTerminal("SubSection2-asc").AddProduction(prodEndLineDefault);
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSection2").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection2-default"),
       			fnGetElement("more-SubSection2").AsOptional(GrammarParsingResult.Empty)
			);
			// Short start form without descent, with an optional range or list tail.
			fnGetNonTerminal("SubSection2-range").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSection2"),
				fnGetElement("SubSection2-asc")
			);
			// Full start form with the required all-prefix.
			fnGetNonTerminal("SubSection2-range").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-range")
			);
			// First-level subsection list items.
			fnGetNonTerminal("next-SubSection").AddProduction(prodEndLineDefault);
       		
			prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("SubSection-range")
			);
			fnGetNonTerminal("next-SubSection").AddProduction(prodEndLineDefault);
			

			if (parseType != ParseType.Simple)
			{
				// more-SubSection-ending (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSection").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SubSection-ending").AddProduction(prodEndLineDefault);
			}
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-SubSection-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-SubSection-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSection-ending-cont").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSection-ending-cont")
			);
			fnGetNonTerminal("SubSection-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
       			fnGetElement("SubSectionWord2-ending-asc")
			);
			fnGetNonTerminal("SubSection-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("SubSection2-ending-asc")
			);
			// After a first-level subsection end point the ending may go into the second level, by
			// word or by number.
			fnGetNonTerminal("SubSection-default-ending-cont").AddProduction(prodEndLineDefault);
			


			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-Section-default"),
				fnGetElement("X-Y-separator")
			);
			// The once-prefix is a single section end number followed by an X-Y separator.
			fnGetNonTerminal("desc-once-from-SubSection-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionWord-default"),
				fnGetElement("XWord-Y-separator")
			);
			// The some-prefix here is just the subsection word followed by whitespace.
			fnGetNonTerminal("desc-some-from-SubSection-ending").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord-ending"),
				fnGetElement("SubSectionWord-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection-ending").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-Section-default"),
				fnGetElement("X-Y-separator")
			);
			// From-prefix alternative: a section end number and an X-Y separator.
			fnGetNonTerminal("desc-from-SubSection-ending").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("end-SubSection-default"),
				fnGetElement("SubSection-default-ending-cont")
			);
			// First-level ending proper: end-field4 with its flag, then the continuation.
			fnGetNonTerminal("SubSection-ending-asc").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("SubSection-ending").AddProduction(prodEndLineDefault);



       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-once-from-SubSection-ending"),
				fnGetElement("SubSection-ending-asc")
			);
			// SubSection-ending offers four forms: anchored; once-prefix with the full ascending
			// ending; optional some-prefix with only the field4 end point and list tail;
			// all-prefix with the full ascending ending.
			fnGetNonTerminal("SubSection-ending").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSection-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-SubSection-default"),
				fnGetElement("more-SubSection-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSection-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-all-from-SubSection-ending"),
				fnGetElement("SubSection-ending-asc")
			);
			fnGetNonTerminal("SubSection-ending").AddProduction(prodEndLineDefault);
			

			if (parseType != ParseType.Simple)
			{
				// more-SubSection (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-SubSection").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-SubSection").AddProduction(prodEndLineDefault);
			}

       		// more-SubSection (range-separator anchored-ending)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-SubSection").AddProduction(prodEndLineDefault);
			
			
       		// more-SubSection (range-separator SubSectionLetter-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSectionLetter-ending")
			);
			fnGetNonTerminal("more-SubSection").AddProduction(prodEndLineDefault);
			
			
       		// more-SubSection (range-separator SubSection-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSection-ending")
			);
			fnGetNonTerminal("more-SubSection").AddProduction(prodEndLineDefault);
			
			
       		// more-SubSection (range-separator SubSectionWord-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("SubSectionWord-ending")
			);
			fnGetNonTerminal("more-SubSection").AddProduction(prodEndLineDefault);


       		// more-SubSection (range-separator AppendixLine-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("AppendixLine-ending")
			);
			// Range end points after a first-level subsection include letter, subsection, word and
			// appendix line endings, and all of these write field3/field4.
			fnGetNonTerminal("more-SubSection").AddProduction(prodEndLineDefault);
			
			
       		// SubSection-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-SubSection").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSection-cont").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSection-cont")
			);
			fnGetNonTerminal("SubSection-default-cont").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
       			fnGetElement("SubSectionWord2-asc")
			);
			fnGetNonTerminal("SubSection-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
       			fnGetElement("SubSection2-asc")
			);
			fnGetNonTerminal("SubSection-default-cont").AddProduction(prodEndLineDefault);
			
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-Section-default"),
				fnGetElement("X-Y-separator")
			);
			// Start-side once-prefix: section start number, then an X-Y separator.
			fnGetNonTerminal("desc-once-from-SubSection").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionWord-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-some-from-SubSection").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-Section-default"),
				fnGetElement("X-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection-ending").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-Section-default"),
				fnGetElement("X-YWord-separator")
			);
			// The start-side all-prefix can be a section start number followed directly by an
			// X-YWord separator.
			fnGetNonTerminal("desc-all-from-SubSection").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord"),
				fnGetElement("SubSectionWord-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-all-from-SubSection").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SubSectionWord-default"),
				fnGetElement("XWord-Y-separator")
			);
			fnGetNonTerminal("desc-from-SubSection").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-Section-default"),
				fnGetElement("X-Y-separator")
			);
			// From-prefix alternative on the start side.
			fnGetNonTerminal("desc-from-SubSection").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("start-SubSection-default"),
				fnGetElement("SubSection-default-cont")
			);
			// First-level start point (start-field4) plus its continuation.
			fnGetNonTerminal("SubSection-asc").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-once-from-SubSection"),
				fnGetElement("SubSection-asc")
			);
			// SubSection-range mirrors the three prefixed forms of SubSection-ending on the start
			// side: once, some and all.
			fnGetNonTerminal("SubSection-range").AddProduction(prodEndLineDefault);

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-some-from-SubSection").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-SubSection-default"),
       			fnGetElement("more-SubSection").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("SubSection-range").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("desc-all-from-SubSection"),
				fnGetElement("SubSection-asc")
			);
			fnGetNonTerminal("SubSection-range").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("SubSection-ending-asc")
			);
			fnGetNonTerminal("SubSectionWord-default-ending-cont").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-Section-default"),
				fnGetElement("X-YWord-separator")
			);
			// SubSectionWord-ending needs the section prefix: the end section number, then an
			// X-YWord separator, the word, whitespace and a subsection ending.
			fnGetNonTerminal("desc-from-SubSectionWord-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionWord-default"),
				fnGetElement("SubSectionWord-default-ending-cont")
			);
			fnGetNonTerminal("SubSectionWord-ending-asc").AddProduction(prodEndLineDefault);
			

			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("SubSectionWord-ending").AddProduction(prodEndLineDefault);

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord-ending"),
				fnGetElement("SubSectionWord-ending-asc")
			);
			// Apart from the anchored form, the section prefix is required here.
			fnGetNonTerminal("SubSectionWord-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("SubSection-asc")
			);
			fnGetNonTerminal("SubSectionWord-default-cont").AddProduction(prodEndLineDefault);


			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-Section-default"),
				fnGetElement("X-YWord-separator")
			);
			// Start-side section prefix for the subsection word.
			fnGetNonTerminal("desc-from-SubSectionWord").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SubSectionWord-default"),
				fnGetElement("SubSectionWord-default-cont")
			);
			fnGetNonTerminal("SubSectionWord-asc").AddProduction(prodEndLineDefault);
			

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("desc-from-SubSectionWord"),
				fnGetElement("SubSectionWord-asc")
			);
			// SubSectionWord-range is that prefix, the word, whitespace and a first-level start
			// point.
			fnGetNonTerminal("SubSectionWord-range").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("anchored-range")
			);
			fnGetNonTerminal("next-Section").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("Section-range")
			);
			// Section list items.
			fnGetNonTerminal("next-Section").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-Section-ending (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
				);
				fnGetNonTerminal("more-Section-ending").AddProduction(prodEndLineDefault);
			}
	
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("more-Section-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("Section-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("Section-ending-cont")
			);
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("Section-Letter-separator"),
				fnGetElement("SubSectionLetter-ending-asc")
			);
			// After a section end number there are three deeper paths: Section-Letter-separator to
			// a letter, X-Y separator to a numbered subsection, and X-YWord separator to a
			// subsection word.
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(prodEndLineDefault);

			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
				fnGetElement("SubSection-ending-asc")
			);
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
				fnGetElement("SubSectionWord-ending-asc")
			);
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("end-Section-default"),
				fnGetElement("Section-default-ending-cont")
			);
			// Section ending: end-field2 with end-field1 = 1, then one of those continuations or
			// the list tail.
			fnGetNonTerminal("Section-ending-asc").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("Section-ending-asc")
			);
			// Section-ending has no anchored-ending alternative of its own.
			fnGetNonTerminal("Section-ending").AddProduction(prodEndLineDefault);


			if (parseType != ParseType.Simple)
			{
				// more-Section (list-separator)
				prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
				(
					fnGetElement("list-separator"),
					fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
				);
				// Section lists are only added when the parse type is not Simple.
				fnGetNonTerminal("more-Section").AddProduction(prodEndLineDefault);
			}
			
       		// more-Section (range-separator anchored-ending)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			);
			fnGetNonTerminal("more-Section").AddProduction(prodEndLineDefault);


       		// more-Section (range-separator Section-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("Section-ending")
			);
			fnGetNonTerminal("more-Section").AddProduction(prodEndLineDefault);
			
			
       		// more-Section (range-separator AppendixSection-table)
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("range-separator"),
				fnGetElement("AppendixSection-ending")
			);
			// Range end points after a section can be another section ending, an appendix section
			// ending, or an anchored ending.
			fnGetNonTerminal("more-Section").AddProduction(prodEndLineDefault);


       		// Section-cont
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty)
			);
			fnGetNonTerminal("Section-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("Section-cont")
			);
			fnGetNonTerminal("Section-default-cont").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("Section-Letter-separator"),
				fnGetElement("SubSectionLetter-asc")
			);
			// Start-side letter path through the Section-Letter-separator.
			fnGetNonTerminal("Section-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-Y-separator"),
				fnGetElement("SubSection-asc")
			);
			fnGetNonTerminal("Section-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
				fnGetElement("SubSectionWord-asc")
			);
			fnGetNonTerminal("Section-default-cont").AddProduction(prodEndLineDefault);
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("start-Section-default"),
				fnGetElement("Section-default-cont")
			);
			// Section start point: start-field1 = 1 and start-field2, then the continuation.
			// Example: "5:2" can be matched as section 5, then the colon as X-Y separator, then
			// SubSection-asc with 2 in start-field4 and start-field3 = 0.
			fnGetNonTerminal("Section-asc").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("Section-asc")
			);
			// Section-range has no descending prefix, since the section is the top numbered level.
			fnGetNonTerminal("Section-range").AddProduction(prodEndLineDefault);
			
			//--------------------------END-Section-Production-----------------------------------
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("Section-ending-asc")
			);
			// Section word ending: the word, whitespace, then the section ending.
			fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SectionWord-default"),
				fnGetElement("SectionWord-default-ending-cont")
			);
			fnGetNonTerminal("SectionWord-ending-asc").AddProduction(prodEndLineDefault);
			

       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("SectionWord-ending-asc")
			);
			// SectionWord-ending is one of the internal anchored endings.
			fnGetNonTerminal("SectionWord-ending").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("XWord-Y-separator"),
				fnGetElement("Section-asc")
			);
			fnGetNonTerminal("SectionWord-default-cont").AddProduction(prodEndLineDefault);


			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("SectionWord-default"),
				fnGetElement("SectionWord-default-cont")
			);
			// SectionWord-asc is the word, whitespace and a section start point.
			fnGetNonTerminal("SectionWord-asc").AddProduction(prodEndLineDefault);
			

			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("SectionWord-asc")
			);
			// SectionWord-range adds nothing further and is one of the internal anchored ranges.
			fnGetNonTerminal("SectionWord-range").AddProduction(prodEndLineDefault);
			
			
			//--------------------------END-Title-Section-Word-Production---------------------------------
			
			// X-YWord-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
				fnGetElement("AppendixWord-ending-asc")
			);
			// Title ending continuations: an X-YWord separator, then an appendix word ending, a
			// section ending or a section word ending.
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
			
			// X-YWord-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
				fnGetElement("Section-ending-asc")
			);
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
			
			// X-YWord-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
				fnGetElement("SectionWord-ending-asc")
			);
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(prodEndLineDefault);
			
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-ending-cont")
			);
			// A title ending is the title word followed by one of those. Title-default-ending-cont
			// has no empty alternative, so a title alone does not form an ending.
			fnGetNonTerminal("Title-ending-asc").AddProduction(prodEndLineDefault);
			
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("Title-ending-asc")
			);
			fnGetNonTerminal("Title-ending").AddProduction(prodEndLineDefault);





       		// X-YWord-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
				fnGetElement("AppendixWord-asc")
			);
			// Start-side title continuations, mirroring the ending side.
			fnGetNonTerminal("Title-default-cont").AddProduction(prodEndLineDefault);
			
			
			
			// X-YWord-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
				fnGetElement("Section-asc")
			);
			fnGetNonTerminal("Title-default-cont").AddProduction(prodEndLineDefault);
			
			
			
			// X-YWord-separator
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("X-YWord-separator"),
				fnGetElement("SectionWord-asc")
			);
			fnGetNonTerminal("Title-default-cont").AddProduction(prodEndLineDefault);


       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
       			fnGetElement("Title-default"),
				fnGetElement("Title-default-cont")
			);
			// Title-asc also requires a continuation after the title word.
			fnGetNonTerminal("Title-asc").AddProduction(prodEndLineDefault);			
			
			
       		prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
       		(
				fnGetElement("Title-asc")
			);
			// Title-range is the only external anchored range.
			fnGetNonTerminal("Title-range").AddProduction(prodEndLineDefault);		
					
			
			
			
			//------------------------------------------------------------------
			// parsing grammar

			prodEndLineDefault = CreateProduction
			(
				parseType,
				80,
				80,
				null,
				fnGetElement("AppendixWord-range")
			);
			// The detect entry point is built with the overload that takes the parse type, 80, 80
			// and null. As with the other parse-type overload the result may be null, and that
			// alternative is then left out.
			if (prodEndLineDefault != null)
			{
				fnGetNonTerminal("detect").AddProduction(prodEndLineDefault);
			}
			
			prodEndLineDefault = CreateProduction
			(
				parseType,
				80,
				80,
				null,
				fnGetElement("Section-range")
			);
			if (prodEndLineDefault != null)
			{
				fnGetNonTerminal("detect").AddProduction(prodEndLineDefault);
			}
			
			prodEndLineDefault = CreateProduction
			(
				parseType,
				80,
				80,
				null,
				fnGetElement("SectionWord-range")
			);
			if (prodEndLineDefault != null)
			{
				fnGetNonTerminal("detect").AddProduction(prodEndLineDefault);
			}

            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("external-anchored-range")
            );
            // The external anchored range is added to detect unconditionally, outside the
            // null-guarded overload.
            fnGetNonTerminal("detect").AddProduction(prodEndLineDefault);
		    
		    
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("detect")
            );
            // parse-none simply delegates to detect.
            fnGetNonTerminal("parse-none").AddProduction(prodEndLineDefault);
            
            
            // add left-recursion-grammar productions to parse-data-type
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
            	fnGetElement("external-anchored-range")
            );
            // parse-data-type accepts the four top-level forms directly: title, appendix word,
            // section and section word ranges.
            fnGetNonTerminal("parse-data-type").AddProduction(prodEndLineDefault);
            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("AppendixWord-range")
            );
            fnGetNonTerminal("parse-data-type").AddProduction(prodEndLineDefault);
            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("Section-range")
            );
            fnGetNonTerminal("parse-data-type").AddProduction(prodEndLineDefault);
            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SectionWord-range")
            );
            fnGetNonTerminal("parse-data-type").AddProduction(prodEndLineDefault);



            // add left-recursion-grammar productions to parse-level0
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("external-anchored-range")
            );
            // The parse-levelN entries form a ladder. Each parse-levelN-anchors contains the
            // previous level's anchors, starting from the external anchored range at level 0. Each
            // parse-levelN offers its anchors plus the ranges that start at that level.
            fnGetNonTerminal("parse-level0-anchors").AddProduction(prodEndLineDefault);
            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level0-anchors")
            );
            fnGetNonTerminal("parse-level0").AddProduction(prodEndLineDefault);


            // add left-recursion-grammar productions to parse-level1-anchors
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level0-anchors")
            );
            // Level 1 anchors add the section-word and appendix-word ranges to the level 0 anchor.
            fnGetNonTerminal("parse-level1-anchors").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SectionWord-range")
            );
            fnGetNonTerminal("parse-level1-anchors").AddProduction(prodEndLineDefault);
                        
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("AppendixWord-range")
            );
            fnGetNonTerminal("parse-level1-anchors").AddProduction(prodEndLineDefault);


            // add left-recursion-grammar productions to parse-level1
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level1-anchors")
            );
            fnGetNonTerminal("parse-level1").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level1-anchors")
            );
            // The anchors for levels 2 to 9 pass the level 1 set on unchanged, so only the range
            // alternatives differ between levels.
            fnGetNonTerminal("parse-level2-anchors").AddProduction(prodEndLineDefault);
           	            

            // add left-recursion-grammar productions to parse-level2
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level2-anchors")
            );
            fnGetNonTerminal("parse-level2").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("Section-range")
            );
            // Level 2 adds the ranges whose start point writes field2: sections and appendix
            // sections.
            fnGetNonTerminal("parse-level2").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("AppendixSection-range")
            );
            fnGetNonTerminal("parse-level2").AddProduction(prodEndLineDefault);
           	            

            // add left-recursion-grammar productions to parse-level3
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level2-anchors")
            );
            fnGetNonTerminal("parse-level3-anchors").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level3-anchors")
            );
            fnGetNonTerminal("parse-level3").AddProduction(prodEndLineDefault);
           	            

            // add left-recursion-grammar productions to parse-level4
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level3-anchors")
            );
            fnGetNonTerminal("parse-level4-anchors").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level4-anchors")
            );
            fnGetNonTerminal("parse-level4").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SubSectionLetter-range")
            );
            // Level 4 adds the ranges whose start point writes field4: letter, numbered and word
            // subsections, and appendix lines.
            fnGetNonTerminal("parse-level4").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SubSection-range")
            );
            fnGetNonTerminal("parse-level4").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SubSectionWord-range")
            );
            fnGetNonTerminal("parse-level4").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("AppendixLine-range")
            );
            fnGetNonTerminal("parse-level4").AddProduction(prodEndLineDefault);
           	            
            

            // add left-recursion-grammar productions to parse-level5
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level4-anchors")
            );
            fnGetNonTerminal("parse-level5-anchors").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level5-anchors")
            );
            fnGetNonTerminal("parse-level5").AddProduction(prodEndLineDefault);
           	            

            // add left-recursion-grammar productions to parse-level6
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level5-anchors")
            );
            fnGetNonTerminal("parse-level6-anchors").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level6-anchors")
            );
            fnGetNonTerminal("parse-level6").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SubSection2-range")
            );
            // Level 6 adds the second subsection level (field6), by number and by word.
            fnGetNonTerminal("parse-level6").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SubSectionWord2-range")
            );
            fnGetNonTerminal("parse-level6").AddProduction(prodEndLineDefault);



            // add left-recursion-grammar productions to parse-level7
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level6-anchors")
            );
            fnGetNonTerminal("parse-level7-anchors").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level7-anchors")
            );
            fnGetNonTerminal("parse-level7").AddProduction(prodEndLineDefault);
           	            

            // add left-recursion-grammar productions to parse-level8
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level7-anchors")
            );
            fnGetNonTerminal("parse-level8-anchors").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level8-anchors")
            );
            fnGetNonTerminal("parse-level8").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SubSection3-range")
            );
            // Level 8 adds the third subsection level (field8), by number and by word.
            fnGetNonTerminal("parse-level8").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("SubSectionWord3-range")
            );
            fnGetNonTerminal("parse-level8").AddProduction(prodEndLineDefault);
           	            

            // add left-recursion-grammar productions to parse-level9
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level8-anchors")
            );
            fnGetNonTerminal("parse-level9-anchors").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("parse-level9-anchors")
            );
            fnGetNonTerminal("parse-level9").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("Line-range")
            );
            // Level 9 adds line ranges (field9), by number and by line word. Levels 1, 3, 5 and 7
            // carry only their anchors.
            fnGetNonTerminal("parse-level9").AddProduction(prodEndLineDefault);
           	            
            prodEndLineDefault = GrammarDrivenDataTypeBase.CreateProduction
            (
				fnGetElement("LineWord-range")
            );
            fnGetNonTerminal("parse-level9").AddProduction(prodEndLineDefault);
           	            
             
			// Returns the registry keyed by name, including every placeholder NonTerminal that
			// fnGetElement created along the way.
			return dictElements;
		}
        
        /// <summary>
        /// Matches runs of word characters (letters, digits, underscore). A dot is not a word
        /// character, so each dot-separated field is one match. The regex is static, created once
        /// and shared by all instances.
        /// </summary>
        private static readonly Regex s_fieldMatch = new Regex(@"\w+");

	}
}
