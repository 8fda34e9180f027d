/*
 * Converts references of up to two levels, a number optionally followed by a letter, between point
 * values and a compact string form, and builds the grammar that parses references as people write
 * them. PointToStringData and PointValuesFromStringData form the compact round trip ("12" or
 * "12.b"), using invariant digits and AlphabeticNumerals for the letter level. GenerateGrammar
 * builds a dictionary of named grammar elements in which nonterminals are created on first
 * mention, so productions can refer to names defined further down. The start and end field names
 * from StartHierarchy and EndHierarchy tag parsed values by level. Create builds an instance and
 * calls Initialize before handing it out.
 */
namespace Sytato.DataTypes.GrammarDriven
{
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using Sytato.Utility.Numerals;
using Sytato.Utility;

public sealed class LawsofEshnunnaDataType : GrammarDrivenDataTypeBase
{
    /// <summary>
    /// Matches the whole compact form: digits, then optionally a dot and exactly one lowercase
    /// ASCII letter. ExplicitCapture keeps the unnamed group around the dot from capturing, and
    /// IgnorePatternWhitespace makes the line breaks inside the verbatim pattern insignificant. For
    /// example, "12.b" gives segment1 "12" and segment2 "b", while "12.B", "12.bc" and "12." fail.
    /// </summary>
    private static readonly Regex s_reLawsofEshnunnaDataTypeReference = new Regex(@"
^
(?'segment1'[0-9]+)(\.(?'segment2'[a-z]))?
$
", (RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant));

    /// <summary>
    /// Writes the first value in decimal and, when a second value exists, a dot and that value as a
    /// lowercase alphabetic numeral. Values after the second are ignored, and an empty collection
    /// yields an empty string. The output is the form that PointValuesFromStringData and
    /// s_reLawsofEshnunnaDataTypeReference read back.
    /// </summary>
    protected override string PointToStringData(NumericHierarchyReferencePoint point)
    {
        StringBuilder sb = new StringBuilder();

        NumericHierarchyReferencePointValueCollection values = point.Values;
        int count = values.Count;

        if (count > 0)
        {
            // Invariant culture keeps the digits and formatting independent of the current thread
            // culture, so the string parses the same way everywhere.
            sb.Append(values[0].ToString(CultureInfo.InvariantCulture));

            if (count > 1)
            {
                sb.Append(".");

                sb.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Turns the compact form back into one or two integers: the number, then the letter through
    /// AlphabeticNumerals.ToInteger. The array length tells the caller how many levels were given.
    /// </summary>
    protected override int[] PointValuesFromStringData(StringSegment segData)
    {
        List<int> result = new List<int>();

        Match match = s_reLawsofEshnunnaDataTypeReference.Match(segData.ToString());

        if (!match.Success)
        {
            // Any text outside the compact form throws, including an empty segment, since the
            // regex requires at least one digit.
            throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
        }

        // segment1 is mandatory in the pattern, so after a successful match this branch is always
        // taken.
        if (match.Groups["segment1"].Success)
        {
            // NumberStyles.None allows only digits, which agrees with the regex; a digit run too
            // large for Int32 makes Parse throw an OverflowException.
            result.Add(Int32.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
        }

        if (match.Groups["segment2"].Success)
        {
            result.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2"].Value));
        }

        return result.ToArray();
    }

    public LawsofEshnunnaDataType(string strName)
        : base(strName)
    {
    }

    /// <summary>
    /// Field names for the start of a range, in level order: index 0 is the number and index 1 is
    /// the letter. The grammar tags parsed values with these same strings through AsField.
    /// </summary>
    protected override string[] StartHierarchy
    {
        get
        {
            return new string[] { "start-field1", "start-field2" };
        }
    }

    /// <summary>
    /// Same layout as StartHierarchy, for the end of a range.
    /// </summary>
    protected override string[] EndHierarchy
    {
        get
        {
            return new string[] { "end-field1", "end-field2" };
        }
    }

    /// <summary>
    /// Initialize is called before the instance is returned, so callers of this factory receive an
    /// initialized data type.
    /// </summary>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
        LawsofEshnunnaDataType result = new LawsofEshnunnaDataType(strName);
        result.Initialize();

        return result;
    }

    /// <summary>
    /// Builds the grammar for one culture and parse type and returns every element by name. Entry
    /// points are "detect", "parse", "parse-level1", "parse-level2", "parse-none" and
    /// "parse-data-type". When parseType is Detect, the productions that chain list items with a
    /// comma or semicolon are left out, so detection sees single references and ranges but not
    /// lists.
    /// </summary>
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
        Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
        // Returns the element stored under the name, or stores and returns a new empty
        // NonTerminal. Every mention of a name therefore shares one object, and productions added
        // later extend the same nonterminal.
        IProductionElement<string, GrammarParsingResult> fnGetElement(string str)
        {
            return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
        }
        // The as cast yields null for a stored element that is not a NonTerminal, so this is meant
        // for names that this method builds as nonterminals.
        NonTerminal<string, GrammarParsingResult> fnGetNonTerminal(string str)
        {
            return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
        }

        // Dictionary.Add throws on a duplicate key, so these fixed entries must go in before any
        // fnGetElement call could create the same name.
        dictElements.Add("ws", Whitespace);

        dictElements.Add("upper-roman", UpperRomanNumber);
        dictElements.Add("lower-roman", LowerRomanNumber);
        dictElements.Add("arabic", ArabicNumber);
        dictElements.Add("upper-letter", UpperLetterNumber);
        dictElements.Add("lower-letter", LowerLetterNumber);
        // A number written with a thousands comma: one or two digits, a comma and three digits,
        // valued first * 1000 + third. For example, "12,345" yields 12 * 1000 + 345 = 12345, and
        // its Original text is the three parts joined together.
        dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
        {
            nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                    {
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    },
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Int32.Parse(str)
                        },
                        str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                    MatchString(",", culture, parseType),
                    new Terminal<string, GrammarParsingResult>(
                        str => new GrammarParsingResult(str)
                        {
                            NumberStyle = NumberStyle.Arabic,
                            NumericValue = Int32.Parse(str)
                        },
                        str => Regex.IsMatch(str, @"[0-9]{3}"))));
        }));

