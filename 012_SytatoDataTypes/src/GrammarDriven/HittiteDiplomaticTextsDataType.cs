/*
 * Defines a grammar-driven reference data type whose points have up to three numeric levels: a
 * text number, an optional text letter stored as an integer, and an optional section number.
 * PointToStringData and PointValuesFromStringData convert between a point and a compact string
 * such as 12.b.3. The two hierarchy properties name the start and end fields for those three
 * levels. GenerateGrammar builds a dictionary of nonterminals for a given culture and parse type.
 * Its productions recognise titles, text numbers, letters, section words and sections, join them
 * into ranges and lists, and tag each number with one of those field names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.Utility.Numerals;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
  /// <summary>
  /// Sealed subclass of GrammarDrivenDataTypeBase that supplies the three-level hierarchy, the
  /// string encoding of points and the grammar. Base class members used here, such as Whitespace,
  /// MatchString, MatchRegex, CreateProduction, ValuesFromTitleTable and the number elements,
  /// provide the shared building blocks.
  /// </summary>
  public sealed class HittiteDiplomaticTextsDataType : GrammarDrivenDataTypeBase
  {
    /// <summary>
    /// The ^ and $ anchors make the pattern match the whole string only: digits, then an optional
    /// dot and letters, then an optional dot and digits. For example 12, 12.b, 12.3 and 12.b.3 all
    /// match. IgnoreCase lets 12.B match too, and ExplicitCapture keeps the unnamed dot groups from
    /// capturing, so only the three named groups are read. Letters must come before the section, so
    /// 12.3.b does not match.
    /// </summary>
    private static readonly Regex s_reStringFormatReference =
    new Regex(@"^(?'textNumber'[0-9]+)(\.(?'textLetter'[a-z]+))?(\.(?'section'[0-9]+))?$",
              RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture |
              RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

    /// <summary>
    /// Writes the text number first. It adds a dot and the letter form of the second value only
    /// when that value is nonzero, and a dot and the section whenever a third value exists. Tracing
    /// [12, 0, 3] gives 12.3 and [12] gives 12, which are the strings PointValuesFromStringData
    /// turns back into the same values. An empty value list gives an empty string.
    /// </summary>
    protected override string PointToStringData(NumericHierarchyReferencePoint point)
    {
      StringBuilder sb = new StringBuilder();
      NumericHierarchyReferencePointValueCollection values = point.Values;
      int valueCount = values.Count;
      if (valueCount > 0)
      {
        sb.Append(values[0].ToString());
        // A zero second value means no letter, so it is left out while the section below is still
        // written; 12.3 therefore stands for text 12, no letter, section 3.
        if (valueCount > 1 && values[1] != 0)
        {
          sb.Append('.');
          // The stored integer is turned back into the lower-case letter form that
          // PointValuesFromStringData reads with AlphabeticNumerals.ToInteger.
          sb.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
        }

        // The section is written whenever a third value is present, even a zero one; the letter is
        // the only level whose zero is left out.
        if (valueCount > 2)
        {
          sb.Append('.');
          sb.Append(values[2].ToString());
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Parses the compact form written by PointToStringData into up to three values and throws
    /// FormatException when the regex does not match. Missing levels stay zero in a fixed array of
    /// three, and trailing zeros are then trimmed. So 12 yields [12], 12.b yields two values, 12.3
    /// yields [12, 0, 3] and 12.b.3 yields three values.
    /// </summary>
    protected override int[] PointValuesFromStringData(StringSegment segData)
    {
      // Index 0 holds the text number, index 1 the letter value and index 2 the section. All start
      // at zero, which is how an absent level is represented.
      int[] values = new int[3];
      Match match = s_reStringFormatReference.Match(segData.ToString());
      if (!match.Success)
      {
        // Any input the regex rejects, including an empty segment, ends here instead of producing
        // an empty array.
        throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
      }

      Group textNumberGroup = match.Groups["textNumber"];
      // The pattern requires the textNumber group, so after a successful match this test always
      // passes.
      if (textNumberGroup.Success)
      {
        // int.Parse throws OverflowException when the digit run is too long for an int, because
        // the regex does not limit how many digits it accepts.
        values[0] = int.Parse(textNumberGroup.Value);
        Group textLetterGroup = match.Groups["textLetter"];
        Group sectionGroup = match.Groups["section"];
        if (textLetterGroup.Success)
        {
          // The letter text, in whichever case the regex admitted, is turned into an integer and
          // stored as the middle level. The letter is tested first, and the branch below runs only
          // when it is absent.
          values[1] = AlphabeticNumerals.ToInteger(textLetterGroup.Value);
        }
        else if (sectionGroup.Success)
        {
          // With a section but no letter, the middle value stays zero so the section still lands
          // at index 2. This matches how PointToStringData leaves out a zero letter.
          values[1] = 0;
        }

        if (sectionGroup.Success)
        {
          values[2] = int.Parse(sectionGroup.Value);
        }
      }

      // Trailing zero values are dropped so the point records only the levels that were given. A
      // middle zero before a nonzero section survives, because only the end is trimmed; for 12.b
      // the array [12, letter, 0] becomes two values.
      return values.TrimEndWhere(nValue => nValue == 0).ToArray();
    }

    /// <summary>
    /// Field names for the start of a range, one per level and in the same order as the point
    /// values. The AsField transforms in GenerateGrammar tag text numbers with field1, text letters
    /// with field2 and sections with field3.
    /// </summary>
    protected override string[] StartHierarchy
    {
      // A new array is built on every get, so a caller that changes the returned array does not
      // affect later reads.
      get { return new[] { "start-field1", "start-field2", "start-field3" }; }
    }

    /// <summary>
    /// Counterpart of StartHierarchy for the far end of a range; these end-fieldN names are the
    /// ones the end-* default productions attach.
    /// </summary>
    protected override string[] EndHierarchy
    {
      get { return new[] { "end-field1", "end-field2", "end-field3" }; }
    }

    /// <summary>
    /// Creates a data type with the specified name.
    /// </summary>
    public HittiteDiplomaticTextsDataType(string strName)
      : base(strName)
    {
    }

    /// <summary>
    /// This factory method for HittiteDiplomaticTextsDataType should only be called by the DataTypeManager.
    /// </summary>
    /// <returns>A protected-level constructed object.</returns>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
      var datatype = new HittiteDiplomaticTextsDataType(strName);
      // Initialize runs before the instance is handed back, so callers of Create receive an
      // already initialized data type.
      datatype.Initialize();
      return datatype;
    }

    /// <summary>
    /// Builds the grammar as a dictionary from nonterminal name to element. The levels nest as
    /// title, text number, text letter, section word and section. Each level has an -asc rule made
    /// of a start value and a continuation, and a -range rule with an optional desc-from prefix
    /// that supplies the higher-level number. Matching -ending rules handle the far end of a range.
    /// Semicolon and comma lists are added only when parseType is not ParseType.None. The
    /// long-arabic element reads 1,234 as 1 * 1000 + 234 = 1234.
    /// </summary>
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
      // Items for collecting all nonterminal symbols (keys) and productions for each nonterminal (values)
      var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

      // Functions that get a nonterminal/terminal that has been or is already in the dictionary
      Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
      (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
      // fnGetElement adds an empty NonTerminal the first time a name is requested and returns that
      // same element afterwards. This lets a rule be referenced before its productions are added,
      // as next-Section refers to Section-range. Productions added later under the same name
      // become extra alternatives of that one object. fnGetNonTerminalElement casts the result
      // with as, which gives null for any stored element that is not a NonTerminal.
      Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminalElement =
      (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

      // ***************************************************************************
      // *** NonTerminals
      // ***************************************************************************

      // Whitespace
      // { " " }
      dictElements.Add("ws", Whitespace);

      // Roman numeral for upper-case ('I', 'II', III', 'IV', 'V', 'VI', 'VII', 'VIII', 'IX', 'X', 'XI', etc.)
      // { 'I', 'V', 'X', 'L', 'C', 'D', 'M' }
      dictElements.Add("upper-roman", UpperRomanNumber);

      // Roman numeral for lower-case ('i', 'ii', iii', 'iv', 'v', 'vi', 'vii', 'viii', 'ix', 'x', 'xi', etc.)
      // { 'i', 'v', 'x', 'l', 'c', 'd', 'm' }
      dictElements.Add("lower-roman", LowerRomanNumber);

      // Arabic numbers of form '[0-9]+'
      dictElements.Add("arabic", ArabicNumber);

      // Letter '[A-Z]' corresponds to whole numbers
      dictElements.Add("upper-letter", UpperLetterNumber);

      // Letter '[a-z]' corresponds to whole numbers
      dictElements.Add("lower-letter", LowerLetterNumber);

      // Unlike the generic GrammarDrivenDataTypeBase rules, this rule applies to Arabic numbers of the form '9,999'
      dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
      (nonTerminal) =>
      nonTerminal.AddProduction(new Production<string, GrammarParsingResult>((list) =>
      new GrammarParsingResult(list.Aggregate(new StringBuilder(capacity: 4), (sb, result) => sb.Append(result.Original)).ToString())
      { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
      new Terminal<string, GrammarParsingResult>(  // { [0-9]{1,2} }
      str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
      str => Regex.IsMatch(str, "[0-9]{1,2}")
      ),
      MatchString(",", culture, parseType), // <, >
      new Terminal<string, GrammarParsingResult>(  // { [0-9]{3} }
      str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
      str => Regex.IsMatch(str, "[0-9]{3}")
      )))));

      // Both table elements come from ValuesFromTitleTable for the current culture and parse type.
      // Title-table backs Title-default and SectionWord-table backs SectionWord-default, so titles
      // and section words are recognised through these tables rather than through fixed strings in
      // this method.
      dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
      // SectionWord-table is reached only through SectionWord-default. Every use of
      // SectionWord-default is followed by XWord-Y-separator and a section number, so a section
      // word never stands alone in this grammar.
      dictElements.Add("SectionWord-table", ValuesFromTitleTable(culture, parseType, "SectionWord-table", "section"));

      // ***************************************************
      // DashProduction
      // ***************************************************
      fnGetNonTerminalElement("dash").AddProduction(CreateProduction(   // -
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), // <_>
      MatchRegex(@"\p{Pd}"), // { - }
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty) // <_>
      ));

      // ***************************************************
      // SemicolonDashProduction
      // ***************************************************
      fnGetNonTerminalElement("semicolon-ws").AddProduction(CreateProduction(   // ;
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), // <_>
      MatchString(";", culture, parseType), // { ; }
      fnGetElement("ws") // <ws>
      ));

      // ***************************************************
      // ColonDashProduction
      // ***************************************************
      fnGetNonTerminalElement("colon").AddProduction(CreateProduction(   // :
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), // <_>
      MatchString(":", culture, parseType), // { : }
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty) // <_>
      ));

      // ***************************************************
      // PeriodDashProduction
      // ***************************************************
      fnGetNonTerminalElement("period").AddProduction(CreateProduction(   // .
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), // <_>
      MatchString(".", culture, parseType), // { . }
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty) // <_>
      ));

      // ***************************************************
      // CommaDashProduction
      // ***************************************************
      fnGetNonTerminalElement("comma-ws").AddProduction(CreateProduction(   // ,
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), // <_>
      MatchString(",", culture, parseType), // { , }
      fnGetElement("ws") // <ws>
      ));

      // ***************************************************
      // OptionalWhitespaceProduction
      // ***************************************************
      fnGetNonTerminalElement("optional-ws").AddProduction(CreateProduction(   // -
      fnGetElement("ws").AsOptional(GrammarParsingResult.Empty) // <_>
      ));

      // ***************************************************
      // EndSectionDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("end-Section-default").AddProduction(CreateProduction(   // >arabic
      fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")) // <arabic>
      ));

      // ***************************************************
      // StartSectionDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("start-Section-default").AddProduction(CreateProduction(   // -
      fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")) // <arabic>
      ));

      // ***************************************************
      // SectionWordDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("SectionWord-default").AddProduction(CreateProduction(   // -
      fnGetElement("SectionWord-table") // <SectionWord-table>
      ));

      // ***************************************************
      // EndTextLetterDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("end-TextLetter-default").AddProduction(CreateProduction(   // -
      fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2")) // <AlphabeticUpper>
      ));
      // A second alternative under the same name lets an ending letter be upper or lower case;
      // both alternatives store the value in end-field2.
      fnGetNonTerminalElement("end-TextLetter-default").AddProduction(CreateProduction(   // -
      fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2")) // <AlphabeticLower>
      ));

      // ***************************************************
      // StartTextLetterDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("start-TextLetter-default").AddProduction(CreateProduction(   // -
      fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2")) // <AlphabeticUpper>
      ));
      // As with the ending letter, a starting letter may be upper or lower case, and either
      // alternative stores its value in start-field2.
      fnGetNonTerminalElement("start-TextLetter-default").AddProduction(CreateProduction(   // -
      fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2")) // <AlphabeticLower>
      ));

      // ***************************************************
      // EndTextNumberDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("end-TextNumber-default").AddProduction(CreateProduction(   // >arabic
      fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")) // <arabic>
      ));

      // ***************************************************
      // StartTextNumberDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("start-TextNumber-default").AddProduction(CreateProduction(   // -
      fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")) // <arabic>
      ));

      // ***************************************************
      // TitleDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("Title-default").AddProduction(CreateProduction(   // -
      fnGetElement("Title-table") // <Title-table>
      ));

      // ***************************************************
      // ListSectionSemicolonProduction
      // ***************************************************
      fnGetNonTerminalElement("list-separator").AddProduction(CreateProduction(   // ;
      fnGetElement("semicolon-ws") // <semicolon-ws>
      ));

      // ***************************************************
      // ListSectionCommaProduction
      // ***************************************************
      fnGetNonTerminalElement("list-separator").AddProduction(CreateProduction(   // ,
      fnGetElement("comma-ws") // <comma-ws>
      ));

      // ***************************************************
      // ListSectionDashProduction
      // ***************************************************
      fnGetNonTerminalElement("range-separator").AddProduction(CreateProduction(   // -arabic
      fnGetElement("dash") // <dash>
      ));

      // ***************************************************
      // TextLetterSectionDashDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("X-TextLetter-separator").AddProduction(CreateProduction(   // -
      fnGetElement("optional-ws") // <optional-ws>
      ));

      // ***************************************************
      // ChapterVerseDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("X-Y-separator").AddProduction(CreateProduction(   // -
      fnGetElement("ws") // <ws>
      ));

      // ***************************************************
      // ChapterVerseSemicolonProduction
      // ***************************************************
      fnGetNonTerminalElement("X-Y-separator").AddProduction(CreateProduction(   // -
      fnGetElement("colon") // <colon>
      ));

      // ***************************************************
      // ChapterVersePeriodProduction
      // ***************************************************
      fnGetNonTerminalElement("X-Y-separator").AddProduction(CreateProduction(   // -
      fnGetElement("period") // <period>
      ));

      // ***************************************************
      // ChapterVerseWordsDefaultProduction
      // ***************************************************
      fnGetNonTerminalElement("X-YWord-separator").AddProduction(CreateProduction(   // -
      fnGetElement("ws") // <ws>
      ));

      // ***************************************************
      // ChapterVerseWordsCommaProduction
      // ***************************************************
      fnGetNonTerminalElement("X-YWord-separator").AddProduction(CreateProduction(   // -
      fnGetElement("comma-ws") // <comma-ws>
      ));

      // ***************************************************
      // VerseWordsCommaProduction
      // ***************************************************
      fnGetNonTerminalElement("XWord-Y-separator").AddProduction(CreateProduction(   // -
      fnGetElement("optional-ws") // <optional-ws>
      ));

      // ***************************************************
      // InternalAnchoredEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("internal-anchored-ending").AddProduction(CreateProduction(   // -
      fnGetElement("SectionWord-ending") // <SectionWord-ending>
      ));
      // internal-anchored-ending now has two alternatives, SectionWord-ending and
      // TextLetter-ending. Either may begin with an optional desc-from prefix that gives the end
      // text number, so a range such as 12b-13c can cross from text 12 to text 13.
      fnGetNonTerminalElement("internal-anchored-ending").AddProduction(CreateProduction(   // -
      fnGetElement("TextLetter-ending") // <TextLetter-ending>
      ));

      // ***************************************************
      // InternalAnchoredRangeProduction
      // ***************************************************
      fnGetNonTerminalElement("internal-anchored-range").AddProduction(CreateProduction(   // -
      fnGetElement("SectionWord-range") // <SectionWord-range>
      ));
      // The range counterpart: an internally anchored item starts with either a section word or a
      // text letter, and each may be preceded by its text number through the desc-from prefix.
      fnGetNonTerminalElement("internal-anchored-range").AddProduction(CreateProduction(   // -
      fnGetElement("TextLetter-range") // <TextLetter-range>
      ));

      // ***************************************************
      // ExternalAnchoredEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("external-anchored-ending").AddProduction(CreateProduction(   // -
      fnGetElement("Title-ending") // <Title-ending>
      ));

      // ***************************************************
      // ExternalAnchoredRangeProduction
      // ***************************************************
      fnGetNonTerminalElement("external-anchored-range").AddProduction(CreateProduction(   // -
      fnGetElement("Title-range") // <Title-range>
      ));

      // ***************************************************
      // AnchoredEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("anchored-ending").AddProduction(CreateProduction(   // -
      fnGetElement("internal-anchored-ending") // <internal-anchored-ending>
      ));
      // anchored-ending joins the internal and external endings. After a dash, the far end may
      // therefore be a section-word form, a text-letter form, or a title followed by a text
      // number.
      fnGetNonTerminalElement("anchored-ending").AddProduction(CreateProduction(   // -
      fnGetElement("external-anchored-ending") // <external-anchored-ending>
      ));

      // ***************************************************
      // AnchoredRangeProduction
      // ***************************************************
      fnGetNonTerminalElement("anchored-range").AddProduction(CreateProduction(   // -
      fnGetElement("internal-anchored-range") // <internal-anchored-range>
      ));
      // anchored-range is the only thing a letter-level list item may start with, and one of two
      // choices at the section and text-number levels.
      fnGetNonTerminalElement("anchored-range").AddProduction(CreateProduction(   // -
      fnGetElement("external-anchored-range") // <external-anchored-range>
      ));

      // ***************************************************
      // NextSectionProduction
      // ***************************************************
      fnGetNonTerminalElement("next-Section").AddProduction(CreateProduction(   // -
      fnGetElement("anchored-range") // <anchored-range>
      ));
      // This second alternative lets a list item after a section be a plain Section-range.
      // Examples are the 5 in 12:3, 5, or a text number with its own section such as 13:1, reached
      // through the optional desc-from-Section prefix.
      fnGetNonTerminalElement("next-Section").AddProduction(CreateProduction(   // -
      fnGetElement("Section-range") // <Section-range>
      ));

      // ***************************************************
      // MoreSectionEndingProduction
      // ***************************************************
      if (parseType != ParseType.None)
      {
        // When parseType is ParseType.None these list productions are not added, so a match cannot
        // run across a semicolon or a comma followed by whitespace into a second item. Otherwise
        // the next item passes through the GrammarParsingResult.AsNext transform.
        fnGetNonTerminalElement("more-Section-ending").AddProduction(CreateProduction(   // -
        fnGetElement("list-separator"),
        fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
        ));
      }
      // This alternative is added for every parse type. Its element is wrapped in AsOptional with
      // an empty result, so a section ending can be followed by nothing at all.
      fnGetNonTerminalElement("more-Section-ending").AddProduction(CreateProduction(   // -
      fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) // { - }
      ));

      // ***************************************************
      // SectionEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("Section-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty) // <more-Section-ending>
      ));

      // ***************************************************
      // SectionDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("Section-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("Section-ending-cont") // <Section-ending-cont>
      ));

      // ***************************************************
      // DescrementedFromSectionEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("desc-from-Section-ending").AddProduction(CreateProduction(   // -
      fnGetElement("end-TextNumber-default"),
      fnGetElement("X-Y-separator")
      ));

      // ***************************************************
      // SectionEndingAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("Section-ending-asc").AddProduction(CreateProduction(   // -
      fnGetElement("end-Section-default"),
      fnGetElement("Section-default-ending-cont")
      ));

      // ***************************************************
      // SectionEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("Section-ending").AddProduction(CreateProduction(   // -
      fnGetElement("anchored-ending") // <anchored-ending>
      ));
      // Second alternative of Section-ending: an optional end text number with its X-Y separator,
      // then the end section. It lets 12:3-13:4 end at text 13 section 4, while 12:3-5 uses only
      // the section.
      fnGetNonTerminalElement("Section-ending").AddProduction(CreateProduction(   // -
      fnGetElement("desc-from-Section-ending").AsOptional(GrammarParsingResult.Empty),
      fnGetElement("Section-ending-asc")
      ));

      // ***************************************************
      // MoreSectionProduction
      // ***************************************************
      if (parseType != ParseType.None)
      {
        // The same ParseType.None rule applies as for more-Section-ending: a list continuation
        // after a starting section is offered only when parseType is not None.
        fnGetNonTerminalElement("more-Section").AddProduction(CreateProduction(   // -
        fnGetElement("list-separator"),
        fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext)
        ));
      }
      // A dash followed by an anchored ending lets a section range end on a section word, a text
      // letter or a titled text number.
      fnGetNonTerminalElement("more-Section").AddProduction(CreateProduction(   // -
      fnGetElement("range-separator"),
      fnGetElement("anchored-ending")
      ));
      // A dash followed by a plain Section-ending; in 12:3-5 the 5 becomes end-field3.
      // Section-ending-asc continues through Section-default-ending-cont, so a list may follow the
      // range, as in 12:3-5; 7. There the semicolon needs whitespace after it, because
      // semicolon-ws ends with a required ws.
      fnGetNonTerminalElement("more-Section").AddProduction(CreateProduction(   // -
      fnGetElement("range-separator"),
      fnGetElement("Section-ending")
      ));

      // ***************************************************
      // SectionContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("Section-cont").AddProduction(CreateProduction(   // -
      fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty) // <more-Section>
      ));

      // ***************************************************
      // SectionDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("Section-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("Section-cont") // <Section-cont>
      ));

      // ***************************************************
      // DescrementedFromSectionProduction
      // ***************************************************
      fnGetNonTerminalElement("desc-from-Section").AddProduction(CreateProduction(   // -
      fnGetElement("start-TextNumber-default"),
      fnGetElement("X-Y-separator")
      ));

      // ***************************************************
      // SectionAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("Section-asc").AddProduction(CreateProduction(   // -
      fnGetElement("start-Section-default"),
      fnGetElement("Section-default-cont")
      ));

      // ***************************************************
      // SectionRangeProduction
      // ***************************************************
      fnGetNonTerminalElement("Section-range").AddProduction(CreateProduction(   // -
      fnGetElement("desc-from-Section").AsOptional(GrammarParsingResult.Empty),
      fnGetElement("Section-asc")
      ));

      // ***************************************************
      // SectionWordEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("SectionWord-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("XWord-Y-separator"),
      fnGetElement("Section-ending-asc")
      ));

      // ***************************************************
      // DescrementedFromSectionWordEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("desc-from-SectionWord-ending").AddProduction(CreateProduction(   // -
      fnGetElement("end-TextNumber-default"),
      fnGetElement("X-YWord-separator")
      ));

      // ***************************************************
      // SectionWordEndingAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("SectionWord-ending-asc").AddProduction(CreateProduction(   // -
      fnGetElement("SectionWord-default"),
      fnGetElement("SectionWord-default-ending-cont")
      ));

      // ***************************************************
      // SectionWordEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("SectionWord-ending").AddProduction(CreateProduction(   // -
      fnGetElement("desc-from-SectionWord-ending").AsOptional(GrammarParsingResult.Empty),
      fnGetElement("SectionWord-ending-asc")
      ));

      // ***************************************************
      // SectionWordContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("SectionWord-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("XWord-Y-separator"),
      fnGetElement("Section-asc")
      ));

      // ***************************************************
      // DescrementedFromSectionWordProduction
      // ***************************************************
      fnGetNonTerminalElement("desc-from-SectionWord").AddProduction(CreateProduction(   // -
      fnGetElement("start-TextNumber-default"),
      fnGetElement("X-YWord-separator")
      ));

      // ***************************************************
      // SectionWordAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("SectionWord-asc").AddProduction(CreateProduction(   // -
      fnGetElement("SectionWord-default"),
      fnGetElement("SectionWord-default-cont")
      ));

      // ***************************************************
      // SectionWordRangeProduction
      // ***************************************************
      fnGetNonTerminalElement("SectionWord-range").AddProduction(CreateProduction(   // -
      fnGetElement("desc-from-SectionWord").AsOptional(GrammarParsingResult.Empty),
      fnGetElement("SectionWord-asc")
      ));

      // ***************************************************
      // NextTextLetterProduction
      // ***************************************************
      fnGetNonTerminalElement("next-TextLetter").AddProduction(CreateProduction(   // -
      fnGetElement("anchored-range") // <anchored-range>
      ));

      // ***************************************************
      // MoreTextLetterEndingProduction
      // ***************************************************
      if (parseType != ParseType.None)
      {
        // After a separator, a letter-level list accepts only an anchored-range. The next item
        // must again begin with a section word, a text letter optionally preceded by its text
        // number, or a title. These productions are absent when parseType is None.
        fnGetNonTerminalElement("more-TextLetter-ending").AddProduction(CreateProduction(   // -
        fnGetElement("list-separator"),
        fnGetElement("next-TextLetter").Transform(GrammarParsingResult.AsNext)
        ));
      }
      // Added for every parse type and wrapped in AsOptional, so a letter ending need not be
      // followed by anything.
      fnGetNonTerminalElement("more-TextLetter-ending").AddProduction(CreateProduction(   // -
      fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) // { - }
      ));

      // ***************************************************
      // TextLetterEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("more-TextLetter-ending").AsOptional(GrammarParsingResult.Empty) // <more-TextLetter-ending>
      ));

      // ***************************************************
      // TextLetterDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("TextLetter-ending-cont") // <TextLetter-ending-cont>
      ));

      // ***************************************************
      // TextLetterDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-Y-separator"),
      fnGetElement("Section-ending-asc")
      ));

      // ***************************************************
      // TextLetterDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-YWord-separator"),
      fnGetElement("SectionWord-ending-asc")
      ));

      // ***************************************************
      // DescrementedFromTextLetterEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("desc-from-TextLetter-ending").AddProduction(CreateProduction(   // -
      fnGetElement("end-TextNumber-default"),
      fnGetElement("X-TextLetter-separator")
      ));

      // ***************************************************
      // TextLetterEndingAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-ending-asc").AddProduction(CreateProduction(   // -
      fnGetElement("end-TextLetter-default"),
      fnGetElement("TextLetter-default-ending-cont")
      ));

      // ***************************************************
      // TextLetterEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-ending").AddProduction(CreateProduction(   // -
      fnGetElement("desc-from-TextLetter-ending").AsOptional(GrammarParsingResult.Empty),
      fnGetElement("TextLetter-ending-asc")
      ));

      // ***************************************************
      // MoreTextLetterProduction
      // ***************************************************
      if (parseType != ParseType.None)
      {
        // List continuation after a starting letter, offered only when parseType is not None; the
        // next item is again limited to next-TextLetter, that is an anchored-range.
        fnGetNonTerminalElement("more-TextLetter").AddProduction(CreateProduction(   // -
        fnGetElement("list-separator"),
        fnGetElement("next-TextLetter").Transform(GrammarParsingResult.AsNext)
        ));
      }
      // Apart from a list, the only continuation after a starting letter is a dash and an anchored
      // ending; this level has no plain ending alternative of its own. So 12b-c closes through
      // TextLetter-ending inside anchored-ending, and the c becomes end-field2.
      fnGetNonTerminalElement("more-TextLetter").AddProduction(CreateProduction(   // -
      fnGetElement("range-separator"),
      fnGetElement("anchored-ending")
      ));

      // ***************************************************
      // TextLetterContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-cont").AddProduction(CreateProduction(   // -
      fnGetElement("more-TextLetter").AsOptional(GrammarParsingResult.Empty) // <more-TextLetter>
      ));

      // ***************************************************
      // TextLetterDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("TextLetter-cont") // <TextLetter-cont>
      ));

      // ***************************************************
      // TextLetterDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-Y-separator"),
      fnGetElement("Section-asc")
      ));

      // ***************************************************
      // TextLetterDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-YWord-separator"),
      fnGetElement("SectionWord-asc")
      ));

      // ***************************************************
      // DescrementedFromTextLetterProduction
      // ***************************************************
      fnGetNonTerminalElement("desc-from-TextLetter").AddProduction(CreateProduction(   // -
      fnGetElement("start-TextNumber-default"),
      fnGetElement("X-TextLetter-separator")
      ));

      // ***************************************************
      // TextLetterAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-asc").AddProduction(CreateProduction(   // -
      fnGetElement("start-TextLetter-default"),
      fnGetElement("TextLetter-default-cont")
      ));

      // ***************************************************
      // TextLetterRangeProduction
      // ***************************************************
      fnGetNonTerminalElement("TextLetter-range").AddProduction(CreateProduction(   // -
      fnGetElement("desc-from-TextLetter").AsOptional(GrammarParsingResult.Empty),
      fnGetElement("TextLetter-asc")
      ));

      // ***************************************************
      // NextTextNumberProduction
      // ***************************************************
      fnGetNonTerminalElement("next-TextNumber").AddProduction(CreateProduction(   // -
      fnGetElement("anchored-range") // <anchored-range>
      ));
      // Besides anchored ranges, an item after a text-number list separator may be a fresh
      // TextNumber-range, so 12; 14 lists two text numbers.
      fnGetNonTerminalElement("next-TextNumber").AddProduction(CreateProduction(   // -
      fnGetElement("TextNumber-range") // <TextNumber-range>
      ));

      // ***************************************************
      // MoreTextNumberEndingProduction
      // ***************************************************
      if (parseType != ParseType.None)
      {
        // List continuation after an ending text number, present only when parseType is not None.
        // With it, 10-12; 14 parses as the range 10 to 12 followed by another reference to text
        // 14.
        fnGetNonTerminalElement("more-TextNumber-ending").AddProduction(CreateProduction(   // -
        fnGetElement("list-separator"),
        fnGetElement("next-TextNumber").Transform(GrammarParsingResult.AsNext)
        ));
      }
      // Always added and wrapped in AsOptional, so an ending text number may close the reference
      // with nothing after it.
      fnGetNonTerminalElement("more-TextNumber-ending").AddProduction(CreateProduction(   // -
      fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) // { - }
      ));

      // ***************************************************
      // TextNumberEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("more-TextNumber-ending").AsOptional(GrammarParsingResult.Empty) // <more-TextNumber-ending>
      ));

      // ***************************************************
      // TextNumberDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("TextNumber-ending-cont") // <TextNumber-ending-cont>
      ));

      // ***************************************************
      // TextNumberDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-Y-separator"),
      fnGetElement("Section-ending-asc")
      ));

      // ***************************************************
      // TextNumberDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-YWord-separator"),
      fnGetElement("SectionWord-ending-asc")
      ));

      // ***************************************************
      // TextNumberDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-TextLetter-separator"),
      fnGetElement("TextLetter-ending-asc")
      ));

      // ***************************************************
      // TextNumberEndingAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-ending-asc").AddProduction(CreateProduction(   // -
      fnGetElement("end-TextNumber-default"),
      fnGetElement("TextNumber-default-ending-cont")
      ));

      // ***************************************************
      // TextNumberEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-ending").AddProduction(CreateProduction(   // -
      fnGetElement("TextNumber-ending-asc") // <TextNumber-ending-asc>
      ));

      // ***************************************************
      // MoreTextNumberProduction
      // ***************************************************
      if (parseType != ParseType.None)
      {
        // Starts a list straight after the first text number when parseType is not None, for
        // example the 14 in 12; 14.
        fnGetNonTerminalElement("more-TextNumber").AddProduction(CreateProduction(   // -
        fnGetElement("list-separator"),
        fnGetElement("next-TextNumber").Transform(GrammarParsingResult.AsNext)
        ));
      }
      // A dash and then an anchored ending let a text-number range end inside a lower level or at
      // a titled number. For instance, 12-13b can be reached through TextLetter-ending, with 13 as
      // end-field1 and b as end-field2.
      fnGetNonTerminalElement("more-TextNumber").AddProduction(CreateProduction(   // -
      fnGetElement("range-separator"),
      fnGetElement("anchored-ending")
      ));
      // A dash and then a TextNumber-ending, which sets end-field1 and may descend through
      // TextNumber-default-ending-cont to an end section, section word or letter. In 10-12:4, 12
      // becomes end-field1 and 4 becomes end-field3.
      fnGetNonTerminalElement("more-TextNumber").AddProduction(CreateProduction(   // -
      fnGetElement("range-separator"),
      fnGetElement("TextNumber-ending")
      ));

      // ***************************************************
      // TextNumberContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-cont").AddProduction(CreateProduction(   // -
      fnGetElement("more-TextNumber").AsOptional(GrammarParsingResult.Empty) // <more-TextNumber>
      ));

      // ***************************************************
      // TextNumberDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("TextNumber-cont") // <TextNumber-cont>
      ));

      // ***************************************************
      // TextNumberDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-Y-separator"),
      fnGetElement("Section-asc")
      ));

      // ***************************************************
      // TextNumberDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-YWord-separator"),
      fnGetElement("SectionWord-asc")
      ));

      // ***************************************************
      // TextNumberDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-TextLetter-separator"),
      fnGetElement("TextLetter-asc")
      ));

      // ***************************************************
      // TextNumberAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-asc").AddProduction(CreateProduction(   // -
      fnGetElement("start-TextNumber-default"),
      fnGetElement("TextNumber-default-cont")
      ));

      // ***************************************************
      // TextNumberRangeProduction
      // ***************************************************
      fnGetNonTerminalElement("TextNumber-range").AddProduction(CreateProduction(   // -
      fnGetElement("TextNumber-asc") // <TextNumber-asc>
      ));

      // ***************************************************
      // TitleDefaultEndingContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("Title-default-ending-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-YWord-separator"),
      fnGetElement("TextNumber-ending-asc")
      ));

      // ***************************************************
      // TitleEndingAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("Title-ending-asc").AddProduction(CreateProduction(   // -
      fnGetElement("Title-default"),
      fnGetElement("Title-default-ending-cont")
      ));

      // ***************************************************
      // TitleEndingProduction
      // ***************************************************
      fnGetNonTerminalElement("Title-ending").AddProduction(CreateProduction(   // -
      fnGetElement("Title-ending-asc") // <Title-ending-asc>
      ));

      // ***************************************************
      // TitleDefaultContinuationProduction
      // ***************************************************
      fnGetNonTerminalElement("Title-default-cont").AddProduction(CreateProduction(   // -
      fnGetElement("X-YWord-separator"),
      fnGetElement("TextNumber-asc")
      ));

      // ***************************************************
      // TitleAscendingProduction
      // ***************************************************
      fnGetNonTerminalElement("Title-asc").AddProduction(CreateProduction(   // -
      fnGetElement("Title-default"),
      fnGetElement("Title-default-cont")
      ));

      // ***************************************************
      // TitleRangeProduction
      // ***************************************************
      fnGetNonTerminalElement("Title-range").AddProduction(CreateProduction(   // -
      fnGetElement("Title-asc") // <Title-asc>
      ));

      // ***************************************************
      // Detect
      // ***************************************************
      var prod1 = CreateProduction(parseType, 80, 80, null, fnGetElement("TextNumber-range"));
      // CreateProduction with the parse type, two numeric arguments and null is checked for a null
      // result. Only a non-null production is added, and without it detect matches only the
      // title-anchored alternative below.
      if (prod1 != null)
      {
        // This alternative lets detect find bare text-number references, their ranges and their
        // lower levels with no title in front.
        fnGetNonTerminalElement("detect").AddProduction(prod1);
      }

      // fallback for single Titles
      fnGetNonTerminalElement("detect").AddProduction(CreateProduction(
                                                          fnGetElement("external-anchored-range")
                                                      ));
      // ***************************************************
      // ParseNone
      // ***************************************************
      fnGetNonTerminalElement("parse-none").AddProduction(CreateProduction(   // -
      fnGetElement("detect") // <detect>
      ));

      // ***************************************************
      // ParseDataType
      // ***************************************************
      fnGetNonTerminalElement("parse-data-type").AddProduction(CreateProduction(   // -
      fnGetElement("external-anchored-range") // <external-anchored-range>
      ));
      // parse-data-type accepts either a titled reference, added first, or a bare
      // TextNumber-range.
      fnGetNonTerminalElement("parse-data-type").AddProduction(CreateProduction(   // -
      fnGetElement("TextNumber-range") // <TextNumber-range>
      ));

      // ***************************************************
      // ParseLevel0Anchors
      // ***************************************************
      fnGetNonTerminalElement("parse-level0-anchors").AddProduction(CreateProduction(   // -
      fnGetElement("external-anchored-range") // <external-anchored-range>
      ));

      // ***************************************************
      // ParseLevel0
      // ***************************************************
      fnGetNonTerminalElement("parse-level0").AddProduction(CreateProduction(   // -
      fnGetElement("parse-level0-anchors") // <parse-level0-anchors>
      ));

      // ***************************************************
      // ParseLevel1Anchors
      // ***************************************************
      fnGetNonTerminalElement("parse-level1-anchors").AddProduction(CreateProduction(   // -
      fnGetElement("parse-level0-anchors") // <parse-level0-anchors>
      ));
      // Each level's anchors include the level below, so level 1 anchors accept titled references
      // and text-letter ranges, with the text number optional in front of the letter.
      fnGetNonTerminalElement("parse-level1-anchors").AddProduction(CreateProduction(   // -
      fnGetElement("TextLetter-range") // <TextLetter-range>
      ));

      // ***************************************************
      // ParseLevel1
      // ***************************************************
      fnGetNonTerminalElement("parse-level1").AddProduction(CreateProduction(   // -
      fnGetElement("parse-level1-anchors") // <parse-level1-anchors>
      ));
      // parse-level1 also takes a bare TextNumber-range in addition to its anchors.
      fnGetNonTerminalElement("parse-level1").AddProduction(CreateProduction(   // -
      fnGetElement("TextNumber-range") // <TextNumber-range>
      ));

      // ***************************************************
      // ParseLevel2Anchors
      // ***************************************************
      fnGetNonTerminalElement("parse-level2-anchors").AddProduction(CreateProduction(   // -
      fnGetElement("parse-level1-anchors") // <parse-level1-anchors>
      ));
      // Level 2 anchors add section-word ranges to the level 1 anchors, and parse-level2 is built
      // from these anchors alone.
      fnGetNonTerminalElement("parse-level2-anchors").AddProduction(CreateProduction(   // -
      fnGetElement("SectionWord-range") // <SectionWord-range>
      ));

      // ***************************************************
      // ParseLevel2
      // ***************************************************
      fnGetNonTerminalElement("parse-level2").AddProduction(CreateProduction(   // -
      fnGetElement("parse-level2-anchors") // <parse-level2-anchors>
      ));

      // ***************************************************
      // ParseLevel3Anchors
      // ***************************************************
      // from parse-level2
      fnGetNonTerminalElement("parse-level3-anchors").AddProduction(CreateProduction(   // -
      fnGetElement("parse-level2-anchors") // <parse-level2-anchors>
      ));

      // ***************************************************
      // ParseLevel3 
      // ***************************************************
      fnGetNonTerminalElement("parse-level3").AddProduction(CreateProduction(   // -
      fnGetElement("parse-level3-anchors") // <parse-level3-anchors>
      ));
      // parse-level3 adds a plain Section-range. Input that starts with a section number, or with
      // a text number and an X-Y separator, is then accepted at this level.
      fnGetNonTerminalElement("parse-level3").AddProduction(CreateProduction(   // -
      fnGetElement("Section-range") // <Section-range>
      ));

      // The dictionary holds the fixed elements added directly, the two table elements, and every
      // NonTerminal created through fnGetElement, keyed by the names used above, including detect
      // and the parse-* entry rules.
      return dictElements;
    }
  }
}
