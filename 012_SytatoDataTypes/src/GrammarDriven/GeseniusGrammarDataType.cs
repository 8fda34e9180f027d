/*
 * Defines a grammar-driven data type for references with up to three levels: an arabic Section
 * number, a Paragraph letter that may be written doubled, and a SubParagraph letter. It also
 * defines how such points are scored, rendered and read back. GenerateGrammar builds a dictionary
 * of named terminals and nonterminals, tagging Section, Paragraph and SubParagraph values as
 * start-/end-field1..3, the same names StartHierarchy and EndHierarchy return. ScoreDetectResult
 * grades detected matches by the shape of their Paragraph letters. PointToStringData and
 * PointValuesFromStringData convert a point's integers to and from dotted text, sharing the
 * doubled-letter helpers so that Paragraph values above 26 round-trip. Instances come from Create,
 * which runs Initialize before returning.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
  /// <summary>
  /// Its overrides give GrammarDrivenDataTypeBase the grammar, the field names per level, the
  /// detection score and the string form of points.
  /// </summary>
  public sealed class GeseniusGrammarDataType : GrammarDrivenDataTypeBase
  {
    #region strings

    /// <summary>
    /// Anchored pattern for the stored string form. It needs a decimal field1, then optionally a
    /// dot and one or more letters for field2, and, only after field2, a dot and a single letter
    /// for field3. IgnoreCase lets upper-case letters match, and ExplicitCapture keeps the unnamed
    /// grouping parentheses from capturing, so only the three named groups are read. "12", "12.b"
    /// and "12.bb.c" match; "12.b.cd" and "b" do not.
    /// </summary>
    readonly static Regex s_reStringFormatReference =
      new Regex(@"^(?'field1'[0-9]+)(\.(?'field2'[a-z]+)(\.(?'field3'[a-z]))?)?$",
        RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);


    #endregion strings

    #region primary grammar generator

    /// <summary>
    /// Registers the two Paragraph-letter terminals, which accept both single and doubled letters.
    /// It must run before GenerateGrammar looks these names up through fnGetElement, because that
    /// lookup would store an empty NonTerminal under the same key and the Add here would then throw
    /// on the duplicate.
    /// </summary>
    void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements,
                        Culture culture, ParseType parseType)
    {
      // A token qualifies only if it already equals its upper-invariant form and
      // ParseSpecialAlphabeticNumeral gives a nonzero value, which rules out tokens of three or
      // more characters; the result keeps the original text together with that value.
      dictElements.Add("upper-letter-special",
        new Terminal<string, GrammarParsingResult>((str) =>
          new GrammarParsingResult(str) { NumberStyle = NumberStyle.UpperLetter, NumericValue = ParseSpecialAlphabeticNumeral(str) },
          (str) => { return str == str.ToUpperInvariant() && (ParseSpecialAlphabeticNumeral(str) != 0); },
          "upper-letter-special"));

      // Mirror of the upper-case terminal using ToLowerInvariant. A token with no cased characters
      // passes both case tests, so both terminals can accept it.
      dictElements.Add("lower-letter-special",
        new Terminal<string, GrammarParsingResult>((str) =>
          new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerLetter, NumericValue = ParseSpecialAlphabeticNumeral(str) },
          (str) => { return str == str.ToLowerInvariant() && (ParseSpecialAlphabeticNumeral(str) != 0); },
          "lower-letter-special"));
    }

    #endregion primary grammar generator

    #region basic functionality

    /// <summary>
    /// Starts every detected reference at 100 and sets it to 60 when a start or end Paragraph
    /// letter (field2) is neither one character nor a doubled pair. For example, "12.b" and "12.bb"
    /// keep 100, while "12.bc" gets 60. Both checks assign rather than subtract, so 60 is the
    /// lowest possible score. A result with no field2 at all keeps 100.
    /// </summary>
    protected override int ScoreDetectResult(GrammarParsingResult result)
    {
      var fields = result.Fields;

      int nScore = 100;

      if (fields.ContainsKey("start-field2")) {
        GrammarParsingResult resultStart = fields["start-field2"];
        if ((resultStart.Original.Length != 1) && !IsDoubleLetter(resultStart.Original)) {
          nScore = 60;
        }
      }
      // The end field gets the same test on its own, so a bad start or a bad end alone is enough
      // for 60.
      if (fields.ContainsKey("end-field2")) {
        GrammarParsingResult resultEnd = fields["end-field2"];
        if ((resultEnd.Original.Length != 1) && !IsDoubleLetter(resultEnd.Original)) {
          nScore = 60;
        }
      }

      return nScore;
    }

    /// <summary>
    /// True only for exactly two identical characters. The comparison is per char with no case
    /// folding, so "bb" qualifies but "bB" and "b" do not; any two equal characters count, letters
    /// or not.
    /// </summary>
    bool IsDoubleLetter(string original)
    {
      if ((original.Length == 2) && original[0] == original[1]) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Adds a suffix to the base render case for points with at least two values. It appends
    /// "special" when the first value is 84, and otherwise "double" when the second value exceeds
    /// 26, the range written as doubled letters. The 84 test comes first, so [84, 28] gets
    /// "special", not "double". Single-value points use the base case unchanged.
    /// </summary>
    protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
    {
      var values = point.Values;
      int nCount = values.Count;
      if ((nCount > 1) && (values[0] == 84)) {
        return base.DeterminePointRenderCase(point) + "special";
      } else if ((nCount > 1) && (values[1] > 26)) {
        return base.DeterminePointRenderCase(point) + "double";
      } else {
        return base.DeterminePointRenderCase(point);
      }
    }

    /// <summary>
    /// Writes a point as dotted text: field1 in decimal, field2 as lower-case letters, field3 as a
    /// lower-case letter. Each part appears only if the point has that many values, and a point
    /// with no values gives an empty string.
    /// </summary>
    protected override string PointToStringData(NumericHierarchyReferencePoint point)
    {
      StringBuilder sbData = new StringBuilder();
      var values = point.Values;
      int nCount = values.Count;
      if (nCount > 0) {
        sbData.Append(values[0].ToString());
        if (nCount > 1) {
          int nField2 = values[1];
          sbData.Append('.');
          // Values up to 26 use the plain alphabetic numeral. Larger ones go through
          // CreateSpecialAlphabeticNumeral, so 28 becomes the numeral for 2 written twice. Field3
          // has no such branch.
          if (nField2 <= 26) {
            sbData.Append(AlphabeticNumerals.ToLowerCaseString(nField2));
          } else {
            sbData.Append(CreateSpecialAlphabeticNumeral(nField2));
          }

          if (nCount > 2) {
            sbData.Append('.');
            sbData.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
          }
        }
      }

      return sbData.ToString();
    }

    /// <summary>
    /// Inverse of the doubled branch of ParseSpecialAlphabeticNumeral. It subtracts 26 and repeats
    /// the resulting numeral, so 27 becomes the numeral for 1 doubled, and parsing that pair adds
    /// the 26 back. It is called only for values above 26.
    /// </summary>
    string CreateSpecialAlphabeticNumeral(int nValue)
    {
      string str = AlphabeticNumerals.ToLowerCaseString(nValue - 26);
      return str + str;
    }

    /// <summary>
    /// Reads the dotted form back into up to three integers. Missing levels stay 0 in the
    /// three-slot array and are dropped from the end, so "12" gives [12] and "12.b" gives two
    /// values.
    /// </summary>
    protected override int[] PointValuesFromStringData(StringSegment segData)
    {
      int[] aValues = new int[3];

      Match match = s_reStringFormatReference.Match(segData.ToString());
      // Any text the pattern rejects ends here with a FormatException, including an empty segment,
      // since field1 needs at least one digit.
      if (!match.Success) {
        throw new FormatException(StringUtility.FormatInvariant(
          "The string '{0}' has an invalid format.", segData.Owner));
      }

      var groupField1 = match.Groups["field1"];
      if (groupField1.Success) {
        // The pattern does not limit the length of the digit run, so int.Parse throws
        // OverflowException for a field1 beyond the int range.
        aValues[0] = int.Parse(groupField1.Value);
        var groupField2 = match.Groups["field2"];
        if (groupField2.Success) {
          // The pattern lets field2 have any number of letters, but ParseSpecialAlphabeticNumeral
          // returns 0 for three or more, as in "12.abc". The check below then skips field3, so
          // "12.abc.d" comes back as just [12].
          aValues[1] = ParseSpecialAlphabeticNumeral(groupField2.Value);
          var groupField3 = match.Groups["field3"];
          if ((aValues[1] != 0) && groupField3.Success) {
            aValues[2] = AlphabeticNumerals.ToInteger(groupField3.Value);
          }
        }
      }

      // A zero field2 always leaves field3 at 0, so trimming trailing zeros removes only unset
      // levels. A lone "0" trims all the way to an empty array.
      return aValues.TrimEndWhere((nValue) => { return nValue == 0; }).ToArray();
    }

    #region ParseSpecialAlphabeticNumeral()

    /// <summary>
    /// Returns 26 plus the letter's value for a doubled pair, the ordinary alphabetic value for one
    /// or two characters, and 0 for anything longer. The doubled test runs first, so "bb" is read
    /// as 26 plus the value of b and not as a two-letter numeral. The terminals and
    /// PointValuesFromStringData treat the 0 result as no value.
    /// </summary>
    private int ParseSpecialAlphabeticNumeral(string strNumeral)
    {
      int nCount = strNumeral.Length;
      if (IsDoubleLetter(strNumeral)) {
        return 26 + AlphabeticNumerals.ToInteger(strNumeral[0]);
      } else if (nCount <= 2) {
        return AlphabeticNumerals.ToInteger(strNumeral);
      } else {
        return 0;
      }
    }

    #endregion

    #endregion basic functionality

    #region constructor

    public GeseniusGrammarDataType(string strName)
      : base(strName)
    {
    }

    #endregion constructor

    #region hierarchies

    /// <summary>
    /// Start field names in level order. The grammar tags Section numbers start-field1, Paragraph
    /// letters start-field2 and SubParagraph letters start-field3, and ScoreDetectResult reads
    /// start-field2 by the same name. Each get returns a new array.
    /// </summary>
    protected override string[] StartHierarchy
    {
      get {
        return new string[] { "start-field1", "start-field2", "start-field3" };
      }
    }

    /// <summary>
    /// End-side counterpart of StartHierarchy, matching the end-field tags in the ending rules of
    /// the grammar.
    /// </summary>
    protected override string[] EndHierarchy
    {
      get {
        return new string[] { "end-field1", "end-field2", "end-field3" };
      }
    }

    #endregion hierarchies

    #region static creator methods

    /// <summary>
    /// Hides the base Create with new. It constructs the instance and calls Initialize before
    /// returning it, so callers never receive an uninitialized object.
    /// </summary>
    public static new DataType Create(DataTypeManager dtm, string strName)
    {
      var result = new GeseniusGrammarDataType(strName);
      result.Initialize();
      return result;
    }

    #endregion

    #region primary grammar generator code

    /// <summary>
    /// Builds the whole grammar for one culture and parse type as a name-to-element dictionary.
    /// Rules refer to each other by name, so a nonterminal can be used before it has productions;
    /// internal-anchored-ending, for example, uses Section-ending long before that gets one. Levels
    /// nest: a Section-asc may continue through an X-Y-separator into a Paragraph-asc, which may
    /// continue through an X-SubParagraph-separator into a SubParagraph-asc.
    /// </summary>
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
      var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

      // Looks a name up and, if it is absent, creates and stores an empty NonTerminal for it,
      // which is what makes forward references work. Fixed elements must therefore be added with
      // Add before their first lookup, or Add would hit a duplicate key.
      Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => {
        return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
      };

      // The as cast yields null for a name that holds a terminal, so this is used only for names
      // that are nonterminals.
      Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) => {
        return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
      };

      // Whitespace and the number elements come from the base type and are added first, before any
      // production looks them up.
      dictElements.Add("ws", Whitespace);

      dictElements.Add("upper-roman", UpperRomanNumber);
      dictElements.Add("lower-roman", LowerRomanNumber);
      dictElements.Add("arabic", ArabicNumber);
      dictElements.Add("upper-letter", UpperLetterNumber);
      dictElements.Add("lower-letter", LowerLetterNumber);

      // Number with a thousands comma: a short digit run, a comma, then a three-digit run. The
      // value is first*1000 + third, so "12,345" gives 12*1000 + 345 = 12345, and the original
      // text joins all three parts, comma included. The digit tests use unanchored Regex.IsMatch,
      // so a token passes if it merely contains such a run, and int.Parse then reads the whole
      // token.
      dictElements.Add("long-arabic",
        new NonTerminal<string, GrammarParsingResult>("long-arabic").With((nonTerminal) => {
          nonTerminal.AddProduction(new Production<string, GrammarParsingResult>((list) => {
            return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) {
              NumberStyle = NumberStyle.Arabic,
              NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
            };
          },
            new Terminal<string, GrammarParsingResult>((str) => {
              return new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) };
            }, (str) => { return Regex.IsMatch(str, "[0-9]{1,2}"); }),
            MatchString(",", culture, parseType),
            new Terminal<string, GrammarParsingResult>((str) => {
              return new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) };
            }, (str) => { return Regex.IsMatch(str, "[0-9]{3}"); })));
        })
      );

      // Must come before the first fnGetElement call for "upper-letter-special" or
      // "lower-letter-special" further down.
      AddTerminals(dictElements, culture, parseType);

      // Word tables for titles and section words, read under the keys "title" and "section"; they
      // are reached only through Title-default and SectionWord-default.
      dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
      dictElements.Add("SectionWord-table", ValuesFromTitleTable(culture, parseType, "SectionWord-table", "section"));

      // \p{Pd} matches any Unicode dash punctuation, such as a hyphen or an en dash, with optional
      // whitespace on either side.
      var production = CreateProduction(
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
        MatchRegex(@"\p{Pd}"),
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
      fnGetNonTerminal("dash").AddProduction(production);

      // The semicolon and comma separators need whitespace after the mark but not before it, so
      // "1; 2" fits and "1;2" does not.
      production = CreateProduction(
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
        MatchString(";", culture, parseType),
        fnGetElement("ws"));
      fnGetNonTerminal("semicolon-ws").AddProduction(production);

      production = CreateProduction(
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
        MatchString(",", culture, parseType),
        fnGetElement("ws"));
      fnGetNonTerminal("comma-ws").AddProduction(production);

      // Period and colon allow whitespace on neither side, either side or both, so "12.b" and "12
      // : b" both fit.
      production = CreateProduction(
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
        MatchString(".", culture, parseType),
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
      fnGetNonTerminal("period").AddProduction(production);

      production = CreateProduction(
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
        MatchString(":", culture, parseType),
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
      fnGetNonTerminal("colon").AddProduction(production);

      production = CreateProduction(
        fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()));
      fnGetNonTerminal("optional-ws").AddProduction(production);

      // The SubParagraph level takes plain letter numerals of either case as field3. The Paragraph
      // level below uses the special terminals, which also take doubled letters, as field2. The
      // Section level takes arabic numbers as field1.
      production = CreateProduction(
        fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field3"))
      );
      fnGetNonTerminal("end-SubParagraph-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3"))
      );
      fnGetNonTerminal("end-SubParagraph-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field3"))
      );
      fnGetNonTerminal("start-SubParagraph-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3"))
      );
      fnGetNonTerminal("start-SubParagraph-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("upper-letter-special").Transform(GrammarParsingResult.AsField("end-field2"))
      );
      fnGetNonTerminal("end-Paragraph-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("lower-letter-special").Transform(GrammarParsingResult.AsField("end-field2"))
      );
      fnGetNonTerminal("end-Paragraph-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("upper-letter-special").Transform(GrammarParsingResult.AsField("start-field2"))
      );
      fnGetNonTerminal("start-Paragraph-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("lower-letter-special").Transform(GrammarParsingResult.AsField("start-field2"))
      );
      fnGetNonTerminal("start-Paragraph-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
      );
      fnGetNonTerminal("end-Section-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
      );
      fnGetNonTerminal("start-Section-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-table")
      );
      fnGetNonTerminal("SectionWord-default").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Title-table")
      );
      fnGetNonTerminal("Title-default").AddProduction(production);

      // List items are separated by a semicolon or a comma; ranges are separated by a dash.
      production = CreateProduction(
        fnGetElement("semicolon-ws")
      );
      fnGetNonTerminal("list-separator").AddProduction(production);

      production = CreateProduction(
        fnGetElement("comma-ws")
      );
      fnGetNonTerminal("list-separator").AddProduction(production);

      production = CreateProduction(
        fnGetElement("dash")
      );
      fnGetNonTerminal("range-separator").AddProduction(production);

      // A section word may touch its number or be separated from it by whitespace.
      production = CreateProduction(
        fnGetElement("optional-ws")
      );
      fnGetNonTerminal("XWord-Y-separator").AddProduction(production);

      // Between a title and what follows, whitespace or a comma is required.
      production = CreateProduction(
        fnGetElement("ws")
      );
      fnGetNonTerminal("X-YWord-separator").AddProduction(production);

      production = CreateProduction(
        fnGetElement("comma-ws")
      );
      fnGetNonTerminal("X-YWord-separator").AddProduction(production);

      // Section to Paragraph may be joined directly, or by a colon or period. Because optional-ws
      // can match nothing, "12b" can fit.
      production = CreateProduction(
        fnGetElement("optional-ws")
      );
      fnGetNonTerminal("X-Y-separator").AddProduction(production);

      production = CreateProduction(
        fnGetElement("colon")
      );
      fnGetNonTerminal("X-Y-separator").AddProduction(production);

      production = CreateProduction(
        fnGetElement("period")
      );
      fnGetNonTerminal("X-Y-separator").AddProduction(production);

      // Paragraph to SubParagraph needs whitespace, a comma, a colon or a period; unlike
      // X-Y-separator, there is no empty alternative.
      production = CreateProduction(
        fnGetElement("ws")
      );
      fnGetNonTerminal("X-SubParagraph-separator").AddProduction(production);

      production = CreateProduction(
        fnGetElement("comma-ws")
      );
      fnGetNonTerminal("X-SubParagraph-separator").AddProduction(production);

      production = CreateProduction(
        fnGetElement("colon")
      );
      fnGetNonTerminal("X-SubParagraph-separator").AddProduction(production);

      production = CreateProduction(
        fnGetElement("period")
      );
      fnGetNonTerminal("X-SubParagraph-separator").AddProduction(production);

      // Anchored forms start at the Section level: internal ones begin with a Section number or
      // section word, external ones with a title. anchored-ending and anchored-range below merge
      // the two kinds.
      production = CreateProduction(
        fnGetElement("Section-ending")
      );
      fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-ending")
      );
      fnGetNonTerminal("internal-anchored-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Section-range")
      );
      fnGetNonTerminal("internal-anchored-range").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-range")
      );
      fnGetNonTerminal("internal-anchored-range").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Title-ending")
      );
      fnGetNonTerminal("external-anchored-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Title-range")
      );
      fnGetNonTerminal("external-anchored-range").AddProduction(production);

      production = CreateProduction(
        fnGetElement("internal-anchored-ending")
      );
      fnGetNonTerminal("anchored-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("external-anchored-ending")
      );
      fnGetNonTerminal("anchored-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("internal-anchored-range")
      );
      fnGetNonTerminal("anchored-range").AddProduction(production);

      production = CreateProduction(
        fnGetElement("external-anchored-range")
      );
      fnGetNonTerminal("anchored-range").AddProduction(production);

      // SECTION CONT STRINGS

      production = CreateProduction(
        fnGetElement("XWord-Y-separator"),
        fnGetElement("Section-ending-asc")
      );
      // A section word is followed by an optional space and a full Section chain. The ending form
      // uses Section-ending-asc so that its values land in the end fields.
      fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-default"),
        fnGetElement("SectionWord-default-ending-cont")
      );
      fnGetNonTerminal("SectionWord-ending-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-ending-asc")
      );
      fnGetNonTerminal("SectionWord-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("XWord-Y-separator"),
        fnGetElement("Section-asc")
      );
      fnGetNonTerminal("SectionWord-default-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-default"),
        fnGetElement("SectionWord-default-cont")
      );
      fnGetNonTerminal("SectionWord-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-asc")
      );
      fnGetNonTerminal("SectionWord-range").AddProduction(production);

      // SUBPARAGRAPH CONT STRINGS

      production = CreateProduction(
        fnGetElement("anchored-range")
      );
      // After a list separator, the next item may restart at an anchor or be another SubParagraph
      // range. next-Paragraph works the same way, while next-Section allows anchors only.
      fnGetNonTerminal("next-SubParagraph").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SubParagraph-range")
      );
      fnGetNonTerminal("next-SubParagraph").AddProduction(production);

      // The list continuation exists only when parseType is not None; with None, none of the
      // list-separator rules are added, so a parse yields single references and ranges only.
      if (parseType != ParseType.None) {
        production = CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-SubParagraph").Transform(GrammarParsingResult.AsNext)
        );
        fnGetNonTerminal("more-SubParagraph-ending").AddProduction(production);
      }

      production = CreateProduction(
        fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())
      );
      fnGetNonTerminal("more-SubParagraph-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("more-SubParagraph-ending").AsOptional(() => GrammarParsingResult.Empty())
      );
      // An ending can be followed by a list continuation but never directly by another range
      // separator. So "a-b-c" does not fit, while "a-b, c-d" does through the list.
      fnGetNonTerminal("SubParagraph-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SubParagraph-ending-cont")
      );
      fnGetNonTerminal("SubParagraph-default-ending-cont").AddProduction(production);

      // A SubParagraph ending may carry its Paragraph letter in front, tagged end-field2, before
      // the separator and the SubParagraph letter.
      production = CreateProduction(
        fnGetElement("end-Paragraph-default"),
        fnGetElement("X-SubParagraph-separator")
      );
      fnGetNonTerminal("desc-from-SubParagraph-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("end-SubParagraph-default"),
        fnGetElement("SubParagraph-default-ending-cont")
      );
      fnGetNonTerminal("SubParagraph-ending-asc").AddProduction(production);

      // A SubParagraph ending is either a fresh anchored ending, which restarts at the Section
      // level, or a SubParagraph ending with its optional Paragraph prefix.
      production = CreateProduction(
        fnGetElement("anchored-ending")
      );
      fnGetNonTerminal("SubParagraph-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("desc-from-SubParagraph-ending").AsOptional(() => GrammarParsingResult.Empty()),
        fnGetElement("SubParagraph-ending-asc")
      );
      fnGetNonTerminal("SubParagraph-ending").AddProduction(production);

      if (parseType != ParseType.None) {
        production = CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-SubParagraph").Transform(GrammarParsingResult.AsNext)
        );
        fnGetNonTerminal("more-SubParagraph").AddProduction(production);
      }

      production = CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")
      );
      // After a start, a dash leads either to an anchored ending, so a range may end at a
      // different Section, or to a SubParagraph ending. The list alternative above comes first
      // only when parseType allows it.
      fnGetNonTerminal("more-SubParagraph").AddProduction(production);

      production = CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("SubParagraph-ending")
      );
      fnGetNonTerminal("more-SubParagraph").AddProduction(production);

      production = CreateProduction(
        fnGetElement("more-SubParagraph").AsOptional(() => GrammarParsingResult.Empty())
      );
      // Optional, so a SubParagraph start may stand alone with nothing after it.
      fnGetNonTerminal("SubParagraph-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SubParagraph-cont")
      );
      fnGetNonTerminal("SubParagraph-default-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("start-Paragraph-default"),
        fnGetElement("X-SubParagraph-separator")
      );
      // A SubParagraph range may open with its Paragraph letter and an X-SubParagraph-separator,
      // which tags that letter as start-field2.
      fnGetNonTerminal("desc-from-SubParagraph").AddProduction(production);

      production = CreateProduction(
        fnGetElement("start-SubParagraph-default"),
        fnGetElement("SubParagraph-default-cont")
      );
      fnGetNonTerminal("SubParagraph-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("desc-from-SubParagraph").AsOptional(() => GrammarParsingResult.Empty()),
        fnGetElement("SubParagraph-asc")
      );
      fnGetNonTerminal("SubParagraph-range").AddProduction(production);

      // PARAGRAPH CONT STRINGS

      production = CreateProduction(
        fnGetElement("anchored-range")
      );
      fnGetNonTerminal("next-Paragraph").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Paragraph-range")
      );
      fnGetNonTerminal("next-Paragraph").AddProduction(production);

      if (parseType != ParseType.None) {
        production = CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)
        );
        fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);
      }

      production = CreateProduction(
        fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())
      );
      fnGetNonTerminal("more-Paragraph-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("more-Paragraph-ending").AsOptional(() => GrammarParsingResult.Empty())
      );
      fnGetNonTerminal("Paragraph-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Paragraph-ending-cont")
      );
      fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("X-SubParagraph-separator"),
        fnGetElement("SubParagraph-ending-asc")
      );
      // A Paragraph ending may go on into a SubParagraph ending, filling end-field2 and end-field3
      // together.
      fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("end-Paragraph-default"),
        fnGetElement("Paragraph-default-ending-cont")
      );
      fnGetNonTerminal("Paragraph-ending-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Paragraph-ending-asc")
      );
      fnGetNonTerminal("Paragraph-ending").AddProduction(production);

      if (parseType != ParseType.None) {
        production = CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext)
        );
        fnGetNonTerminal("more-Paragraph").AddProduction(production);
      }

      production = CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")
      );
      // Paragraph ranges end like SubParagraph ranges: either anchored or at another Paragraph
      // ending, which may itself include a SubParagraph.
      fnGetNonTerminal("more-Paragraph").AddProduction(production);

      production = CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("Paragraph-ending")
      );
      fnGetNonTerminal("more-Paragraph").AddProduction(production);

      production = CreateProduction(
        fnGetElement("more-Paragraph").AsOptional(() => GrammarParsingResult.Empty())
      );
      fnGetNonTerminal("Paragraph-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Paragraph-cont")
      );
      fnGetNonTerminal("Paragraph-default-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("X-SubParagraph-separator"),
        fnGetElement("SubParagraph-asc")
      );
      // A Paragraph start may go on into a SubParagraph start instead of a continuation of its
      // own.
      fnGetNonTerminal("Paragraph-default-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("start-Paragraph-default"),
        fnGetElement("Paragraph-default-cont")
      );
      fnGetNonTerminal("Paragraph-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Paragraph-asc")
      );
      fnGetNonTerminal("Paragraph-range").AddProduction(production);

      // SECTION CONT STRINGS

      production = CreateProduction(
        fnGetElement("anchored-range")
      );
      // next-Section has only the anchored alternative, which already covers Section-range and
      // SectionWord-range.
      fnGetNonTerminal("next-Section").AddProduction(production);

      if (parseType != ParseType.None) {
        production = CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
        );
        fnGetNonTerminal("more-Section-ending").AddProduction(production);
      }

      production = CreateProduction(
        fnGetElement("undefined").AsOptional(() => GrammarParsingResult.Empty())
      );
      fnGetNonTerminal("more-Section-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("more-Section-ending").AsOptional(() => GrammarParsingResult.Empty())
      );
      fnGetNonTerminal("Section-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Section-ending-cont")
      );
      fnGetNonTerminal("Section-default-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("X-Y-separator"),
        fnGetElement("Paragraph-ending-asc")
      );
      // A Section ending may go on through an X-Y-separator into a Paragraph ending.
      fnGetNonTerminal("Section-default-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("end-Section-default"),
        fnGetElement("Section-default-ending-cont")
      );
      fnGetNonTerminal("Section-ending-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Section-ending-asc")
      );
      fnGetNonTerminal("Section-ending").AddProduction(production);

      if (parseType != ParseType.None) {
        production = CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
        );
        fnGetNonTerminal("more-Section").AddProduction(production);
      }

      production = CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")
      );
      // A Section range ends only through anchored-ending. That already includes Section-ending
      // through internal-anchored-ending, so no separate Section-ending alternative is needed.
      fnGetNonTerminal("more-Section").AddProduction(production);

      production = CreateProduction(
        fnGetElement("more-Section").AsOptional(() => GrammarParsingResult.Empty())
      );
      fnGetNonTerminal("Section-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Section-cont")
      );
      fnGetNonTerminal("Section-default-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("X-Y-separator"),
        fnGetElement("Paragraph-asc")
      );
      // A Section start may go on through an X-Y-separator into a Paragraph start.
      fnGetNonTerminal("Section-default-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("start-Section-default"),
        fnGetElement("Section-default-cont")
      );
      fnGetNonTerminal("Section-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Section-asc")
      );
      fnGetNonTerminal("Section-range").AddProduction(production);

      // TITLE CONT STRINGS

      production = CreateProduction(
        fnGetElement("X-YWord-separator"),
        fnGetElement("SectionWord-ending-asc")
      );
      // A title word is followed by a section-word chain or a bare Section chain, in either the
      // ending or the start form.
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("X-YWord-separator"),
        fnGetElement("Section-ending-asc")
      );
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Title-default"),
        fnGetElement("Title-default-ending-cont")
      );
      fnGetNonTerminal("Title-ending-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Title-ending-asc")
      );
      fnGetNonTerminal("Title-ending").AddProduction(production);

      production = CreateProduction(
        fnGetElement("X-YWord-separator"),
        fnGetElement("SectionWord-asc")
      );
      fnGetNonTerminal("Title-default-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("X-YWord-separator"),
        fnGetElement("Section-asc")
      );
      fnGetNonTerminal("Title-default-cont").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Title-default"),
        fnGetElement("Title-default-cont")
      );
      fnGetNonTerminal("Title-asc").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Title-asc")
      );
      fnGetNonTerminal("Title-range").AddProduction(production);

      #region detect
      // The base overload may return null depending on parseType, and only a non-null production
      // is added to detect. The two 80 arguments and the null are passed to it as they stand.
      // external-anchored-range is added to detect in every case.
      production = base.CreateProduction(parseType, 80, 80, null,
        fnGetElement("SectionWord-range")
      );
      if (production != null) {
        fnGetNonTerminal("detect").AddProduction(production);
      }

      production = base.CreateProduction(parseType, 80, 80, null,
        fnGetElement("Section-range")
      );
      if (production != null) {
        fnGetNonTerminal("detect").AddProduction(production);
      }

      production = CreateProduction(
        fnGetElement("external-anchored-range")
      );
      fnGetNonTerminal("detect").AddProduction(production);
      #endregion detect

      production = CreateProduction(
        fnGetElement("detect")
      );
      // parse-none, the entry used for detection, accepts exactly what detect accepts.
      fnGetNonTerminal("parse-none").AddProduction(production);

      production = CreateProduction(
        fnGetElement("external-anchored-range")
      );
      // parse-data-type accepts the three anchored forms: title, section word and Section ranges.
      fnGetNonTerminal("parse-data-type").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-range")
      );
      fnGetNonTerminal("parse-data-type").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Section-range")
      );
      fnGetNonTerminal("parse-data-type").AddProduction(production);

      // The parse-levelN-anchors rules each just forward to the previous level's anchors, so all
      // four levels share the same three anchored forms.
      production = CreateProduction(
        fnGetElement("external-anchored-range")
      );
      fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

      production = CreateProduction(
        fnGetElement("Section-range")
      );
      fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

      production = CreateProduction(
        fnGetElement("SectionWord-range")
      );
      fnGetNonTerminal("parse-level0-anchors").AddProduction(production);

      production = CreateProduction(
        fnGetElement("parse-level0-anchors")
      );
      fnGetNonTerminal("parse-level0").AddProduction(production);

      production = CreateProduction(
        fnGetElement("parse-level0-anchors")
      );
      fnGetNonTerminal("parse-level1-anchors").AddProduction(production);

      production = CreateProduction(
        fnGetElement("parse-level1-anchors")
      );
      fnGetNonTerminal("parse-level1").AddProduction(production);

      production = CreateProduction(
        fnGetElement("parse-level1-anchors")
      );
      fnGetNonTerminal("parse-level2-anchors").AddProduction(production);

      production = CreateProduction(
        fnGetElement("parse-level2-anchors")
      );
      fnGetNonTerminal("parse-level2").AddProduction(production);

      // From level 2, a bare Paragraph range is accepted too. It is added to parse-level2, not to
      // parse-level2-anchors, so it does not carry over to level 3.
      production = CreateProduction(
        fnGetElement("Paragraph-range")
      );
      fnGetNonTerminal("parse-level2").AddProduction(production);

      production = CreateProduction(
        fnGetElement("parse-level2-anchors")
      );
      fnGetNonTerminal("parse-level3-anchors").AddProduction(production);

      production = CreateProduction(
        fnGetElement("parse-level3-anchors")
      );
      fnGetNonTerminal("parse-level3").AddProduction(production);

      // Level 3 adds bare SubParagraph ranges, which may still carry a Paragraph prefix through
      // desc-from-SubParagraph.
      production = CreateProduction(
        fnGetElement("SubParagraph-range")
      );
      fnGetNonTerminal("parse-level3").AddProduction(production);

      // The dictionary holds every element created, including the nonterminals that fnGetElement
      // made on first lookup.
      return dictElements;
    }

    #endregion primary grammar generator code
  }
}
