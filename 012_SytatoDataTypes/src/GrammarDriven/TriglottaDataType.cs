using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class TriglottaDataType : GrammarDrivenDataTypeBase
    {
        public TriglottaDataType(string strName)
            : base(strName)
        { }

        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
            }
        }

        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
            }
        }

        /// <summary>
        /// The grammar of the 5 levels this type holds: the numbers of a point joined by periods (as its string
        /// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
        /// by a comma or semicolon.
        /// No titles are read, so a detection finds nothing; an untitled parse scores 60.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // A name not yet in the table gets an empty NonTerminal, so rules can be used before their productions are added.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            Func<string, NonTerminal<string, GrammarParsingResult>> nonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // Terminals go in before any lookup of the same name.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("arabic", ArabicNumber);

            nonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            nonTerminal("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // A list separator needs whitespace after it, so "1,2" is not a list.
            nonTerminal("list-sep").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")));
            nonTerminal("list-sep").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")));

            // Level k of a point is a number under the k-th field of the start or end hierarchy; a point from level k on
            // is that number, optionally followed by a period and the point from the next level on.
            for (int nLevel = 1; nLevel <= StartHierarchy.Length; nLevel++)
            {
                foreach (var (strEnd, astrFields) in new[] { ("start", StartHierarchy), ("end", EndHierarchy) })
                {
                    string strPoint = strEnd + "-point" + nLevel;
                    nonTerminal(strEnd + "-level" + nLevel).AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(astrFields[nLevel - 1]))));
                    nonTerminal(strPoint).AddProduction(CreateProduction(fnGetElement(strEnd + "-level" + nLevel)));
                    if (nLevel < StartHierarchy.Length)
                        nonTerminal(strPoint).AddProduction(CreateProduction(fnGetElement(strEnd + "-level" + nLevel), fnGetElement("period"), fnGetElement(strEnd + "-point" + (nLevel + 1))));
                }

                // A range starts and ends at the same level; the end is checked against the start.
                nonTerminal("range" + nLevel).AddProduction(CreateProduction(fnGetElement("start-point" + nLevel)));
                nonTerminal("range" + nLevel).AddProduction(CreateProduction(fnGetElement("start-point" + nLevel)
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash"))
                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-point" + nLevel))
                    .Validate(ValidateRange)));
                nonTerminal("list" + nLevel).AddProduction(CreateProduction(fnGetElement("range" + nLevel)));
                if (parseType != ParseType.Static)
                {
                    nonTerminal("list" + nLevel).AddProduction(CreateProduction(fnGetElement("range" + nLevel)
                        .Validate(ValidateSequence)
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                        .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list" + nLevel).Transform(GrammarParsingResult.AsNext))
                        .Validate(ValidateSequence)));
                }

                // In the context of a reference of this many levels, the text gives its last level on.
                nonTerminal("parse-level" + nLevel).AddProduction(CreateProduction(fnGetElement("list" + nLevel)));
            }

            // An untitled reference is parsed with a low score (the overload gives null where it is not offered).
            var production = CreateProduction(parseType, 60, 60, null, fnGetElement("list1"));
            if (production != null)
                nonTerminal("parse").AddProduction(production);
            nonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("parse")));
            nonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("parse-none")));
            // No titles are known to anchor a detection, so "detect" has no production.
            nonTerminal("detect");

            return dictElements;
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var type = new TriglottaDataType(strName);
            type.Initialize();
            return type;
        }

        protected override int ScoreDetectResult(GrammarParsingResult result)
        {
            return 80;
        }

        /// <summary>
        /// Needs at least one value, since Values[0] is read before any count check. Builds the
        /// case from depth and leading values: [4,2] gives "level2pn4smalcald", [5,3] gives
        /// "level2", [1] gives "level1".
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder();
            // A zero first value renders as plain preface at any depth, with no level prefix.
            if (point.Values[0] == 0) return "preface";
            if (point.Values.Count == 1) sb.Append("level1");
            if (point.Values.Count > 1)
            {
                if (point.Values.Count == 2) sb.Append("level2");
                if (point.Values.Count == 3) sb.Append("level3");
                if (point.Values.Count == 4) sb.Append("level4");
                if (point.Values.Count == 5) sb.Append("level5");

                if (point.Values.Count > 2)
                {
                    // Preface cases return at once, so they never get a pn or smalcald suffix.
                    if (point.Values[1] == 0 && point.Values[2] == 1)
                    {
                        sb.Append("preface");
                        return sb.ToString();
                    }
                    else if (point.Values[1] == 0 && point.Values[2] == 2)
                    {
                        sb.Append("shortpreface");
                        if (point.Values.Count > 3 && point.Values[3] == 0) sb.Append("first");
                        return sb.ToString();
                    }
                }

                // Top values 3 and 8 upward get no pn suffix; 5 gets it only from a second value
                // of 7 upward.
                if (point.Values[0] != 3 && point.Values[0] < 8)
                {
                    if (point.Values[0] != 5 || point.Values[1] >= 7) sb.AppendFormat("pn{0}", point.Values[0]);
                }

                if (point.Values[0] == 4 && point.Values[1] != 4) sb.Append("smalcald");
            }

            return sb.ToString();
        }
    }
}
