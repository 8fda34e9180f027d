/*
 * Defines a data type for references into a numbered hierarchy of up to four levels: a top
 * play-or-poem level, then act-like, scene-like and line levels, with word tables for titles and
 * for structural words such as act, scene, line, prologue, induction and epilogue. GenerateGrammar
 * builds a large set of named non-terminals whose number rules tag parsed values with start-fieldN
 * and end-fieldN names, the same names StartHierarchy and EndHierarchy list. PointToStringData and
 * PointValuesFromStringData turn stored points into a compact dot-separated string and back; a
 * second value of 6 is written as 'e' when the first value is below 38, and 'e' is read back as 6.
 * DeterminePointRenderCase extends the base render case with tags chosen from the first two
 * values. Instances come from Create, which runs Initialize after the constructor.
 */
namespace Sytato.DataTypes.GrammarDriven
{
  using Grammar;
  using Globalization;
  using Sytato.Utility;
  using Sytato.Utility.With;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Diagnostics.Contracts;
  using System.Globalization;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Xml.Linq;

  /// <summary>
  /// Sealed, so the grammar, serialization and render rules below are fixed for this type. Every
  /// override here works on NumericHierarchyReferencePoint values whose position 0 is the
  /// play-or-poem level (field1) and whose positions 1 to 3 are the deeper levels (field2 to
  /// field4).
  /// </summary>
  public sealed class ShakespeareDataType : GrammarDrivenDataTypeBase
  {
    /// <summary>
    /// Validates the stored reference format and names its parts. segment1 is one or more digits
    /// and is required; after it may come '.' plus either digits (segment2) or the letter e
    /// (epilogue); segment3 needs a second part before it, and segment4 needs segment3.
    /// ExplicitCapture stops the unnamed groups from capturing, so only the named groups are read.
    /// The ^ and $ anchors make the whole text match: '12', '12.e', '12.3.45' and '12.e.3' are
    /// accepted, while '12..3', 'e', '12.3.' and five segments are not.
    /// </summary>
    private static readonly Regex s_reShakespeareDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.((?'segment2'[0-9]+)|(?'epilogue'e))(\.(?'segment3'[0-9]+)(\.(?'segment4'[0-9]+))?)?)?$",
      RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

    /// <summary>
    /// Starts from the base render case string and appends tags derived from the first two values.
    /// Tags are appended with no separator. Examples: [40, 2] gives the base text plus
    /// 'poem-collection'; [39, 1] gives the base plus 'poem'; [12, 6] gives the base plus
    /// 'epilogue'; a one-value point gets the base text unchanged.
    /// </summary>
    protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
    {
      NumericHierarchyReferencePointValueCollection values = point.Values;
      // Read before the Count check, so the point is expected to carry at least one value.
      int level0 = values[0];
      // The base result is kept as the prefix. The later 'zero2' search looks at this prefix
      // together with anything appended so far.
      var stringBuilder = new StringBuilder(base.DeterminePointRenderCase(point));
      // Points with only a first value get no extra tags. Every test below depends on there being
      // a second level.
      if(values.Count > 1)
      {
        // Only first values 40, 42 and 44 count as poem collections.
        bool isPoemCollection = (level0 == 40) || (level0 == 42) || (level0 == 44);
        if(isPoemCollection)
        {
          stringBuilder.Append("poem-collection");
        }
        // Any other first value above 37 counts as a poem, for example 38, 39, 41 or 43. The
        // !isPoemCollection test keeps 40, 42 and 44 from getting both tags.
        bool isPoem = !isPoemCollection && (level0 > 37);
        if(isPoem)
        {
          stringBuilder.Append("poem");
        }
        // Only points whose first value is 37 or below can be tagged epilogue, and only when the
        // second value is 6. That is the value PointToStringData writes as 'e' and
        // PointValuesFromStringData reads from 'e'. Example: [12, 6, 3] gets 'epilogue', while
        // [39, 6] gets only 'poem'.
        if(!isPoem && !isPoemCollection && (values[1] == 6))
        {
          stringBuilder.Append("epilogue");
        }
        /* Include appropriate "ind" element to help reflect a "zero-level" induction in detecting outline */
        if(stringBuilder.ToString().Contains("zero2"))
        {
          // 'ind' is added only when the text built so far contains 'zero2' and the first value is
          // 5 or 11. Both values are below 38, so neither poem tag can be present alongside it.
          if((level0 == 5) || (level0 == 11))
          {
            stringBuilder.Append("ind");
          }
        }
      }
      // Returns the prefix together with whichever tags applied.
      return stringBuilder.ToString();
    }

    // Internal reference strings are 1-4 dot-separated segments, and may include e for intro/epilogue.
    protected override string PointToStringData(NumericHierarchyReferencePoint point)
    {
      // Builds the stored form one level at a time, and writes each later segment only when all
      // earlier ones were written. The output has zero to four segments, and values past the
      // fourth are not read. An empty point produces an empty string, which the pattern in
      // PointValuesFromStringData does not accept.
      var stringBuilder = new StringBuilder();
      NumericHierarchyReferencePointValueCollection values = point.Values;
      int numValues = values.Count;
      if(numValues > 0)
      {
        // InvariantCulture keeps the digits plain, with no group separators, so the regex can read
        // them back.
        stringBuilder.Append(values[0].ToString(CultureInfo.InvariantCulture)); // First value is always expressed (esp. for play and poem collection, where there is no secondary acts level)
        if(numValues > 1)
        {
          stringBuilder.Append(".");
          // A second value of 6 is written as 'e' only when the first value is below 38; for 38
          // and above it stays numeric. Examples: [12, 6, 3] becomes '12.e.3' and [40, 6] becomes
          // '40.6'. Both parse back to the same values, because the parser turns 'e' into 6 and
          // also accepts the digit.
          if((values[0] < 38) && (values[1] == 6))
          {
            stringBuilder.Append("e");
          }
          else
          {
            stringBuilder.Append(values[1].ToString(CultureInfo.InvariantCulture));
          }
          // Third and fourth values are always numeric. This matches the regex, where e can appear
          // only as the second segment.
          if(numValues > 2)
          {
            stringBuilder.Append(".");
            stringBuilder.Append(values[2].ToString(CultureInfo.InvariantCulture));
            if(numValues > 3)
            {
              stringBuilder.Append(".");
              stringBuilder.Append(values[3].ToString(CultureInfo.InvariantCulture));
            }
          }
        }
      }

      return stringBuilder.ToString();
    }

    /// <summary>
    /// Inverse of PointToStringData. It matches the text against s_reShakespeareDataTypeReference
    /// and converts each matched segment to an int in order. Example: '12.e.3' gives segment1 12,
    /// epilogue as 6 and segment3 3, so the result is [12, 6, 3]; '7' gives [7].
    /// </summary>
    protected override int[] PointValuesFromStringData(StringSegment segData)
    {
      // Internal reference strings are 1-4 dot-separated segments, and may include e for intro/epilogue.
      var list = new List<int>();

      // The pattern runs on segData.ToString(), and its ^ and $ anchors apply to that text.
      Match match = s_reShakespeareDataTypeReference.Match(segData.ToString());

      // Any text the pattern rejects, including an empty string, throws FormatException. The
      // message quotes segData.Owner.
      if(!match.Success)
      {
        throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
      }
      // A successful match always has segment1, since the pattern requires it.
      if(match.Groups["segment1"].Success)
      {
        // NumberStyles.None accepts only digits, which is all this group can hold. A digit run too
        // large for Int32 still makes Int32.Parse throw OverflowException.
        list.Add(Int32.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
      }
      // segment2 and epilogue are alternatives in the pattern, so at most one of these two blocks
      // adds a value. Whichever succeeds fills the list's second slot.
      if(match.Groups["segment2"].Success)
      {
        list.Add(Int32.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
      }
      if(match.Groups["epilogue"].Success)
      {
        // The letter e is stored as 6, the value PointToStringData turns back into 'e' when the
        // first value is below 38.
        list.Add(6);
      }
      // segment3 and segment4 can only succeed after the earlier segments did, so the list has no
      // gaps. Its length equals the number of dot-separated segments, from 1 to 4.
      if(match.Groups["segment3"].Success)
      {
        list.Add(Int32.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
      }
      if(match.Groups["segment4"].Success)
      {
        list.Add(Int32.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
      }

      // A new array is built on every call, and nothing is kept between calls.
      return list.ToArray();
    }

    /// <summary>
    /// Only forwards the name to the base and does not call Initialize; Create does that.
    /// </summary>
    public ShakespeareDataType(string strName)
    : base(strName)
    {
    }

    /// <summary>
    /// Field names for the start of a reference, one per level in order. field1 is the play-or-poem
    /// level, field2 holds acts, prologues, inductions, epilogues and poem numbers or poem lines,
    /// field3 holds scenes, act prologues and the lines below field2 elements, and field4 holds
    /// play lines. GenerateGrammar tags parsed numbers with these same strings through
    /// GrammarParsingResult.AsField, so a rename here must be matched there.
    /// </summary>
    protected override string[] StartHierarchy
    {
      get
      {
        // A new array on each get, so no caller can change an array that another caller holds.
        return new string[]
        {
          "start-field1",
          "start-field2",
          "start-field3",
          "start-field4",
        };
      }
    }

    /// <summary>
    /// End-of-range counterparts of StartHierarchy, in the same level order. The end-* number rules
    /// in GenerateGrammar tag range endings with these names; for example, the 50 that ends a play
    /// line range is tagged end-field4.
    /// </summary>
    protected override string[] EndHierarchy
    {
      get
      {
        return new string[]
        {
          "end-field1",
          "end-field2",
          "end-field3",
          "end-field4",
        };
      }
    }

    /// <summary>
    /// Factory that constructs the type and calls Initialize before returning it. The public
    /// constructor on its own does not take that step.
    /// </summary>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
      var dt = new ShakespeareDataType(strName);
      dt.Initialize();
      return dt;
    }

    /// <summary>
    /// Builds the whole grammar as a dictionary from element name to production element and returns
    /// it. Names are resolved through fnGetElement, which creates an empty NonTerminal the first
    /// time a name is requested, so a production may name a rule whose productions are added
    /// further down. Each level follows one pattern: a start number tagged with a start-field name,
    /// an -asc rule that may go down to lower levels after a separator, a -cont rule that continues
    /// with a list item or a range ending, and -ending rules that mirror these with end-field tags.
    /// parseType decides whether list continuations are included.
    /// </summary>
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
      // Both lambdas below read and fill this one dictionary, and it is also the return value.
      // Every rule therefore shares the same element objects.
      var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>(); // grammar elements
      // Returns the stored element for a name, or creates a NonTerminal with that name and stores
      // it. The same name then always resolves to the same object, so productions added at
      // different places end up on one shared rule.
      Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
        {
          return dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
        };
      // Uses 'as', so it yields null for any name bound to an element that is not a NonTerminal.
      // It is used only for rule names that receive productions in this method.
      Func<string, NonTerminal<string, GrammarParsingResult>> getNonTerminal = str =>
        {
          return fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
        };
      // The fixed elements must be added before any fnGetElement call asks for their names.
      // Otherwise fnGetElement would already have stored a NonTerminal under that key, and
      // Dictionary.Add would throw for the duplicate.
      dictElements.Add("ws", Whitespace); // whitespace
      dictElements.Add("upper-roman", UpperRomanNumber); // upper-case roman numerals
      dictElements.Add("lower-roman", LowerRomanNumber); // lower-case roman numerals
      // These number elements come from the base class. Acts, scenes and poem numbers choose among
      // upper-roman, lower-roman and arabic, while every kind of line uses arabic only.
      dictElements.Add("arabic", ArabicNumber); // Arabic numbers
      dictElements.Add("upper-letter", UpperLetterNumber); // Upper letters representing a number
      dictElements.Add("lower-letter", LowerLetterNumber); // Lower letters representing a number
      // long-arabic reads a number written with a thousands comma as three tokens: a token tested
      // against a one-or-two-digit pattern, a comma matched through MatchString for the culture
      // and parse type, and a token tested against a three-digit pattern. The production joins the
      // Original text of all three and computes the value from the first and third. Examples:
      // '12,345' gives 12 * 1000 + 345 = 12345, and '7,050' gives 7 * 1000 + 50 = 7050.
      dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>(@"long-arabic").With(nonTerminal =>
      {
        nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list =>
        {
          // list[1] is the comma and contributes only its text. The numeric value uses list[0] and
          // list[2].
          return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
          {
            NumberStyle = NumberStyle.Arabic,
            NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue,
          };
        }, new Terminal<string, GrammarParsingResult>(str =>
        {
          // Each digit terminal parses its own text with Int32.Parse, so its NumericValue is ready
          // for the combining production above.
          return new GrammarParsingResult(str)
          {
            NumberStyle = NumberStyle.Arabic,
            NumericValue = Int32.Parse(str),
          };
        }, str => Regex.IsMatch(str, @"[0-9]{1,2}")), MatchString(@",", culture, parseType), new Terminal<string, GrammarParsingResult>(str =>
        {
          // The third token is the low part. A group such as '050' parses to 50, so leading zeros
          // keep their place value in the sum.
          return new GrammarParsingResult(str)
          {
            NumberStyle = NumberStyle.Arabic,
            NumericValue = Int32.Parse(str),
          };
        }, str => Regex.IsMatch(str, @"[0-9]{3}"))));
      })); // Long Arabic number with comma

