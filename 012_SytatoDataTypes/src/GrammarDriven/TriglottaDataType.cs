/*
 * Defines a five-level numbered reference type with one start and one end field per level, and
 * takes its grammar from the base class's numbered-levels builder. Detection results get a fixed
 * score. DeterminePointRenderCase turns a point's numbers into a render case name built from its
 * depth and from specific number patterns.
 */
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

        /// <summary>
        /// One field per level, field1 through field5; EndHierarchy pairs each with an end field in
        /// the same position.
        /// </summary>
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
            return GenerateNumberedLevelsGrammar(culture, parseType);
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var type = new TriglottaDataType(strName);
            // Initialize runs before the instance is returned, so callers only ever receive a
            // set-up type.
            type.Initialize();
            return type;
        }

        /// <summary>
        /// Every detect result scores 80, whatever it matched.
        /// </summary>
        protected override int ScoreDetectResult(GrammarParsingResult result)
        {
            return 80;
        }

        /// <summary>
        /// The name is built from depth plus number patterns: [4,2,1] gives level3pn4smalcald,
        /// [5,3] gives just level2 because 3 is below 7, and [2,0,2,0] gives
        /// level4shortprefacefirst; a point with more than five numbers gets no level part.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            var sb = new StringBuilder();
            // A leading 0 means preface at any depth, checked before anything else.
            if (point.Values[0] == 0) return "preface";
            // A single number yields level1 and skips the whole block below.
            if (point.Values.Count == 1) sb.Append("level1");
            if (point.Values.Count > 1)
            {
                if (point.Values.Count == 2) sb.Append("level2");
                if (point.Values.Count == 3) sb.Append("level3");
                if (point.Values.Count == 4) sb.Append("level4");
                if (point.Values.Count == 5) sb.Append("level5");

                if (point.Values.Count > 2)
                {
                    // A second number of 0 with a third of 1 or 2 returns early, so no pn or
                    // smalcald part is added.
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

                // A top number of 3 or of 8 and above gets no pn part; 5 gets one only when the
                // second number is 7 or more.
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
