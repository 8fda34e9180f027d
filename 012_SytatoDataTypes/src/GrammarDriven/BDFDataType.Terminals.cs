/*
 * Registers grammar terminals for two kinds of input: two-character tokens made of a letter
 * followed by a Greek character, and standalone Greek numerals. Each terminal pairs an acceptance
 * test with a converter that turns the matched token into a GrammarParsingResult. A shared factory
 * builds converters that split a token character by character into named subfields. Each character
 * is numbered as a Greek numeral or, failing that, as an alphabetic numeral. A helper registers
 * each token kind twice, under start- and end- keys with matching field-name prefixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed partial class BDFDataType : GrammarDrivenDataTypeBase
    {
        private void AddTerminals(System.Collections.Generic.Dictionary<string, Sytato.DataTypes.Grammar.IProductionElement<string, GrammarParsingResult>> dictElements, Sytato.Globalization.Culture culture, ParseType parseType)
        {
            // Returns a converter for the given field names. The character at each field's
            // position becomes one subfield, so a token must be at least as long as the field
            // list. The lazily built Select passed in is enumerated again on every conversion.
            System.Func<System.Collections.Generic.IEnumerable<string>, System.Func<string, GrammarParsingResult>> fnCreateConversionFunction = 
                (seqFields) => { return 
                    (strToken) =>
                    {    
                        // The parent result keeps the whole token, and its span is set only after
                        // all subfields are added.
                        GrammarParsingResult reference = new GrammarParsingResult(strToken);

                        seqFields.ForEach((strField, nIndex) =>
                        {
                            string strTemp = strToken[nIndex].ToString();
                            int nTemp = GreekNumerals.ToInteger(strTemp);
                            // A zero Greek value sends the character to the alphabetic branch. Its
                            // style comes from case: a character unchanged by ToUpperInvariant
                            // counts as uppercase.
                            if (nTemp == 0)
                            {
                                reference.Fields.Add(strField, new GrammarParsingResult(strTemp)
                                {
                                    NumberStyle = strTemp == strTemp.ToUpperInvariant()
                                          ? NumberStyle.AlphabeticUppercase
                                          : NumberStyle.AlphabeticLowercase,
                                    NumericValue = AlphabeticNumerals.ToInteger(strTemp),
                                    ReferenceStart = 0,
                                    ReferenceLength = 1
                                });
                            }
                            else
                            {
                                reference.Fields.Add(strField, new GrammarParsingResult(strTemp)
                                {
                                    NumberStyle = NumberStyle.Other,
                                    NumericValue = nTemp,
                                    ReferenceStart = 0,
                                    ReferenceLength = 1
                                });
                            }
                        });

                        reference.ReferenceStart = 0;
                        // Each subfield spans one character, so the parent spans as many
                        // characters as there are fields; with two fields it is 2.
                        reference.ReferenceLength = reference.Fields.Sum(field => field.Value.ReferenceLength);

                        return reference;
                    };
                };
            // Adds a start- and an end- terminal with the same acceptance test. Dictionary.Add
            // throws if either key already exists.
            System.Action<string, System.Collections.Generic.IEnumerable<string>, System.Func<string, bool>> fnAddWithSquareBracketToken = delegate(string strName, System.Collections.Generic.IEnumerable<string> seqFields, System.Func<string, bool> fnAccept)
            {
                dictElements.Add("start-" + strName + "-default", new Terminal<string, GrammarParsingResult>(fnCreateConversionFunction(seqFields.Select(strField => "start-" + strField)), fnAccept)); 
                dictElements.Add("end-" + strName + "-default", new Terminal<string, GrammarParsingResult>(fnCreateConversionFunction(seqFields.Select(strField => "end-" + strField)), fnAccept));
            };

            // The pattern matches exactly one ASCII letter followed by one Greek-block character,
            // so accepted tokens are always two characters long, fitting fields at indexes 0 and
            // 1.
            fnAddWithSquareBracketToken("Field4Field5", new string[]{"field4", "field5"}, strToken => Regex.IsMatch(strToken, @"^[a-zA-Z]\p{IsGreek}$"));

            // These use the same fields and pattern as above and differ only in key names, so all
            // three kinds accept identical tokens.
            fnAddWithSquareBracketToken("Field4ParensField5Parens", new string[] { "field4", "field5" }, strToken => Regex.IsMatch(strToken, @"^[a-zA-Z]\p{IsGreek}$"));

            fnAddWithSquareBracketToken("Field4SquareBracketField5SquareBracket", new string[] { "field4", "field5" }, strToken => Regex.IsMatch(strToken, @"^[a-zA-Z]\p{IsGreek}$"));

            // Accepts a token only when its Greek value is nonzero, and stores that same value. No
            // reference span is set here.
            dictElements.Add("greek", new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Other, NumericValue = GreekNumerals.ToInteger(str) }, str => GreekNumerals.ToInteger(str) != 0, "greek"));
        }
    }
}