      // Title tables built through base-class helpers, each reading the 'play-or-poem' category.
      // play-table passes the values 38 to 43 to ValuesFromTitleTable. The poem and collection
      // tables pass their lists to SpecificValuesFromTitleTable, and those lists do not overlap:
      // poem-table has 38, 39, 41, 43 and poem-collection-table has 40, 42.
      dictElements.Add("play-table", ValuesFromTitleTable(culture, parseType, "play-table", "play-or-poem", new string[]
      {
        "38", "39", "40", "41", "42", "43",
      }));
      dictElements.Add("poem-table", SpecificValuesFromTitleTable(culture, parseType, "poem-table", "play-or-poem", new string[]
      {
        "38", "39", "41", "43",
      }));
      dictElements.Add("poem-collection-table", SpecificValuesFromTitleTable(culture, parseType, "poem-collection-table", "play-or-poem", new string[]
      {
        "40", "42"
      }));
      // Word tables for the structural words. Rules below refer to each by name: act-table through
      // ActWord-default, scene-table through SceneWord-default, line-table through both line-word
      // rules, and prologue-table through the top-level Prologue and the ActPrologue number rules.
      dictElements.Add("act-table", ValuesFromTitleTable(culture, parseType, "act-table", "act"));
      dictElements.Add("scene-table", ValuesFromTitleTable(culture, parseType, "scene-table", "scene"));
      dictElements.Add("line-table", ValuesFromTitleTable(culture, parseType, "line-table", "line"));
      dictElements.Add("prologue-table", ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));
      dictElements.Add("induction-table", ValuesFromTitleTable(culture, parseType, "induction-table", "induction"));
      dictElements.Add("epilogue-table", ValuesFromTitleTable(culture, parseType, "epilogue-table", "epilogue"));

      // dash is one Unicode dash-punctuation character (category Pd) with whitespace allowed on
      // either side, so '3-5', '3 – 5' and '3 —5' all mark a range.
      Production<string, GrammarParsingResult> dash_production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
      MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

      // getNonTerminal creates the 'dash' NonTerminal on first use and attaches the production
      // here. The range-separator rule's later fnGetElement("dash") call gets this same object.
      getNonTerminal("dash").AddProduction(dash_production);

      // period and colon have the same shape as dash but use MatchString with the culture and
      // parse type. They serve as separators between numeric levels, such as the '.' in '2.3'.
      Production<string, GrammarParsingResult> period_production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchString(@".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("period").AddProduction(period_production);

      Production<string, GrammarParsingResult> colon_production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
      MatchString(@":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("colon").AddProduction(colon_production);

      // semicolon-ws and comma-ws require whitespace after the punctuation, since their last
      // element is not made optional. '3; 5' and '3, 5' have a list separator, while '3,5' does
      // not.
      Production<string, GrammarParsingResult> semicolon_ws_production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
      MatchString(@";", culture, parseType), fnGetElement("ws"));

      getNonTerminal("semicolon-ws").AddProduction(semicolon_ws_production);

      Production<string, GrammarParsingResult> comma_ws_production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
      MatchString(@",", culture, parseType), fnGetElement("ws"));

      getNonTerminal("comma-ws").AddProduction(comma_ws_production);

      // Number rules for each level: one number element, relabelled by AsField to the matching
      // start- or end-field name. Poem collection lines are arabic numbers tagged field3.
      Production<string, GrammarParsingResult> end_PoemCollectionLine_default_production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));

      getNonTerminal("end-PoemCollectionLine-default").AddProduction(end_PoemCollectionLine_default_production);

      Production<string, GrammarParsingResult> start_PoemCollectionLine_default_production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));

      getNonTerminal("start-PoemCollectionLine-default").AddProduction(start_PoemCollectionLine_default_production);

      // Poem numbers accept upper-case roman, lower-case roman or arabic, each as its own
      // production, and are tagged field2. 'XII', 'xii' and '12' each become a start- or
      // end-field2 value.
      Production<string, GrammarParsingResult> end_PoemNumber_default_production1 = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-PoemNumber-default").AddProduction(end_PoemNumber_default_production1);

      Production<string, GrammarParsingResult> end_PoemNumber_default_production2 = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-PoemNumber-default").AddProduction(end_PoemNumber_default_production2);

      Production<string, GrammarParsingResult> end_PoemNumber_default_production3 = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-PoemNumber-default").AddProduction(end_PoemNumber_default_production3);

      Production<string, GrammarParsingResult> start_PoemNumber_default_production1 = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-PoemNumber-default").AddProduction(start_PoemNumber_default_production1);

      Production<string, GrammarParsingResult> start_PoemNumber_default_production2 = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-PoemNumber-default").AddProduction(start_PoemNumber_default_production2);

      Production<string, GrammarParsingResult> start_PoemNumber_default_production3 = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-PoemNumber-default").AddProduction(start_PoemNumber_default_production3);

      // Poem lines are tagged field2, not field3. On the poem path the line follows the title
      // directly (see PlayOrPoem-poem-cont), with no poem-number level between them.
      Production<string, GrammarParsingResult> end_PoemLine_default_production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-PoemLine-default").AddProduction(end_PoemLine_default_production);

      Production<string, GrammarParsingResult> start_PoemLine_default_production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-PoemLine-default").AddProduction(start_PoemLine_default_production);

      // Lines inside a prologue, epilogue or induction are arabic numbers at field3, one level
      // below the field2 prologue, epilogue or induction element.
      Production<string, GrammarParsingResult> end_PrologueEpilogueLine_default_production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));

      getNonTerminal("end-PrologueEpilogueLine-default").AddProduction(end_PrologueEpilogueLine_default_production);

      Production<string, GrammarParsingResult> start_PrologueEpilogueLine_default_production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));

      getNonTerminal("start-PrologueEpilogueLine-default").AddProduction(start_PrologueEpilogueLine_default_production);

      // PrologueEpilogueLineWord-default and LineWord-default both read line-table. They are
      // separate rules so that each can be followed by its own continuation.
      Production<string, GrammarParsingResult> PrologueEpilogueLineWord_default_production = CreateProduction(fnGetElement("line-table"));

      getNonTerminal("PrologueEpilogueLineWord-default").AddProduction(PrologueEpilogueLineWord_default_production);

      // Play lines are the deepest level: arabic numbers tagged field4, below an act (field2) and
      // a scene or act prologue (field3).
      Production<string, GrammarParsingResult> end_Line_default_production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));

      getNonTerminal("end-Line-default").AddProduction(end_Line_default_production);

      Production<string, GrammarParsingResult> start_Line_default_production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));

      getNonTerminal("start-Line-default").AddProduction(start_Line_default_production);

      Production<string, GrammarParsingResult> LineWord_default_production = CreateProduction(fnGetElement("line-table"));

      getNonTerminal("LineWord-default").AddProduction(LineWord_default_production);

      // An act prologue is matched by a prologue-table element and sits at field3, the same level
      // as a scene. The top-level Prologue rules further down use the same table at field2.
      Production<string, GrammarParsingResult> end_ActPrologue_default_production = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field3")));

      getNonTerminal("end-ActPrologue-default").AddProduction(end_ActPrologue_default_production);

      Production<string, GrammarParsingResult> start_ActPrologue_default_production = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field3")));

      getNonTerminal("start-ActPrologue-default").AddProduction(start_ActPrologue_default_production);

      // Scenes accept roman numerals in either case, arabic numbers or a preface-table element,
      // each as its own production and each tagged field3.
      Production<string, GrammarParsingResult> end_Scene_default_production1 = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));

      getNonTerminal("end-Scene-default").AddProduction(end_Scene_default_production1);

      Production<string, GrammarParsingResult> end_Scene_default_production2 = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));

      getNonTerminal("end-Scene-default").AddProduction(end_Scene_default_production2);

      Production<string, GrammarParsingResult> end_Scene_default_production3 = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));

      getNonTerminal("end-Scene-default").AddProduction(end_Scene_default_production3);

      Production<string, GrammarParsingResult> end_Scene_default_production4 = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field3")));

      getNonTerminal("end-Scene-default").AddProduction(end_Scene_default_production4);

      Production<string, GrammarParsingResult> start_Scene_default_production1 = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));

      getNonTerminal("start-Scene-default").AddProduction(start_Scene_default_production1);

      Production<string, GrammarParsingResult> start_Scene_default_production2 = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));

      getNonTerminal("start-Scene-default").AddProduction(start_Scene_default_production2);

      Production<string, GrammarParsingResult> start_Scene_default_production3 = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));

      getNonTerminal("start-Scene-default").AddProduction(start_Scene_default_production3);

      Production<string, GrammarParsingResult> start_Scene_default_production4 = CreateProduction(fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field3")));

      getNonTerminal("start-Scene-default").AddProduction(start_Scene_default_production4);

      // SceneWord-default is the scene word alone and carries no field tag; the number after it
      // supplies the field.
      Production<string, GrammarParsingResult> SceneWord_default_production = CreateProduction(fnGetElement("scene-table"));

      getNonTerminal("SceneWord-default").AddProduction(SceneWord_default_production);

      // Epilogue, induction and top-level prologue are field2 elements matched by their word
      // tables. In a play they stand where an act number would.
      Production<string, GrammarParsingResult> end_Epilogue_default_production = CreateProduction(fnGetElement("epilogue-table").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-Epilogue-default").AddProduction(end_Epilogue_default_production);

      Production<string, GrammarParsingResult> start_Epilogue_default_production = CreateProduction(fnGetElement("epilogue-table").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-Epilogue-default").AddProduction(start_Epilogue_default_production);

      Production<string, GrammarParsingResult> end_Induction_default_production = CreateProduction(fnGetElement("induction-table").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-Induction-default").AddProduction(end_Induction_default_production);

      Production<string, GrammarParsingResult> start_Induction_default_production = CreateProduction(fnGetElement("induction-table").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-Induction-default").AddProduction(start_Induction_default_production);

      Production<string, GrammarParsingResult> end_Prologue_default_production = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-Prologue-default").AddProduction(end_Prologue_default_production);

      Production<string, GrammarParsingResult> start_Prologue_default_production = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-Prologue-default").AddProduction(start_Prologue_default_production);

      // Acts accept roman numerals in either case or arabic numbers, tagged field2.
      Production<string, GrammarParsingResult> end_Act_default_production1 = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-Act-default").AddProduction(end_Act_default_production1);

      Production<string, GrammarParsingResult> end_Act_default_production2 = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-Act-default").AddProduction(end_Act_default_production2);

      Production<string, GrammarParsingResult> end_Act_default_production3 = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));

      getNonTerminal("end-Act-default").AddProduction(end_Act_default_production3);

      Production<string, GrammarParsingResult> start_Act_default_production1 = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-Act-default").AddProduction(start_Act_default_production1);

      Production<string, GrammarParsingResult> start_Act_default_production2 = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-Act-default").AddProduction(start_Act_default_production2);

      Production<string, GrammarParsingResult> start_Act_default_production3 = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));

      getNonTerminal("start-Act-default").AddProduction(start_Act_default_production3);

      // ActWord-default is the act word alone, with no field tag.
      Production<string, GrammarParsingResult> ActWord_default_production = CreateProduction(fnGetElement("act-table"));

      getNonTerminal("ActWord-default").AddProduction(ActWord_default_production);

      // Top-level title rules, one per title table, each tagging the matched value as field1. The
      // table that matched decides which continuation applies in PlayOrPoem-asc and
      // PlayOrPoem-ending-asc: collection, poem or play.
      Production<string, GrammarParsingResult> end_PlayOrPoem_poem_collection_production = CreateProduction(fnGetElement("poem-collection-table").Transform(GrammarParsingResult.AsField("end-field1")));

      getNonTerminal("end-PlayOrPoem-poem-collection").AddProduction(end_PlayOrPoem_poem_collection_production);

      Production<string, GrammarParsingResult> end_PlayOrPoem_poem_production = CreateProduction(fnGetElement("poem-table").Transform(GrammarParsingResult.AsField("end-field1")));

      getNonTerminal("end-PlayOrPoem-poem").AddProduction(end_PlayOrPoem_poem_production);

      Production<string, GrammarParsingResult> end_PlayOrPoem_play_production = CreateProduction(fnGetElement("play-table").Transform(GrammarParsingResult.AsField("end-field1")));

      getNonTerminal("end-PlayOrPoem-play").AddProduction(end_PlayOrPoem_play_production);

      Production<string, GrammarParsingResult> start_PlayOrPoem_poem_collection_production = CreateProduction(fnGetElement("poem-collection-table").Transform(GrammarParsingResult.AsField("start-field1")));

      getNonTerminal("start-PlayOrPoem-poem-collection").AddProduction(start_PlayOrPoem_poem_collection_production);

      Production<string, GrammarParsingResult> start_PlayOrPoem_poem_production = CreateProduction(fnGetElement("poem-table").Transform(GrammarParsingResult.AsField("start-field1")));

      getNonTerminal("start-PlayOrPoem-poem").AddProduction(start_PlayOrPoem_poem_production);

      Production<string, GrammarParsingResult> start_PlayOrPoem_play_production = CreateProduction(fnGetElement("play-table").Transform(GrammarParsingResult.AsField("start-field1")));

      getNonTerminal("start-PlayOrPoem-play").AddProduction(start_PlayOrPoem_play_production);

      // list-separator is semicolon-ws or comma-ws. range-separator is only dash, so a comma never
      // starts a range.
      Production<string, GrammarParsingResult> list_separator_production1 = CreateProduction(fnGetElement("semicolon-ws"));

      getNonTerminal("list-separator").AddProduction(list_separator_production1);

      Production<string, GrammarParsingResult> list_separator_production2 = CreateProduction(fnGetElement("comma-ws"));

      getNonTerminal("list-separator").AddProduction(list_separator_production2);

      Production<string, GrammarParsingResult> range_separator_production = CreateProduction(fnGetElement("dash"));

      getNonTerminal("range-separator").AddProduction(range_separator_production);

      // There are three separator sets. X-Y-separator (whitespace, colon or period) sits between
      // two numeric levels, such as act and scene in '2.3'. X-YWord-separator (whitespace or
      // comma-ws) sits after a title or level before the next element, such as between a play
      // title and its act. XWord-Y-separator (whitespace or colon) sits after a structural word.
      // Only X-Y-separator accepts a period.
      Production<string, GrammarParsingResult> X_Y_separator_production1 = CreateProduction(fnGetElement("ws"));

      getNonTerminal("X-Y-separator").AddProduction(X_Y_separator_production1);

      Production<string, GrammarParsingResult> X_Y_separator_production2 = CreateProduction(fnGetElement("colon"));

      getNonTerminal("X-Y-separator").AddProduction(X_Y_separator_production2);

      Production<string, GrammarParsingResult> X_Y_separator_production3 = CreateProduction(fnGetElement("period"));

      getNonTerminal("X-Y-separator").AddProduction(X_Y_separator_production3);

      Production<string, GrammarParsingResult> X_YWord_separator_production1 = CreateProduction(fnGetElement("ws"));

      getNonTerminal("X-YWord-separator").AddProduction(X_YWord_separator_production1);

      Production<string, GrammarParsingResult> X_YWord_separator_production2 = CreateProduction(fnGetElement("comma-ws"));

      getNonTerminal("X-YWord-separator").AddProduction(X_YWord_separator_production2);

      Production<string, GrammarParsingResult> XWord_Y_separator_production1 = CreateProduction(fnGetElement("ws"));

      getNonTerminal("XWord-Y-separator").AddProduction(XWord_Y_separator_production1);

      Production<string, GrammarParsingResult> XWord_Y_separator_production2 = CreateProduction(fnGetElement("colon"));

      getNonTerminal("XWord-Y-separator").AddProduction(XWord_Y_separator_production2);

      // internal-anchored-ending gathers the six endings that begin with a word-table element
      // rather than a bare number: prologue/epilogue line word, line word, scene word, epilogue,
      // induction and act word. internal-anchored-range below lists the range forms of the same
      // six.
      Production<string, GrammarParsingResult> internal_anchored_ending_production1 = CreateProduction(fnGetElement("PrologueEpilogueLineWord-ending"));

      getNonTerminal("internal-anchored-ending").AddProduction(internal_anchored_ending_production1);

      Production<string, GrammarParsingResult> internal_anchored_ending_production2 = CreateProduction(fnGetElement("LineWord-ending"));

      getNonTerminal("internal-anchored-ending").AddProduction(internal_anchored_ending_production2);

      Production<string, GrammarParsingResult> internal_anchored_ending_production3 = CreateProduction(fnGetElement("SceneWord-ending"));

      getNonTerminal("internal-anchored-ending").AddProduction(internal_anchored_ending_production3);

      Production<string, GrammarParsingResult> internal_anchored_ending_production4 = CreateProduction(fnGetElement("Epilogue-ending"));

      getNonTerminal("internal-anchored-ending").AddProduction(internal_anchored_ending_production4);

      Production<string, GrammarParsingResult> internal_anchored_ending_production5 = CreateProduction(fnGetElement("Induction-ending"));

      getNonTerminal("internal-anchored-ending").AddProduction(internal_anchored_ending_production5);

      Production<string, GrammarParsingResult> internal_anchored_ending_production6 = CreateProduction(fnGetElement("ActWord-ending"));

      getNonTerminal("internal-anchored-ending").AddProduction(internal_anchored_ending_production6);

      Production<string, GrammarParsingResult> internal_anchored_range_production1 = CreateProduction(fnGetElement("PrologueEpilogueLineWord-range"));

      getNonTerminal("internal-anchored-range").AddProduction(internal_anchored_range_production1);

      Production<string, GrammarParsingResult> internal_anchored_range_production2 = CreateProduction(fnGetElement("LineWord-range"));

      getNonTerminal("internal-anchored-range").AddProduction(internal_anchored_range_production2);

      Production<string, GrammarParsingResult> internal_anchored_range_production3 = CreateProduction(fnGetElement("SceneWord-range"));

      getNonTerminal("internal-anchored-range").AddProduction(internal_anchored_range_production3);

      Production<string, GrammarParsingResult> internal_anchored_range_production4 = CreateProduction(fnGetElement("Epilogue-range"));

      getNonTerminal("internal-anchored-range").AddProduction(internal_anchored_range_production4);

      Production<string, GrammarParsingResult> internal_anchored_range_production5 = CreateProduction(fnGetElement("Induction-range"));

      getNonTerminal("internal-anchored-range").AddProduction(internal_anchored_range_production5);

      Production<string, GrammarParsingResult> internal_anchored_range_production6 = CreateProduction(fnGetElement("ActWord-range"));

      getNonTerminal("internal-anchored-range").AddProduction(internal_anchored_range_production6);

      // external-anchored-ending and external-anchored-range are the title-led forms, and
      // anchored-ending and anchored-range accept either the internal or the external set. Range
      // endings and next list items fall back on these when they restart from a word or a title.
      Production<string, GrammarParsingResult> external_anchored_ending_production = CreateProduction(fnGetElement("PlayOrPoem-ending"));

      getNonTerminal("external-anchored-ending").AddProduction(external_anchored_ending_production);

      Production<string, GrammarParsingResult> external_anchored_range_production = CreateProduction(fnGetElement("PlayOrPoem-range"));

      getNonTerminal("external-anchored-range").AddProduction(external_anchored_range_production);

      Production<string, GrammarParsingResult> anchored_ending_production1 = CreateProduction(fnGetElement("internal-anchored-ending"));

      getNonTerminal("anchored-ending").AddProduction(anchored_ending_production1);

      Production<string, GrammarParsingResult> anchored_ending_production2 = CreateProduction(fnGetElement("external-anchored-ending"));

      getNonTerminal("anchored-ending").AddProduction(anchored_ending_production2);

      Production<string, GrammarParsingResult> anchored_range_production1 = CreateProduction(fnGetElement("internal-anchored-range"));

      getNonTerminal("anchored-range").AddProduction(anchored_range_production1);

      Production<string, GrammarParsingResult> anchored_range_production2 = CreateProduction(fnGetElement("external-anchored-range"));

      getNonTerminal("anchored-range").AddProduction(anchored_range_production2);

      // Poem collection line rules (field3). next-PoemCollectionLine is what may follow a list
      // separator: the element named poem-collection-anchored-range, or another collection line
      // range.
      Production<string, GrammarParsingResult> next_PoemCollectionLine_production1 = CreateProduction(fnGetElement("poem-collection-anchored-range"));

      getNonTerminal("next-PoemCollectionLine").AddProduction(next_PoemCollectionLine_production1);

      Production<string, GrammarParsingResult> next_PoemCollectionLine_production2 = CreateProduction(fnGetElement("PoemCollectionLine-range"));

      getNonTerminal("next-PoemCollectionLine").AddProduction(next_PoemCollectionLine_production2);

      // The list continuation is added only when parseType is not ParseNone, so in ParseNone mode
      // a separator followed by another item is not part of this rule. The same guard appears for
      // every level below.
      if(parseType != ParseType.ParseNone)
      {
        // The next item's result goes through GrammarParsingResult.AsNext before it joins this
        // production's result.
        Production<string, GrammarParsingResult> more_PoemCollectionLine_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PoemCollectionLine").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PoemCollectionLine-ending").AddProduction(more_PoemCollectionLine_ending_production);
      }

      // Second alternative for the ending continuation: the 'undefined' element, created by
      // fnGetElement and wrapped with AsOptional with GrammarParsingResult.Empty as its result.
      Production<string, GrammarParsingResult> more_PoemCollectionLine_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-PoemCollectionLine-ending").AddProduction(more_PoemCollectionLine_ending_production2);

      // Each level repeats this wrapping. X-ending-cont wraps more-X-ending with AsOptional, and
      // X-default-ending-cont offers X-ending-cont first and then, for levels that have one, a
      // separator plus the ending of the next lower level.
      Production<string, GrammarParsingResult> PoemCollectionLine_ending_cont_production = CreateProduction(fnGetElement("more-PoemCollectionLine-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("PoemCollectionLine-ending-cont").AddProduction(PoemCollectionLine_ending_cont_production);

      Production<string, GrammarParsingResult> PoemCollectionLine_default_ending_cont_production = CreateProduction(fnGetElement("PoemCollectionLine-ending-cont"));

      getNonTerminal("PoemCollectionLine-default-ending-cont").AddProduction(PoemCollectionLine_default_ending_cont_production);

      // desc-from-* rules supply the higher-level context a lower-level reference may start with.
      // Here that context is an end poem number and an X-Y separator before an end collection
      // line, as in the '4.' of an ending '4.2'.
      Production<string, GrammarParsingResult> desc_from_PoemCollectionLine_ending_production = CreateProduction(fnGetElement("end-PoemNumber-default"), fnGetElement("X-Y-separator"));

      getNonTerminal("desc-from-PoemCollectionLine-ending").AddProduction(desc_from_PoemCollectionLine_ending_production);

      // PoemCollectionLine-ending-asc is the end line number followed by its continuation.
      Production<string, GrammarParsingResult> PoemCollectionLine_ending_asc_production = CreateProduction(fnGetElement("end-PoemCollectionLine-default"), fnGetElement("PoemCollectionLine-default-ending-cont"));

      getNonTerminal("PoemCollectionLine-ending-asc").AddProduction(PoemCollectionLine_ending_asc_production);

      // PoemCollectionLine-ending is either an anchored ending that restarts from a word or title,
      // or an optional poem-number prefix plus the line ending. Example: in '3.10-4.2' the ending
      // '4.2' can match desc-from-PoemCollectionLine-ending for 4 as end-field2, and then 2 as
      // end-field3.
      Production<string, GrammarParsingResult> PoemCollectionLine_ending_production1 = CreateProduction(fnGetElement("anchored-ending"));

      getNonTerminal("PoemCollectionLine-ending").AddProduction(PoemCollectionLine_ending_production1);

      Production<string, GrammarParsingResult> PoemCollectionLine_ending_production2 = CreateProduction(fnGetElement("desc-from-PoemCollectionLine-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("PoemCollectionLine-ending-asc"));

      getNonTerminal("PoemCollectionLine-ending").AddProduction(PoemCollectionLine_ending_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PoemCollectionLine_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PoemCollectionLine").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PoemCollectionLine").AddProduction(more_PoemCollectionLine_production);
      }

      // For a collection line, a range continues with a dash and then either the element named
      // poem-collection-anchored-ending or a collection line ending.
      Production<string, GrammarParsingResult> more_PoemCollectionLine_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("poem-collection-anchored-ending"));

      getNonTerminal("more-PoemCollectionLine").AddProduction(more_PoemCollectionLine_production2);

      Production<string, GrammarParsingResult> more_PoemCollectionLine_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("PoemCollectionLine-ending"));

      getNonTerminal("more-PoemCollectionLine").AddProduction(more_PoemCollectionLine_production3);

      Production<string, GrammarParsingResult> PoemCollectionLine_cont_production = CreateProduction(fnGetElement("more-PoemCollectionLine").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("PoemCollectionLine-cont").AddProduction(PoemCollectionLine_cont_production);

      Production<string, GrammarParsingResult> PoemCollectionLine_default_cont_production = CreateProduction(fnGetElement("PoemCollectionLine-cont"));

      getNonTerminal("PoemCollectionLine-default-cont").AddProduction(PoemCollectionLine_default_cont_production);

      // desc-from-PoemCollectionLine is a start poem number (start-field2) plus an X-Y separator.
      Production<string, GrammarParsingResult> desc_from_PoemCollectionLine_production = CreateProduction(fnGetElement("start-PoemNumber-default"), fnGetElement("X-Y-separator"));

      getNonTerminal("desc-from-PoemCollectionLine").AddProduction(desc_from_PoemCollectionLine_production);

      // PoemCollectionLine-asc is the start line number (start-field3) followed by its
      // continuation.
      Production<string, GrammarParsingResult> PoemCollectionLine_asc_production = CreateProduction(fnGetElement("start-PoemCollectionLine-default"), fnGetElement("PoemCollectionLine-default-cont"));

      getNonTerminal("PoemCollectionLine-asc").AddProduction(PoemCollectionLine_asc_production);

      // PoemCollectionLine-range takes the optional poem-number prefix, then the ascending line
      // form. '3.10' gives start-field2 3 and start-field3 10, while '10' alone gives only
      // start-field3 10.
      Production<string, GrammarParsingResult> PoemCollectionLine_range_production = CreateProduction(fnGetElement("desc-from-PoemCollectionLine").AsOptional(GrammarParsingResult.Empty), fnGetElement("PoemCollectionLine-asc"));

      getNonTerminal("PoemCollectionLine-range").AddProduction(PoemCollectionLine_range_production);

      // Poem number rules (field2 inside a poem collection). A next list item may start from
      // poem-collection-anchored-range or be another poem number range.
      Production<string, GrammarParsingResult> next_PoemNumber_production1 = CreateProduction(fnGetElement("poem-collection-anchored-range"));

      getNonTerminal("next-PoemNumber").AddProduction(next_PoemNumber_production1);

      Production<string, GrammarParsingResult> next_PoemNumber_production2 = CreateProduction(fnGetElement("PoemNumber-range"));

      getNonTerminal("next-PoemNumber").AddProduction(next_PoemNumber_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PoemNumber_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PoemNumber").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PoemNumber-ending").AddProduction(more_PoemNumber_ending_production);
      }

      // As for collection lines, the poem number ending continuation gets the list alternative
      // only outside ParseNone, plus the optional 'undefined' element.
      Production<string, GrammarParsingResult> more_PoemNumber_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-PoemNumber-ending").AddProduction(more_PoemNumber_ending_production2);

      Production<string, GrammarParsingResult> PoemNumber_ending_cont_production = CreateProduction(fnGetElement("more-PoemNumber-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("PoemNumber-ending-cont").AddProduction(PoemNumber_ending_cont_production);

      Production<string, GrammarParsingResult> PoemNumber_default_ending_cont_production = CreateProduction(fnGetElement("PoemNumber-ending-cont"));

      getNonTerminal("PoemNumber-default-ending-cont").AddProduction(PoemNumber_default_ending_cont_production);

      // An end poem number may be followed by an X-Y separator and an end collection line. As an
      // ending, '4.2' gives end-field2 4 and end-field3 2.
      Production<string, GrammarParsingResult> PoemNumber_default_ending_cont_production2 = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("PoemCollectionLine-ending-asc"));

      getNonTerminal("PoemNumber-default-ending-cont").AddProduction(PoemNumber_default_ending_cont_production2);

      // PoemNumber-ending-asc is an end poem number (end-field2) followed by one of its
      // continuation alternatives.
      Production<string, GrammarParsingResult> PoemNumber_ending_asc_production = CreateProduction(fnGetElement("end-PoemNumber-default"), fnGetElement("PoemNumber-default-ending-cont"));

      getNonTerminal("PoemNumber-ending-asc").AddProduction(PoemNumber_ending_asc_production);

      Production<string, GrammarParsingResult> PoemNumber_ending_production = CreateProduction(fnGetElement("PoemNumber-ending-asc"));

      getNonTerminal("PoemNumber-ending").AddProduction(PoemNumber_ending_production);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PoemNumber_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PoemNumber").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PoemNumber").AddProduction(more_PoemNumber_production);
      }

      // After a start poem number, a dash leads to the element named
      // poem-collection-anchored-ending or to a poem number ending such as '4' or '4.2'.
      Production<string, GrammarParsingResult> more_PoemNumber_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("poem-collection-anchored-ending"));

      getNonTerminal("more-PoemNumber").AddProduction(more_PoemNumber_production2);

      Production<string, GrammarParsingResult> more_PoemNumber_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("PoemNumber-ending"));

      getNonTerminal("more-PoemNumber").AddProduction(more_PoemNumber_production3);

      Production<string, GrammarParsingResult> PoemNumber_cont_production = CreateProduction(fnGetElement("more-PoemNumber").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("PoemNumber-cont").AddProduction(PoemNumber_cont_production);

      Production<string, GrammarParsingResult> PoemNumber_default_cont_production = CreateProduction(fnGetElement("PoemNumber-cont"));

      getNonTerminal("PoemNumber-default-cont").AddProduction(PoemNumber_default_cont_production);

      // A start poem number can likewise go down into a collection line: '3.10' gives start-field2
      // 3 and start-field3 10.
      Production<string, GrammarParsingResult> PoemNumber_default_cont_production2 = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("PoemCollectionLine-asc"));

      getNonTerminal("PoemNumber-default-cont").AddProduction(PoemNumber_default_cont_production2);

      // PoemNumber-asc is a start poem number followed by its continuation. '3' alone yields
      // start-field2 3, since PoemNumber-cont only wraps optional content.
      Production<string, GrammarParsingResult> PoemNumber_asc_production = CreateProduction(fnGetElement("start-PoemNumber-default"), fnGetElement("PoemNumber-default-cont"));

      getNonTerminal("PoemNumber-asc").AddProduction(PoemNumber_asc_production);

      // PoemNumber-range has no desc-from prefix, because the poem number is the highest level
      // below the title.
      Production<string, GrammarParsingResult> PoemNumber_range_production = CreateProduction(fnGetElement("PoemNumber-asc"));

      getNonTerminal("PoemNumber-range").AddProduction(PoemNumber_range_production);

      // Poem line rules (field2 inside a single poem). They are built like the poem number rules,
      // but there is no lower level, so the -asc rules stop at the line number.
      Production<string, GrammarParsingResult> next_PoemLine_production1 = CreateProduction(fnGetElement("poem-anchored-range"));

      getNonTerminal("next-PoemLine").AddProduction(next_PoemLine_production1);

      Production<string, GrammarParsingResult> next_PoemLine_production2 = CreateProduction(fnGetElement("PoemLine-range"));

      getNonTerminal("next-PoemLine").AddProduction(next_PoemLine_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PoemLine_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PoemLine").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PoemLine-ending").AddProduction(more_PoemLine_ending_production);
      }

      Production<string, GrammarParsingResult> more_PoemLine_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-PoemLine-ending").AddProduction(more_PoemLine_ending_production2);

      Production<string, GrammarParsingResult> PoemLine_ending_cont_production = CreateProduction(fnGetElement("more-PoemLine-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("PoemLine-ending-cont").AddProduction(PoemLine_ending_cont_production);

      Production<string, GrammarParsingResult> PoemLine_default_ending_cont_production = CreateProduction(fnGetElement("PoemLine-ending-cont"));

      getNonTerminal("PoemLine-default-ending-cont").AddProduction(PoemLine_default_ending_cont_production);

      // PoemLine-ending-asc is an end line number (end-field2) followed by its optional list
      // continuation.
      Production<string, GrammarParsingResult> PoemLine_ending_asc_production = CreateProduction(fnGetElement("end-PoemLine-default"), fnGetElement("PoemLine-default-ending-cont"));

      getNonTerminal("PoemLine-ending-asc").AddProduction(PoemLine_ending_asc_production);

      Production<string, GrammarParsingResult> PoemLine_ending_production = CreateProduction(fnGetElement("PoemLine-ending-asc"));

      getNonTerminal("PoemLine-ending").AddProduction(PoemLine_ending_production);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PoemLine_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PoemLine").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PoemLine").AddProduction(more_PoemLine_production);
      }

      // After a poem line, a dash leads to the element named poem-anchored-ending or to another
      // poem line. '10-20' gives start-field2 10 and end-field2 20.
      Production<string, GrammarParsingResult> more_PoemLine_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("poem-anchored-ending"));

      getNonTerminal("more-PoemLine").AddProduction(more_PoemLine_production2);

      Production<string, GrammarParsingResult> more_PoemLine_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("PoemLine-ending"));

      getNonTerminal("more-PoemLine").AddProduction(more_PoemLine_production3);

      Production<string, GrammarParsingResult> PoemLine_cont_production = CreateProduction(fnGetElement("more-PoemLine").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("PoemLine-cont").AddProduction(PoemLine_cont_production);

      Production<string, GrammarParsingResult> PoemLine_default_cont_production = CreateProduction(fnGetElement("PoemLine-cont"));

      getNonTerminal("PoemLine-default-cont").AddProduction(PoemLine_default_cont_production);

      // PoemLine-asc is a start line number followed by its continuation. No prefix rule exists
      // for poem lines.
      Production<string, GrammarParsingResult> PoemLine_asc_production = CreateProduction(fnGetElement("start-PoemLine-default"), fnGetElement("PoemLine-default-cont"));

      getNonTerminal("PoemLine-asc").AddProduction(PoemLine_asc_production);

      Production<string, GrammarParsingResult> PoemLine_range_production = CreateProduction(fnGetElement("PoemLine-asc"));

      getNonTerminal("PoemLine-range").AddProduction(PoemLine_range_production);

      // Epilogue rules. A following list item may be another anchored range, a top-level prologue
      // range or an act range.
      Production<string, GrammarParsingResult> next_Epilogue_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-Epilogue").AddProduction(next_Epilogue_production1);

      Production<string, GrammarParsingResult> next_Epilogue_production2 = CreateProduction(fnGetElement("Prologue-range"));

      getNonTerminal("next-Epilogue").AddProduction(next_Epilogue_production2);

      Production<string, GrammarParsingResult> next_Epilogue_production3 = CreateProduction(fnGetElement("Act-range"));

      getNonTerminal("next-Epilogue").AddProduction(next_Epilogue_production3);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Epilogue_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Epilogue").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Epilogue-ending").AddProduction(more_Epilogue_ending_production);
      }

      Production<string, GrammarParsingResult> more_Epilogue_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-Epilogue-ending").AddProduction(more_Epilogue_ending_production2);

      Production<string, GrammarParsingResult> Epilogue_ending_cont_production = CreateProduction(fnGetElement("more-Epilogue-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Epilogue-ending-cont").AddProduction(Epilogue_ending_cont_production);

      Production<string, GrammarParsingResult> Epilogue_default_ending_cont_production = CreateProduction(fnGetElement("Epilogue-ending-cont"));

      getNonTerminal("Epilogue-default-ending-cont").AddProduction(Epilogue_default_ending_cont_production);

      // After the end epilogue element, an ending may go down into lines in two ways. One is
      // directly, with an XWord-Y separator and a line number; the other goes through the line
      // word, with an X-YWord separator, the line word, then a number.
      Production<string, GrammarParsingResult> Epilogue_default_ending_cont_production2 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("PrologueEpilogueLine-ending-asc"));

      getNonTerminal("Epilogue-default-ending-cont").AddProduction(Epilogue_default_ending_cont_production2);

      Production<string, GrammarParsingResult> Epilogue_default_ending_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PrologueEpilogueLineWord-ending-asc"));

      getNonTerminal("Epilogue-default-ending-cont").AddProduction(Epilogue_default_ending_cont_production3);

      // Epilogue-ending-asc is the end epilogue element (end-field2) followed by its continuation.
      Production<string, GrammarParsingResult> Epilogue_ending_asc_production = CreateProduction(fnGetElement("end-Epilogue-default"), fnGetElement("Epilogue-default-ending-cont"));

      getNonTerminal("Epilogue-ending-asc").AddProduction(Epilogue_ending_asc_production);

      Production<string, GrammarParsingResult> Epilogue_ending_production = CreateProduction(fnGetElement("Epilogue-ending-asc"));

      getNonTerminal("Epilogue-ending").AddProduction(Epilogue_ending_production);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Epilogue_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Epilogue").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Epilogue").AddProduction(more_Epilogue_production);
      }

      // An epilogue range continues with a dash and then an anchored ending, a top-level prologue
      // ending or an act ending.
      Production<string, GrammarParsingResult> more_Epilogue_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-Epilogue").AddProduction(more_Epilogue_production2);

      Production<string, GrammarParsingResult> more_Epilogue_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Prologue-ending"));

      getNonTerminal("more-Epilogue").AddProduction(more_Epilogue_production3);

      Production<string, GrammarParsingResult> more_Epilogue_production4 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Act-ending"));

      getNonTerminal("more-Epilogue").AddProduction(more_Epilogue_production4);

      Production<string, GrammarParsingResult> Epilogue_cont_production = CreateProduction(fnGetElement("more-Epilogue").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Epilogue-cont").AddProduction(Epilogue_cont_production);

      Production<string, GrammarParsingResult> Epilogue_default_cont_production = CreateProduction(fnGetElement("Epilogue-cont"));

      getNonTerminal("Epilogue-default-cont").AddProduction(Epilogue_default_cont_production);

      Production<string, GrammarParsingResult> Epilogue_default_cont_production2 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("PrologueEpilogueLine-asc"));

      getNonTerminal("Epilogue-default-cont").AddProduction(Epilogue_default_cont_production2);

      Production<string, GrammarParsingResult> Epilogue_default_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PrologueEpilogueLineWord-asc"));

      getNonTerminal("Epilogue-default-cont").AddProduction(Epilogue_default_cont_production3);

      // Epilogue-asc is the start epilogue element (start-field2) followed by its continuation.
      // The epilogue word alone is a complete reference, because the first alternative of
      // Epilogue-default-cont is the optional more-Epilogue.
      Production<string, GrammarParsingResult> Epilogue_asc_production = CreateProduction(fnGetElement("start-Epilogue-default"), fnGetElement("Epilogue-default-cont"));

      getNonTerminal("Epilogue-asc").AddProduction(Epilogue_asc_production);

      Production<string, GrammarParsingResult> Epilogue_range_production = CreateProduction(fnGetElement("Epilogue-asc"));

      getNonTerminal("Epilogue-range").AddProduction(Epilogue_range_production);

      // Induction rules follow the epilogue rules and add a scene path below the induction
      // element.
      Production<string, GrammarParsingResult> next_Induction_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-Induction").AddProduction(next_Induction_production1);

      Production<string, GrammarParsingResult> next_Induction_production2 = CreateProduction(fnGetElement("Prologue-range"));

      getNonTerminal("next-Induction").AddProduction(next_Induction_production2);

      Production<string, GrammarParsingResult> next_Induction_production3 = CreateProduction(fnGetElement("Act-range"));

      getNonTerminal("next-Induction").AddProduction(next_Induction_production3);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Induction_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Induction").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Induction-ending").AddProduction(more_Induction_ending_production);
      }

      Production<string, GrammarParsingResult> more_Induction_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-Induction-ending").AddProduction(more_Induction_ending_production2);

      Production<string, GrammarParsingResult> Induction_ending_cont_production = CreateProduction(fnGetElement("more-Induction-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Induction-ending-cont").AddProduction(Induction_ending_cont_production);

      Production<string, GrammarParsingResult> Induction_default_ending_cont_production = CreateProduction(fnGetElement("Induction-ending-cont"));

      getNonTerminal("Induction-default-ending-cont").AddProduction(Induction_default_ending_cont_production);

      Production<string, GrammarParsingResult> Induction_default_ending_cont_production2 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("PrologueEpilogueLine-ending-asc"));

      getNonTerminal("Induction-default-ending-cont").AddProduction(Induction_default_ending_cont_production2);

      Production<string, GrammarParsingResult> Induction_default_ending_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PrologueEpilogueLineWord-ending-asc"));

      getNonTerminal("Induction-default-ending-cont").AddProduction(Induction_default_ending_cont_production3);

      // Induction endings can also go down into scenes, either with an XWord-Y separator and a
      // scene ending or with an X-YWord separator and the scene word. The epilogue and top-level
      // prologue rules have no such alternative.
      Production<string, GrammarParsingResult> Induction_default_ending_cont_production4 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Scene-ending-asc"));

      getNonTerminal("Induction-default-ending-cont").AddProduction(Induction_default_ending_cont_production4);

      Production<string, GrammarParsingResult> Induction_default_ending_cont_production5 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SceneWord-ending-asc"));

      getNonTerminal("Induction-default-ending-cont").AddProduction(Induction_default_ending_cont_production5);

      // Induction-ending-asc is the end induction element (end-field2) followed by one of its five
      // continuation alternatives.
      Production<string, GrammarParsingResult> Induction_ending_asc_production = CreateProduction(fnGetElement("end-Induction-default"), fnGetElement("Induction-default-ending-cont"));

      getNonTerminal("Induction-ending-asc").AddProduction(Induction_ending_asc_production);

      Production<string, GrammarParsingResult> Induction_ending_production = CreateProduction(fnGetElement("Induction-ending-asc"));

      getNonTerminal("Induction-ending").AddProduction(Induction_ending_production);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Induction_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Induction").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Induction").AddProduction(more_Induction_production);
      }

      Production<string, GrammarParsingResult> more_Induction_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-Induction").AddProduction(more_Induction_production2);

      Production<string, GrammarParsingResult> more_Induction_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Prologue-ending"));

      getNonTerminal("more-Induction").AddProduction(more_Induction_production3);

      Production<string, GrammarParsingResult> more_Induction_production4 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Act-ending"));

      getNonTerminal("more-Induction").AddProduction(more_Induction_production4);

      Production<string, GrammarParsingResult> Induction_cont_production = CreateProduction(fnGetElement("more-Induction").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Induction-cont").AddProduction(Induction_cont_production);

      Production<string, GrammarParsingResult> Induction_default_cont_production = CreateProduction(fnGetElement("Induction-cont"));

      getNonTerminal("Induction-default-cont").AddProduction(Induction_default_cont_production);

      Production<string, GrammarParsingResult> Induction_default_cont_production2 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("PrologueEpilogueLine-asc"));

      getNonTerminal("Induction-default-cont").AddProduction(Induction_default_cont_production2);

      Production<string, GrammarParsingResult> Induction_default_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PrologueEpilogueLineWord-asc"));

      getNonTerminal("Induction-default-cont").AddProduction(Induction_default_cont_production3);

      // The start side mirrors the ending side: an induction can go down into Scene-asc after an
      // XWord-Y separator or into SceneWord-asc after an X-YWord separator.
      Production<string, GrammarParsingResult> Induction_default_cont_production4 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Scene-asc"));

      getNonTerminal("Induction-default-cont").AddProduction(Induction_default_cont_production4);

      Production<string, GrammarParsingResult> Induction_default_cont_production5 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SceneWord-asc"));

      getNonTerminal("Induction-default-cont").AddProduction(Induction_default_cont_production5);

      // Induction-asc is the start induction element (start-field2) followed by its continuation.
      Production<string, GrammarParsingResult> Induction_asc_production = CreateProduction(fnGetElement("start-Induction-default"), fnGetElement("Induction-default-cont"));

      getNonTerminal("Induction-asc").AddProduction(Induction_asc_production);

      Production<string, GrammarParsingResult> Induction_range_production = CreateProduction(fnGetElement("Induction-asc"));

      getNonTerminal("Induction-range").AddProduction(Induction_range_production);

      // Rules for lines under a prologue, epilogue or induction (field3). A next list item may be
      // an anchored range or another such line range.
      Production<string, GrammarParsingResult> next_PrologueEpilogueLine_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-PrologueEpilogueLine").AddProduction(next_PrologueEpilogueLine_production1);

      Production<string, GrammarParsingResult> next_PrologueEpilogueLine_production2 = CreateProduction(fnGetElement("PrologueEpilogueLine-range"));

      getNonTerminal("next-PrologueEpilogueLine").AddProduction(next_PrologueEpilogueLine_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PrologueEpilogueLine_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PrologueEpilogueLine").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PrologueEpilogueLine-ending").AddProduction(more_PrologueEpilogueLine_ending_production);
      }

      Production<string, GrammarParsingResult> more_PrologueEpilogueLine_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-PrologueEpilogueLine-ending").AddProduction(more_PrologueEpilogueLine_ending_production2);

      Production<string, GrammarParsingResult> PrologueEpilogueLine_ending_cont_production = CreateProduction(fnGetElement("more-PrologueEpilogueLine-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("PrologueEpilogueLine-ending-cont").AddProduction(PrologueEpilogueLine_ending_cont_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLine_default_ending_cont_production = CreateProduction(fnGetElement("PrologueEpilogueLine-ending-cont"));

      getNonTerminal("PrologueEpilogueLine-default-ending-cont").AddProduction(PrologueEpilogueLine_default_ending_cont_production);

      // The desc-from prefix for these lines uses the end prologue element and an XWord-Y
      // separator. An ending made of the prologue word, a space and '12' therefore carries both
      // end-field2 and end-field3.
      Production<string, GrammarParsingResult> desc_from_PrologueEpilogueLine_ending_production = CreateProduction(fnGetElement("end-Prologue-default"), fnGetElement("XWord-Y-separator"));

      getNonTerminal("desc-from-PrologueEpilogueLine-ending").AddProduction(desc_from_PrologueEpilogueLine_ending_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLine_ending_asc_production = CreateProduction(fnGetElement("end-PrologueEpilogueLine-default"), fnGetElement("PrologueEpilogueLine-default-ending-cont"));

      getNonTerminal("PrologueEpilogueLine-ending-asc").AddProduction(PrologueEpilogueLine_ending_asc_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLine_ending_production1 = CreateProduction(fnGetElement("anchored-ending"));

      getNonTerminal("PrologueEpilogueLine-ending").AddProduction(PrologueEpilogueLine_ending_production1);

      Production<string, GrammarParsingResult> PrologueEpilogueLine_ending_production2 = CreateProduction(fnGetElement("desc-from-PrologueEpilogueLine-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("PrologueEpilogueLine-ending-asc"));

      getNonTerminal("PrologueEpilogueLine-ending").AddProduction(PrologueEpilogueLine_ending_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PrologueEpilogueLine_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PrologueEpilogueLine").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PrologueEpilogueLine").AddProduction(more_PrologueEpilogueLine_production);
      }

      // After a dash, a range of these lines may end in an anchored ending, another line of this
      // kind, an act prologue ending or a scene ending.
      Production<string, GrammarParsingResult> more_PrologueEpilogueLine_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-PrologueEpilogueLine").AddProduction(more_PrologueEpilogueLine_production2);

      Production<string, GrammarParsingResult> more_PrologueEpilogueLine_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("PrologueEpilogueLine-ending"));

      getNonTerminal("more-PrologueEpilogueLine").AddProduction(more_PrologueEpilogueLine_production3);

      Production<string, GrammarParsingResult> more_PrologueEpilogueLine_production4 = CreateProduction(fnGetElement("range-separator"), fnGetElement("ActPrologue-ending"));

      getNonTerminal("more-PrologueEpilogueLine").AddProduction(more_PrologueEpilogueLine_production4);

      Production<string, GrammarParsingResult> more_PrologueEpilogueLine_production5 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Scene-ending"));

      getNonTerminal("more-PrologueEpilogueLine").AddProduction(more_PrologueEpilogueLine_production5);

      Production<string, GrammarParsingResult> PrologueEpilogueLine_cont_production = CreateProduction(fnGetElement("more-PrologueEpilogueLine").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("PrologueEpilogueLine-cont").AddProduction(PrologueEpilogueLine_cont_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLine_default_cont_production = CreateProduction(fnGetElement("PrologueEpilogueLine-cont"));

      getNonTerminal("PrologueEpilogueLine-default-cont").AddProduction(PrologueEpilogueLine_default_cont_production);

      Production<string, GrammarParsingResult> desc_from_PrologueEpilogueLine_production = CreateProduction(fnGetElement("start-Prologue-default"), fnGetElement("XWord-Y-separator"));

      getNonTerminal("desc-from-PrologueEpilogueLine").AddProduction(desc_from_PrologueEpilogueLine_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLine_asc_production = CreateProduction(fnGetElement("start-PrologueEpilogueLine-default"), fnGetElement("PrologueEpilogueLine-default-cont"));

      getNonTerminal("PrologueEpilogueLine-asc").AddProduction(PrologueEpilogueLine_asc_production);

      // PrologueEpilogueLine-range takes an optional start prologue prefix, then the start line
      // and its continuation.
      Production<string, GrammarParsingResult> PrologueEpilogueLine_range_production = CreateProduction(fnGetElement("desc-from-PrologueEpilogueLine").AsOptional(GrammarParsingResult.Empty), fnGetElement("PrologueEpilogueLine-asc"));

      getNonTerminal("PrologueEpilogueLine-range").AddProduction(PrologueEpilogueLine_range_production);

      // Line-word forms for these lines: the line word, an XWord-Y separator, then a line number.
      // The start and end sides may each be preceded by a prologue element and an X-YWord
      // separator.
      Production<string, GrammarParsingResult> PrologueEpilogueLineWord_default_ending_cont_production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("PrologueEpilogueLine-ending-asc"));

      getNonTerminal("PrologueEpilogueLineWord-default-ending-cont").AddProduction(PrologueEpilogueLineWord_default_ending_cont_production);

      Production<string, GrammarParsingResult> desc_from_PrologueEpilogueLineWord_ending_production = CreateProduction(fnGetElement("end-Prologue-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-PrologueEpilogueLineWord-ending").AddProduction(desc_from_PrologueEpilogueLineWord_ending_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLineWord_ending_asc_production = CreateProduction(fnGetElement("PrologueEpilogueLineWord-default"), fnGetElement("PrologueEpilogueLineWord-default-ending-cont"));

      getNonTerminal("PrologueEpilogueLineWord-ending-asc").AddProduction(PrologueEpilogueLineWord_ending_asc_production);

      // The word forms carry no field tag of their own; all fields come from the number and table
      // rules they reach.
      Production<string, GrammarParsingResult> PrologueEpilogueLineWord_ending_production = CreateProduction(fnGetElement("desc-from-PrologueEpilogueLineWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("PrologueEpilogueLineWord-ending-asc"));

      getNonTerminal("PrologueEpilogueLineWord-ending").AddProduction(PrologueEpilogueLineWord_ending_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLineWord_default_cont_production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("PrologueEpilogueLine-asc"));

      getNonTerminal("PrologueEpilogueLineWord-default-cont").AddProduction(PrologueEpilogueLineWord_default_cont_production);

      Production<string, GrammarParsingResult> desc_from_PrologueEpilogueLineWord_production = CreateProduction(fnGetElement("start-Prologue-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-PrologueEpilogueLineWord").AddProduction(desc_from_PrologueEpilogueLineWord_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLineWord_asc_production = CreateProduction(fnGetElement("PrologueEpilogueLineWord-default"), fnGetElement("PrologueEpilogueLineWord-default-cont"));

      getNonTerminal("PrologueEpilogueLineWord-asc").AddProduction(PrologueEpilogueLineWord_asc_production);

      Production<string, GrammarParsingResult> PrologueEpilogueLineWord_range_production = CreateProduction(fnGetElement("desc-from-PrologueEpilogueLineWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("PrologueEpilogueLineWord-asc"));

      getNonTerminal("PrologueEpilogueLineWord-range").AddProduction(PrologueEpilogueLineWord_range_production);

      // Top-level prologue rules (field2 in a play), built like the epilogue rules with lines
      // below.
      Production<string, GrammarParsingResult> next_Prologue_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-Prologue").AddProduction(next_Prologue_production1);

      Production<string, GrammarParsingResult> next_Prologue_production2 = CreateProduction(fnGetElement("Prologue-range"));

      getNonTerminal("next-Prologue").AddProduction(next_Prologue_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Prologue_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Prologue").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Prologue-ending").AddProduction(more_Prologue_ending_production);
      }

      Production<string, GrammarParsingResult> more_Prologue_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-Prologue-ending").AddProduction(more_Prologue_ending_production2);

      Production<string, GrammarParsingResult> Prologue_ending_cont_production = CreateProduction(fnGetElement("more-Prologue-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Prologue-ending-cont").AddProduction(Prologue_ending_cont_production);

      Production<string, GrammarParsingResult> Prologue_default_ending_cont_production = CreateProduction(fnGetElement("Prologue-ending-cont"));

      getNonTerminal("Prologue-default-ending-cont").AddProduction(Prologue_default_ending_cont_production);

      Production<string, GrammarParsingResult> Prologue_default_ending_cont_production2 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("PrologueEpilogueLine-ending-asc"));

      getNonTerminal("Prologue-default-ending-cont").AddProduction(Prologue_default_ending_cont_production2);

      Production<string, GrammarParsingResult> Prologue_default_ending_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PrologueEpilogueLineWord-ending-asc"));

      getNonTerminal("Prologue-default-ending-cont").AddProduction(Prologue_default_ending_cont_production3);

      // Prologue-ending-asc is the end prologue element (end-field2) followed by its continuation
      // down to lines.
      Production<string, GrammarParsingResult> Prologue_ending_asc_production = CreateProduction(fnGetElement("end-Prologue-default"), fnGetElement("Prologue-default-ending-cont"));

      getNonTerminal("Prologue-ending-asc").AddProduction(Prologue_ending_asc_production);

      Production<string, GrammarParsingResult> Prologue_ending_production = CreateProduction(fnGetElement("Prologue-ending-asc"));

      getNonTerminal("Prologue-ending").AddProduction(Prologue_ending_production);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Prologue_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Prologue").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Prologue").AddProduction(more_Prologue_production);
      }

      Production<string, GrammarParsingResult> more_Prologue_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-Prologue").AddProduction(more_Prologue_production2);

      Production<string, GrammarParsingResult> more_Prologue_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Prologue-ending"));

      getNonTerminal("more-Prologue").AddProduction(more_Prologue_production3);

      Production<string, GrammarParsingResult> more_Prologue_production4 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Act-ending"));

      getNonTerminal("more-Prologue").AddProduction(more_Prologue_production4);

      Production<string, GrammarParsingResult> Prologue_cont_production = CreateProduction(fnGetElement("more-Prologue").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Prologue-cont").AddProduction(Prologue_cont_production);

      Production<string, GrammarParsingResult> Prologue_default_cont_production = CreateProduction(fnGetElement("Prologue-cont"));

      getNonTerminal("Prologue-default-cont").AddProduction(Prologue_default_cont_production);

      Production<string, GrammarParsingResult> Prologue_default_cont_production2 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("PrologueEpilogueLine-asc"));

      getNonTerminal("Prologue-default-cont").AddProduction(Prologue_default_cont_production2);

      Production<string, GrammarParsingResult> Prologue_default_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PrologueEpilogueLineWord-asc"));

      getNonTerminal("Prologue-default-cont").AddProduction(Prologue_default_cont_production3);

      // Prologue-asc is the start prologue element (start-field2) followed by its continuation.
      Production<string, GrammarParsingResult> Prologue_asc_production = CreateProduction(fnGetElement("start-Prologue-default"), fnGetElement("Prologue-default-cont"));

      getNonTerminal("Prologue-asc").AddProduction(Prologue_asc_production);

      Production<string, GrammarParsingResult> Prologue_range_production = CreateProduction(fnGetElement("Prologue-asc"));

      getNonTerminal("Prologue-range").AddProduction(Prologue_range_production);

      // Act prologue rules: a prologue-table element inside an act, tagged field3, with play lines
      // (field4) below it.
      Production<string, GrammarParsingResult> next_ActPrologue_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-ActPrologue").AddProduction(next_ActPrologue_production1);

      Production<string, GrammarParsingResult> next_ActPrologue_production2 = CreateProduction(fnGetElement("ActPrologue-range"));

      getNonTerminal("next-ActPrologue").AddProduction(next_ActPrologue_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_ActPrologue_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ActPrologue").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-ActPrologue-ending").AddProduction(more_ActPrologue_ending_production);
      }

      Production<string, GrammarParsingResult> more_ActPrologue_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-ActPrologue-ending").AddProduction(more_ActPrologue_ending_production2);

      Production<string, GrammarParsingResult> ActPrologue_ending_cont_production = CreateProduction(fnGetElement("more-ActPrologue-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("ActPrologue-ending-cont").AddProduction(ActPrologue_ending_cont_production);

      Production<string, GrammarParsingResult> ActPrologue_default_ending_cont_production = CreateProduction(fnGetElement("ActPrologue-ending-cont"));

      getNonTerminal("ActPrologue-default-ending-cont").AddProduction(ActPrologue_default_ending_cont_production);

      Production<string, GrammarParsingResult> ActPrologue_default_ending_cont_production2 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Line-ending-asc"));

      getNonTerminal("ActPrologue-default-ending-cont").AddProduction(ActPrologue_default_ending_cont_production2);

      Production<string, GrammarParsingResult> ActPrologue_default_ending_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-ending-asc"));

      getNonTerminal("ActPrologue-default-ending-cont").AddProduction(ActPrologue_default_ending_cont_production3);

      // desc-from-ActPrologue-ending is an end act number plus an X-YWord separator, so an act
      // prologue ending can name its act.
      Production<string, GrammarParsingResult> desc_from_ActPrologue_ending_production = CreateProduction(fnGetElement("end-Act-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-ActPrologue-ending").AddProduction(desc_from_ActPrologue_ending_production);

      // ActPrologue-ending-asc is the end act prologue (end-field3) followed by a continuation
      // that may reach play lines.
      Production<string, GrammarParsingResult> ActPrologue_ending_asc_production = CreateProduction(fnGetElement("end-ActPrologue-default"), fnGetElement("ActPrologue-default-ending-cont"));

      getNonTerminal("ActPrologue-ending-asc").AddProduction(ActPrologue_ending_asc_production);

      // ActPrologue-ending has three alternatives: an anchored ending, a bare end act prologue
      // with an optional list continuation, or the act prefix followed by ActPrologue-ending-asc.
      Production<string, GrammarParsingResult> ActPrologue_ending_production1 = CreateProduction(fnGetElement("anchored-ending"));

      getNonTerminal("ActPrologue-ending").AddProduction(ActPrologue_ending_production1);

      Production<string, GrammarParsingResult> ActPrologue_ending_production2 = CreateProduction(fnGetElement("end-ActPrologue-default"), fnGetElement("more-ActPrologue-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("ActPrologue-ending").AddProduction(ActPrologue_ending_production2);

      Production<string, GrammarParsingResult> ActPrologue_ending_production3 = CreateProduction(fnGetElement("desc-from-ActPrologue-ending"), fnGetElement("ActPrologue-ending-asc"));

      getNonTerminal("ActPrologue-ending").AddProduction(ActPrologue_ending_production3);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_ActPrologue_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ActPrologue").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-ActPrologue").AddProduction(more_ActPrologue_production);
      }

      Production<string, GrammarParsingResult> more_ActPrologue_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-ActPrologue").AddProduction(more_ActPrologue_production2);

      Production<string, GrammarParsingResult> more_ActPrologue_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("PrologueEpilogueLine-ending"));

      getNonTerminal("more-ActPrologue").AddProduction(more_ActPrologue_production3);

      Production<string, GrammarParsingResult> more_ActPrologue_production4 = CreateProduction(fnGetElement("range-separator"), fnGetElement("ActPrologue-ending"));

      getNonTerminal("more-ActPrologue").AddProduction(more_ActPrologue_production4);

      Production<string, GrammarParsingResult> more_ActPrologue_production5 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Scene-ending"));

      getNonTerminal("more-ActPrologue").AddProduction(more_ActPrologue_production5);

      Production<string, GrammarParsingResult> ActPrologue_cont_production = CreateProduction(fnGetElement("more-ActPrologue").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("ActPrologue-cont").AddProduction(ActPrologue_cont_production);

      Production<string, GrammarParsingResult> ActPrologue_default_cont_production = CreateProduction(fnGetElement("ActPrologue-cont"));

      getNonTerminal("ActPrologue-default-cont").AddProduction(ActPrologue_default_cont_production);

      Production<string, GrammarParsingResult> ActPrologue_default_cont_production2 = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Line-asc"));

      getNonTerminal("ActPrologue-default-cont").AddProduction(ActPrologue_default_cont_production2);

      Production<string, GrammarParsingResult> ActPrologue_default_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-asc"));

      getNonTerminal("ActPrologue-default-cont").AddProduction(ActPrologue_default_cont_production3);

      Production<string, GrammarParsingResult> desc_from_ActPrologue_production = CreateProduction(fnGetElement("start-Act-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-ActPrologue").AddProduction(desc_from_ActPrologue_production);

      // ActPrologue-asc is the start act prologue followed by its continuation. It is reached from
      // Act-default-cont after an X-YWord separator, for example an act number, ', ' and the
      // prologue word.
      Production<string, GrammarParsingResult> ActPrologue_asc_production = CreateProduction(fnGetElement("start-ActPrologue-default"), fnGetElement("ActPrologue-default-cont"));

      getNonTerminal("ActPrologue-asc").AddProduction(ActPrologue_asc_production);

      // ActPrologue-range is either a bare start act prologue with an optional continuation, or
      // the act prefix followed by the ascending form. Here the act prefix is a required element,
      // unlike the optional desc-from elements of the line rules.
      Production<string, GrammarParsingResult> ActPrologue_range_production1 = CreateProduction(fnGetElement("start-ActPrologue-default"), fnGetElement("more-ActPrologue").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("ActPrologue-range").AddProduction(ActPrologue_range_production1);

      Production<string, GrammarParsingResult> ActPrologue_range_production2 = CreateProduction(fnGetElement("desc-from-ActPrologue"), fnGetElement("ActPrologue-asc"));

      getNonTerminal("ActPrologue-range").AddProduction(ActPrologue_range_production2);

      // Play line rules (field4). A next list item may be an anchored range or another line range.
      Production<string, GrammarParsingResult> next_Line_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-Line").AddProduction(next_Line_production1);

      Production<string, GrammarParsingResult> next_Line_production2 = CreateProduction(fnGetElement("Line-range"));

      getNonTerminal("next-Line").AddProduction(next_Line_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Line_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Line-ending").AddProduction(more_Line_ending_production);
      }

      Production<string, GrammarParsingResult> more_Line_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-Line-ending").AddProduction(more_Line_ending_production2);

      Production<string, GrammarParsingResult> Line_ending_cont_production = CreateProduction(fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Line-ending-cont").AddProduction(Line_ending_cont_production);

      Production<string, GrammarParsingResult> Line_default_ending_cont_production = CreateProduction(fnGetElement("Line-ending-cont"));

      getNonTerminal("Line-default-ending-cont").AddProduction(Line_default_ending_cont_production);

      // A line ending can carry its context in two ways: through an act prologue (optional act
      // prefix, end act prologue, XWord-Y separator) or through a scene (optional act prefix, end
      // scene, X-Y separator).
      Production<string, GrammarParsingResult> desc_from_Line_ending_production = CreateProduction(fnGetElement("desc-from-ActPrologue-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-ActPrologue-default"), fnGetElement("XWord-Y-separator"));

      getNonTerminal("desc-from-Line-ending").AddProduction(desc_from_Line_ending_production);

      Production<string, GrammarParsingResult> desc_from_Line_ending_production2 = CreateProduction(fnGetElement("desc-from-Scene-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Scene-default"), fnGetElement("X-Y-separator"));

      getNonTerminal("desc-from-Line-ending").AddProduction(desc_from_Line_ending_production2);

      // Line-ending-asc is the end line number (end-field4) followed by its optional list
      // continuation.
      Production<string, GrammarParsingResult> Line_ending_asc_production = CreateProduction(fnGetElement("end-Line-default"), fnGetElement("Line-default-ending-cont"));

      getNonTerminal("Line-ending-asc").AddProduction(Line_ending_asc_production);

      Production<string, GrammarParsingResult> Line_ending_production1 = CreateProduction(fnGetElement("anchored-ending"));

      getNonTerminal("Line-ending").AddProduction(Line_ending_production1);

      // Line-ending is an anchored ending, or the optional scene or act-prologue context followed
      // by the end line number. As an ending, '2.4.10' can give end-field2 2, end-field3 4 and
      // end-field4 10.
      Production<string, GrammarParsingResult> Line_ending_production2 = CreateProduction(fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Line-ending-asc"));

      getNonTerminal("Line-ending").AddProduction(Line_ending_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Line_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Line").AddProduction(more_Line_production);
      }

      // A play line range may end in an anchored ending or in another line ending.
      Production<string, GrammarParsingResult> more_Line_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-Line").AddProduction(more_Line_production2);

      Production<string, GrammarParsingResult> more_Line_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Line-ending"));

      getNonTerminal("more-Line").AddProduction(more_Line_production3);

      Production<string, GrammarParsingResult> Line_cont_production = CreateProduction(fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Line-cont").AddProduction(Line_cont_production);

      Production<string, GrammarParsingResult> Line_default_cont_production = CreateProduction(fnGetElement("Line-cont"));

      getNonTerminal("Line-default-cont").AddProduction(Line_default_cont_production);

      Production<string, GrammarParsingResult> desc_from_Line_production = CreateProduction(fnGetElement("desc-from-ActPrologue").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-ActPrologue-default"), fnGetElement("XWord-Y-separator"));

      getNonTerminal("desc-from-Line").AddProduction(desc_from_Line_production);

      Production<string, GrammarParsingResult> desc_from_Line_production2 = CreateProduction(fnGetElement("desc-from-Scene").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Scene-default"), fnGetElement("X-Y-separator"));

      getNonTerminal("desc-from-Line").AddProduction(desc_from_Line_production2);

      // Line-asc is the start line number (start-field4) followed by its continuation.
      Production<string, GrammarParsingResult> Line_asc_production = CreateProduction(fnGetElement("start-Line-default"), fnGetElement("Line-default-cont"));

      getNonTerminal("Line-asc").AddProduction(Line_asc_production);

      // Trace for '2.3.45-50': desc-from-Line takes the scene alternative, with '2.' as
      // desc-from-Scene (start-field2 2) and '3' plus '.' as the start scene (start-field3 3).
      // Line-asc then gives start-field4 45, and more-Line matches the dash and a Line-ending
      // whose Line-ending-asc gives end-field4 50.
      Production<string, GrammarParsingResult> Line_range_production = CreateProduction(fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty), fnGetElement("Line-asc"));

      getNonTerminal("Line-range").AddProduction(Line_range_production);

      // Line-word forms for play lines: the line word, an XWord-Y separator, then a line number.
      // They may be preceded by scene or act-prologue context that ends in an X-YWord separator.
      Production<string, GrammarParsingResult> LineWord_default_ending_cont_production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Line-ending-asc"));

      getNonTerminal("LineWord-default-ending-cont").AddProduction(LineWord_default_ending_cont_production);

      Production<string, GrammarParsingResult> desc_from_LineWord_ending_production = CreateProduction(fnGetElement("desc-from-ActPrologue-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-ActPrologue-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-LineWord-ending").AddProduction(desc_from_LineWord_ending_production);

      Production<string, GrammarParsingResult> desc_from_LineWord_ending_production2 = CreateProduction(fnGetElement("desc-from-Scene-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Scene-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-LineWord-ending").AddProduction(desc_from_LineWord_ending_production2);

      Production<string, GrammarParsingResult> LineWord_ending_asc_production = CreateProduction(fnGetElement("LineWord-default"), fnGetElement("LineWord-default-ending-cont"));

      getNonTerminal("LineWord-ending-asc").AddProduction(LineWord_ending_asc_production);

      Production<string, GrammarParsingResult> LineWord_ending_production = CreateProduction(fnGetElement("desc-from-LineWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("LineWord-ending-asc"));

      getNonTerminal("LineWord-ending").AddProduction(LineWord_ending_production);

      Production<string, GrammarParsingResult> LineWord_default_cont_production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Line-asc"));

      getNonTerminal("LineWord-default-cont").AddProduction(LineWord_default_cont_production);

      Production<string, GrammarParsingResult> desc_from_LineWord_production = CreateProduction(fnGetElement("desc-from-ActPrologue").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-ActPrologue-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-LineWord").AddProduction(desc_from_LineWord_production);

      Production<string, GrammarParsingResult> desc_from_LineWord_production2 = CreateProduction(fnGetElement("desc-from-Scene").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Scene-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-LineWord").AddProduction(desc_from_LineWord_production2);

      Production<string, GrammarParsingResult> LineWord_asc_production = CreateProduction(fnGetElement("LineWord-default"), fnGetElement("LineWord-default-cont"));

      getNonTerminal("LineWord-asc").AddProduction(LineWord_asc_production);

      Production<string, GrammarParsingResult> LineWord_range_production = CreateProduction(fnGetElement("desc-from-LineWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("LineWord-asc"));

      getNonTerminal("LineWord-range").AddProduction(LineWord_range_production);

      // Scene rules (field3). A next list item may be an anchored range or another scene range.
      Production<string, GrammarParsingResult> next_Scene_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-Scene").AddProduction(next_Scene_production1);

      Production<string, GrammarParsingResult> next_Scene_production2 = CreateProduction(fnGetElement("Scene-range"));

      getNonTerminal("next-Scene").AddProduction(next_Scene_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Scene_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Scene").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Scene-ending").AddProduction(more_Scene_ending_production);
      }

      Production<string, GrammarParsingResult> more_Scene_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-Scene-ending").AddProduction(more_Scene_ending_production2);

      Production<string, GrammarParsingResult> Scene_ending_cont_production = CreateProduction(fnGetElement("more-Scene-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Scene-ending-cont").AddProduction(Scene_ending_cont_production);

      Production<string, GrammarParsingResult> Scene_default_ending_cont_production = CreateProduction(fnGetElement("Scene-ending-cont"));

      getNonTerminal("Scene-default-ending-cont").AddProduction(Scene_default_ending_cont_production);

      // An end scene may go down to a line, either with an X-Y separator and a line ending or with
      // an X-YWord separator and the line word form.
      Production<string, GrammarParsingResult> Scene_default_ending_cont_production2 = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-ending-asc"));

      getNonTerminal("Scene-default-ending-cont").AddProduction(Scene_default_ending_cont_production2);

      Production<string, GrammarParsingResult> Scene_default_ending_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-ending-asc"));

      getNonTerminal("Scene-default-ending-cont").AddProduction(Scene_default_ending_cont_production3);

      // desc-from-Scene-ending is an end act number plus an X-Y separator, such as the '2.' in the
      // ending '2.4'.
      Production<string, GrammarParsingResult> desc_from_Scene_ending_production = CreateProduction(fnGetElement("end-Act-default"), fnGetElement("X-Y-separator"));

      getNonTerminal("desc-from-Scene-ending").AddProduction(desc_from_Scene_ending_production);

      // Scene-ending-asc is the end scene (end-field3) followed by a continuation that may reach
      // lines.
      Production<string, GrammarParsingResult> Scene_ending_asc_production = CreateProduction(fnGetElement("end-Scene-default"), fnGetElement("Scene-default-ending-cont"));

      getNonTerminal("Scene-ending-asc").AddProduction(Scene_ending_asc_production);

      Production<string, GrammarParsingResult> Scene_ending_production1 = CreateProduction(fnGetElement("anchored-ending"));

      getNonTerminal("Scene-ending").AddProduction(Scene_ending_production1);

      // Besides the anchored and act-prefixed forms, Scene-ending also accepts a bare end scene
      // followed by an optional list continuation.
      Production<string, GrammarParsingResult> Scene_ending_production2 = CreateProduction(fnGetElement("end-Scene-default"), fnGetElement("more-Scene-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Scene-ending").AddProduction(Scene_ending_production2);

      Production<string, GrammarParsingResult> Scene_ending_production3 = CreateProduction(fnGetElement("desc-from-Scene-ending"), fnGetElement("Scene-ending-asc"));

      getNonTerminal("Scene-ending").AddProduction(Scene_ending_production3);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Scene_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Scene").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Scene").AddProduction(more_Scene_production);
      }

      // After a scene, a dash may lead to an anchored ending, a prologue/epilogue line ending, an
      // act prologue ending or another scene ending.
      Production<string, GrammarParsingResult> more_Scene_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-Scene").AddProduction(more_Scene_production2);

      Production<string, GrammarParsingResult> more_Scene_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("PrologueEpilogueLine-ending"));

      getNonTerminal("more-Scene").AddProduction(more_Scene_production3);

      Production<string, GrammarParsingResult> more_Scene_production4 = CreateProduction(fnGetElement("range-separator"), fnGetElement("ActPrologue-ending"));

      getNonTerminal("more-Scene").AddProduction(more_Scene_production4);

      Production<string, GrammarParsingResult> more_Scene_production5 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Scene-ending"));

      getNonTerminal("more-Scene").AddProduction(more_Scene_production5);

      Production<string, GrammarParsingResult> Scene_cont_production = CreateProduction(fnGetElement("more-Scene").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Scene-cont").AddProduction(Scene_cont_production);

      Production<string, GrammarParsingResult> Scene_default_cont_production = CreateProduction(fnGetElement("Scene-cont"));

      getNonTerminal("Scene-default-cont").AddProduction(Scene_default_cont_production);

      Production<string, GrammarParsingResult> Scene_default_cont_production2 = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Line-asc"));

      getNonTerminal("Scene-default-cont").AddProduction(Scene_default_cont_production2);

      Production<string, GrammarParsingResult> Scene_default_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LineWord-asc"));

      getNonTerminal("Scene-default-cont").AddProduction(Scene_default_cont_production3);

      Production<string, GrammarParsingResult> desc_from_Scene_production = CreateProduction(fnGetElement("start-Act-default"), fnGetElement("X-Y-separator"));

      getNonTerminal("desc-from-Scene").AddProduction(desc_from_Scene_production);

      // Scene-asc is the start scene (start-field3) followed by its continuation.
      Production<string, GrammarParsingResult> Scene_asc_production = CreateProduction(fnGetElement("start-Scene-default"), fnGetElement("Scene-default-cont"));

      getNonTerminal("Scene-asc").AddProduction(Scene_asc_production);

      // Scene-range is either a bare start scene with an optional continuation, or a required act
      // prefix followed by the ascending scene form, as in '3' or '2.3'.
      Production<string, GrammarParsingResult> Scene_range_production1 = CreateProduction(fnGetElement("start-Scene-default"), fnGetElement("more-Scene").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Scene-range").AddProduction(Scene_range_production1);

      Production<string, GrammarParsingResult> Scene_range_production2 = CreateProduction(fnGetElement("desc-from-Scene"), fnGetElement("Scene-asc"));

      getNonTerminal("Scene-range").AddProduction(Scene_range_production2);

      // Scene-word forms: the scene word, an XWord-Y separator and a scene number, optionally
      // after an act number and an X-YWord separator.
      Production<string, GrammarParsingResult> SceneWord_default_ending_cont_production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Scene-ending-asc"));

      getNonTerminal("SceneWord-default-ending-cont").AddProduction(SceneWord_default_ending_cont_production);

      Production<string, GrammarParsingResult> desc_from_SceneWord_ending_production = CreateProduction(fnGetElement("end-Act-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-SceneWord-ending").AddProduction(desc_from_SceneWord_ending_production);

      Production<string, GrammarParsingResult> SceneWord_ending_asc_production = CreateProduction(fnGetElement("SceneWord-default"), fnGetElement("SceneWord-default-ending-cont"));

      getNonTerminal("SceneWord-ending-asc").AddProduction(SceneWord_ending_asc_production);

      Production<string, GrammarParsingResult> SceneWord_ending_production = CreateProduction(fnGetElement("desc-from-SceneWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("SceneWord-ending-asc"));

      getNonTerminal("SceneWord-ending").AddProduction(SceneWord_ending_production);

      Production<string, GrammarParsingResult> SceneWord_default_cont_production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Scene-asc"));

      getNonTerminal("SceneWord-default-cont").AddProduction(SceneWord_default_cont_production);

      Production<string, GrammarParsingResult> desc_from_SceneWord_production = CreateProduction(fnGetElement("start-Act-default"), fnGetElement("X-YWord-separator"));

      getNonTerminal("desc-from-SceneWord").AddProduction(desc_from_SceneWord_production);

      Production<string, GrammarParsingResult> SceneWord_asc_production = CreateProduction(fnGetElement("SceneWord-default"), fnGetElement("SceneWord-default-cont"));

      getNonTerminal("SceneWord-asc").AddProduction(SceneWord_asc_production);

      Production<string, GrammarParsingResult> SceneWord_range_production = CreateProduction(fnGetElement("desc-from-SceneWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("SceneWord-asc"));

      getNonTerminal("SceneWord-range").AddProduction(SceneWord_range_production);

      // Act rules (field2 in a play). A next list item may be an anchored range or another act
      // range.
      Production<string, GrammarParsingResult> next_Act_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-Act").AddProduction(next_Act_production1);

      Production<string, GrammarParsingResult> next_Act_production2 = CreateProduction(fnGetElement("Act-range"));

      getNonTerminal("next-Act").AddProduction(next_Act_production2);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Act_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Act").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Act-ending").AddProduction(more_Act_ending_production);
      }

      Production<string, GrammarParsingResult> more_Act_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-Act-ending").AddProduction(more_Act_ending_production2);

      Production<string, GrammarParsingResult> Act_ending_cont_production = CreateProduction(fnGetElement("more-Act-ending").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Act-ending-cont").AddProduction(Act_ending_cont_production);

      Production<string, GrammarParsingResult> Act_default_ending_cont_production = CreateProduction(fnGetElement("Act-ending-cont"));

      getNonTerminal("Act-default-ending-cont").AddProduction(Act_default_ending_cont_production);

      // An end act can go down three ways: with an X-YWord separator to an act prologue, with an
      // X-Y separator to a scene number, or with an X-YWord separator to the scene word form.
      Production<string, GrammarParsingResult> Act_default_ending_cont_production2 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ActPrologue-ending-asc"));

      getNonTerminal("Act-default-ending-cont").AddProduction(Act_default_ending_cont_production2);

      Production<string, GrammarParsingResult> Act_default_ending_cont_production3 = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Scene-ending-asc"));

      getNonTerminal("Act-default-ending-cont").AddProduction(Act_default_ending_cont_production3);

      Production<string, GrammarParsingResult> Act_default_ending_cont_production4 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SceneWord-ending-asc"));

      getNonTerminal("Act-default-ending-cont").AddProduction(Act_default_ending_cont_production4);

      // Act-ending-asc is the end act (end-field2) followed by its continuation.
      Production<string, GrammarParsingResult> Act_ending_asc_production = CreateProduction(fnGetElement("end-Act-default"), fnGetElement("Act-default-ending-cont"));

      getNonTerminal("Act-ending-asc").AddProduction(Act_ending_asc_production);

      Production<string, GrammarParsingResult> Act_ending_production = CreateProduction(fnGetElement("Act-ending-asc"));

      getNonTerminal("Act-ending").AddProduction(Act_ending_production);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_Act_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Act").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-Act").AddProduction(more_Act_production);
      }

      // After an act, a dash may lead to an anchored ending, a top-level prologue ending or
      // another act ending. Acts have no desc-from prefix, because the title sits directly above
      // them.
      Production<string, GrammarParsingResult> more_Act_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-Act").AddProduction(more_Act_production2);

      Production<string, GrammarParsingResult> more_Act_production3 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Prologue-ending"));

      getNonTerminal("more-Act").AddProduction(more_Act_production3);

      Production<string, GrammarParsingResult> more_Act_production4 = CreateProduction(fnGetElement("range-separator"), fnGetElement("Act-ending"));

      getNonTerminal("more-Act").AddProduction(more_Act_production4);

      Production<string, GrammarParsingResult> Act_cont_production = CreateProduction(fnGetElement("more-Act").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("Act-cont").AddProduction(Act_cont_production);

      Production<string, GrammarParsingResult> Act_default_cont_production = CreateProduction(fnGetElement("Act-cont"));

      getNonTerminal("Act-default-cont").AddProduction(Act_default_cont_production);

      // A start act goes down the same three ways. '2.3.45' reaches Scene-asc through the first
      // period and then Line-asc through the second.
      Production<string, GrammarParsingResult> Act_default_cont_production2 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ActPrologue-asc"));

      getNonTerminal("Act-default-cont").AddProduction(Act_default_cont_production2);

      Production<string, GrammarParsingResult> Act_default_cont_production3 = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Scene-asc"));

      getNonTerminal("Act-default-cont").AddProduction(Act_default_cont_production3);

      Production<string, GrammarParsingResult> Act_default_cont_production4 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("SceneWord-asc"));

      getNonTerminal("Act-default-cont").AddProduction(Act_default_cont_production4);

      // Act-asc is the start act (start-field2) followed by its continuation. '2' alone gives
      // start-field2 2.
      Production<string, GrammarParsingResult> Act_asc_production = CreateProduction(fnGetElement("start-Act-default"), fnGetElement("Act-default-cont"));

      getNonTerminal("Act-asc").AddProduction(Act_asc_production);

      Production<string, GrammarParsingResult> Act_range_production = CreateProduction(fnGetElement("Act-asc"));

      getNonTerminal("Act-range").AddProduction(Act_range_production);

      // ActWord forms: the act word, an XWord-Y separator and then the act rules, so the word can
      // introduce the whole act, scene and line chain.
      Production<string, GrammarParsingResult> ActWord_default_ending_cont_production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Act-ending-asc"));

      getNonTerminal("ActWord-default-ending-cont").AddProduction(ActWord_default_ending_cont_production);

      Production<string, GrammarParsingResult> ActWord_ending_asc_production = CreateProduction(fnGetElement("ActWord-default"), fnGetElement("ActWord-default-ending-cont"));

      getNonTerminal("ActWord-ending-asc").AddProduction(ActWord_ending_asc_production);

      Production<string, GrammarParsingResult> ActWord_ending_production = CreateProduction(fnGetElement("ActWord-ending-asc"));

      getNonTerminal("ActWord-ending").AddProduction(ActWord_ending_production);

      Production<string, GrammarParsingResult> ActWord_default_cont_production = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Act-asc"));

      getNonTerminal("ActWord-default-cont").AddProduction(ActWord_default_cont_production);

      Production<string, GrammarParsingResult> ActWord_asc_production = CreateProduction(fnGetElement("ActWord-default"), fnGetElement("ActWord-default-cont"));

      getNonTerminal("ActWord-asc").AddProduction(ActWord_asc_production);

      Production<string, GrammarParsingResult> ActWord_range_production = CreateProduction(fnGetElement("ActWord-asc"));

      getNonTerminal("ActWord-range").AddProduction(ActWord_range_production);

      // Play-or-poem rules, the top of the hierarchy. next-PlayOrPoem is only an anchored range,
      // so a list item after a title must itself start from a word or a title.
      Production<string, GrammarParsingResult> next_PlayOrPoem_production1 = CreateProduction(fnGetElement("anchored-range"));

      getNonTerminal("next-PlayOrPoem").AddProduction(next_PlayOrPoem_production1);

      // In ParseNone mode the title-level list alternative is also left out.
      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PlayOrPoem_ending_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PlayOrPoem").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PlayOrPoem-ending").AddProduction(more_PlayOrPoem_ending_production);
      }

      Production<string, GrammarParsingResult> more_PlayOrPoem_ending_production2 = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));

      getNonTerminal("more-PlayOrPoem-ending").AddProduction(more_PlayOrPoem_ending_production2);

      // This CreateProduction overload takes parseType and extra arguments and may return null.
      // The production is therefore added only when one was built; otherwise this method adds
      // nothing to PlayOrPoem-ending-cont.
      Production<string, GrammarParsingResult> PlayOrPoem_ending_cont_production = CreateProduction(parseType, null, 0, null, fnGetElement("more-PlayOrPoem-ending").AsOptional(GrammarParsingResult.Empty));

      if(PlayOrPoem_ending_cont_production != null)
      {
        getNonTerminal("PlayOrPoem-ending-cont").AddProduction(PlayOrPoem_ending_cont_production);
      }

      // Each kind of title has its own ending continuation, always after an X-YWord separator.
      // Collections may go down to poem numbers, poems to poem lines, and plays to an epilogue,
      // induction, prologue, act number or act word.
      Production<string, GrammarParsingResult> PlayOrPoem_poem_collection_ending_cont_production = CreateProduction(fnGetElement("PlayOrPoem-ending-cont"));

      getNonTerminal("PlayOrPoem-poem-collection-ending-cont").AddProduction(PlayOrPoem_poem_collection_ending_cont_production);

      Production<string, GrammarParsingResult> PlayOrPoem_poem_collection_ending_cont_production2 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PoemNumber-ending-asc"));

      getNonTerminal("PlayOrPoem-poem-collection-ending-cont").AddProduction(PlayOrPoem_poem_collection_ending_cont_production2);

      Production<string, GrammarParsingResult> PlayOrPoem_poem_ending_cont_production = CreateProduction(fnGetElement("PlayOrPoem-ending-cont"));

      getNonTerminal("PlayOrPoem-poem-ending-cont").AddProduction(PlayOrPoem_poem_ending_cont_production);

      Production<string, GrammarParsingResult> PlayOrPoem_poem_ending_cont_production2 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PoemLine-ending-asc"));

      getNonTerminal("PlayOrPoem-poem-ending-cont").AddProduction(PlayOrPoem_poem_ending_cont_production2);

      Production<string, GrammarParsingResult> PlayOrPoem_play_ending_cont_production = CreateProduction(fnGetElement("PlayOrPoem-ending-cont"));

      getNonTerminal("PlayOrPoem-play-ending-cont").AddProduction(PlayOrPoem_play_ending_cont_production);

      Production<string, GrammarParsingResult> PlayOrPoem_play_ending_cont_production2 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Epilogue-ending-asc"));

      getNonTerminal("PlayOrPoem-play-ending-cont").AddProduction(PlayOrPoem_play_ending_cont_production2);

      Production<string, GrammarParsingResult> PlayOrPoem_play_ending_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Induction-ending-asc"));

      getNonTerminal("PlayOrPoem-play-ending-cont").AddProduction(PlayOrPoem_play_ending_cont_production3);

      Production<string, GrammarParsingResult> PlayOrPoem_play_ending_cont_production4 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Prologue-ending-asc"));

      getNonTerminal("PlayOrPoem-play-ending-cont").AddProduction(PlayOrPoem_play_ending_cont_production4);

      Production<string, GrammarParsingResult> PlayOrPoem_play_ending_cont_production5 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Act-ending-asc"));

      getNonTerminal("PlayOrPoem-play-ending-cont").AddProduction(PlayOrPoem_play_ending_cont_production5);

      Production<string, GrammarParsingResult> PlayOrPoem_play_ending_cont_production6 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ActWord-ending-asc"));

      getNonTerminal("PlayOrPoem-play-ending-cont").AddProduction(PlayOrPoem_play_ending_cont_production6);

      // PlayOrPoem-ending-asc pairs each end title table with its own continuation. A collection
      // title can then be followed only by collection levels, and a play title only by play
      // levels.
      Production<string, GrammarParsingResult> PlayOrPoem_ending_asc_production = CreateProduction(fnGetElement("end-PlayOrPoem-poem-collection"), fnGetElement("PlayOrPoem-poem-collection-ending-cont"));

      getNonTerminal("PlayOrPoem-ending-asc").AddProduction(PlayOrPoem_ending_asc_production);

      Production<string, GrammarParsingResult> PlayOrPoem_ending_asc_production2 = CreateProduction(fnGetElement("end-PlayOrPoem-poem"), fnGetElement("PlayOrPoem-poem-ending-cont"));

      getNonTerminal("PlayOrPoem-ending-asc").AddProduction(PlayOrPoem_ending_asc_production2);

      Production<string, GrammarParsingResult> PlayOrPoem_ending_asc_production3 = CreateProduction(fnGetElement("end-PlayOrPoem-play"), fnGetElement("PlayOrPoem-play-ending-cont"));

      getNonTerminal("PlayOrPoem-ending-asc").AddProduction(PlayOrPoem_ending_asc_production3);

      // PlayOrPoem-ending has this single ascending form and no desc-from prefix, since nothing
      // sits above the title.
      Production<string, GrammarParsingResult> PlayOrPoem_ending_production = CreateProduction(fnGetElement("PlayOrPoem-ending-asc"));

      getNonTerminal("PlayOrPoem-ending").AddProduction(PlayOrPoem_ending_production);

      if(parseType != ParseType.ParseNone)
      {
        Production<string, GrammarParsingResult> more_PlayOrPoem_production = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PlayOrPoem").Transform(GrammarParsingResult.AsNext));

        getNonTerminal("more-PlayOrPoem").AddProduction(more_PlayOrPoem_production);
      }

      // After a title, a range continues with a dash and an anchored ending, so the end must also
      // start from a word or a title.
      Production<string, GrammarParsingResult> more_PlayOrPoem_production2 = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));

      getNonTerminal("more-PlayOrPoem").AddProduction(more_PlayOrPoem_production2);

      // Same nullable overload as for PlayOrPoem-ending-cont, so PlayOrPoem-cont receives a
      // production only when one was built.
      Production<string, GrammarParsingResult> PlayOrPoem_cont_production = CreateProduction(parseType, null, 0, null, fnGetElement("more-PlayOrPoem").AsOptional(GrammarParsingResult.Empty));

      if(PlayOrPoem_cont_production != null)
      {
        getNonTerminal("PlayOrPoem-cont").AddProduction(PlayOrPoem_cont_production);
      }

      Production<string, GrammarParsingResult> PlayOrPoem_poem_collection_cont_production = CreateProduction(fnGetElement("PlayOrPoem-cont"));

      getNonTerminal("PlayOrPoem-poem-collection-cont").AddProduction(PlayOrPoem_poem_collection_cont_production);

      Production<string, GrammarParsingResult> PlayOrPoem_poem_collection_cont_production2 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PoemNumber-asc"));

      getNonTerminal("PlayOrPoem-poem-collection-cont").AddProduction(PlayOrPoem_poem_collection_cont_production2);

      Production<string, GrammarParsingResult> PlayOrPoem_poem_cont_production = CreateProduction(fnGetElement("PlayOrPoem-cont"));

      getNonTerminal("PlayOrPoem-poem-cont").AddProduction(PlayOrPoem_poem_cont_production);

      Production<string, GrammarParsingResult> PlayOrPoem_poem_cont_production2 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PoemLine-asc"));

      getNonTerminal("PlayOrPoem-poem-cont").AddProduction(PlayOrPoem_poem_cont_production2);

      Production<string, GrammarParsingResult> PlayOrPoem_play_cont_production = CreateProduction(fnGetElement("PlayOrPoem-cont"));

      getNonTerminal("PlayOrPoem-play-cont").AddProduction(PlayOrPoem_play_cont_production);

      Production<string, GrammarParsingResult> PlayOrPoem_play_cont_production2 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Epilogue-asc"));

      getNonTerminal("PlayOrPoem-play-cont").AddProduction(PlayOrPoem_play_cont_production2);

      Production<string, GrammarParsingResult> PlayOrPoem_play_cont_production3 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Induction-asc"));

      getNonTerminal("PlayOrPoem-play-cont").AddProduction(PlayOrPoem_play_cont_production3);

      Production<string, GrammarParsingResult> PlayOrPoem_play_cont_production4 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Prologue-asc"));

      getNonTerminal("PlayOrPoem-play-cont").AddProduction(PlayOrPoem_play_cont_production4);

      Production<string, GrammarParsingResult> PlayOrPoem_play_cont_production5 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Act-asc"));

      getNonTerminal("PlayOrPoem-play-cont").AddProduction(PlayOrPoem_play_cont_production5);

      Production<string, GrammarParsingResult> PlayOrPoem_play_cont_production6 = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ActWord-asc"));

      getNonTerminal("PlayOrPoem-play-cont").AddProduction(PlayOrPoem_play_cont_production6);

      // PlayOrPoem-asc has three alternatives, one per title table, each with its own
      // continuation. Example: a play title, an X-YWord separator, then '2.3.45' gives
      // start-field1 from the table, start-field2 2, start-field3 3 and start-field4 45.
      Production<string, GrammarParsingResult> PlayOrPoem_asc_production = CreateProduction(fnGetElement("start-PlayOrPoem-poem-collection"), fnGetElement("PlayOrPoem-poem-collection-cont"));

      getNonTerminal("PlayOrPoem-asc").AddProduction(PlayOrPoem_asc_production);

      Production<string, GrammarParsingResult> PlayOrPoem_asc_production2 = CreateProduction(fnGetElement("start-PlayOrPoem-poem"), fnGetElement("PlayOrPoem-poem-cont"));

      getNonTerminal("PlayOrPoem-asc").AddProduction(PlayOrPoem_asc_production2);

      Production<string, GrammarParsingResult> PlayOrPoem_asc_production3 = CreateProduction(fnGetElement("start-PlayOrPoem-play"), fnGetElement("PlayOrPoem-play-cont"));

      getNonTerminal("PlayOrPoem-asc").AddProduction(PlayOrPoem_asc_production3);

      // PlayOrPoem-range is the ascending form alone; external-anchored-range reaches the
      // title-led references through it.
      Production<string, GrammarParsingResult> PlayOrPoem_range_production = CreateProduction(fnGetElement("PlayOrPoem-asc"));

      getNonTerminal("PlayOrPoem-range").AddProduction(PlayOrPoem_range_production);

      // Entry rules. detect and parse-data-type both lead to external-anchored-range, so both
      // detection and full parsing start from a title.
      Production<string, GrammarParsingResult> detect_production = CreateProduction(fnGetElement("external-anchored-range"));

      getNonTerminal("detect").AddProduction(detect_production);

      // parse-none reaches the same title-led rule through detect.
      Production<string, GrammarParsingResult> parse_none_production = CreateProduction(fnGetElement("detect"));

      getNonTerminal("parse-none").AddProduction(parse_none_production);

      Production<string, GrammarParsingResult> parse_data_type_production = CreateProduction(fnGetElement("external-anchored-range"));

      getNonTerminal("parse-data-type").AddProduction(parse_data_type_production);

      // The parse-*-level chains build nested sets of accepted starting rules, one chain each for
      // plays (parse-level), poems (parse-poem-level) and poem collections
      // (parse-poem-collection-level). Each levelN-anchors rule includes the previous level's
      // anchors, and levelN may add forms that begin lower in the hierarchy.
      Production<string, GrammarParsingResult> parse_poem_collection_level0_production = CreateProduction(fnGetElement("parse-poem-collection-level0-anchors"));

      getNonTerminal("parse-poem-collection-level0").AddProduction(parse_poem_collection_level0_production);

      Production<string, GrammarParsingResult> parse_poem_collection_level0_anchors_production = CreateProduction(fnGetElement("external-anchored-range"));

      getNonTerminal("parse-poem-collection-level0-anchors").AddProduction(parse_poem_collection_level0_anchors_production);

      Production<string, GrammarParsingResult> parse_poem_level0_production = CreateProduction(fnGetElement("parse-poem-level0-anchors"));

      getNonTerminal("parse-poem-level0").AddProduction(parse_poem_level0_production);

      Production<string, GrammarParsingResult> parse_poem_level0_anchors_production = CreateProduction(fnGetElement("external-anchored-range"));

      getNonTerminal("parse-poem-level0-anchors").AddProduction(parse_poem_level0_anchors_production);

      Production<string, GrammarParsingResult> parse_level0_production = CreateProduction(fnGetElement("parse-level0-anchors"));

      getNonTerminal("parse-level0").AddProduction(parse_level0_production);

      Production<string, GrammarParsingResult> parse_level0_anchors_production = CreateProduction(fnGetElement("external-anchored-range"));

      getNonTerminal("parse-level0-anchors").AddProduction(parse_level0_anchors_production);

      // parse-poem-collection-level1-anchors takes the level0 anchors, and the next production
      // makes parse-poem-collection-level1 use parse-poem-collection-level1-anchors.
      Production<string, GrammarParsingResult> parse_poem_collection_level1_production = CreateProduction(fnGetElement("parse-poem-collection-level0-anchors"));

      getNonTerminal("parse-poem-collection-level1-anchors").AddProduction(parse_poem_collection_level1_production);

      Production<string, GrammarParsingResult> parse_poem_collection_level1_anchors_production = CreateProduction(fnGetElement("parse-poem-collection-level1-anchors"));

      getNonTerminal("parse-poem-collection-level1").AddProduction(parse_poem_collection_level1_anchors_production);

      Production<string, GrammarParsingResult> parse_poem_level1_production = CreateProduction(fnGetElement("parse-poem-level0-anchors"));

      getNonTerminal("parse-poem-level1-anchors").AddProduction(parse_poem_level1_production);

      Production<string, GrammarParsingResult> parse_poem_level1_anchors_production = CreateProduction(fnGetElement("parse-poem-level1-anchors"));

      getNonTerminal("parse-poem-level1").AddProduction(parse_poem_level1_anchors_production);

      Production<string, GrammarParsingResult> parse_level1_production = CreateProduction(fnGetElement("parse-level0-anchors"));

      getNonTerminal("parse-level1-anchors").AddProduction(parse_level1_production);

      // At level 1, plays add the word-led epilogue, induction and act word ranges, which begin
      // below the title.
      Production<string, GrammarParsingResult> parse_level1_anchors_production2 = CreateProduction(fnGetElement("Epilogue-range"));

      getNonTerminal("parse-level1-anchors").AddProduction(parse_level1_anchors_production2);

      Production<string, GrammarParsingResult> parse_level1_anchors_production3 = CreateProduction(fnGetElement("Induction-range"));

      getNonTerminal("parse-level1-anchors").AddProduction(parse_level1_anchors_production3);

      Production<string, GrammarParsingResult> parse_level1_anchors_production4 = CreateProduction(fnGetElement("ActWord-range"));

      getNonTerminal("parse-level1-anchors").AddProduction(parse_level1_anchors_production4);

      Production<string, GrammarParsingResult> parse_level1_production2 = CreateProduction(fnGetElement("parse-level1-anchors"));

      getNonTerminal("parse-level1").AddProduction(parse_level1_production2);

      Production<string, GrammarParsingResult> parse_poem_collection_level2_production = CreateProduction(fnGetElement("parse-poem-collection-level1-anchors"));

      getNonTerminal("parse-poem-collection-level2-anchors").AddProduction(parse_poem_collection_level2_production);

      Production<string, GrammarParsingResult> parse_poem_collection_level2_anchors_production = CreateProduction(fnGetElement("parse-poem-collection-level2-anchors"));

      getNonTerminal("parse-poem-collection-level2").AddProduction(parse_poem_collection_level2_anchors_production);

      // At level 2 a collection reference may also begin at a poem number. PoemNumber-range is
      // added to the level rule, not to its anchors, so deeper collection levels do not inherit
      // it.
      Production<string, GrammarParsingResult> parse_poem_collection_level2_production2 = CreateProduction(fnGetElement("PoemNumber-range"));

      getNonTerminal("parse-poem-collection-level2").AddProduction(parse_poem_collection_level2_production2);

      Production<string, GrammarParsingResult> parse_poem_level2_production = CreateProduction(fnGetElement("parse-poem-level1-anchors"));

      getNonTerminal("parse-poem-level2-anchors").AddProduction(parse_poem_level2_production);

      Production<string, GrammarParsingResult> parse_poem_level2_anchors_production = CreateProduction(fnGetElement("parse-poem-level2-anchors"));

      getNonTerminal("parse-poem-level2").AddProduction(parse_poem_level2_anchors_production);

      // Poems add PoemLine-range at level 2 in the same way, outside the anchors.
      Production<string, GrammarParsingResult> parse_poem_level2_production2 = CreateProduction(fnGetElement("PoemLine-range"));

      getNonTerminal("parse-poem-level2").AddProduction(parse_poem_level2_production2);

      Production<string, GrammarParsingResult> parse_level2_production = CreateProduction(fnGetElement("parse-level1-anchors"));

      getNonTerminal("parse-level2-anchors").AddProduction(parse_level2_production);

      // The play level 2 anchors add the prologue/epilogue line word and scene word ranges.
      // parse-level2 itself also accepts top-level prologue and act ranges, which the level 3
      // anchors do not include.
      Production<string, GrammarParsingResult> parse_level2_anchors_production2 = CreateProduction(fnGetElement("PrologueEpilogueLineWord-range"));

      getNonTerminal("parse-level2-anchors").AddProduction(parse_level2_anchors_production2);

      Production<string, GrammarParsingResult> parse_level2_anchors_production3 = CreateProduction(fnGetElement("SceneWord-range"));

      getNonTerminal("parse-level2-anchors").AddProduction(parse_level2_anchors_production3);

      Production<string, GrammarParsingResult> parse_level2_production2 = CreateProduction(fnGetElement("parse-level2-anchors"));

      getNonTerminal("parse-level2").AddProduction(parse_level2_production2);

      Production<string, GrammarParsingResult> parse_level2_production3 = CreateProduction(fnGetElement("Prologue-range"));

      getNonTerminal("parse-level2").AddProduction(parse_level2_production3);

      Production<string, GrammarParsingResult> parse_level2_production4 = CreateProduction(fnGetElement("Act-range"));

      getNonTerminal("parse-level2").AddProduction(parse_level2_production4);

      Production<string, GrammarParsingResult> parse_poem_collection_level3_production = CreateProduction(fnGetElement("parse-poem-collection-level2-anchors"));

      getNonTerminal("parse-poem-collection-level3-anchors").AddProduction(parse_poem_collection_level3_production);

      Production<string, GrammarParsingResult> parse_poem_collection_level3_anchors_production = CreateProduction(fnGetElement("parse-poem-collection-level3-anchors"));

      getNonTerminal("parse-poem-collection-level3").AddProduction(parse_poem_collection_level3_anchors_production);

      // Collection level 3 adds bare collection line ranges outside the anchors.
      Production<string, GrammarParsingResult> parse_poem_collection_level3_production2 = CreateProduction(fnGetElement("PoemCollectionLine-range"));

      getNonTerminal("parse-poem-collection-level3").AddProduction(parse_poem_collection_level3_production2);

      Production<string, GrammarParsingResult> parse_poem_level3_production = CreateProduction(fnGetElement("parse-poem-level2-anchors"));

      getNonTerminal("parse-poem-level3-anchors").AddProduction(parse_poem_level3_production);

      Production<string, GrammarParsingResult> parse_poem_level3_anchors_production = CreateProduction(fnGetElement("parse-poem-level3-anchors"));

      getNonTerminal("parse-poem-level3").AddProduction(parse_poem_level3_anchors_production);

      Production<string, GrammarParsingResult> parse_level3_production = CreateProduction(fnGetElement("parse-level2-anchors"));

      getNonTerminal("parse-level3-anchors").AddProduction(parse_level3_production);

      // The play level 3 anchors add the line word range. parse-level3 also accepts
      // prologue/epilogue line, act prologue and scene ranges outside them.
      Production<string, GrammarParsingResult> parse_level3_anchors_production = CreateProduction(fnGetElement("LineWord-range"));

      getNonTerminal("parse-level3-anchors").AddProduction(parse_level3_anchors_production);

      Production<string, GrammarParsingResult> parse_level3_production2 = CreateProduction(fnGetElement("parse-level3-anchors"));

      getNonTerminal("parse-level3").AddProduction(parse_level3_production2);

      Production<string, GrammarParsingResult> parse_level3_production3 = CreateProduction(fnGetElement("PrologueEpilogueLine-range"));

      getNonTerminal("parse-level3").AddProduction(parse_level3_production3);

      Production<string, GrammarParsingResult> parse_level3_production4 = CreateProduction(fnGetElement("ActPrologue-range"));

      getNonTerminal("parse-level3").AddProduction(parse_level3_production4);

      Production<string, GrammarParsingResult> parse_level3_production5 = CreateProduction(fnGetElement("Scene-range"));

      getNonTerminal("parse-level3").AddProduction(parse_level3_production5);

      Production<string, GrammarParsingResult> parse_poem_collection_level4_production = CreateProduction(fnGetElement("parse-poem-collection-level3-anchors"));

      getNonTerminal("parse-poem-collection-level4-anchors").AddProduction(parse_poem_collection_level4_production);

      Production<string, GrammarParsingResult> parse_poem_collection_level4_anchors_production = CreateProduction(fnGetElement("parse-poem-collection-level4-anchors"));

      getNonTerminal("parse-poem-collection-level4").AddProduction(parse_poem_collection_level4_anchors_production);

      Production<string, GrammarParsingResult> parse_poem_level4_production = CreateProduction(fnGetElement("parse-poem-level3-anchors"));

      getNonTerminal("parse-poem-level4-anchors").AddProduction(parse_poem_level4_production);

      Production<string, GrammarParsingResult> parse_poem_level4_anchors_production = CreateProduction(fnGetElement("parse-poem-level4-anchors"));

      getNonTerminal("parse-poem-level4").AddProduction(parse_poem_level4_anchors_production);

      Production<string, GrammarParsingResult> parse_level4_production = CreateProduction(fnGetElement("parse-level3-anchors"));

      getNonTerminal("parse-level4-anchors").AddProduction(parse_level4_production);

      Production<string, GrammarParsingResult> parse_level4_anchors_production = CreateProduction(fnGetElement("parse-level4-anchors"));

      getNonTerminal("parse-level4").AddProduction(parse_level4_anchors_production);

      // Play level 4 adds bare line ranges, while the collection and poem level 4 rules only reuse
      // their level 3 anchors.
      Production<string, GrammarParsingResult> parse_level4_production2 = CreateProduction(fnGetElement("Line-range"));

      getNonTerminal("parse-level4").AddProduction(parse_level4_production2);

      // Returns the dictionary with every named element: the fixed ones added at the start and
      // each NonTerminal created on demand.
      return dictElements;
    }
  }
}
