/*
 * Parses, renders and defines the grammar for references of up to three fields: a marker telling
 * whether the main field is numeric (0) or alphabetic (1), the main value, and an optional
 * sub-letter. PointValuesFromStringData turns a data string such as "12" or "b.c" into that value
 * array, and PointToStringData writes an array back in the same shape. DeterminePointRenderCase
 * adds an "epilogue" case for points whose marker is 0 and whose field2 is 39, the value the
 * epilogue resolvers in the grammar assign. GenerateGrammar builds a culture-specific dictionary
 * of named grammar elements. The elements layer titles, section words, section letters and
 * numbers, subsection letters, and prologue and epilogue words, with list and range continuations
 * and several parse entry points. Create constructs an instance and calls Initialize on it.
 */
#region -- using statements --

using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using System.Collections.Generic;
using System.Globalization;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

#endregion

namespace Sytato.DataTypes.GrammarDriven
{
  /// <summary>
  /// DataType for numerical references hierarchies comprised of 3 fields
  /// </summary>
  public sealed class LawcodeofLipitIshtarDataType : GrammarDrivenDataTypeBase
  {
    // Overriden to handle special cases for the Title and Epilogue rendering.
    protected override string PointToStringData(NumericHierarchyReferencePoint point)
    {
      // Builds the data string from the point's value array, read as [marker, main value, optional
      // sub-letter]. A point with fewer than two values skips every branch and returns an empty
      // string. Example: [0, 12] gives "12", and a three-value point gives the main value, a dot,
      // then the sub-letter.
      StringBuilder result = new StringBuilder();
      var pointValues = point.Values;
      // The count is read once and used for both length checks, so Values[1] and Values[2] are
      // only read when they exist.
      int numSegments = pointValues.Count;
      if (numSegments > 1)
      {
        // The marker picks how field2 is written. Marker 0 writes invariant decimal digits. Any
        // other marker (PointValuesFromStringData only ever writes 1) writes field2 through
        // AlphabeticNumerals as lower-case letters. These two outputs match the two alternatives
        // of the first segment in the parsing regex.
        if (pointValues[0] == 0) // is start or end field1 numeric
        {
          result.Append(pointValues[1].ToString(CultureInfo.InvariantCulture));
        }
        else
        {
          result.Append(AlphabeticNumerals.ToLowerCaseString(pointValues[1]));
        }

        // Field3 is always written as letters after a dot, whatever the marker is. This matches
        // the optional ".letter" tail that PointValuesFromStringData accepts. Values past index 2
        // are ignored.
        if (numSegments > 2)
        {
          result.Append(".");
          result.Append(AlphabeticNumerals.ToLowerCaseString(pointValues[2]));
        }
      }
      return result.ToString();
    }

    /// <summary>
    /// Starts from the base class's render case and appends "epilogue" only for a point whose
    /// marker is 0 and whose field2 is 39. The epilogue resolvers in GenerateGrammar supply 39 for
    /// start-field2 and end-field2. Every other point returns the base string unchanged. The word
    /// is appended directly, with no separator, to whatever the base returns.
    /// </summary>
    protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
    {
      StringBuilder result = new StringBuilder(base.DeterminePointRenderCase(point));
      int numSegments = point.Values.Count;
      // The count test comes first so that Values[1] is only indexed on points with at least two
      // values. A one-value point falls straight through to the base result.
      if (numSegments > 1 
        && point.Values[0] == 0
        && point.Values[1] == 39) // Start/End of the Epilogue
      {
        result.Append("epilogue");
      }
      return result.ToString();
    }

