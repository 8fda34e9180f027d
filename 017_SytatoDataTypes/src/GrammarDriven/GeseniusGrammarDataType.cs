/*
 * Handles three-level references whose second level is a letter numeral that may be a doubled
 * letter, mapped to values above 26, and whose third level is a single letter. The grammar gains
 * upper- and lowercase terminals for that numeral, and detection scoring lowers results whose
 * second field is neither one letter nor a doubled letter. Rendering adds a "special" or "double"
 * suffix to the render case. Parsing and writing share the 26-offset mapping through
 * ParseSpecialAlphabeticNumeral and CreateSpecialAlphabeticNumeral.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Exceptions;
using Sytato.DataTypes.Grammar;
using Sytato.DataTypes.ReadingPlans;
using Sytato.DataTypes.Provider;
using Sytato.DataTypes.TextDecoration;
using Sytato.Globalization;
using Sytato.RichText.Decoration;
using Sytato.Utility.Numerals;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class GeseniusGrammarDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Registers two extra terminals keyed by name. In each, the first delegate builds a result
        /// carrying the case style and the ParseSpecialAlphabeticNumeral value. The second is true
        /// only when the token equals its invariant upper- or lowercase form and that value is
        /// nonzero, so mixed-case tokens and most tokens over two letters fail.
        /// </summary>
        protected override void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
        {
            // add specified terminals
            dictElements.Add("upper-letter-special", new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
            {
                NumberStyle = NumberStyle.UpperCase,
                NumericValue = ParseSpecialAlphabeticNumeral(str)
            }, str => str == str.ToUpperInvariant() && ParseSpecialAlphabeticNumeral(str) != 0, "upper-letter-special"));
            dictElements.Add("lower-letter-special", new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
            {
                NumberStyle = NumberStyle.LowerCase,
                NumericValue = ParseSpecialAlphabeticNumeral(str)
            }, str => str == str.ToLowerInvariant() && ParseSpecialAlphabeticNumeral(str) != 0, "lower-letter-special"));
        }

        /// <summary>
        /// Starts at 100 and drops to 60 when the original text of start-field2 or end-field2 is
        /// neither one character nor a doubled letter: "b" and "bb" keep 100, "ab" gives 60. Both
        /// checks set the same value, so failing both still gives 60.
        /// </summary>
        protected override int ScoreDetectResult(GrammarParsingResult result)
        {
            Dictionary<string, GrammarParsingResult> dictFields = result.Fields;

            int nScore = 100;

            if (dictFields.ContainsKey("start-field2"))
            {
                GrammarParsingResult grammarResult = dictFields["start-field2"];
                if (grammarResult.Original.Length != 1 && !IsDoubleLetter(grammarResult.Original))
                    nScore = 60;
            }

            if (dictFields.ContainsKey("end-field2"))
            {
                GrammarParsingResult grammarResult = dictFields["end-field2"];
                if (grammarResult.Original.Length != 1 && !IsDoubleLetter(grammarResult.Original))
                    nScore = 60;
            }

            return nScore;
        }

        private static bool IsDoubleLetter(string original)
        {
            if (original.Length == 2 && original[0] == original[1])
                return true;
            else
                return false;
        }

        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            NumericHierarchyReferencePointValueCollection valueCollection = point.Values;
            int nValues = valueCollection.Count;

            // The 84 test comes first, so such a point gets only the "special" suffix even when
            // its second value is above 26.
            if (nValues > 1 && valueCollection[0] == 84)
                return base.DeterminePointRenderCase(point) + "special";
            else if (nValues > 1 && valueCollection[1] > 26) // doubled-letters
                return base.DeterminePointRenderCase(point) + "double";
            else
                return base.DeterminePointRenderCase(point);
        }

        /// <summary>
        /// Writes the first value in decimal, then a dot and the second value, then a dot and the
        /// third value as lowercase letters. Second values up to 26 use the plain letter form,
        /// larger ones the doubled form.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder builder = new StringBuilder();

            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nLength = values.Count;
            if (nLength > 0)
            {
                builder.Append(values[0].ToString());

                if (nLength > 1)
                {
                    int nColumnPart = values[1];

                    builder.Append('.');
                    if (nColumnPart <= 26)
                    {
                        builder.Append(AlphabeticNumerals.ToLowerCaseString(nColumnPart));
                    }
                    else
                    {
                        builder.Append(CreateSpecialAlphabeticNumeral(nColumnPart));
                    }


                    if (nLength > 2)
                    {
                        builder.Append('.');
                        builder.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reverses the doubled case of ParseSpecialAlphabeticNumeral: value 26 + n is written as
        /// the letter string for n, twice.
        /// </summary>
        private string CreateSpecialAlphabeticNumeral(int nValue)
        {
            string strBasic = AlphabeticNumerals.ToLowerCaseString(nValue - 26);
            return strBasic + strBasic;
        }

        /// <summary>
        /// The second part is one or more letters and the third exactly one letter; IgnoreCase lets
        /// uppercase through here.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex(@"^(?'field1'[0-9]+)(\.(?'field2'[a-z]+)(\.(?'field3'[a-z]))?)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

        /// <summary>
        /// Fills a fixed three-slot array whose unset slots stay 0, then passes it to TrimEndWhere
        /// with a zero test. Example: "5.bb.c" gives [5, 26 + ToInteger('b'), ToInteger("c")].
        /// int.Parse uses the current culture and throws OverflowException for a digit run too
        /// large for an int.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            int[] values = new int[3];

            Match matchData = s_reStringFormatReference.Match(segData.ToString());
            if (!matchData.Success)
            {
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }
            Group gField1 = matchData.Groups["field1"];
            if (gField1.Success)
            {
                values[0] = int.Parse(gField1.Value);
                Group gField2 = matchData.Groups["field2"];
                if (gField2.Success)
                {
                    values[1] = ParseSpecialAlphabeticNumeral(gField2.Value);
                    Group gField3 = matchData.Groups["field3"];
                    // A second part that maps to 0, such as three different letters, leaves the
                    // third slot at 0 even when a third part matched.
                    if (values[1] != 0 && gField3.Success)
                    {
                        values[2] = AlphabeticNumerals.ToInteger(gField3.Value);
                    }
                }
            }

            return values.TrimEndWhere(nValue => nValue == 0).ToArray();
        }

        /// <summary>
        /// A two-letter string with both letters equal maps to 26 plus its letter's value, and any
        /// other one- or two-letter string goes to AlphabeticNumerals.ToInteger. Longer strings
        /// give 0, which the terminal tests and the parser check for.
        /// </summary>
        private static int ParseSpecialAlphabeticNumeral(string strNumeral)
        {
            int nStrLength = strNumeral.Length;
            if (IsDoubleLetter(strNumeral))
                return 26 + AlphabeticNumerals.ToInteger(strNumeral[0]);
            else if (nStrLength <= 2)
                return AlphabeticNumerals.ToInteger(strNumeral);
            else
                return 0;
        }

        public GeseniusGrammarDataType(string strName)
            : base(strName)
        {
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            GeseniusGrammarDataType dataTypeMain = new GeseniusGrammarDataType(strName);
            dataTypeMain.Initialize();
            return dataTypeMain;
        }

        protected override string[] StartHierarchy
        {
            get
            {
                return new[] { "start-field1", "start-field2", "start-field3" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2", "end-field3" };
            }
        }
    }
}
