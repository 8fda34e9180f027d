/*
 * Converts reference points of up to six numeric levels to and from dotted strings such as
 * "4.3.rbc.2", and builds a render-case name for each point. PointToStringData writes a point and
 * PointValuesFromStringData reads it back with the mirrored rules. Both write a 0 at level 2 or 3
 * as "rbc", use "ash" at level 3 for some points under 4.3, and write some level-3 and level-4
 * values as letters chosen by the ShouldBeLevel3/Level4 predicates. DeterminePointRenderCase adds
 * suffixes to the base case name, using its own tests on the same values.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    using Sytato.DataTypes.Grammar;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Adds to the grammar-driven base class the value rules for each level-1 number, which mostly
    /// fall between 1 and 25. The grammar itself comes from the base class.
    /// </summary>
    public sealed class RomanMissalDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Word written in place of a 0 at level 2, or at level 3 except in the "ash" case. The
        /// reader turns it back into 0.
        /// </summary>
        private const string c_rubricsField = "rbc";
        private const string c_ashWednesdayField = "ash";

        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // Suffixes are added to the base case in a fixed order: alpha3, alpha4, then the part
            // for the level-1 number. Moving a step changes the resulting case strings.
            var caseBuilder = new StringBuilder(base.DeterminePointRenderCase(point));
            var values = point.Values;
            int count = values.Count;

            // The count guards matter because both predicates index values[2], or values[2] and
            // values[3], without checking the count themselves.
            if (count > 2 && ShouldBeLevel3Alphabetical(values))
            {
                caseBuilder.Append("alpha3");
            }

            if (count > 3 && ShouldBeLevel4Alphabetical(values))
            {
                caseBuilder.Append("alpha4");
            }

            if (count > 1)
            {
                if (values[0] == 4)
                {
                    caseBuilder.Append("prtm");

                    // For a named reference, the number of values copied into "-named" depends on
                    // how many of the week and proper-liturgy fields the point has, and on its
                    // length. Example: 4.6.8.1.2 has no week field but does have a liturgy field,
                    // so count 5 gives "-named6-8". IsPrTimeNumberedLiturgy then adds
                    // "-numberedlit", which yields "prtm-named6-8-numberedlit".
                    if (count > 2 && IsPrTimeNamedReference(values))
                    {
                        bool hasWeekField = HasPrTimeWeekField(values);
                        bool hasLiturgyField = HasProperLiturgyField(values);

                        // Neither field is present, as in 4.4.1, so only level 2 is named:
                        // "-named4".
                        if (!hasWeekField && !hasLiturgyField)
                        {
                            caseBuilder.AppendFormatInvariant("-named{0}", values[1]);
                        }
                        else if (hasWeekField && !hasLiturgyField || !hasWeekField && hasLiturgyField)
                        {
                            if (count == 3)
                            {
                                caseBuilder.AppendFormatInvariant("-named{0}", values[1]);
                            }
                            else
                            {
                                caseBuilder.AppendFormatInvariant("-named{0}-{1}", values[1], values[2]);
                            }
                        }
                        else
                        {
                            // Both fields are present, as in 4.2.1.1.x: count 4 gives "-named2-1"
                            // and count 5 or more gives "-named2-1-1".
                            if (count == 3)
                            {
                                caseBuilder.AppendFormatInvariant("-named{0}", values[1]);
                            }
                            else if (count == 4)
                            {
                                caseBuilder.AppendFormatInvariant("-named{0}-{1}", values[1], values[2]);
                            }
                            else
                            {
                                caseBuilder.AppendFormatInvariant("-named{0}-{1}-{2}", values[1], values[2], values[3]);
                            }
                        }

                        if (IsPrTimeNumberedLiturgy(values))
                        {
                            caseBuilder.Append("-numberedlit");
                        }
                    }
                    else if (count > 2 && values[1] == 7 && values[2] > 0)
                    {
                        caseBuilder.Append("-ot");
                    }
                    else if (count > 3 && values[1] == 3 && values[2] == 0 && values[3] == 1)
                    {
                        caseBuilder.Append("-lentrbc");
                    }
                }
                else if (values[0] == 12 && values[1] > 0)
                {
                    caseBuilder.Append("prsts");

                    if (count > 2 && values[1] == 20)
                    {
                        caseBuilder.Append("-pres");

                        if (count > 3)
                        {
                            caseBuilder.Append(values[2]);
                        }
                    }

                    if (HasProperLiturgyField(values))
                    {
                        caseBuilder.Append("-litfield");
                    }

                    if (count > 2 && values[1] == 186)
                    {
                        caseBuilder.Append("-allsouls");
                    }
                }
                else if (values[0] >= 13 && values[0] <= 17 && values[1] > 0)
                {
                    // Returns 0, 3, 4, 5 or 6. A nonzero value goes before the section word, so
                    // 14.3.1 gives "litpart3ritual".
                    int litPartField = GetLiturgyPartField(values);

                    if (litPartField != 0)
                    {
                        caseBuilder.AppendFormatInvariant("litpart{0}", litPartField);
                    }

                    if (values[0] == 13)
                    {
                        caseBuilder.Append("commons");
                    }
                    else if (values[0] == 14 || values[0] == 17)
                    {
                        caseBuilder.Append("ritual");
                    }
                    else if (values[0] == 15 || values[0] == 16)
                    {
                        caseBuilder.Append("various");
                    }
                }
                else if (values[0] == 24)
                {
                    caseBuilder.Append("prepm");
                }
                else if (values[0] == 25)
                {
                    caseBuilder.Append("thksgm");
                }
            }

            return caseBuilder.ToString();
        }
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var values = point.Values;
            int count = values.Count;
            // Level 1 is always written as a number. The reader accepts only 1 to 25 there, so
            // other level-1 values produce strings it rejects.
            var dataBuilder = new StringBuilder(values[0].ToString(CultureInfo.InvariantCulture));

            if (count > 1)
            {
                dataBuilder.Append(".");

                if (values[1] == 0)
                {
                    dataBuilder.Append(c_rubricsField);
                }
                else
                {
                    dataBuilder.AppendInvariant(values[1]);
                }

                if (count > 2)
                {
                    dataBuilder.Append(".");

                    if (values[2] == 0 && (!IsAshWednesday(values) || count <= 3 || values[3] <= 3))
                    {
                        dataBuilder.Append(c_rubricsField);
                    }
                    else if (values[2] == 0 && IsAshWednesday(values) && count > 3 && values[3] > 3)
                    {
                        dataBuilder.Append(c_ashWednesdayField);
                    }
                    else if (ShouldBeLevel3Alphabetical(values))
                    {
                        // Letters come from AlphabeticNumerals. The reader recognises them by a
                        // non-digit first character, whatever the point.
                        dataBuilder.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
                    }
                    else
                    {
                        dataBuilder.AppendInvariant(values[2]);
                    }

                    if (count > 3)
                    {
                        if (!IsAshWednesday(values) || values[2] != 0 || values[3] != 1)
                        {
                            dataBuilder.Append(".");

                            if (ShouldBeLevel4Alphabetical(values))
                            {
                                dataBuilder.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
                            }
                            else
                            {
                                dataBuilder.AppendInvariant(values[3]);
                            }
                        }

                        // Levels 5 and 6 are always numeric. The regex accepts only digits there.
                        if (count > 4)
                        {
                            dataBuilder.Append(".");
                            dataBuilder.AppendInvariant(values[4]);

                            if (count > 5)
                            {
                                dataBuilder.Append(".");
                                dataBuilder.AppendInvariant(values[5]);
                            }
                        }
                    }
                }
            }

            return dataBuilder.ToString();
        }
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            var values = new List<int>();
            string strData = segData.ToString();
            // The regex checks the shape of the whole string at once. After a successful match,
            // each nested segment is present only if the one before it is, so the code below tests
            // them in order and can stop at the first missing one.
            Match match = s_romanMissalDataTypeReferencePattern.Match(strData);

            if (!match.Success)
            {
                // Any string that fails the pattern throws here, including one with more than six
                // levels, a level-1 value outside 1–25, or a letter at level 2, 5 or 6.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            Group group = match.Groups["segment1"];
            AddNumberedGroup(group, values);

            group = match.Groups["segment2"];

            if (group.Success)
            {
                if (group.Value == c_rubricsField)
                {
                    values.Add(0);
                }
                else
                {
                    AddNumberedGroup(group, values);
                }

                group = match.Groups["segment3"];

                if (group.Success)
                {
                    if (group.Value == c_rubricsField)
                    {
                        values.Add(0);

                        // This mirrors the writer: "rbc" at level 3 under 4.3 stands for both 0
                        // and 1, so "4.3.rbc" reads back as 4.3.0.1. A lone 2 or 3 after it is
                        // the fourth value itself, as the writer puts 4.3.0.2 and 4.3.0.3.
                        string strFourth = match.Groups["segment4"].Value;
                        // strFourth is empty when segment4 did not match, so "4.3.rbc" also reads
                        // as 4.3.0.1. "4.3.rbc.7" reads as 4.3.0.1.7, and "4.3.rbc.2.5" reads as
                        // 4.3.0.1.2.5, because a fifth segment forces the 1.
                        if (IsAshWednesday(values) && (match.Groups["segment5"].Success || (strFourth != "2" && strFourth != "3")))
                        {
                            values.Add(1);
                        }
                    }
                    else if (group.Value == c_ashWednesdayField)
                    {
                        // The 0 stands for level 3. Level 4 comes from segment4 below, so
                        // "4.3.ash.5" reads as 4.3.0.5.
                        values.Add(0);
                    }
                    else
                    {
                        AddNumberedOrLetteredGroup(group, values);
                    }

                    group = match.Groups["segment4"];

                    if (group.Success)
                    {
                        AddNumberedOrLetteredGroup(group, values);

                        group = match.Groups["segment5"];

                        if (group.Success)
                        {
                            AddNumberedGroup(group, values);

                            group = match.Groups["segment6"];

                            if (group.Success)
                            {
                                AddNumberedGroup(group, values);
                            }
                        }
                    }
                }
            }

            return values.ToArray();
        }
        /// <summary>
        /// Decides whether level 4 is written as a letter. The caller must make sure there are at
        /// least four values, because several branches read values[2]. Every level-4 value under
        /// book 22 is lettered, as is every one under 3.59, where level 3 stays numeric.
        /// </summary>
        private static bool ShouldBeLevel4Alphabetical(NumericHierarchyReferencePointValueCollection values)
        {
            return values[0] == 3 && values[1] == 59 ||
                values[0] == 13 && (values[1] == 3 && values[2] < 4 || values[1] == 4 && (values[2] == 3 || values[2] == 4 || values[2] == 7) || values[1] == 7 && values[2] < 3) ||
                values[0] == 14 && (values[1] == 1 && values[2] > 1 || values[1] == 4 && values[2] < 4 || values[1] == 8 && values[2] == 2) ||
                values[0] == 15 && values[1] == 48 && values[2] == 99 ||
                values[0] == 17 && values[1] == 4 && values[2] < 4 ||
                values[0] == 22;
        }
        /// <summary>
        /// Decides whether level 3 is written as a letter. Under 15, it uses s_letteredMasses for
        /// whole level-2 numbers, and under 15.48 only level-3 values below 4 are lettered. The
        /// branch for 15.48 reads values[2], so callers check for at least three values first.
        /// </summary>
        private static bool ShouldBeLevel3Alphabetical(NumericHierarchyReferencePointValueCollection values)
        {
            return values[0] == 1 ||
                values[0] == 3 && values[1] != 0 && values[1] != 59 ||
                values[0] == 14 && values[1] == 5 ||
                values[0] == 15 && s_letteredMasses.Contains(values[1]) ||
                values[0] == 15 && values[1] == 48 && values[2] < 4 ||
                values[0] == 16 && values[1] >= 9 && values[1] <= 10 ||
                values[0] == 17 && values[1] < 4 && values[1] > 0;
        }
        private static void AddNumberedOrLetteredGroup(Group group, IList<int> values)
        {
            // The regex lets only a single lowercase letter through at levels 3 and 4. The first
            // character alone therefore decides between a digit run and a letter.
            if (Char.IsDigit(group.Value, 0))
            {
                AddNumberedGroup(group, values);
                return;
            }

            values.Add(AlphabeticNumerals.ToInteger(group.Value));
        }
        private static void AddNumberedGroup(Group group, IList<int> values)
        {
            // NumberStyles.None allows only digits, with no sign or spaces. A digit run too large
            // for Int32 throws an OverflowException instead of the FormatException above.
            values.Add(Int32.Parse(group.Value, NumberStyles.None, CultureInfo.InvariantCulture));
        }
        private static bool IsAshWednesday(IList<int> values)
        {
            return values[0] == 4 && values[1] == 3;
        }
        private static bool HasPrTimeWeekField(NumericHierarchyReferencePointValueCollection values)
        {
            // True for every point under 4 except 4.2.2, 4.2.3, 4.2.5, all of 4.4 and 4.5, and
            // 4.6.8. It reads values[2] when level 2 is 2 or 6, so it needs at least three values.
            return values[0] == 4 && (values[1] != 2 || values[2] != 2 && values[2] != 3 && values[2] != 5) && (values[1] != 4 && values[1] != 5) && (values[1] != 6 || values[2] != 8);
        }
        private static bool HasProperLiturgyField(NumericHierarchyReferencePointValueCollection values)
        {
            return values.Count > 2 &&
                (values[0] == 4 && (values[1] == 2 && (values.Count > 3 && values[2] == 1 && values[3] == 1 || values[2] == 3) || values[1] == 4 && values[2] == 5 || values[1] == 6 && (values.Count > 3 && values[2] == 6 && values[3] == 8 || values[2] == 8)) ||
                values[0] == 12 && (values[1] == 91 || values[1] == 94 || values[1] == 134));
        }
        private static bool IsPrTimeNamedReference(NumericHierarchyReferencePointValueCollection values)
        {
            // Marks the book-4 points whose render case gets a "-named" suffix. Each branch checks
            // the count before it reads deeper values, except 4.2 and 4.4, which are named at any
            // length.
            return values[0] == 4 && values.Count > 1 &&
                (values[1] == 1 && values.Count > 2 && values[2] == 5 ||
                values[1] == 2 ||
                values[1] == 3 && values.Count > 3 && values[2] == 0 && values[3] >= 4 ||
                values[1] == 4 ||
                values.Count > 2 && (values[1] == 5 && values[2] > 0 || values[1] == 6 && (values[2] == 1 || values.Count > 3 && values[2] == 6 && values[3] == 8 || values[2] == 8) || values[1] == 7 && values[2] == 2));
        }
        private static bool IsPrTimeNumberedLiturgy(NumericHierarchyReferencePointValueCollection values)
        {
            // Needs at least four values. For 4.4.5 and for 4.6 it needs five, with a fourth value
            // of 1. Every point of four or more values under 4.5 qualifies.
            return values[0] == 4 && values.Count > 3 &&
                (values[1] == 4 && (values[2] == 1 || values.Count > 4 && values[2] == 5 && values[3] == 1) ||
                values[1] == 5 ||
                values[1] == 6 && values.Count > 4 && (values[2] == 1 || values[2] == 8) && values[3] == 1);
        }
        private static int GetLiturgyPartField(NumericHierarchyReferencePointValueCollection values)
        {
            int litPartField = 0;

            if (values.Count > 2 &&
                (values[0] == 14 && (values[1] == 3 || values[1] == 7) ||
                values[0] == 15 && values[1] != 48 && !s_letteredMasses.Contains(values[1]) ||
                values[0] == 16 && values[1] != 9 && values[1] != 10))
            {
                litPartField = 3;
            }
            else if (values.Count > 3 &&
                (values[0] == 13 && (values[1] == 1 || values[1] == 2 && values[2] > 1 || values[1] == 3 && values[2] > 3 || values[1] == 5 || values[1] == 6 && values[2] == 1 || values[1] == 7 && (values[2] == 3 || values[2] == 4)) ||
                values[0] == 14 && (values[1] == 1 && values[2] == 1 || values[1] == 4 && values[2] == 4 || values[1] == 5 || values[1] == 6 || values[1] == 8 && (values[2] == 1 || values[2] == 3) || values[1] == 10) ||
                values[0] == 15 && (values[1] == 48 && values[2] < 4 || s_letteredMasses.Contains(values[1])) ||
                values[0] == 16 && (values[1] == 9 || values[1] == 10) ||
                values[0] == 17 && (values[1] == 1 && values[2] != 5 || values[1] == 2 || values[1] == 4 && values[2] > 3)))
            {
                litPartField = 4;
            }
            else if (values.Count > 4 &&
                (values[0] == 13 && (values[1] == 2 && values[2] == 1 || values[1] == 3 && (values[2] == 2 && values[3] == 2 || values[2] == 3) || values[1] == 4 && (values[2] == 1 || values[2] == 2 || values[2] == 3 && values[3] == 1 || values[2] == 4 || values[2] == 5) || values[1] == 6 && values[2] == 2 || values[1] == 7 && (values[2] == 2 && values[3] >= 1 && values[3] <= 3 || values[2] == 5)) ||
                values[0] == 14 && (values[1] == 1 && values[2] >= 2 && values[2] <= 4 || values[1] == 4 && values[2] >= 1 && values[2] <= 3 || values[1] == 8 && values[2] == 2) ||
                values[0] == 15 && values[1] == 48 && values[2] == 99 ||
                values[0] == 17 && (values[1] == 1 && values[2] == 5 || values[1] == 3 || values[1] == 4 && values[2] < 4)))
            {
                litPartField = 5;
            }
            else if (values.Count > 5 && values[0] == 13 &&
                (values[1] == 3 && (values[2] == 1 || values[2] == 2 && values[3] == 1) ||
                values[1] == 4 && values[2] == 3 && values[3] == 2 ||
                values[1] == 7 && (values[2] == 1 || values[2] == 2 && values[3] == 4)))
            {
                litPartField = 6;
            }

            return litPartField;
        }

        /// <summary>
        /// Segment 1 allows 1–25, level 2 allows "rbc" or digits, and level 3 allows "rbc", "ash",
        /// digits or one letter. Level 4 allows digits or one letter, and levels 5–6 allow digits
        /// only. IgnorePatternWhitespace makes the layout tabs and newlines meaningless, and
        /// ExplicitCapture keeps the unnamed wrapper groups from capturing.
        /// </summary>
        private static readonly Regex s_romanMissalDataTypeReferencePattern = new Regex(StringUtility.FormatInvariant(@"^
			(?'segment1'1[0-9]|2[0-5]|[1-9])
			(\.(?'segment2'{0}|\d+)
				(\.(?'segment3'{0}|{1}|\d+|[a-z])
					(\.(?'segment4'\d+|[a-z])
						(\.(?'segment5'\d+)
							(\.(?'segment6'\d+)
							)?
						)?
					)?
				)?
			)?$", c_rubricsField, c_ashWednesdayField), RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
        /// <summary>
        /// Level-2 numbers under 15 whose level 3 is lettered. They also move the liturgy-part
        /// field from 3 to 4.
        /// </summary>
        private static readonly int[] s_letteredMasses = {1, 7, 11, 13, 17, 18, 26, 27, 30, 33, 38, 49};

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            RomanMissalDataType dataType = new RomanMissalDataType(strName);
            // Initialize runs before the instance is handed out. Code that constructs the type
            // directly would also have to call it.
            dataType.Initialize();
            return dataType;
        }
        public RomanMissalDataType(string strName) : base(strName)
        {
        }
        protected override string[] StartHierarchy
        {
            get
            {
                // One name per level, in the same order as the six values of a point. A new array
                // is returned on each get.
                return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" };
            }
        }
        protected override string[] EndHierarchy
        {
            get
            {
                return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" };
            }
        }

        /// <summary>
        /// The grammar of the 6 levels this type holds: the numbers of a point joined by periods (as its string
        /// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
        /// by a comma or semicolon.
        /// No titles are read, so a detection finds nothing; an untitled parse scores 60.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            return GenerateNumberedLevelsGrammar(culture, parseType);
        }
    }
}
