/*
 * Defines a grammar-driven data type for references numbered in up to seven levels. It gives the
 * base class its start and end hierarchy names, the terminals that turn digit tokens into
 * per-level numeric fields, and an adjusted render case for reference points. Terminals are
 * registered in start/end pairs that share one acceptance test. In each pair, every digit of a
 * token fills one field, in order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class WittgensteinDataType : GrammarDrivenDataTypeBase
    {
        #region Factory
        public WittgensteinDataType(string strName) : base(strName) { }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dataType = new WittgensteinDataType(strName);
            // Initialize runs before the instance is returned, so callers of Create get a set-up
            // type; the bare constructor leaves that step to the caller.
            dataType.Initialize();
            return dataType;
        }
        #endregion

        #region Parsing Hierarchy
        /// <summary>
        /// Level names run from field1 to field7 and match the "start-"-prefixed field keys that
        /// the terminals below produce.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] {
                    "start-field1", "start-field2", "start-field3", "start-field4",
                    "start-field5", "start-field6", "start-field7",
                };
            }
        }

        /// <summary>
        /// Mirrors StartHierarchy with the "end-" prefix used by the end terminals.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] {
                    "end-field1", "end-field2", "end-field3", "end-field4",
                    "end-field5", "end-field6", "end-field7"
                };
            }
        }
        #endregion

        #region Terminal Factory
        protected override void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
        {
            // Builds a converter that maps token character i to field i. For fields start-field3
            // and start-field4, token "47" gives start-field3 = 4 and start-field4 = 7, each one
            // character long. Each accept predicate requires the token length to equal the field
            // count, so every index stays in range.
            Func<IEnumerable<string>, Func<string, GrammarParsingResult>> createConversion = fields =>
            {
                return token =>
                {
                    var results = new GrammarParsingResult(token) { ReferenceStart = 0 };

                    fields.ForEach(new Action<string, int>((field, index) =>
                    {
                        // Formatting the single character yields a one-character string, which
                        // Convert.ToInt32 then parses as that digit's value.
                        string strVal = StringUtility.FormatInvariant("{0}", token[index]);
                        results.Fields.Add(field, new GrammarParsingResult(strVal)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Convert.ToInt32(strVal),
                            ReferenceStart = 0,
                            ReferenceLength = 1,
                        });
                    }));

                    // Every field spans one character, so the total length is the token's digit
                    // count; "47" gives 2.
                    results.ReferenceLength = results.Fields.Sum(field => field.Value.ReferenceLength);
                    return results;
                };
            };

            // Adds "start-{name}-default" and "end-{name}-default" with the same accept test.
            // Dictionary.Add throws on a duplicate key, so each name can be registered only once.
            var registerTerminal = new Action<string, IEnumerable<string>, Func<string, bool>>((name, fields, accept) =>
            {
                dictElements.Add(StringUtility.FormatInvariant("start-{0}-default", name),
                    new Terminal<string, GrammarParsingResult>(
                        createConversion(fields.Select(field => "start-" + field)), accept));

                dictElements.Add(StringUtility.FormatInvariant("end-{0}-default", name),
                    new Terminal<string, GrammarParsingResult>(
                        createConversion(fields.Select(field => "end-" + field)), accept));
            });

            // SubPropositionN accepts exactly N digits and fills consecutive levels starting at
            // field3.
            registerTerminal.Invoke("SubProposition2", new string[] { "field3", "field4" }, token => IsNumberOfExactLength(token, 2));
            registerTerminal.Invoke("SubProposition3", new string[] { "field3", "field4", "field5" }, token => IsNumberOfExactLength(token, 3));
            registerTerminal.Invoke("SubProposition4", new string[] { "field3", "field4", "field5", "field6" }, token => IsNumberOfExactLength(token, 4));
            registerTerminal.Invoke("SubProposition5", new string[] { "field3", "field4", "field5", "field6", "field7" }, token => IsNumberOfExactLength(token, 5));

            // LevelXSameY fills only the levels from Y+1 through X, taking exactly X−Y digits. For
            // example, Level6Same4 with "12" sets field5 = 1 and field6 = 2.
            registerTerminal.Invoke("SubPropositionLevel4Same3", new string[] { "field4" }, token => IsNumberOfExactLength(token, 1));
            registerTerminal.Invoke("SubPropositionLevel4Same2", new string[] { "field3", "field4" }, token => IsNumberOfExactLength(token, 2));

            registerTerminal.Invoke("SubPropositionLevel5Same4", new string[] { "field5" }, token => IsNumberOfExactLength(token, 1));
            registerTerminal.Invoke("SubPropositionLevel5Same3", new string[] { "field4", "field5" }, token => IsNumberOfExactLength(token, 2));
            registerTerminal.Invoke("SubPropositionLevel5Same2", new string[] { "field3", "field4", "field5" }, token => IsNumberOfExactLength(token, 3));

            registerTerminal.Invoke("SubPropositionLevel6Same5", new string[] { "field6" }, token => IsNumberOfExactLength(token, 1));
            registerTerminal.Invoke("SubPropositionLevel6Same4", new string[] { "field5", "field6" }, token => IsNumberOfExactLength(token, 2));
            registerTerminal.Invoke("SubPropositionLevel6Same3", new string[] { "field4", "field5", "field6" }, token => IsNumberOfExactLength(token, 3));
            registerTerminal.Invoke("SubPropositionLevel6Same2", new string[] { "field3", "field4", "field5", "field6" }, token => IsNumberOfExactLength(token, 4));

            registerTerminal.Invoke("SubPropositionLevel7Same6", new string[] { "field7" }, token => IsNumberOfExactLength(token, 1));
            registerTerminal.Invoke("SubPropositionLevel7Same5", new string[] { "field6", "field7" }, token => IsNumberOfExactLength(token, 2));
            registerTerminal.Invoke("SubPropositionLevel7Same4", new string[] { "field5", "field6", "field7" }, token => IsNumberOfExactLength(token, 3));
            registerTerminal.Invoke("SubPropositionLevel7Same3", new string[] { "field4", "field5", "field6", "field7" }, token => IsNumberOfExactLength(token, 4));
            registerTerminal.Invoke("SubPropositionLevel7Same2", new string[] { "field3", "field4", "field5", "field6", "field7" }, token => IsNumberOfExactLength(token, 5));

            // A lone digit becomes a bare numeric result. Unlike the terminals above, it sets no
            // reference start or length and has no start/end pair.
            dictElements.Add("single-digit-arabic",
                new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                {
                    NumberStyle = NumberStyle.Arabic,
                    NumericValue = int.Parse(str)
                }, str => str.Length == 1 && char.IsDigit(str[0]), "single-digit-arabic"));
        }
        #endregion

        #region Utilities
        /// <summary>
        /// When the base case contains "zero" but not "zero2", every "zero" followed by one digit
        /// is removed, so "xzero3" becomes "x". If "zero2" is present, nothing is stripped,
        /// including other zeroN markers.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            var currentCase = base.DeterminePointRenderCase(point);

            if (currentCase.Contains("zero") && !currentCase.Contains("zero2"))
            {
                currentCase = Regex.Replace(currentCase, @"zero\d", "");
            }

            return currentCase;
        }
        #endregion

        /// <summary>
        /// Null gives false. The token must be exactly numberOfDigits long, and each character must
        /// pass char.IsDigit. An empty string with a count of 0 passes, because All is true on no
        /// elements.
        /// </summary>
        private static bool IsNumberOfExactLength(string text, int numberOfDigits)
        {
            return text != null &&
                text.Length == numberOfDigits &&
                text.ToCharArray().All(char.IsDigit);
        }
    }
}