        // Title and superscription values come from a title table. "title" later gets one more
        // production, and superscription can stand as a level-one number.
        dictElements.Add("title", ValuesFromTitleTable(culture, parseType, "title", "name"));
        dictElements.Add("superscription", ValuesFromTitleTable(culture, parseType, "superscription", "superscription"));

        {
            // \p{Pd} matches any Unicode dash punctuation, so a hyphen and an en dash both
            // separate a range, with optional spaces on either side.
            var Production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex("\\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("dash").AddProduction(Production);
        }

        {
            // Whitespace is optional before the semicolon but required after it. The comma variant
            // below works the same way, so "3, 5" matches comma-ws and "3,5" does not.
            var Production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws")
                );

            fnGetNonTerminal("semicolon-ws").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws")
                );

            fnGetNonTerminal("comma-ws").AddProduction(Production);
        }

        {
            // The section sign may follow optional whitespace and is used between a title and the
            // first number.
            var Production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString("§", culture, parseType)
                );

            fnGetNonTerminal("section").AddProduction(Production);
        }

        {
            // A list item may be separated by either a comma or a semicolon, each followed by
            // whitespace.
            var Production = CreateProduction(
                fnGetNonTerminal("comma-ws")
                );

            fnGetNonTerminal("list-sep").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("semicolon-ws")
                );

            fnGetNonTerminal("list-sep").AddProduction(Production);
        }

        {
            // Level one and level two may be run together or spaced, so both "12b" and "12 b"
            // parse.
            var Production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("level1-level2-sep").AddProduction(Production);
        }

        {
            // Both parts are optional, so a title can run straight into the number, be spaced from
            // it, or be followed by "§".
            var Production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                fnGetNonTerminal("section").AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("title-level1-sep").AddProduction(Production);
        }

        {
            // An anchored ending restates the title or the level-one number, instead of giving
            // only a letter that depends on the range start.
            var Production = CreateProduction(
                fnGetNonTerminal("title-ending")
                );

            fnGetNonTerminal("anchored-ending").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("level1-ending")
                );

            fnGetNonTerminal("anchored-ending").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("title-range")
                );

            fnGetNonTerminal("anchored-range").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("level1-range")
                );

            fnGetNonTerminal("anchored-range").AddProduction(Production);
        }

        {
            // Letters at level two are accepted in either case and tagged as end-field2 or
            // start-field2. The compact form, in contrast, writes and accepts only lowercase.
            var Production = CreateProduction(
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))
                );

            fnGetNonTerminal("end-level2").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))
                );

            fnGetNonTerminal("start-level2").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))
                );

            fnGetNonTerminal("end-level2").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))
                );

            fnGetNonTerminal("start-level2").AddProduction(Production);
        }

        {
            // At level one, a superscription value or an Arabic number fills end-field1 or
            // start-field1.
            var Production = CreateProduction(
                fnGetElement("superscription").Transform(GrammarParsingResult.AsField("end-field1"))
                );

            fnGetNonTerminal("end-level1").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
                );

            fnGetNonTerminal("end-level1").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetElement("superscription").Transform(GrammarParsingResult.AsField("start-field1"))
                );

            fnGetNonTerminal("start-level1").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
                );

            fnGetNonTerminal("start-level1").AddProduction(Production);
        }

        {
            // The title can also be matched by the datatype-name element followed by optional
            // whitespace.
            var Production = CreateProduction(
                fnGetNonTerminal("datatype-name"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("title").AddProduction(Production);
        }

        {
            // After a list separator, the next item may be an anchored range or a bare letter
            // range that refers back to the current number.
            var Production = CreateProduction(
                fnGetNonTerminal("anchored-range")
                );

            fnGetNonTerminal("next-level2").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("level2-range")
                );

            fnGetNonTerminal("next-level2").AddProduction(Production);
        }

        // List continuation: a checked ending, a separator, then the next item marked AsNext.
        // ValidateSequence runs on the ending alone and again on the whole chain.
        if (parseType != ParseType.Detect)
        {
            var Production = CreateProduction(
                fnGetNonTerminal("end-level2").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetNonTerminal("list-sep")).FollowedBy(GrammarParsingResult.Combine,
                    fnGetNonTerminal("next-level2").Transform(GrammarParsingResult.AsNext)
                    ).Validate(ValidateSequence)
                );

            fnGetNonTerminal("level2-ending-asc").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("end-level2")
                );

            fnGetNonTerminal("level2-ending-asc").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("anchored-ending")
                );

            fnGetNonTerminal("level2-ending").AddProduction(Production);
        }

        {
            // A level-two ending may carry its own level-one number. For example, in "12a–13c" the
            // ending is "13" (level1-ending-desc) followed by "c".
            var Production = CreateProduction(
                fnGetNonTerminal("level1-ending-desc").AsOptional(GrammarParsingResult.Empty),
                fnGetNonTerminal("level2-ending-asc")
                );

            fnGetNonTerminal("level2-ending").AddProduction(Production);
        }

        // A list that starts with a letter. Its next item must be anchored, so the later item
        // carries its own number or title.
        if (parseType != ParseType.Detect)
        {
            var Production = CreateProduction(
                fnGetNonTerminal("start-level2").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetNonTerminal("list-sep")).FollowedBy(GrammarParsingResult.Combine,
                    fnGetNonTerminal("anchored-range").Transform(GrammarParsingResult.AsNext)
                    ).Validate(ValidateSequence)
                );

            fnGetNonTerminal("level2-asc").AddProduction(Production);
        }

        {
            // A letter, optionally followed by a dash and an ending, as in "b–d" or "a–13c".
            var Production = CreateProduction(
                fnGetNonTerminal("start-level2"),
                fnGetNonTerminal("dash").FollowedBy(GrammarParsingResult.Combine, fnGetNonTerminal("level2-ending")).AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("level2-asc").AddProduction(Production);
        }

        {
            // A level-one number is optional in front of the letter part. ValidateRange is applied
            // to that optional prefix and again to the complete range.
            var Production = CreateProduction(
                fnGetNonTerminal("level1-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine,
                    fnGetNonTerminal("level2-asc")
                    ).Validate(ValidateRange)
                );

            fnGetNonTerminal("level2-range").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("anchored-range")
                );

            fnGetNonTerminal("next-level1").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("level1-range")
                );

            fnGetNonTerminal("next-level1").AddProduction(Production);
        }

        {
            // A level-one end used as the leading part of a level-two ending, followed by its
            // optional-whitespace separator.
            var Production = CreateProduction(
                fnGetNonTerminal("end-level1"),
                fnGetNonTerminal("level1-level2-sep")
                );

            fnGetNonTerminal("level1-ending-desc").AddProduction(Production);
        }

        if (parseType != ParseType.Detect)
        {
            var Production = CreateProduction(
                fnGetNonTerminal("end-level1").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetNonTerminal("list-sep")).FollowedBy(GrammarParsingResult.Combine,
                    fnGetNonTerminal("next-level1").Transform(GrammarParsingResult.AsNext)
                    ).Validate(ValidateSequence)
                );

            fnGetNonTerminal("level1-ending-asc").AddProduction(Production);
        }

        {
            // A level-one end with an optional letter, as in "13" or "13c". Only this production
            // is built in Detect mode.
            var Production = CreateProduction(
                fnGetNonTerminal("end-level1"),
                fnGetNonTerminal("level1-level2-sep").FollowedBy(GrammarParsingResult.Combine, fnGetNonTerminal("level2-ending-asc")).AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("level1-ending-asc").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("level1-ending-asc")
                );

            fnGetNonTerminal("level1-ending").AddProduction(Production);
        }

        {
            // A level-one start that comes before a letter range within level2-range.
            var Production = CreateProduction(
                fnGetNonTerminal("start-level1"),
                fnGetNonTerminal("level1-level2-sep")
                );

            fnGetNonTerminal("level1-desc").AddProduction(Production);
        }

        {
            // What may follow a level-one start: a dash with an ending, as in "12–14", or a letter
            // part, as in "12a–c". For example, "12a–13c" traces start-level1 "12", an empty
            // separator, start-level2 "a", a dash, then the ending "13c".
            var Production = CreateProduction(
                fnGetNonTerminal("dash"),
                fnGetNonTerminal("level1-ending")
                );

            fnGetNonTerminal("level1-cont").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("level1-level2-sep"),
                fnGetNonTerminal("level2-asc")
                );

            fnGetNonTerminal("level1-cont").AddProduction(Production);
        }

        if (parseType != ParseType.Detect)
        {
            var Production = CreateProduction(
                fnGetNonTerminal("start-level1").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetNonTerminal("list-sep")).FollowedBy(GrammarParsingResult.Combine,
                    fnGetNonTerminal("next-level1").Transform(GrammarParsingResult.AsNext)
                    ).Validate(ValidateSequence)
                );

            fnGetNonTerminal("level1-asc").AddProduction(Production);
        }

        {
            // A level-one start with an optional continuation, so a lone "12" is a complete range.
            var Production = CreateProduction(
                fnGetNonTerminal("start-level1"),
                fnGetNonTerminal("level1-cont").AsOptional(GrammarParsingResult.Empty)
                );

            fnGetNonTerminal("level1-asc").AddProduction(Production);
        }

        {
            // A level-one range is the ascending form checked by ValidateRange.
            var Production = CreateProduction(
                fnGetNonTerminal("level1-asc").Validate(ValidateRange).Validate(ValidateRange)
                );

            fnGetNonTerminal("level1-range").AddProduction(Production);
        }

        {
            // An ending that repeats the title, an optional "§" and a level-one ending.
            var Production = CreateProduction(
                fnGetNonTerminal("title"),
                fnGetNonTerminal("title-level1-sep"),
                fnGetNonTerminal("level1-ending-asc")
                );

            fnGetNonTerminal("title-ending").AddProduction(Production);
        }

        {
            // A title, its separator and a level-one range, checked by ValidateRange both on the
            // title alone and on the whole.
            var Production = CreateProduction(
                fnGetNonTerminal("title").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetNonTerminal("title-level1-sep")).FollowedBy(GrammarParsingResult.Combine,
                    fnGetNonTerminal("level1-asc")
                    ).Validate(ValidateRange)
                );

            fnGetNonTerminal("title-range").AddProduction(Production);
        }

        {
            // This CreateProduction overload takes the parse type and two numbers and may return
            // null, in which case "detect" receives no production from this block.
            var Production = CreateProduction(parseType, 80, 80, null,
                fnGetNonTerminal("title-range")
                );

            if (Production != null)
            {
                fnGetNonTerminal("detect").AddProduction(Production);
            }
        }

        {
            // Same null check. When the production exists, "parse" accepts a bare level-one range
            // as well as the titled range added below.
            var Production = CreateProduction(parseType, 60, 60, null,
                fnGetNonTerminal("level1-range")
                );

            if (Production != null)
            {
                fnGetNonTerminal("parse").AddProduction(Production);
            }
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("title-range")
                );

            fnGetNonTerminal("parse").AddProduction(Production);
        }

        {
            // Level-one parsing accepts an anchored range or anything "parse" accepts.
            var Production = CreateProduction(
                fnGetNonTerminal("anchored-range")
                );

            fnGetNonTerminal("parse-level1").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("parse")
                );

            fnGetNonTerminal("parse-level1").AddProduction(Production);
        }

        {
            // Level-two parsing also admits a bare letter range such as "b–d", which the level-one
            // entry does not.
            var Production = CreateProduction(
                fnGetNonTerminal("anchored-range")
                );

            fnGetNonTerminal("parse-level2").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("level2-range")
                );

            fnGetNonTerminal("parse-level2").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("parse")
                );

            // "parse-none" and "parse-data-type" simply forward to "parse".
            fnGetNonTerminal("parse-none").AddProduction(Production);
        }

        {
            var Production = CreateProduction(
                fnGetNonTerminal("parse-none")
                );

            fnGetNonTerminal("parse-data-type").AddProduction(Production);
        }

        // The dictionary holds the fixed entries plus every nonterminal created on demand above,
        // each under its own name.
        return dictElements;
    }
}
}
