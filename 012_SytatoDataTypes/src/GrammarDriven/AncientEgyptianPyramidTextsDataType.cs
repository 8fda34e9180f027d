/*
 * Converts references made of up to four numbers between a point and two text forms. The compact
 * form is read and written by PointValuesFromStringData and PointToStringData: the first two
 * numbers are decimal digits, the last two are lower-case alphabetic numerals, and the parts are
 * joined by dots. GenerateGrammar builds named grammar elements for reading free text, including
 * lists and ranges. In that grammar, values tagged start-field1..4 or end-field1..4 come from the
 * Pyramid table, Arabic text numbers, lower-case sub-text letters and the Variant table.
 * StartHierarchy and EndHierarchy give those field names in the point's value order.
 */
namespace Sytato.DataTypes.GrammarDriven
{
  using global::Sytato.DataTypes.Grammar;
  using global::Sytato.Globalization;
  using global::Sytato.Utility;
  using global::Sytato.Utility.Numerals;
  using global::Sytato.Utility.With;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;

  /// <summary>
  /// A grammar-driven data type whose points hold four levels: pyramid, text, sub-text and variant,
  /// taken in the order of the field names in StartHierarchy and EndHierarchy.
  /// </summary>
  public sealed class AncientEgyptianPyramidTextsDataType : GrammarDrivenDataTypeBase
  {
    /// <summary>
    /// Anchored to the whole string: one or two dot-separated numbers, then up to two single
    /// letters, the first of which may be 0 for no sub-text. IgnoreCase accepts upper-case letters
    /// too, and ExplicitCapture keeps the unnamed nesting groups from capturing.
    /// </summary>
    private static readonly Regex s_reAeptDataTypeReference = new Regex(
      @"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[a-z]|0)(\.(?'segment4'[a-z]))?)?)?$",
      RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
      );