    // overriden to make the regex handle the Title and Epilogue table elements
    protected override int[] PointValuesFromStringData(StringSegment segData)
    {
      // Inverts PointToStringData: the whole segment must match the anchored regex, and the result
      // is [marker, value] or [marker, value, sub-letter]. Example: "12" gives [0, 12]. "b.c"
      // gives [1, AlphabeticNumerals value of "b", AlphabeticNumerals value of "c"].
      List<int> values = new List<int>();
      // The regex lives in a static field that all instances share. IgnorePatternWhitespace makes
      // the line break and tab inside its verbatim literal insignificant, so the pattern is
      // digits-or-lowercase-letters, optionally followed by a dot and exactly one lowercase
      // letter. ExplicitCapture limits captures to the named groups read below.
      Match match = s_reLawsofEshnunnaDataTypeReference.Match(segData.ToString());
      // The pattern is anchored and case-sensitive, so these all fail and throw FormatException:
      // an empty string, upper-case letters, embedded spaces, a mix of digits and letters in the
      // first segment, or a second segment longer than one letter such as "b.cd". The message
      // quotes segData.Owner, not just this segment's text.
      if (!match.Success)
      {
        throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
      }
      // Exactly one of the two first-segment alternatives succeeds on any match, so the returned
      // array always starts with a marker followed by a value.
      if (match.Groups["segment1number"].Success)
      {
        values.Add(0); // marker for a numerically specified field
        // NumberStyles.None accepts only plain digits, which the regex already guarantees. A digit
        // run too large for Int32, such as "99999999999", makes int.Parse throw OverflowException
        // rather than FormatException.
        values.Add(int.Parse(match.Groups["segment1number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
      }
      else if (match.Groups["segment1letter"].Success)
      {
        values.Add(1); // marker for an alphabeticall specified field
        values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment1letter"].Value));
      }
      // When the optional tail is absent the array has two elements. When it is present there are
      // three, and the third is rendered after the dot by PointToStringData.
      if (match.Groups["segment2"].Success)
      {
        values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2"].Value));
      }
      return values.ToArray();
    }

    // Regex that matches the all valid formats supported by DataType
    static readonly Regex s_reLawsofEshnunnaDataTypeReference = new Regex(@"^
	((?'segment1number'[0-9]+)|(?'segment1letter'[a-z]+))(\.(?'segment2'[a-z]))?
	$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

    /// <summary>
    /// Only hands the name to the base class. Create is the path that also runs Initialize.
    /// </summary>
    public LawcodeofLipitIshtarDataType(string strName)
      : base(strName)
    {
    }

    /// <summary>
    /// Names the three start fields in order. The grammar's AsField("start-field1/2/3") calls and
    /// the start resolvers' fixed values use exactly these strings, so the two must stay in step.
    /// Each read returns a new array.
    /// </summary>
    protected override string[] StartHierarchy
    {
      get { return new [] { "start-field1", "start-field2", "start-field3" }; }
    }

    /// <summary>
    /// End-side counterpart of StartHierarchy, matched by the end-field names used in the grammar's
    /// end resolvers and AsField calls. Each read returns a new array.
    /// </summary>
    protected override string[] EndHierarchy
    {
      get { return new [] { "end-field1", "end-field2", "end-field3" }; }
    }

    /// <summary>
    /// Initialize runs here and not in the constructor, so an instance made with the constructor
    /// alone has not had Initialize called. The result is returned typed as DataType.
    /// </summary>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
      LawcodeofLipitIshtarDataType result = new LawcodeofLipitIshtarDataType(strName);
      result.Initialize();
      return result;
    }

    // The primary method of the GrammarDrivenDataTypeBase. It Constructs the full DataType grammar based on the passed in Culture.
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
      // Holds every named grammar element, both the base elements added up front and the
      // nonterminals created on demand below. The whole dictionary is the method's result.
      var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
      // Returns the element already stored under a name, or creates an empty NonTerminal, stores
      // it and returns it. This lets a production refer to a nonterminal before that nonterminal
      // gets its own productions; for example, internal-anchored-ending refers to
      // SectionNumber-ending long before SectionNumber-ending is filled in. A misspelt name
      // silently creates a new, empty nonterminal.
      Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
      // Uses an 'as' cast, so if the stored element is not a NonTerminal the result is null. In
      // this method it is only called with names that the method itself creates as nonterminals.
      Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement.Invoke(str) as NonTerminal<string, GrammarParsingResult>;

      // These elements are registered with Dictionary.Add before any fnGetElement call. Add throws
      // ArgumentException on a key that already exists. If a lookup had first created "ws" as an
      // empty nonterminal, this line would throw, so this ordering is required.
      dictElements.Add("ws", Whitespace);
      dictElements.Add("upper-roman", UpperRomanNumber);
      dictElements.Add("lower-roman", LowerRomanNumber);
      dictElements.Add("arabic", ArabicNumber);
      dictElements.Add("upper-letter", UpperLetterNumber);
      dictElements.Add("lower-letter", LowerLetterNumber);
      // A three-part sequence: one or two digits, a culture-matched comma, then a three-digit
      // group. Each digit terminal parses its own text with int.Parse. The comma contributes only
      // text to Original, which is the concatenation of all three parts' Original strings.
      dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
        nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("",
            (str, result) => str + result.Original))
        {
          // The value comes from the first and third parts only. Example: for "12,345", list[0] is
          // 12 and list[2] is 345, so 12 * 1000 + 345 = 12345, and Original is "12,345".
          NumberStyle = NumberStyle.Arabic,
          NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
        },
          new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
            str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")),
          MatchString(",", culture, parseType),
          new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
            str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))))));
      // Word tables built by ValuesFromTitleTable for the current culture and parse type, each
      // stored under the name the productions below look up. title-table feeds Title-default,
      // section-table feeds SectionWord-default, and the prologue and epilogue tables feed the
      // prologue and epilogue resolvers.
      dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));
      dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
      dictElements.Add("prologue-table", ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));
      dictElements.Add("epilogue-table", ValuesFromTitleTable(culture, parseType, "epilogue-table", "epilogue"));

      // temp is reused for each production in turn. Each production is built and then added to
      // exactly one nonterminal before temp is overwritten.
      Production<string, GrammarParsingResult> temp;
      
      //Complete char grammar
      temp = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
      // Accepts any character in the Unicode dash-punctuation category (\p{Pd}), with optional
      // whitespace on either side, so "3-5" and "3 – 5" both give a dash.
      fnGetNonTerminal("dash").AddProduction(temp);

      temp = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
      // Whitespace before the semicolon is optional but whitespace after it is required: "3; 5"
      // matches semicolon-ws and "3;5" does not.
      fnGetNonTerminal("semicolon-ws").AddProduction(temp);

      temp = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
      // Same rule for commas: "3, 5" matches comma-ws but "3,5" does not, because the trailing ws
      // element is not wrapped in AsOptional.
      fnGetNonTerminal("comma-ws").AddProduction(temp);

      temp = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
      // A single production made of optional whitespace. It yields GrammarParsingResult.Empty when
      // no whitespace is present, so it can match nothing.
      fnGetNonTerminal("optional-ws").AddProduction(temp);

      // Complete end specification grammar
      temp = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3")));
      // Lower-case and upper-case letters are both accepted as the end subsection letter and
      // stored under end-field3. This is the third value, which PointToStringData writes after the
      // dot.
      fnGetNonTerminal("end-SubSectionLetter-default").AddProduction(temp);

      temp = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field3")));
      fnGetNonTerminal("end-SubSectionLetter-default").AddProduction(temp);

      // Complete start specification grammar
      temp = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3")));
      // Start-side mirror of the subsection letter: either letter case goes to start-field3.
      fnGetNonTerminal("start-SubSectionLetter-default").AddProduction(temp);

      temp = CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field3")));
      fnGetNonTerminal("start-SubSectionLetter-default").AddProduction(temp);

      // End Resolver for Epilogue header
      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 39) },
        fnGetElement("epilogue-table").Transform(GrammarParsingResult.AsField("end-field2")));
      // This CreateProduction overload takes the parse type plus fixed field values and may return
      // null; a null production is not added. The epilogue table word is stored under end-field2
      // and the pair supplies 39 for end-field2, the number DeterminePointRenderCase tests for.
      if (temp != null)
        fnGetNonTerminal("end-Epilogue-default").AddProduction(temp);

      // Start Resolver for Epilogue header
      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 39) },
        fnGetElement("epilogue-table").Transform(GrammarParsingResult.AsField("start-field2")));
      // Start-side epilogue resolver: the pair supplies 39 for start-field2, mirroring the end
      // resolver, and a null production is skipped.
      if (temp != null)
        fnGetNonTerminal("start-Epilogue-default").AddProduction(temp);

      // End Resolver for Prologue header
      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 0) },
        fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2")));
      // Prologue resolvers have the same shape as the epilogue ones but supply 0 for field2.
      if (temp != null)
        fnGetNonTerminal("end-Prologue-default").AddProduction(temp);

      // Start Resolver for Prologue header
      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 0) },
        fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2")));
      if (temp != null)
        fnGetNonTerminal("start-Prologue-default").AddProduction(temp);

      // End Resolver for Section letters
      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 1) },
        fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2")));
      // Section letters supply 1 for field1, the same alphabetic marker PointValuesFromStringData
      // writes, and store the letter in field2. Example: a letter section "c" gives field1 1 and
      // field2 the letter's value. Either letter case is accepted through two separate
      // productions.
      if (temp != null)
        fnGetNonTerminal("end-SectionLetter-default").AddProduction(temp);

      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 1) },
        fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2")));
      if (temp != null)
        fnGetNonTerminal("end-SectionLetter-default").AddProduction(temp);

      // Start Resolver for Section letters
      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 1) },
        fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2")));
      if (temp != null)
        fnGetNonTerminal("start-SectionLetter-default").AddProduction(temp);

      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 1) },
        fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2")));
      if (temp != null)
        fnGetNonTerminal("start-SectionLetter-default").AddProduction(temp);

      // End Resolver for Section Numbers
      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field1", 0) },
          fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
      // Section numbers supply 0 for field1, the numeric marker, and store the arabic number in
      // field2. Example: "12" gives field1 0 and field2 12, the same layout as the data string
      // "12".
      if (temp != null)
        fnGetNonTerminal("end-SectionNumber-default").AddProduction(temp);

      // Start Resolver for Section Numbers
      temp = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field1", 0) },
          fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
      if (temp != null)
        fnGetNonTerminal("start-SectionNumber-default").AddProduction(temp);

      // This enables words to appear in sections
      temp = CreateProduction(fnGetElement("section-table"));
      // A section word is just a section-table entry. The number or letter that must follow it
      // comes from SectionWord-default-cont and SectionWord-default-ending-cont further down.
      fnGetNonTerminal("SectionWord-default").AddProduction(temp);

      // Allows for the parsing of full book names
      temp = CreateProduction(fnGetElement("title-table"));
      // The title is a title-table entry. Title-default-cont below requires a lower level to
      // follow it.
      fnGetNonTerminal("Title-default").AddProduction(temp);

      // Semi-colon can be used as list-separator
      temp = CreateProduction(fnGetElement("semicolon-ws"));
      // list-separator has two alternatives, semicolon-ws and comma-ws, so either "; " or ", "
      // separates list items.
      fnGetNonTerminal("list-separator").AddProduction(temp);

      // Comma can be used as list-separator
      temp = CreateProduction(fnGetElement("comma-ws"));
      fnGetNonTerminal("list-separator").AddProduction(temp);

      temp = CreateProduction(fnGetElement("dash"));
      // The range separator is only the dash element, so any \p{Pd} character with optional
      // surrounding spaces joins the start and end of a range.
      fnGetNonTerminal("range-separator").AddProduction(temp);

      // for optional whitespace between names and numbers. e.g 'Section 3'
      temp = CreateProduction(fnGetElement("optional-ws"));
      fnGetNonTerminal("XWord-Y-separator").AddProduction(temp);

      // for mandatory whitespace between Title, SectionWord, SectionLetter, SectionNumber
      temp = CreateProduction(fnGetElement("ws"));
      // Unlike XWord-Y-separator, this separator cannot be empty: a title must be followed by
      // whitespace or ", " before its section part.
      fnGetNonTerminal("X-YWord-separator").AddProduction(temp);

      // for comma separators between Title, SectionWord, SectionLetter, SectionNumber
      temp = CreateProduction(fnGetElement("comma-ws"));
      fnGetNonTerminal("X-YWord-separator").AddProduction(temp);

      // individual ending productions that are defined solely by Section Numbers
      temp = CreateProduction(fnGetElement("SectionNumber-ending"));
      // Internal anchored endings are section-number or section-word endings. The external one,
      // below, is a title ending. anchored-ending merges both, so a range can end at a different
      // level from where it started.
      fnGetNonTerminal("internal-anchored-ending").AddProduction(temp);

      temp = CreateProduction(fnGetElement("SectionWord-ending"));
      fnGetNonTerminal("internal-anchored-ending").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("SectionNumber-range") });
      // Internal anchored ranges are section-number or section-word ranges. anchored-range later
      // merges these with the title-based external ranges.
      fnGetNonTerminal("internal-anchored-range").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("SectionWord-range") });
      fnGetNonTerminal("internal-anchored-range").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("Title-ending") });
      // The only external anchored ending is a full title ending, meaning a title word followed by
      // a lower-level ending.
      fnGetNonTerminal("external-anchored-ending").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("Title-range") });
      fnGetNonTerminal("external-anchored-range").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("internal-anchored-ending") });
      fnGetNonTerminal("anchored-ending").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("external-anchored-ending") });
      fnGetNonTerminal("anchored-ending").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("internal-anchored-range") });
      fnGetNonTerminal("anchored-range").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("external-anchored-range") });
      fnGetNonTerminal("anchored-range").AddProduction(temp);

      // unarrange based on ending
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("anchored-range") });
      // Each level (Epilogue, Prologue, SectionLetter, SubSectionLetter, SectionNumber) repeats
      // one chain. next-X is what may follow a list separator. more-X-ending and X-ending-cont
      // continue an ending. X-ending-asc is an end resolver plus its continuation. more-X, X-cont
      // and X-default-cont continue a start. X-asc is a start resolver plus its continuation, and
      // X-range wraps it.
      fnGetNonTerminal("next-Epilogue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] { fnGetElement("Epilogue-range") });
      fnGetNonTerminal("next-Epilogue").AddProduction(temp);

      // With ParseType.ParseData the list-continuation production is left out, so data parsing
      // accepts a single reference or range with no "; next" items. Other parse types keep it, and
      // AsNext marks the following item as the next list element.
      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-Epilogue").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-Epilogue-ending").AddProduction(temp);
      }

      // legacy -- WTF does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) 
          });
      // This method adds no production to "undefined". This alternative therefore relies on the
      // AsOptional wrapper, which yields GrammarParsingResult.Empty, and it is the only
      // more-Epilogue-ending production present under ParseType.ParseData.
      fnGetNonTerminal("more-Epilogue-ending").AddProduction(temp);

      // legacy - wtf does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-Epilogue-ending").AsOptional(GrammarParsingResult.Empty) 
          });
      // Makes the whole continuation of an epilogue ending optional, so the ending can be the last
      // thing in the input.
      fnGetNonTerminal("Epilogue-ending-cont").AddProduction(temp);

      // more-Epilogue is ambigious expression so recast it to be unambigous between Section Letter and Number
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Epilogue-ending-cont") 
          });
      fnGetNonTerminal("Epilogue-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("end-Epilogue-default"),
              fnGetElement("Epilogue-default-ending-cont") 
          });
      // An epilogue range ending is an epilogue table word, which supplies 39 for end-field2,
      // followed by the optional continuation above.
      fnGetNonTerminal("Epilogue-ending-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Epilogue-ending-asc") 
          });
      fnGetNonTerminal("Epilogue-ending").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-Epilogue").Transform(GrammarParsingResult.AsNext) 
          });
        // After an epilogue start, a list item can follow except under ParseData. Alternatively a
        // dash can lead to any anchored, epilogue, prologue or section-letter ending. Example: an
        // epilogue word, a dash, then "5" reaches SectionNumber-ending through anchored-ending.
        fnGetNonTerminal("more-Epilogue").AddProduction(temp);
      }
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("anchored-ending") 
          });
      fnGetNonTerminal("more-Epilogue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("Epilogue-ending") 
          });
      fnGetNonTerminal("more-Epilogue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("Prologue-ending") 
          });
      fnGetNonTerminal("more-Epilogue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("SectionLetter-ending") 
          });
      fnGetNonTerminal("more-Epilogue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-Epilogue").AsOptional(GrammarParsingResult.Empty) 
          });
      // The continuation is optional, so a lone epilogue word is already a complete
      // Epilogue-range.
      fnGetNonTerminal("Epilogue-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Epilogue-cont") 
          });
      fnGetNonTerminal("Epilogue-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("start-Epilogue-default"),
              fnGetElement("Epilogue-default-cont") 
          });
      // Supplies 39 for start-field2 through start-Epilogue-default, then takes the optional range
      // or list continuation.
      fnGetNonTerminal("Epilogue-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Epilogue-asc") 
          });
      fnGetNonTerminal("Epilogue-range").AddProduction(temp);


      // unarrange based on ending
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("anchored-range") 
          });
      // The prologue chain mirrors the epilogue chain exactly, including the same four
      // range-ending kinds. The only difference is its resolvers, which supply 0 for field2.
      fnGetNonTerminal("next-Prologue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Prologue-range") 
          });
      fnGetNonTerminal("next-Prologue").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-Prologue").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-Prologue-ending").AddProduction(temp);
      }

      // legacy -- WTF does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("more-Prologue-ending").AddProduction(temp);

      // legacy - wtf does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-Prologue-ending").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("Prologue-ending-cont").AddProduction(temp);

      // more-Prologue is ambigious expression so recast it to be unambigous between Section Letter and Number
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Prologue-ending-cont") 
          });
      fnGetNonTerminal("Prologue-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("end-Prologue-default"),
              fnGetElement("Prologue-default-ending-cont") 
          });
      // A prologue ending is a prologue table word, which supplies 0 for end-field2, followed by
      // its optional list continuation.
      fnGetNonTerminal("Prologue-ending-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Prologue-ending-asc") 
          });
      fnGetNonTerminal("Prologue-ending").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-Prologue").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-Prologue").AddProduction(temp);
      }
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("anchored-ending") 
          });
      fnGetNonTerminal("more-Prologue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("Epilogue-ending") 
          });
      fnGetNonTerminal("more-Prologue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("Prologue-ending") 
          });
      fnGetNonTerminal("more-Prologue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("SectionLetter-ending") 
          });
      fnGetNonTerminal("more-Prologue").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-Prologue").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("Prologue-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Prologue-cont") 
          });
      fnGetNonTerminal("Prologue-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("start-Prologue-default"),
              fnGetElement("Prologue-default-cont") 
          });
      // A lone prologue word is a complete Prologue-range because Prologue-cont is optional.
      fnGetNonTerminal("Prologue-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Prologue-asc") 
          });
      fnGetNonTerminal("Prologue-range").AddProduction(temp);


      // unarrange based on ending
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("anchored-range") 
          });
      // The section-letter chain has the same shape. Its resolvers supply 1 for field1, and the
      // letter is stored in field2.
      fnGetNonTerminal("next-SectionLetter").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionLetter-range") 
          });
      fnGetNonTerminal("next-SectionLetter").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-SectionLetter").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-SectionLetter-ending").AddProduction(temp);
      }

      // legacy -- WTF does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("more-SectionLetter-ending").AddProduction(temp);

      // legacy - wtf does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-SectionLetter-ending").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("SectionLetter-ending-cont").AddProduction(temp);

      // more-SectionLetter is ambigious expression so recast it to be unambigous between Section Letter and Number
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionLetter-ending-cont") 
          });
      fnGetNonTerminal("SectionLetter-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("end-SectionLetter-default"),
              fnGetElement("SectionLetter-default-ending-cont") 
          });
      // A section-letter ending has no subsection-letter alternative, unlike
      // SectionNumber-default-ending-cont, so a letter section cannot end with a sub-letter here.
      fnGetNonTerminal("SectionLetter-ending-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionLetter-ending-asc") 
          });
      fnGetNonTerminal("SectionLetter-ending").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-SectionLetter").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-SectionLetter").AddProduction(temp);
      }
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("anchored-ending") 
          });
      fnGetNonTerminal("more-SectionLetter").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("Epilogue-ending") 
          });
      fnGetNonTerminal("more-SectionLetter").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("Prologue-ending") 
          });
      fnGetNonTerminal("more-SectionLetter").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("SectionLetter-ending") 
          });
      fnGetNonTerminal("more-SectionLetter").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-SectionLetter").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("SectionLetter-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionLetter-cont") 
          });
      fnGetNonTerminal("SectionLetter-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("start-SectionLetter-default"),
              fnGetElement("SectionLetter-default-cont") 
          });
      // A section-letter start is followed only by its optional continuation, never by a
      // subsection letter. Letter sections therefore never fill field3 in this grammar.
      fnGetNonTerminal("SectionLetter-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionLetter-asc") 
          });
      fnGetNonTerminal("SectionLetter-range").AddProduction(temp);


      // arrange based on ending
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("anchored-range") 
          });
      // After a list separator, a subsection-letter item can be any anchored range or another
      // subsection-letter range.
      fnGetNonTerminal("next-SubSectionLetter").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SubSectionLetter-range") 
          });
      fnGetNonTerminal("next-SubSectionLetter").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-SubSectionLetter").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-SubSectionLetter-ending").AddProduction(temp);
      }

      // legacy -- WTF does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("more-SubSectionLetter-ending").AddProduction(temp);

      // legacy
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-SubSectionLetter-ending").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("SubSectionLetter-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SubSectionLetter-ending-cont") 
          });
      fnGetNonTerminal("SubSectionLetter-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("end-SubSectionLetter-default"),
              fnGetElement("SubSectionLetter-default-ending-cont") 
          });
      fnGetNonTerminal("SubSectionLetter-ending-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SubSectionLetter-ending-asc") 
          });
      fnGetNonTerminal("SubSectionLetter-ending").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-SubSectionLetter").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-SubSectionLetter").AddProduction(temp);
      }
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("anchored-ending") 
          });
      // A subsection-letter range may only end at an anchored ending or another subsection letter.
      // Unlike the other levels, there is no epilogue, prologue or section-letter ending here.
      fnGetNonTerminal("more-SubSectionLetter").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("SubSectionLetter-ending") 
          });
      fnGetNonTerminal("more-SubSectionLetter").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-SubSectionLetter").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("SubSectionLetter-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SubSectionLetter-cont") 
          });
      fnGetNonTerminal("SubSectionLetter-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("start-SubSectionLetter-default"),
              fnGetElement("SubSectionLetter-default-cont") 
          });
      // A subsection-letter start is reached from a section-number start through
      // SectionNumber-default-cont, and it then takes its own optional continuation.
      fnGetNonTerminal("SubSectionLetter-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SubSectionLetter-asc") 
          });
      fnGetNonTerminal("SubSectionLetter-range").AddProduction(temp);


      // unarrange based on ending
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("anchored-range") 
          });
      // After a section number, a list item may be any anchored range, which includes
      // SectionNumber-range through internal-anchored-range, or an epilogue, prologue or
      // section-letter range. Example: "3, 5" takes comma-ws, then next-SectionNumber,
      // anchored-range, internal-anchored-range and SectionNumber-range for 5.
      fnGetNonTerminal("next-SectionNumber").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Epilogue-range") 
          });
      fnGetNonTerminal("next-SectionNumber").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Prologue-range") 
          });
      fnGetNonTerminal("next-SectionNumber").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionLetter-range") 
          });
      fnGetNonTerminal("next-SectionNumber").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-SectionNumber").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-SectionNumber-ending").AddProduction(temp);
      }

      // legacy -- WTF does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("more-SectionNumber-ending").AddProduction(temp);


      // legacy -- WTF does this do?
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-SectionNumber-ending").AsOptional(GrammarParsingResult.Empty) 
          });
      fnGetNonTerminal("SectionNumber-ending-cont").AddProduction(temp);

      // more-SectionNumber is ambigious expression so recast it to be unambigous between Section Letter and Number
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionNumber-ending-cont") 
          });
      fnGetNonTerminal("SectionNumber-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("XWord-Y-separator"),
              fnGetElement("SubSectionLetter-ending-asc") 
          });
      // A second way to continue a section-number ending: optional whitespace, then a
      // subsection-letter ending. Example: an ending "5b" gives end-field2 5 and end-field3 the
      // value of b.
      fnGetNonTerminal("SectionNumber-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("end-SectionNumber-default"),
              fnGetElement("SectionNumber-default-ending-cont") 
          });
      // end-SectionNumber-default supplies 0 for end-field1 and stores the arabic number in
      // end-field2 before the ending continuation is tried.
      fnGetNonTerminal("SectionNumber-ending-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionNumber-ending-asc") 
          });
      fnGetNonTerminal("SectionNumber-ending").AddProduction(temp);

      if (ParseType.ParseData != parseType)
      {
        temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("list-separator"),
              fnGetElement("next-SectionNumber").Transform(GrammarParsingResult.AsNext) 
          });
        fnGetNonTerminal("more-SectionNumber").AddProduction(temp);
      }
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("anchored-ending") 
          });
      fnGetNonTerminal("more-SectionNumber").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("Epilogue-ending") 
          });
      fnGetNonTerminal("more-SectionNumber").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("Prologue-ending") 
          });
      fnGetNonTerminal("more-SectionNumber").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("range-separator"),
              fnGetElement("SectionLetter-ending") 
          });
      fnGetNonTerminal("more-SectionNumber").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("more-SectionNumber").AsOptional(GrammarParsingResult.Empty) 
          });
      // The continuation is optional, so a bare number such as "12" is a complete
      // SectionNumber-range.
      fnGetNonTerminal("SectionNumber-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionNumber-cont") 
          });
      fnGetNonTerminal("SectionNumber-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("XWord-Y-separator"),
              fnGetElement("SubSectionLetter-asc")
          });
      // A section-number start can carry a subsection letter, with or without a space. Example:
      // "12b-d" gives start-field1 0, start-field2 12 and start-field3 for b. SubSectionLetter-asc
      // then takes more-SubSectionLetter, the range separator, SubSectionLetter-ending and
      // end-SubSectionLetter-default for d.
      fnGetNonTerminal("SectionNumber-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("start-SectionNumber-default"),
              fnGetElement("SectionNumber-default-cont") 
          });
      fnGetNonTerminal("SectionNumber-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionNumber-asc") 
          });
      // Example trace for "3-5": start-SectionNumber-default takes 3, then SectionNumber-cont,
      // more-SectionNumber and the dash. After that come anchored-ending, internal-anchored-ending
      // and SectionNumber-ending, ending with end-SectionNumber-default for 5.
      fnGetNonTerminal("SectionNumber-range").AddProduction(temp);


      // unarrange based on ending
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("XWord-Y-separator"),
              fnGetElement("SectionLetter-ending-asc")
          });
      // A section-word ending is a section-table word, optional whitespace, then a section-letter
      // or section-number ending, so the end of a range may repeat the word before its number.
      fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("XWord-Y-separator"),
              fnGetElement("SectionNumber-ending-asc")
          });
      fnGetNonTerminal("SectionWord-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionWord-default"),
              fnGetElement("SectionWord-default-ending-cont") 
          });
      fnGetNonTerminal("SectionWord-ending-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionWord-ending-asc") 
          });
      // SectionWord-ending is what internal-anchored-ending refers to, so any range may end with a
      // section word followed by a number or letter.
      fnGetNonTerminal("SectionWord-ending").AddProduction(temp);


      // unarrange based on ending
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("XWord-Y-separator"),
              fnGetElement("SectionLetter-asc")
          });
      // Both productions of SectionWord-default-cont require a letter or number start after the
      // word, so a section word alone does not form a SectionWord-range.
      fnGetNonTerminal("SectionWord-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("XWord-Y-separator"),
              fnGetElement("SectionNumber-asc")
          });
      fnGetNonTerminal("SectionWord-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionWord-default"),
              fnGetElement("SectionWord-default-cont") 
          });
      fnGetNonTerminal("SectionWord-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionWord-asc") 
          });
      // SectionWord-range is one of the internal anchored ranges and one of the parse-level1
      // anchors.
      fnGetNonTerminal("SectionWord-range").AddProduction(temp);

      // for denoting a long spanned ending range for title, section, and subsection references
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("Epilogue-ending-asc")
          });
      // A title ending needs the mandatory X-YWord-separator and then one of five ending kinds:
      // epilogue, prologue, section letter, section number or section word.
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("Prologue-ending-asc")
          });
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("SectionLetter-ending-asc")
          });
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("SectionNumber-ending-asc")
          });
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("SectionWord-ending-asc")
          });
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Title-default"),
              fnGetElement("Title-default-ending-cont") 
          });
      fnGetNonTerminal("Title-ending-asc").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Title-ending-asc") 
          });
      // Title-ending is the only external anchored ending, reached from any level's range
      // separator through anchored-ending.
      fnGetNonTerminal("Title-ending").AddProduction(temp);


      // unarrange based on ending
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("Epilogue-asc")
          });
      // Every Title-default-cont production needs a separator and a lower-level start, so a title
      // word on its own does not form a Title-range.
      fnGetNonTerminal("Title-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("Prologue-asc")
          });
      fnGetNonTerminal("Title-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("SectionLetter-asc")
          });
      fnGetNonTerminal("Title-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("SectionNumber-asc")
          });
      fnGetNonTerminal("Title-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("X-YWord-separator"),
              fnGetElement("SectionWord-asc")
          });
      fnGetNonTerminal("Title-default-cont").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Title-default"),
              fnGetElement("Title-default-cont") 
          });
      fnGetNonTerminal("Title-asc").AddProduction(temp);
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Title-asc") 
          });
      // Title-range is the only external anchored range and is the base of every parse level.
      fnGetNonTerminal("Title-range").AddProduction(temp);


      // parse-detect
      temp = CreateProduction(parseType, 80, 80, null, new IProductionElement<string, GrammarParsingResult>[] 
        {
            fnGetElement("SectionLetter-range")
        });
      // The three range kinds for detect go through the parse-type-aware overload with the
      // arguments 80 and 80, and each is added only when that overload returns a production.
      if (temp != null)
        fnGetNonTerminal("detect").AddProduction(temp);

      temp = CreateProduction(parseType, 80, 80, null, new IProductionElement<string, GrammarParsingResult>[] 
        {
            fnGetElement("SectionNumber-range")
        });
      if (temp != null)
        fnGetNonTerminal("detect").AddProduction(temp);

      temp = CreateProduction(parseType, 80, 80, null, new IProductionElement<string, GrammarParsingResult>[] 
        {
            fnGetElement("SectionWord-range")
        });
      if (temp != null)
        fnGetNonTerminal("detect").AddProduction(temp);

      // special rule to detect external anchored ranges
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("external-anchored-range") 
          });
      // Added without the null check, so detect always has at least the external anchored-range
      // production whatever the three calls above return.
      fnGetNonTerminal("detect").AddProduction(temp);

      // parse-none
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("detect")
          });
      // parse-none has a single production that delegates to detect.
      fnGetNonTerminal("parse-none").AddProduction(temp);


      // Check for any of the 3 types loosely
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("external-anchored-range") 
          });
      // parse-data-type lists title, section-letter, section-number and section-word ranges.
      // Epilogue, prologue and subsection-letter ranges are not listed here and are reachable only
      // as continuations inside these.
      fnGetNonTerminal("parse-data-type").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionLetter-range") 
          });
      fnGetNonTerminal("parse-data-type").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionNumber-range") 
          });
      fnGetNonTerminal("parse-data-type").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionWord-range") 
          });
      fnGetNonTerminal("parse-data-type").AddProduction(temp);


      // level 0
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("external-anchored-range") 
          });
      // Levels grow through the -anchors nonterminals. Level 0 holds title ranges, and level-1
      // anchors add section-number and section-word ranges to level 0. Level-2 anchors equal
      // level-1 anchors, and level-3 anchors equal level-2 anchors.
      fnGetNonTerminal("parse-level0-anchors").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("parse-level0-anchors") 
          });
      fnGetNonTerminal("parse-level0").AddProduction(temp);


      // level1
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("parse-level0-anchors") 
          });
      fnGetNonTerminal("parse-level1-anchors").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionNumber-range") 
          });
      fnGetNonTerminal("parse-level1-anchors").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionWord-range") 
          });
      fnGetNonTerminal("parse-level1-anchors").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("parse-level1-anchors") 
          });
      // parse-level1 has only the level-1 anchors, so it accepts title, section-number and
      // section-word ranges at the top.
      fnGetNonTerminal("parse-level1").AddProduction(temp);


      // level2
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("parse-level1-anchors") 
          });
      fnGetNonTerminal("parse-level2-anchors").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("parse-level2-anchors") 
          });
      fnGetNonTerminal("parse-level2").AddProduction(temp);
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Epilogue-range") 
          });
      // Epilogue, prologue and section-letter ranges are added to parse-level2 itself, not to
      // parse-level2-anchors, so parse-level3 does not inherit them through its anchors.
      fnGetNonTerminal("parse-level2").AddProduction(temp);
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("Prologue-range") 
          });
      fnGetNonTerminal("parse-level2").AddProduction(temp);
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SectionLetter-range") 
          });
      fnGetNonTerminal("parse-level2").AddProduction(temp);


      // level3
      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("parse-level2-anchors") 
          });
      fnGetNonTerminal("parse-level3-anchors").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("parse-level3-anchors") 
          });
      fnGetNonTerminal("parse-level3").AddProduction(temp);

      temp = CreateProduction(new IProductionElement<string, GrammarParsingResult>[] 
          {
              fnGetElement("SubSectionLetter-range") 
          });
      // parse-level3 adds subsection-letter ranges on top of the inherited level-2 anchors.
      fnGetNonTerminal("parse-level3").AddProduction(temp);

      // The returned dictionary also holds every nonterminal that fnGetElement created on demand,
      // including "undefined", which this method gives no productions.
      return dictElements;
    }
  }
}
