using System;
using System.Collections.Generic;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed partial class WittgensteinDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// This constructor does not call Initialize. Use Create to get an initialized instance.
        /// </summary>
        public WittgensteinDataType(string strName)
            : base(strName)
        {
            
        }

        protected override string[] StartHierarchy
        {


            // Each read builds a new array, so a caller that changes the returned array cannot
            // affect later reads.
            get { return new string[]{"start-field1"
                                    ,"start-field2"
                                    ,"start-field3"
                                    ,"start-field4"
                                    ,"start-field5"
                                    ,"start-field6"
                                    ,"start-field7"};}
        }

        protected override string[] EndHierarchy
        {

            // Each read returns a fresh array, like StartHierarchy.
            get { return new string[]{"end-field1"
                                    ,"end-field2"
                                    ,"end-field3"
                                    ,"end-field4"
                                    ,"end-field5"
                                    ,"end-field6"
                                    ,"end-field7"};}
        }

        /// <summary>
        /// The grammar of the 7 levels this type holds: the numbers of a point joined by periods (as its string
        /// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
        /// by a comma or semicolon. The tokens AddTerminals registers stand for the levels they fill, after the
        /// level before them.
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
            AddTerminals(dictElements, culture, parseType);

            nonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            nonTerminal("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
            // A list separator needs whitespace after it, so "1,2" is not a list.
            nonTerminal("list-sep").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")));
            nonTerminal("list-sep").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")));
            nonTerminal("token-sep").AddProduction(CreateProduction(fnGetElement("period")));
            nonTerminal("token-sep").AddProduction(CreateProduction(fnGetElement("ws")));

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

            // Each token of AddTerminals follows the level before the first field it fills.
            nonTerminal("start-point2").AddProduction(CreateProduction(fnGetElement("start-level2"), fnGetElement("token-sep"), fnGetElement("start-SubProposition2-default")));
            nonTerminal("end-point2").AddProduction(CreateProduction(fnGetElement("end-level2"), fnGetElement("token-sep"), fnGetElement("end-SubProposition2-default")));
            nonTerminal("start-point2").AddProduction(CreateProduction(fnGetElement("start-level2"), fnGetElement("token-sep"), fnGetElement("start-SubProposition3-default")));
            nonTerminal("end-point2").AddProduction(CreateProduction(fnGetElement("end-level2"), fnGetElement("token-sep"), fnGetElement("end-SubProposition3-default")));
            nonTerminal("start-point2").AddProduction(CreateProduction(fnGetElement("start-level2"), fnGetElement("token-sep"), fnGetElement("start-SubProposition4-default")));
            nonTerminal("end-point2").AddProduction(CreateProduction(fnGetElement("end-level2"), fnGetElement("token-sep"), fnGetElement("end-SubProposition4-default")));
            nonTerminal("start-point2").AddProduction(CreateProduction(fnGetElement("start-level2"), fnGetElement("token-sep"), fnGetElement("start-SubProposition5-default")));
            nonTerminal("end-point2").AddProduction(CreateProduction(fnGetElement("end-level2"), fnGetElement("token-sep"), fnGetElement("end-SubProposition5-default")));
            nonTerminal("start-point3").AddProduction(CreateProduction(fnGetElement("start-level3"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel4Same3-default")));
            nonTerminal("end-point3").AddProduction(CreateProduction(fnGetElement("end-level3"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel4Same3-default")));
            nonTerminal("start-point2").AddProduction(CreateProduction(fnGetElement("start-level2"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel4Same2-default")));
            nonTerminal("end-point2").AddProduction(CreateProduction(fnGetElement("end-level2"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel4Same2-default")));
            nonTerminal("start-point4").AddProduction(CreateProduction(fnGetElement("start-level4"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel5Same4-default")));
            nonTerminal("end-point4").AddProduction(CreateProduction(fnGetElement("end-level4"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel5Same4-default")));
            nonTerminal("start-point3").AddProduction(CreateProduction(fnGetElement("start-level3"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel5Same3-default")));
            nonTerminal("end-point3").AddProduction(CreateProduction(fnGetElement("end-level3"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel5Same3-default")));
            nonTerminal("start-point2").AddProduction(CreateProduction(fnGetElement("start-level2"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel5Same2-default")));
            nonTerminal("end-point2").AddProduction(CreateProduction(fnGetElement("end-level2"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel5Same2-default")));
            nonTerminal("start-point5").AddProduction(CreateProduction(fnGetElement("start-level5"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel6Same5-default")));
            nonTerminal("end-point5").AddProduction(CreateProduction(fnGetElement("end-level5"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel6Same5-default")));
            nonTerminal("start-point4").AddProduction(CreateProduction(fnGetElement("start-level4"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel6Same4-default")));
            nonTerminal("end-point4").AddProduction(CreateProduction(fnGetElement("end-level4"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel6Same4-default")));
            nonTerminal("start-point3").AddProduction(CreateProduction(fnGetElement("start-level3"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel6Same3-default")));
            nonTerminal("end-point3").AddProduction(CreateProduction(fnGetElement("end-level3"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel6Same3-default")));
            nonTerminal("start-point2").AddProduction(CreateProduction(fnGetElement("start-level2"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel6Same2-default")));
            nonTerminal("end-point2").AddProduction(CreateProduction(fnGetElement("end-level2"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel6Same2-default")));
            nonTerminal("start-point6").AddProduction(CreateProduction(fnGetElement("start-level6"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel7Same6-default")));
            nonTerminal("end-point6").AddProduction(CreateProduction(fnGetElement("end-level6"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel7Same6-default")));
            nonTerminal("start-point5").AddProduction(CreateProduction(fnGetElement("start-level5"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel7Same5-default")));
            nonTerminal("end-point5").AddProduction(CreateProduction(fnGetElement("end-level5"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel7Same5-default")));
            nonTerminal("start-point4").AddProduction(CreateProduction(fnGetElement("start-level4"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel7Same4-default")));
            nonTerminal("end-point4").AddProduction(CreateProduction(fnGetElement("end-level4"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel7Same4-default")));
            nonTerminal("start-point3").AddProduction(CreateProduction(fnGetElement("start-level3"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel7Same3-default")));
            nonTerminal("end-point3").AddProduction(CreateProduction(fnGetElement("end-level3"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel7Same3-default")));
            nonTerminal("start-point2").AddProduction(CreateProduction(fnGetElement("start-level2"), fnGetElement("token-sep"), fnGetElement("start-SubPropositionLevel7Same2-default")));
            nonTerminal("end-point2").AddProduction(CreateProduction(fnGetElement("end-level2"), fnGetElement("token-sep"), fnGetElement("end-SubPropositionLevel7Same2-default")));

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

        #region Static


        /// <summary>
        /// Creates an instance of this data type. 
        /// </summary>
        /// <param name="dtm"></param>
        /// <param name="strName">The name for this data type instance. It is important that the name be unique within the DataTypeManager that this object is put into.</param>
        /// <returns></returns>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            WittgensteinDataType sp = new WittgensteinDataType(strName);
            // Runs after construction has finished, so an instance is never returned from here
            // without being initialized.
            sp.Initialize();
            return sp;
        }

        #endregion
    }
}