    /// <summary>
    /// Builds the compact form from however many values the point holds, so the depth of the string
    /// follows the value count. For example, [12, 3, 2] becomes "12.3." followed by the lower-case
    /// letter form of 2, and [12] becomes "12".
    /// </summary>
    protected override string PointToStringData(NumericHierarchyReferencePoint point)
    {
      var sb = new StringBuilder();
      var values = point.Values;
      int count = values.Count;
      // A point with no values produces an empty string.
      if (count > 0)
      {
        sb.Append(values[0].ToString());
        if (count > 1)
        {
          sb.Append(".");
          sb.Append(values[1].ToString());
          if (count > 2)
          {
            int nValue = values[2];
            // A zero sub-text means none, and its dot and letter are left out. So [12, 3, 0, 22]
            // is written as "12.3." followed by the letter for 22, with only the variant letter
            // after the text number. Before any other variant the zero is written, as in
            // "12.3.0.a", since a lone letter other than v reads back as the sub-text.
            if (nValue != 0)
            {
              sb.Append(".");
              sb.Append(AlphabeticNumerals.ToLowerCaseString(nValue));
            }
            else if (count > 3 && values[3] != 22)
              sb.Append(".0");
            // Any fourth value is appended after its own dot, whether or not a sub-text was
            // written. So [12, 3, 0, 5] becomes "12.3.0." followed by the letter form of 5.
            if (count > 3)
            {
              sb.Append(".");
              sb.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
            }
          }
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Parses the compact form back into point values, the inverse of PointToStringData, and throws
    /// FormatException when the whole string does not match the pattern.
    /// </summary>
    protected override int[] PointValuesFromStringData(StringSegment segData)
    {
      // All four slots start at zero, so any segment the string leaves out stays zero until the
      // trailing zeros are trimmed at the end.
      var nValues = new int[4];

      Match match = s_reAeptDataTypeReference.Match(segData.ToString());
      if (!match.Success)
      {
        throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
      }

      Group group1 = match.Groups["segment1"];

      if (group1.Success)
      {
        // Digit runs too long for int make int.Parse throw OverflowException rather than the
        // FormatException thrown above.
        nValues[0] = int.Parse(group1.Value);

        Group group2 = match.Groups["segment2"];

        if (group2.Success)
        {
          // Each deeper group is checked only inside the one above it, which matches the nesting
          // of the optional groups in the pattern.
          nValues[1] = int.Parse(group2.Value);

          Group group3 = match.Groups["segment3"];

          if (group3.Success)
          {
            int nValue = AlphabeticNumerals.ToInteger(group3.Value);

            // A lone letter whose alphabetic value is 22 is read as a variant rather than a
            // sub-text: field 3 stays zero and the value goes to field 4. This matches
            // PointToStringData, which omits a zero sub-text before the variant 22 and so writes
            // such a point with a single letter after the text number. A 0 reads as sub-text 0.
            if (nValue != 22 || match.Groups["segment4"].Success)
            {
              nValues[2] = nValue;

              Group group4 = match.Groups["segment4"];

              if (group4.Success)
              {
                nValues[3] = AlphabeticNumerals.ToInteger(group4.Value);
              }
            }
            else
            {
              nValues[2] = 0;
              nValues[3] = nValue;
            }
          }
        }
      }

      // Only trailing zeros are dropped, so "12.3" yields [12, 3] and "12.0" yields [12], while an
      // inner zero survives, as in [12, 3, 0, n] for "12.3.0." plus a letter.
      return nValues.TrimEndWhere(nValue => nValue == 0).ToArray();
    }

    public AncientEgyptianPyramidTextsDataType(string strName)
      : base(strName)
    {
    }

    /// <summary>
    /// Field names in point value order. The grammar tags parsed numbers with exactly these names
    /// through GrammarParsingResult.AsField, so the two lists must stay in step.
    /// </summary>
    protected override string[] StartHierarchy
    {
      get
      {
        return new[] { "start-field1", "start-field2", "start-field3", "start-field4" };
      }
    }

    /// <summary>
    /// End-of-range counterparts of StartHierarchy, in the same order and tagged in the same way by
    /// the ending rules.
    /// </summary>
    protected override string[] EndHierarchy
    {
      get
      {
        return new[] { "end-field1", "end-field2", "end-field3", "end-field4" };
      }
    }

    /// <summary>
    /// Constructs the type and calls Initialize before handing it out, so callers get a type that
    /// is ready to use.
    /// </summary>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
      var dataType = new AncientEgyptianPyramidTextsDataType(strName);
      dataType.Initialize();
      return dataType;
    }

    /// <summary>
    /// Builds a table of named grammar elements for one culture and parse type. Each level (Title,
    /// Pyramid, Text, SubText, Variant) has a start form ("-asc"/"-range") and an end form
    /// ("-ending") built the same way. After a level's own value, its continuation either adds more
    /// items or descends to a lower level.
    /// </summary>
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
      var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

      // Looks up an element by name and creates an empty NonTerminal on first use. Later lookups
      // return the same instance, so a name can be referenced before its productions are added
      // further down.
      Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
        delegate(string str)
        {
          return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
        };

      Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
        delegate(string str)
        {
          return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
        };

      // These preset entries must be stored before fnGetElement is first called with their names;
      // otherwise an empty NonTerminal would be created under the same key.
      dictElements["ws"] = Whitespace;

      dictElements["upper-roman"] = UpperRomanNumber;
      dictElements["lower-roman"] = LowerRomanNumber;
      dictElements["arabic"] = ArabicNumber;
      dictElements["upper-letter"] = UpperLetterNumber;
      dictElements["lower-letter"] = LowerLetterNumber;

      // Reads a number with a thousands comma. For example, "1,234" gives list[0] = 1 and list[2]
      // = 234, so 1 * 1000 + 234 = 1234. list[1] is the comma and is used only for the
      // concatenated original text.
      dictElements["long-arabic"] = new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
      {
        nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
          list =>
          new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
          {
            NumberStyle = NumberStyle.Arabic,
            NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue,
          },
          new Terminal<string, GrammarParsingResult>(
            str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str), },
            str => Regex.IsMatch(str, "[0-9]{1,2}")),
          MatchString(",", culture, parseType),
          new Terminal<string, GrammarParsingResult>(
            str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str), },
            str => Regex.IsMatch(str, "[0-9]{3}"))));
      });

      // Each table-backed element is built from a named title table for this culture and parse
      // type.
      dictElements["Title-table"] = ValuesFromTitleTable(culture, parseType, "Title-table", "title");
      dictElements["Pyramid-table"] = ValuesFromTitleTable(culture, parseType, "Pyramid-table", "pyramid");
      dictElements["Variant-table"] = ValuesFromTitleTable(culture, parseType, "Variant-table", "variant");

      // Accepts any Unicode dash punctuation character (\p{Pd}), with optional whitespace on both
      // sides.
      fnGetNonTerminal("dash").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchRegex(@"\p{Pd}"),
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

      // Whitespace before the semicolon is optional but whitespace after it is required; the comma
      // rule below follows the same layout.
      fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchString(";", culture, parseType),
        fnGetElement("ws")));

      fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchString(",", culture, parseType),
        fnGetElement("ws")));

      fnGetNonTerminal("optional-ws").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

      // The leaf rules below tag a parsed value with the field it fills: start-fields for the
      // first point of a range, end-fields for the point after a range separator.
      fnGetNonTerminal("end-Variant-default").AddProduction(CreateProduction(
        fnGetElement("Variant-table").Transform(GrammarParsingResult.AsField("end-field4"))));
      fnGetNonTerminal("start-Variant-default").AddProduction(CreateProduction(
        fnGetElement("Variant-table").Transform(GrammarParsingResult.AsField("start-field4"))));

      // Sub-texts are read only as lower-case letters and texts only as Arabic numerals, matching
      // the compact string form.
      fnGetNonTerminal("end-SubText-default").AddProduction(CreateProduction(
        fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3"))));
      fnGetNonTerminal("start-SubText-default").AddProduction(CreateProduction(
        fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3"))));

      fnGetNonTerminal("end-Text-default").AddProduction(CreateProduction(
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))));
      fnGetNonTerminal("start-Text-default").AddProduction(CreateProduction(
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

      fnGetNonTerminal("end-Pyramid-default").AddProduction(CreateProduction(
        fnGetElement("Pyramid-table").Transform(GrammarParsingResult.AsField("end-field1"))));
      fnGetNonTerminal("start-Pyramid-default").AddProduction(CreateProduction(
        fnGetElement("Pyramid-table").Transform(GrammarParsingResult.AsField("start-field1"))));

      // The Title value is not tagged with a field here, unlike the four lower levels.
      fnGetNonTerminal("Title-default").AddProduction(CreateProduction(
        fnGetElement("Title-table")));

      // Two alternatives: a list item may follow a semicolon or a comma.
      fnGetNonTerminal("list-separator").AddProduction(CreateProduction(
        fnGetElement("semicolon-ws")));

      fnGetNonTerminal("list-separator").AddProduction(CreateProduction(
        fnGetElement("comma-ws")));

      fnGetNonTerminal("range-separator").AddProduction(CreateProduction(
        fnGetElement("dash")));

      // Optional whitespace, so a sub-text or variant may follow its parent either directly or
      // after spaces.
      fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(
        fnGetElement("optional-ws")));

      fnGetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(
        fnGetElement("ws")));

      // Whitespace or a comma-whitespace separator lies between a Title and its pyramid, and
      // between a pyramid and its text.
      fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(
        fnGetElement("ws")));

      fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(
        fnGetElement("comma-ws")));

      // A range may end at any of the four lower levels, which lets "start - end" stop at a
      // shallower or deeper level than the start.
      fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
        fnGetElement("Variant-ending")));
      fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
        fnGetElement("SubText-ending")));
      fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
        fnGetElement("Text-ending")));
      fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
        fnGetElement("Pyramid-ending")));

      fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(
        fnGetElement("Variant-range")));
      fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(
        fnGetElement("SubText-range")));
      fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(
        fnGetElement("Text-range")));
      fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(
        fnGetElement("Pyramid-range")));

      // The external anchor is the Title level, kept apart from the four internal levels.
      fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(
          fnGetElement("Title-ending")));

      fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(
        fnGetElement("Title-range")));

      fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(
        fnGetElement("internal-anchored-ending")));

      fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(
        fnGetElement("external-anchored-ending")));

      fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(
        fnGetElement("internal-anchored-range")));

      fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(
        fnGetElement("external-anchored-range")));

      // After a list separator, the next item may start at any level, Title included, since it
      // reuses anchored-range.
      fnGetNonTerminal("next-Variant").AddProduction(CreateProduction(
        fnGetElement("anchored-range")));

      // List continuations are added only when not detecting references, so detection matches a
      // single point or range but never a list. The same guard recurs at every level.
      if (parseType != ParseType.DetectReference)
      {
        fnGetNonTerminal("more-Variant-ending").AddProduction(CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Variant").Transform(GrammarParsingResult.AsNext)));
      }

      // Because the element is optional, an ending with no list after it still matches and yields
      // an empty result.
      fnGetNonTerminal("more-Variant-ending").AddProduction(CreateProduction(
        fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("Variant-ending-cont").AddProduction(CreateProduction(
        fnGetElement("more-Variant-ending").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("Variant-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("Variant-ending-cont")));

      // The variant is the lowest level, so its ending continues only with a list and never
      // descends further.
      fnGetNonTerminal("Variant-ending-asc").AddProduction(CreateProduction(
        fnGetElement("end-Variant-default"),
        fnGetElement("Variant-default-ending-cont")));

      fnGetNonTerminal("Variant-ending").AddProduction(CreateProduction(
        fnGetElement("Variant-ending-asc")));

      if (parseType != ParseType.DetectReference)
      {
        fnGetNonTerminal("more-Variant").AddProduction(CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Variant").Transform(GrammarParsingResult.AsNext)));
      }

      // A range: a dash followed by an ending anchored at any level, with its values tagged as
      // end-fields.
      fnGetNonTerminal("more-Variant").AddProduction(CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")));

      // Optional, so a single variant with nothing after it is complete.
      fnGetNonTerminal("Variant-cont").AddProduction(CreateProduction(
        fnGetElement("more-Variant").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("Variant-default-cont").AddProduction(CreateProduction(
        fnGetElement("Variant-cont")));

      fnGetNonTerminal("Variant-asc").AddProduction(CreateProduction(
        fnGetElement("start-Variant-default"),
        fnGetElement("Variant-default-cont")));

      fnGetNonTerminal("Variant-range").AddProduction(CreateProduction(
        fnGetElement("Variant-asc")));

      fnGetNonTerminal("next-SubText").AddProduction(CreateProduction(
        fnGetElement("anchored-range")));

      if (parseType != ParseType.DetectReference)
      {
        fnGetNonTerminal("more-SubText-ending").AddProduction(CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-SubText").Transform(GrammarParsingResult.AsNext)));
      }

      fnGetNonTerminal("more-SubText-ending").AddProduction(CreateProduction(
        fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("SubText-ending-cont").AddProduction(CreateProduction(
        fnGetElement("more-SubText-ending").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("SubText-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("SubText-ending-cont")));

      // The second alternative descends: a sub-text ending may carry a variant right after it,
      // joined by optional whitespace.
      fnGetNonTerminal("SubText-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("X-Y-separator"),
        fnGetElement("Variant-ending-asc")));

      fnGetNonTerminal("SubText-ending-asc").AddProduction(CreateProduction(
        fnGetElement("end-SubText-default"),
        fnGetElement("SubText-default-ending-cont")));

      fnGetNonTerminal("SubText-ending").AddProduction(CreateProduction(
        fnGetElement("SubText-ending-asc")));

      if (parseType != ParseType.DetectReference)
      {
        fnGetNonTerminal("more-SubText").AddProduction(CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-SubText").Transform(GrammarParsingResult.AsNext)));
      }

      fnGetNonTerminal("more-SubText").AddProduction(CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")));

      fnGetNonTerminal("SubText-cont").AddProduction(CreateProduction(
        fnGetElement("more-SubText").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("SubText-default-cont").AddProduction(CreateProduction(
        fnGetElement("SubText-cont")));

      // Same descent for the start form: sub-text, optional whitespace, then a variant and its own
      // continuation.
      fnGetNonTerminal("SubText-default-cont").AddProduction(CreateProduction(
        fnGetElement("X-Y-separator"),
        fnGetElement("Variant-asc")));

      fnGetNonTerminal("SubText-asc").AddProduction(CreateProduction(
        fnGetElement("start-SubText-default"),
        fnGetElement("SubText-default-cont")));

      fnGetNonTerminal("SubText-range").AddProduction(CreateProduction(
        fnGetElement("SubText-asc")));

      fnGetNonTerminal("next-Text").AddProduction(CreateProduction(
        fnGetElement("anchored-range")));

      if (parseType != ParseType.DetectReference)
      {
        fnGetNonTerminal("more-Text-ending").AddProduction(CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)));
      }

      fnGetNonTerminal("more-Text-ending").AddProduction(CreateProduction(
        fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("Text-ending-cont").AddProduction(CreateProduction(
        fnGetElement("more-Text-ending").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("Text-ending-cont")));

      // A text number may be followed directly by a variant ending with no separator, skipping the
      // sub-text level.
      fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("Variant-ending-asc")));

      // Or by a sub-text ending after optional whitespace, which may itself descend to a variant.
      fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("X-Y-separator"),
        fnGetElement("SubText-ending-asc")));

      fnGetNonTerminal("Text-ending-asc").AddProduction(CreateProduction(
        fnGetElement("end-Text-default"),
        fnGetElement("Text-default-ending-cont")));

      fnGetNonTerminal("Text-ending").AddProduction(CreateProduction(
        fnGetElement("Text-ending-asc")));

      if (parseType != ParseType.DetectReference)
      {
        fnGetNonTerminal("more-Text").AddProduction(CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)));
      }

      fnGetNonTerminal("more-Text").AddProduction(CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")));

      fnGetNonTerminal("Text-cont").AddProduction(CreateProduction(
        fnGetElement("more-Text").AsOptional(GrammarParsingResult.Empty)));

      fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
        fnGetElement("Text-cont")));

      // The start forms mirror the endings: a text can continue with a list or range, a variant,
      // or a sub-text.
      fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
        fnGetElement("Variant-asc")));

      fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
        fnGetElement("X-Y-separator"),
        fnGetElement("SubText-asc")));

      fnGetNonTerminal("Text-asc").AddProduction(CreateProduction(
        fnGetElement("start-Text-default"),
        fnGetElement("Text-default-cont")));

      fnGetNonTerminal("Text-range").AddProduction(CreateProduction(
        fnGetElement("Text-asc")));

      fnGetNonTerminal("next-Pyramid").AddProduction(CreateProduction(
        fnGetElement("anchored-range")));

      if (parseType != ParseType.DetectReference)
      {
        fnGetNonTerminal("more-Pyramid-ending").AddProduction(CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Pyramid").Transform(GrammarParsingResult.AsNext)));
      }

      fnGetNonTerminal("more-Pyramid-ending").AddProduction(CreateProduction(
        fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

      // This CreateProduction overload takes the parse type and may return null, in which case
      // Pyramid-ending-cont gets no production from it; the check below guards that.
      var pyramidEndingCont = CreateProduction(parseType, null, 0,
        null,
        fnGetElement("more-Pyramid-ending").AsOptional(GrammarParsingResult.Empty));

      if (pyramidEndingCont != null)
      {
        fnGetNonTerminal("Pyramid-ending-cont").AddProduction(pyramidEndingCont);
      }

      fnGetNonTerminal("Pyramid-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("Pyramid-ending-cont")));

      // A pyramid descends to a text ending only through whitespace or a comma, never by direct
      // adjacency.
      fnGetNonTerminal("Pyramid-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("X-YWord-separator"),
        fnGetElement("Text-ending-asc")));

      fnGetNonTerminal("Pyramid-ending-asc").AddProduction(CreateProduction(
        fnGetElement("end-Pyramid-default"),
        fnGetElement("Pyramid-default-ending-cont")));

      fnGetNonTerminal("Pyramid-ending").AddProduction(CreateProduction(
        fnGetElement("Pyramid-ending-asc")));

      if (parseType != ParseType.DetectReference)
      {
        fnGetNonTerminal("more-Pyramid").AddProduction(CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-Pyramid").Transform(GrammarParsingResult.AsNext)));
      }

      fnGetNonTerminal("more-Pyramid").AddProduction(CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")));

      // Same conditional construction for the start-side continuation of a pyramid.
      var pyramidCont = CreateProduction(parseType, null, 0,
        null,
        fnGetElement("more-Pyramid").AsOptional(GrammarParsingResult.Empty));

      if (pyramidCont != null)
      {
        fnGetNonTerminal("Pyramid-cont").AddProduction(pyramidCont);
      }

      fnGetNonTerminal("Pyramid-default-cont").AddProduction(CreateProduction(
        fnGetElement("Pyramid-cont")));

      fnGetNonTerminal("Pyramid-default-cont").AddProduction(CreateProduction(
        fnGetElement("X-YWord-separator"),
        fnGetElement("Text-asc")));

      fnGetNonTerminal("Pyramid-asc").AddProduction(CreateProduction(
        fnGetElement("start-Pyramid-default"),
        fnGetElement("Pyramid-default-cont")));

      fnGetNonTerminal("Pyramid-range").AddProduction(CreateProduction(
        fnGetElement("Pyramid-asc")));

      // Title-default-ending-cont has only this production, so a Title ending must always go on to
      // a pyramid.
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(
        fnGetElement("X-YWord-separator"),
        fnGetElement("Pyramid-ending-asc")));

      fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(
        fnGetElement("Title-default"),
        fnGetElement("Title-default-ending-cont")));

      fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(
        fnGetElement("Title-ending-asc")));

      // Likewise a Title start must be followed by a pyramid; a Title alone never matches.
      fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(
        fnGetElement("X-YWord-separator"),
        fnGetElement("Pyramid-asc")));

      fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(
        fnGetElement("Title-default"),
        fnGetElement("Title-default-cont")));

      fnGetNonTerminal("Title-range").AddProduction(CreateProduction(
        fnGetElement("Title-asc")));

      // The pyramid-level alternative for detection exists only if this parse-type-dependent
      // overload returns a production.
      var anyParseType = CreateProduction(parseType, 80, 80,
        null,
        fnGetElement("Pyramid-range"));

      if (anyParseType != null)
      {
        fnGetNonTerminal("detect").AddProduction(anyParseType);
      }

      // Detection always accepts a Title-anchored range, whether or not the pyramid alternative
      // was created above.
      fnGetNonTerminal("detect").AddProduction(CreateProduction(
        fnGetElement("external-anchored-range")));

      // Parsing with no parse level falls back to the detection rules.
      fnGetNonTerminal("parse-none").AddProduction(CreateProduction(
        fnGetElement("detect")));

      // Parsing the data type itself accepts ranges that start at the Title or the Pyramid level.
      fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
        fnGetElement("external-anchored-range")));

      fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
        fnGetElement("Pyramid-range")));

      // Each parse-levelN-anchors includes the one below and adds one deeper starting level:
      // level0 starts at Title or Pyramid, level1 adds Text, level2 SubText and level3 Variant.
      fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(
        fnGetElement("external-anchored-range")));

      fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(
        fnGetElement("Pyramid-range")));

      fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(
        fnGetElement("parse-level0-anchors")));

      fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
        fnGetElement("parse-level0-anchors")));

      fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
        fnGetElement("Text-range")));

      fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(
        fnGetElement("parse-level1-anchors")));

      fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(
        fnGetElement("parse-level1-anchors")));

      fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(
        fnGetElement("SubText-range")));

      fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(
        fnGetElement("parse-level2-anchors")));

      fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(
        fnGetElement("parse-level2-anchors")));

      fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(
        fnGetElement("Variant-range")));

      fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(
        fnGetElement("parse-level3-anchors")));

      // Level 4 adds no new start level and accepts exactly what level 3 does, since there are
      // only four fields.
      fnGetNonTerminal("parse-level4-anchors").AddProduction(CreateProduction(
        fnGetElement("parse-level3-anchors")));

      fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(
        fnGetElement("parse-level4-anchors")));

      // The dictionary holds the preset elements and every NonTerminal created by name above,
      // including names that were only referenced.
      return dictElements;
    }
  }
}
