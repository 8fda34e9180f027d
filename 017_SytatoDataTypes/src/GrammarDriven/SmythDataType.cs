/*
 * Describes a ten-slot reference format in which numbers and letters alternate and slot 8 holds a
 * note value of 99 or more. PointValuesFromStringData parses dotted text into that array, and
 * PointToStringData writes it back in the same shape. DetermineParseContextType and
 * DeterminePointRenderCase build case keys from which slots are nonzero. AddTerminals supplies
 * two-character letter-plus-note tokens in which N becomes 99 and D becomes 100, the same range
 * the text parser moves into slot 8. The shared s_anExceptions list marks top-level numbers that
 * switch some letter cases to uppercase and add an e to the parse context prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class SmythDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Pairs construction with Initialize, so the returned instance has already had Initialize
        /// run on it.
        /// </summary>
        static public DataType Create(DataTypeManager dtm, string strName)
        {
            SmythDataType dataType = new SmythDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        public SmythDataType(string strName)
            : base(strName)
        {
        }

        protected override void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
        {
            // Create a lambda that takes a set of fields and creates a conversion function
            Func<IEnumerable<string>, Func<string, GrammarParsingResult>> fnCreateConversionFunction = (seqFields) =>
                {
                    // The returned converter reads one character per field: the character at a
                    // field's position in seqFields goes to that field. Tokens must therefore be
                    // at least as long as the field list, and every accept test below passes only
                    // two-character tokens.
                    return (strToken) =>
                    {
                        GrammarParsingResult result = new GrammarParsingResult(strToken);
                        seqFields.ForEach((strField, nIndex) =>
                            {
                                string strSubToken = strToken[nIndex].ToString();
                                // Position 0 is the letter: its case picks the number style and
                                // AlphabeticNumerals.ToInteger gives its value. Every later
                                // position is treated as the note.
                                if (nIndex == 0) // letter
                                {
                                    result.Fields.Add(strField, new GrammarParsingResult(strSubToken)
                                        {
                                            NumberStyle = (strSubToken == strSubToken.ToUpperInvariant() ? NumberStyle.UppercaseAlphabetic : NumberStyle.LowercaseAlphabetic),
                                            NumericValue = AlphabeticNumerals.ToInteger(strSubToken),
                                            ReferenceStart = 0,
                                            ReferenceLength = 1
                                        });
                                }
                                else // note
                                {
                                    // N maps to 99 and any other character to 100. This matches
                                    // the standalone note terminals and the 99 threshold in
                                    // PointValuesFromStringData.
                                    result.Fields.Add(strField, new GrammarParsingResult(strSubToken)
                                    {
                                        NumberStyle = NumberStyle.Hebrew,
                                        NumericValue = (strSubToken == "N" ? 99 : 100),
                                        ReferenceStart = 0,
                                        ReferenceLength = 1
                                    });
                                }
                            });
                        result.ReferenceStart = 0;
                        // Each sub-result spans one character, so a two-field token such as cN
                        // gets a total length of 2.
                        result.ReferenceLength = result.Fields.Sum(field => field.Value.ReferenceLength);
                        return result;
                    };
                };

            // Create a lambda that takes a hierarchy name and a set of fields and creates the terminals
            Action<string, IEnumerable<string>, Func<string, bool>> fnAddTerminals = (strName, seqFields, fnAccept) =>
                {
                    // Registers a start and an end terminal under keys such as
                    // start-Field2LetterNote-default. Both share the accept test and differ only
                    // in the start- or end- prefix on their field names. Dictionary.Add throws on
                    // a key that is already present, so each name can be registered only once.
                    dictElements.Add("start-" + strName + "-default", new Terminal<string, GrammarParsingResult>(
                        fnCreateConversionFunction(
                            from strField in seqFields
                            select "start-" + strField),
                        fnAccept));

                    dictElements.Add("end-" + strName + "-default", new Terminal<string, GrammarParsingResult>(
                        fnCreateConversionFunction(
                            from strField in seqFields
                            select "end-" + strField),
                        fnAccept));
                };

            // Create the specialized field types that we need
            fnAddTerminals("Field2LetterNote", new[] { "field4", "field9" }, (strToken) => { return Regex.IsMatch(strToken, "^[a-z][ND]$"); });
            // The LetterNote calls pair one letter field with field9, the ninth hierarchy entry,
            // which PointValuesFromStringData fills with note values. field4, field6 and field8
            // sit in slots 3, 5 and 7, the letter slots of the pairs that prefixes 2, 3 and 4
            // refer to in DetermineParseContextType. These calls accept a lowercase letter
            // followed by N or D; for example, cD gives letter c and note 100.
            fnAddTerminals("Field3LetterNote", new[] { "field6", "field9" }, (strToken) => { return Regex.IsMatch(strToken, "^[a-z][ND]$"); });
            fnAddTerminals("Field4LetterNote", new[] { "field8", "field9" }, (strToken) => { return Regex.IsMatch(strToken, "^[a-z][ND]$"); });
            // The exception forms accept only an uppercase A to M followed by N. They exist for
            // slots 3 and 5, the two letter slots that DeterminePointRenderCase writes in
            // uppercase when slot 0 is in s_anExceptions.
            fnAddTerminals("Field2ExceptionLetterNoteException", new[] { "field4", "field9" }, (strToken) => { return Regex.IsMatch(strToken, "^[A-M][N]$"); });
            fnAddTerminals("Field3ExceptionLetterNoteException", new[] { "field6", "field9" }, (strToken) => { return Regex.IsMatch(strToken, "^[A-M][N]$"); });

            // Create the note-catching special terminals
            Func<string, GrammarParsingResult> fnCreateNoteValueConversionFunction = (str) =>
                new GrammarParsingResult(str)
                {
                    NumberStyle = NumberStyle.Hebrew,
                    NumericValue = (str == "N" ? 99 : 100)
                };
            // Standalone note tokens: note accepts N or D, and note-exception accepts only N. Both
            // share one converter, so N becomes 99 and D becomes 100. Unlike the paired terminals,
            // these results get no reference start or length.
            dictElements.Add("note", new Terminal<string, GrammarParsingResult>(
                fnCreateNoteValueConversionFunction, (str) => str == "N" || str == "D", "note"));
            dictElements.Add("note-exception", new Terminal<string, GrammarParsingResult>(
                fnCreateNoteValueConversionFunction, (str) => str == "N", "note-exception"));
        }

        /// <summary>
        /// Adds a depth digit and an optional e, as in 2e-, in front of the base context, but only
        /// when the context is a reference whose end point has more than eight values. Other
        /// contexts and shorter end points pass through unchanged.
        /// </summary>
        protected override string DetermineParseContextType(object context)
        {
            string strParseContext = base.DetermineParseContextType(context);
            string strPrefix = String.Empty;
            // this only applies to numeric references, not to suffixes
            NumericHierarchyReference referenceLower = context as NumericHierarchyReference;
            if (referenceLower != null)
            {
            	// this sets us up to use the correct case (the field case)
            	NumericHierarchyReferencePointValueCollection values = referenceLower.EndPoint.Values;
            	// Only end points that reach slot 8 get a prefix; the rest keep strPrefix empty.
            	if (values.Count > 8)
            	{
				   	// Starts at 4 and steps down while the deeper number-letter pairs (6,7), then
				   	// (4,5), then (2,3) are both zero. Example: the values 414, 1, 2, 0, 0, 0, 0,
				   	// 0, 99 clear (6,7) and (4,5) but not (2,3), which gives 2; 414 is an
				   	// exception, so the prefix becomes 2e.
				   	strPrefix = "4";
				   	if (values[7] == 0 && values[6] == 0)                          
				   	{
				   		strPrefix = "3";
				   		if (values[5] == 0 && values[4] == 0)                          
				   		{
				   			strPrefix = "2";
				   			if (values[3] == 0 && values[2] == 0)                          
				   			{
				   				strPrefix = "1";
				   			}
				   		}
				   	}
				   	
				   	// then look for exceptions on the right
				   	if (s_anExceptions.Contains(values[0]))
				   	{
				   		// Only the top number in slot 0 is checked, and the e is added whichever
				   		// digit was chosen.
				   		strPrefix += "e";
				   	}
            	}
            }
            
            // With no prefix, the base context comes back without a dash.
            if (strPrefix == String.Empty)
            {
            	return strParseContext;
            }           
            
            return strPrefix + "-" + strParseContext;
        }

        /// <summary>
        /// Builds a key with one character per nonzero slot, in slot order: 1, A, 2, b, 3, c, 4, d,
        /// N, 5. Example: 414, 1, 0, 3, 0, 0, 0, 0, 99 gives 1ABN. A point with no values uses the
        /// base case, but a point whose values are all zero yields an empty key.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            NumericHierarchyReferencePointValueCollection values = point.Values;

            int nValueCount = values.Count;
            string strRenderCase = String.Empty;

            StringBuilder sbCaseTemp = new StringBuilder();
            if (nValueCount > 0)
            {
                int nValue1 = values[0];
                // Computed once from slot 0 and reused for slots 3 and 5, which become B and C
                // instead of b and c.
                bool bException = s_anExceptions.Contains(nValue1);
                if (nValue1 != 0)
                {
                    sbCaseTemp.Append("1");
                }
                // Each nested count check stops at the last value present, so a short point never
                // indexes past its end.
                if (nValueCount > 1)
                {
                    if (values[1] != 0)
                    {
                        sbCaseTemp.Append("A");
                    }
                    if (nValueCount > 2)
                    {
                        if (values[2] != 0)
                        {
                            sbCaseTemp.Append("2");
                        }
                        if (nValueCount > 3)
                        {
                            if (values[3] != 0)
                            {
                                if (!bException) sbCaseTemp.Append("b");
                                else sbCaseTemp.Append("B");
                            }
                            if (nValueCount > 4)
                            {
                                if (values[4] != 0)
                                {
                                    sbCaseTemp.Append("3");
                                }
                                if (nValueCount > 5)
                                {
                                    if (values[5] != 0)
                                    {
                                        if (!bException) sbCaseTemp.Append("c");
                                        else sbCaseTemp.Append("C");
                                    }
                                    if (nValueCount > 6)
                                    {
                                        if (values[6] != 0)
                                        {
                                            sbCaseTemp.Append("4");
                                        }
                                        if (nValueCount > 7)
                                        {
                                            if (values[7] != 0)
                                            {
                                                sbCaseTemp.Append("d");
                                            }
                                            if (nValueCount > 8)
                                            {
                                                if (values[8] != 0)
                                                {
                                                    sbCaseTemp.Append("N");
                                                }
                                                if (nValueCount > 9)
                                                {
                                                    if (values[9] != 0)
                                                    {
                                                        sbCaseTemp.Append("5");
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
                strRenderCase = sbCaseTemp.ToString();
            }
            else
            {
                strRenderCase = base.DeterminePointRenderCase(point);
            }

            return strRenderCase;
        }

        /// <summary>
        /// Writes slot 0 as a number with slot 1's letter directly after it. Every later nonzero
        /// slot follows a dot, with numbers and letters alternating. Example: 12, 2, 3, 0, 0, 0, 0,
        /// 0, 99 gives 12, then the letter for 2, then .3 and .99. PointValuesFromStringData reads
        /// that text back to the same values.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sbData = new StringBuilder();
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nValueCount = values.Count;
            if (nValueCount > 0)
            {
                int nValue1 = values[0];
                if (nValue1 != 0)
                {
                    sbData.Append(nValue1.ToString());
                }
                if (nValueCount > 1)
                {
                    int nValue2 = values[1];
                    if (nValue2 != 0)
                    {
                        sbData.Append(nValue2.ToLowerCaseString());
                    }
                    if (nValueCount > 2)
                    {
                        int nValue3 = values[2];
                        if (nValue3 != 0)
                        {
                           sbData.Append(".");
                           sbData.Append(nValue3.ToString());
                        }
                        if (nValueCount > 3)
                        {
                            int nValue4 = values[3];
                            if (nValue4 != 0)
                            {
                                sbData.Append(".");
                                sbData.Append(nValue4.ToLowerCaseString());
                            }
                            if (nValueCount > 4)
                            {
                                int nValue5 = values[4];
                                if (nValue5 != 0)
                                {
                                    sbData.Append(".");
                                    sbData.Append(nValue5.ToString());
                                }
                                if (nValueCount > 5)
                                {
                                    int nValue6 = values[5];
                                    if (nValue6 != 0)
                                    {
                                        sbData.Append(".");
                                        sbData.Append(nValue6.ToLowerCaseString());
                                    }
                                    if (nValueCount > 6)
                                    {
                                        int nValue7 = values[6];
                                        if (nValue7 != 0)
                                        {
                                            sbData.Append(".");
                                            sbData.Append(nValue7.ToString());
                                        }
                                        if (nValueCount > 7)
                                        {
                                            int nValue8 = values[7];
                                            if (nValue8 != 0)
                                            {
                                                sbData.Append(".");
                                                sbData.Append(nValue8.ToLowerCaseString());
                                            }
                                            if (nValueCount > 8)
                                            {
                                                // Slots 8 and 9 have no zero test, so they are
                                                // written, even as 0, whenever the point reaches
                                                // them.
                                                sbData.Append(".");
                                                sbData.Append(values[8].ToString());
                                                if (nValueCount > 9)
                                                {
                                                    sbData.Append(".");
                                                    sbData.Append(values[9].ToString());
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

            return sbData.ToString();
        }

        /// <summary>
        /// Parses up to four number-or-letter parts followed by up to two more number parts. The
        /// first part may be a number with its letter right after it, as PointToStringData writes
        /// levels 1 and 2. IgnoreCase lets uppercase letters match the [a-z] classes.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex(
            @"^((?'field1Number'[0-9]+)(?'field1Letter'[a-z])?|(?'field1Letter'[a-z]))(\.((?'field2Number'[0-9]+)|(?'field2Letter'[a-z]))(\.((?'field3Number'[0-9]+)|(?'field3Letter'[a-z]))(\.((?'field4Number'[0-9]+)|(?'field4Letter'[a-z]))(\.(?'field5Number'[0-9]+)(\.(?'field6Number'[0-9]+))?)?)?)?)?$",
            RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Fills a fixed ten-slot array from the dotted text, placing each part by its kind rather
        /// than its position. Letters go to slots 3, 5 and 7, and numbers below 99 go to slots 2, 4
        /// and 6. The first number of 99 or more goes to slot 8 as the note, and numbers after it
        /// go to slot 9.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            int[] values = new int[10];

            Match matchRef = s_reStringFormatReference.Match(segData.ToString());
            if (!matchRef.Success)
            {
                // The message quotes segData.Owner rather than the segment itself.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            Group groupField1Number = matchRef.Groups["field1Number"];
            Group groupField1Letter = matchRef.Groups["field1Letter"];
            if (groupField1Number.Success)
            {
                // The pattern does not limit digit count, so Int32.Parse here and below throws
                // OverflowException on numbers too large for an int.
                values[0] = Int32.Parse(groupField1Number.Value);
            }
            if (groupField1Letter.Success)
            {
                // The letter fills slot 1. A leading letter leaves slot 0 zero, mirroring output
                // that omits a zero top number.
                values[1] = groupField1Letter.Value.ToInteger();
            }
            bool bWasNote = false;
            Group groupField2Number = matchRef.Groups["field2Number"];
            Group groupField2Letter = matchRef.Groups["field2Letter"];
            if (groupField2Number.Success)
            {
                int nValue = Int32.Parse(groupField2Number.Value);
                // 99 is the lowest note value AddTerminals produces. For example, 12b.100 puts 100
                // in slot 8 and leaves slot 2 zero.
                if (nValue < 99)
                {
                	values[2] = nValue;
                }
                else
                {
                	values[8] = nValue;
                	bWasNote = true;
                }
            }
            else if (groupField2Letter.Success)
            {
                values[3] = groupField2Letter.Value.ToInteger();
            }

            Group groupField3Number = matchRef.Groups["field3Number"];
            Group groupField3Letter = matchRef.Groups["field3Letter"];
            if (groupField3Number.Success)
            {
                int nValue = Int32.Parse(groupField3Number.Value);
                // Once a note has been seen, numbers go to slot 9 instead; letters still go to
                // their own slots whatever the flag says.
                if (!bWasNote)
                {
                    if (nValue < 99)
                    {
                    	values[4] = nValue;
                    }
                    else
                    {
                    	values[8] = nValue;
                    	bWasNote = true;
                    }
                }
                else
                {
                	values[9] = nValue;
                }
            }
            else if (groupField3Letter.Success)
            {
                values[5] = groupField3Letter.Value.ToInteger();
            }

            Group groupField4Number = matchRef.Groups["field4Number"];
            Group groupField4Letter = matchRef.Groups["field4Letter"];
            if (groupField4Number.Success)
            {
                int nValue = Int32.Parse(groupField4Number.Value);
                if (!bWasNote)
                {
                    if (nValue < 99)
                    {
                    	values[6] = nValue;
                    }
                    else
                    {
                    	values[8] = nValue;
                    	bWasNote = true;
                    }
                }
                else
                {
	                values[9] = nValue;
                }
            }
            else if (groupField4Letter.Success)
            {
                values[7] = groupField4Letter.Value.ToInteger();
            }

            Group groupField5Number = matchRef.Groups["field5Number"];
            if (groupField5Number.Success)
            {
                // Example: 1.2.3.4.5 fills slots 0, 2, 4 and 6 with 1 to 4, and this fifth part
                // puts 5 in slot 8.
                int nValue = Int32.Parse(groupField5Number.Value);
                if (!bWasNote)
                {
                	values[8] = nValue;
                    Group groupField6Number = matchRef.Groups["field6Number"];
                    if (groupField6Number.Success)
                    {
                        values[9] = Int32.Parse(groupField6Number.Value);
                    }
                }
                else
                {
                	values[9] = nValue;
                }
            }

            // Trailing zero slots are dropped; for example, 12b.3 yields three values, not ten.
            return values.TrimEndWhere(nValue => nValue == 0).ToArray();
        }

        /// <summary>
        /// Ten level names, one per value slot; each access builds a new array.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7", "start-field8", "start-field9", "start-field10" }; }
        }

        /// <summary>
        /// Mirrors StartHierarchy with end- names, so both ends of a range have the same ten
        /// levels.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7", "end-field8", "end-field9", "end-field10" }; }
        }
        
        /// <summary>
        /// Compared only with slot 0. A match makes slots 3 and 5 render as B and C and adds e to
        /// the parse context prefix. Contains does a linear scan, so the order of the list does not
        /// matter.
        /// </summary>
        static private readonly int[] s_anExceptions = new int[] {  414, 1840, 2046, 2058, 2059, 2076, 2155, 2163, 2383, 2395 };
    };
}
