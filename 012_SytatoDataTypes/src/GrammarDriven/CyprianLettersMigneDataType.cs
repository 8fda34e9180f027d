/*
 * Builds the parsing grammar for a reference data type with two numeric levels. The first level is
 * stored in start-field1 and end-field1, the second in start-field2 and end-field2, and a
 * reference can optionally be anchored by a title or by an author and title drawn from lookup
 * tables. GenerateGrammar fills one dictionary of named grammar elements. Lexical pieces are added
 * first; nonterminals are then created on demand the first time their name is used, so rules can
 * refer to each other in any order. Entry nonterminals such as "detect", "parse-data-type" and
 * "parse-level0" to "parse-level2" are wired last. When parseType is Detect, the list-continuation
 * alternatives are not added.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
  /// <summary>
  /// Grammar-driven data type whose only behaviour beyond the base class is the field hierarchy and
  /// the grammar built in GenerateGrammar.
  /// </summary>
  public sealed class CyprianLettersMigneDataType : GrammarDrivenDataTypeBase
  {
    public CyprianLettersMigneDataType(string strName) : base(strName) { }

    /// <summary>
    /// Start field names in hierarchy order, outer level first; they match the names passed to
    /// AsField by the start-Volume-default and start-Article-default rules.
    /// </summary>
    protected override string[] StartHierarchy
    {
      get
      {
        return new string[] { "start-field1", "start-field2" };
      }
    }

    /// <summary>
    /// End field names in the same order; they match the names used by end-Volume-default and
    /// end-Article-default.
    /// </summary>
    protected override string[] EndHierarchy
    {
      get
      {
        return new string[] { "end-field1", "end-field2" };
      }
    }

    /// <summary>
    /// Factory that runs Initialize on the new instance before returning it, so callers never
    /// receive an uninitialized object.
    /// </summary>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
      var ret = new CyprianLettersMigneDataType(strName);
      ret.Initialize();
      return ret;
    }

    /// <summary>
    /// Returns every grammar element keyed by name, built for the given culture and parse type; the
    /// base class chooses which named entry to start from.
    /// </summary>
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
      // Single store shared by all rules; each name maps to exactly one element, so every
      // reference to a name reaches the same object.
      var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
      // Looks a name up and, through GetOrAddValue, inserts a fresh empty NonTerminal when it is
      // absent, which is what allows a rule to use a name whose productions are added further
      // down.
      var fnGetElement = new Func<string, IProductionElement<string, GrammarParsingResult>>(str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)));
      // The as-cast yields null when the stored element is not a NonTerminal, so this helper is
      // used only for names built here through AddProduction, never for the lexical entries put in
      // with Add.
      var fnGetNonTerminal = new Func<string, NonTerminal<string, GrammarParsingResult>>(str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);
      #region Misc character class matches
      // Lexical entries are inserted with Add before any rule touches their names; if fnGetElement
      // had already created a NonTerminal under the same key, Dictionary.Add would throw on the
      // duplicate.
      dictElements.Add("ws", GrammarDrivenDataTypeBase.Whitespace);
      #endregion
      #region "number" lexical elements
      dictElements.Add("upper-roman", GrammarDrivenDataTypeBase.UpperRomanNumber);
      dictElements.Add("lower-roman", GrammarDrivenDataTypeBase.LowerRomanNumber);
      dictElements.Add("arabic", GrammarDrivenDataTypeBase.ArabicNumber);
      dictElements.Add("upper-letter", GrammarDrivenDataTypeBase.UpperLetterNumber);
      dictElements.Add("lower-letter", GrammarDrivenDataTypeBase.LowerLetterNumber);
      // Number written with a thousands comma: the production's parts are the leading digits, the
      // comma and the trailing digits, so list[0] and list[2] hold the numbers. For "12", ",",
      // "345" the value is 12 * 1000 + 345 = 12345, and Original is the concatenation "12,345".
      dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
        nonTerminal => nonTerminal.AddProduction(
          new Production<string, GrammarParsingResult>(
            list => new GrammarParsingResult(list.Aggregate<GrammarParsingResult, string>(string.Empty, (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
            new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{1,2}")),
            GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
            new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9]{3}"))
          )
        )
      ));
      #endregion
      #region author-table lexical element
      // Author names come from the base helper, given the table name and the field name;
      // Author-default wraps this element.
      dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
      #endregion
      #region title-table lexical element
      // Titles come from the same helper with a different table and field; Title-default wraps
      // this element.
      dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));
      #endregion
      #region Work-out-rules grammar
      // A dash is any Unicode dash punctuation (\p{Pd}), with optional whitespace on either side,
      // so "3-5" and "3 – 5" both match the range separator.
      fnGetNonTerminal("dash").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          GrammarDrivenDataTypeBase.MatchRegex("\\p{Pd}"),
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
        )
      );
      // Period and colon also allow optional whitespace on both sides, so "3.12", "3. 12" and "3 :
      // 12" all match.
      fnGetNonTerminal("period").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          GrammarDrivenDataTypeBase.MatchString(".", culture, parseType),
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
        )
      );
      fnGetNonTerminal("colon").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          GrammarDrivenDataTypeBase.MatchString(":", culture, parseType),
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
        )
      );
      // Unlike period and colon, the semicolon and comma separators require whitespace after the
      // mark, so "1; 2" matches as a list and "1;2" does not.
      fnGetNonTerminal("semicolon-ws").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          GrammarDrivenDataTypeBase.MatchString(";", culture, parseType),
          fnGetElement("ws")
        )
      );
      fnGetNonTerminal("comma-ws").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
          fnGetElement("ws")
        )
      );
      // Default number mapping: bare arabic numbers at the inner level are tagged as the second
      // field.
      fnGetNonTerminal("end-Article-default").AddProduction(
        CreateProduction(
          fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
        )
      );
      fnGetNonTerminal("start-Article-default").AddProduction(
        CreateProduction(
          fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
        )
      );
      // Bare arabic numbers at the outer level are tagged as the first field, for both range start
      // and range end.
      fnGetNonTerminal("end-Volume-default").AddProduction(
        CreateProduction(
          fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
        )
      );
      fnGetNonTerminal("start-Volume-default").AddProduction(
        CreateProduction(
          fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
        )
      );
      fnGetNonTerminal("Title-default").AddProduction(
        CreateProduction(
          fnGetElement("title-table")
        )
      );
      fnGetNonTerminal("Author-default").AddProduction(
        CreateProduction(
          fnGetElement("author-table")
        )
      );
      // Items in a list may be separated by either "; " or ", ".
      fnGetNonTerminal("list-separator").AddProduction(
        CreateProduction(
          fnGetElement("semicolon-ws")
        )
      );
      fnGetNonTerminal("list-separator").AddProduction(
        CreateProduction(
          fnGetElement("comma-ws")
        )
      );
      fnGetNonTerminal("range-separator").AddProduction(
        CreateProduction(
          fnGetElement("dash")
        )
      );
      // Between an outer and an inner number the separator may be whitespace, a colon or a period,
      // so "3 12", "3:12" and "3.12" all give field1 3 and field2 12.
      fnGetNonTerminal("X-Y-separator").AddProduction(
        CreateProduction(
          fnGetElement("ws")
        )
      );
      fnGetNonTerminal("X-Y-separator").AddProduction(
        CreateProduction(
          fnGetElement("colon")
        )
      );
      fnGetNonTerminal("X-Y-separator").AddProduction(
        CreateProduction(
          fnGetElement("period")
        )
      );
      // Between a title and the following number only whitespace is accepted.
      fnGetNonTerminal("XWord-Y-separator").AddProduction(
        CreateProduction(
          fnGetElement("ws")
        )
      );
      // Between an author and the following title either whitespace or a comma with trailing
      // whitespace is accepted.
      fnGetNonTerminal("X-YWord-separator").AddProduction(
        CreateProduction(
          fnGetElement("ws")
        )
      );
      fnGetNonTerminal("X-YWord-separator").AddProduction(
        CreateProduction(
          fnGetElement("comma-ws")
        )
      );
      // Internal anchors are title-led references; external anchors are author-led references,
      // which themselves continue with a title.
      fnGetNonTerminal("internal-anchored-ending").AddProduction(
        CreateProduction(
          fnGetElement("Title-ending")
        )
      );
      fnGetNonTerminal("internal-anchored-range").AddProduction(
        CreateProduction(
          fnGetElement("Title-range")
        )
      );
      fnGetNonTerminal("external-anchored-ending").AddProduction(
        CreateProduction(
          fnGetElement("Author-ending")
        )
      );
      fnGetNonTerminal("external-anchored-range").AddProduction(
        CreateProduction(
          fnGetElement("Author-range")
        )
      );
      fnGetNonTerminal("anchored-ending").AddProduction(
        CreateProduction(
          fnGetElement("internal-anchored-ending")
        )
      );
      fnGetNonTerminal("anchored-ending").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-ending")
        )
      );
      fnGetNonTerminal("anchored-range").AddProduction(
        CreateProduction(
          fnGetElement("internal-anchored-range")
        )
      );
      fnGetNonTerminal("anchored-range").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-range")
        )
      );
      // After a list separator, the next inner item may start a fresh anchored reference or be a
      // bare inner range; AsNext marks the result as a following item.
      fnGetNonTerminal("next-Article").AddProduction(
        CreateProduction(
          fnGetElement("anchored-range")
        )
      );
      fnGetNonTerminal("next-Article").AddProduction(
        CreateProduction(
          fnGetElement("Article-range")
        )
      );
      // Only outside Detect mode can a range end be followed by a list of further items.
      if (parseType != ParseType.Detect)
      {
        fnGetNonTerminal("more-Article-ending").AddProduction(
          CreateProduction(
            fnGetElement("list-separator"),
            fnGetElement("next-Article").Transform(GrammarParsingResult.AsNext)
          )
        );
      }
      // Other alternative: the optional "undefined" element, which receives no productions in this
      // method.
      fnGetNonTerminal("more-Article-ending").AddProduction(
        CreateProduction(
          fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
        )
      );
      fnGetNonTerminal("Article-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("more-Article-ending").AsOptional(GrammarParsingResult.Empty)
        )
      );
      fnGetNonTerminal("Article-default-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("Article-ending-cont")
        )
      );
      // A range end may repeat the outer number: in "3:12-4:2" this part reads "4:" and sets
      // end-field1 to 4 before end-field2 takes 2.
      fnGetNonTerminal("desc-from-Article-ending").AddProduction(
        CreateProduction(
          fnGetElement("end-Volume-default"),
          fnGetElement("X-Y-separator")
        )
      );
      // End of an inner range: the inner number tagged end-field2, then any list continuation.
      fnGetNonTerminal("Article-ending-asc").AddProduction(
        CreateProduction(
          fnGetElement("end-Article-default"),
          fnGetElement("Article-default-ending-cont")
        )
      );
      fnGetNonTerminal("Article-ending").AddProduction(
        CreateProduction(
          fnGetElement("anchored-ending")
        )
      );
      // Non-anchored range end: an optional outer number with its separator, then the inner end.
      fnGetNonTerminal("Article-ending").AddProduction(
        CreateProduction(
          fnGetElement("desc-from-Article-ending").AsOptional(GrammarParsingResult.Empty),
          fnGetElement("Article-ending-asc")
        )
      );
      // List continuation after an inner start is likewise left out in Detect mode.
      if (parseType != ParseType.Detect)
      {
        fnGetNonTerminal("more-Article").AddProduction(
          CreateProduction(
            fnGetElement("list-separator"),
            fnGetElement("next-Article").Transform(GrammarParsingResult.AsNext)
          )
        );
      }
      // A range end can be a full anchored reference or a plain end, so "12-15" gives start-field2
      // 12 and end-field2 15.
      fnGetNonTerminal("more-Article").AddProduction(
        CreateProduction(
          fnGetElement("range-separator"),
          fnGetElement("anchored-ending")
        )
      );
      fnGetNonTerminal("more-Article").AddProduction(
        CreateProduction(
          fnGetElement("range-separator"),
          fnGetElement("Article-ending")
        )
      );
      // Optional, so a single inner number with nothing after it is still a complete reference.
      fnGetNonTerminal("Article-cont").AddProduction(
        CreateProduction(
          fnGetElement("more-Article").AsOptional(GrammarParsingResult.Empty)
        )
      );
      fnGetNonTerminal("Article-default-cont").AddProduction(
        CreateProduction(
          fnGetElement("Article-cont")
        )
      );
      // Optional outer prefix of an inner range, tagged start-field1.
      fnGetNonTerminal("desc-from-Article").AddProduction(
        CreateProduction(
          fnGetElement("start-Volume-default"),
          fnGetElement("X-Y-separator")
        )
      );
      fnGetNonTerminal("Article-asc").AddProduction(
        CreateProduction(
          fnGetElement("start-Article-default"),
          fnGetElement("Article-default-cont")
        )
      );
      // Inner range such as "12-15" or "3:12-15"; the outer prefix is optional and defaults to an
      // empty result.
      fnGetNonTerminal("Article-range").AddProduction(
        CreateProduction(
          fnGetElement("desc-from-Article").AsOptional(GrammarParsingResult.Empty),
          fnGetElement("Article-asc")
        )
      );
      // Outer-level counterparts of the inner list rules, built the same way.
      fnGetNonTerminal("next-Volume").AddProduction(
        CreateProduction(
          fnGetElement("anchored-range")
        )
      );
      fnGetNonTerminal("next-Volume").AddProduction(
        CreateProduction(
          fnGetElement("Volume-range")
        )
      );
      if (parseType != ParseType.Detect)
      {
        fnGetNonTerminal("more-Volume-ending").AddProduction(
          CreateProduction(
            fnGetElement("list-separator"),
            fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)
          )
        );
      }
      // Other alternative: the optional "undefined" element, which receives no productions in this
      // method.
      fnGetNonTerminal("more-Volume-ending").AddProduction(
        CreateProduction(
          fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
        )
      );
      fnGetNonTerminal("Volume-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("more-Volume-ending").AsOptional(GrammarParsingResult.Empty)
        )
      );
      fnGetNonTerminal("Volume-default-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("Volume-ending-cont")
        )
      );
      // An outer range end may carry an inner end: in "3-5:2" the 5 becomes end-field1 and the 2
      // end-field2.
      fnGetNonTerminal("Volume-default-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("X-Y-separator"),
          fnGetElement("Article-ending-asc")
        )
      );
      // Outer end number tagged end-field1, followed by either continuation above.
      fnGetNonTerminal("Volume-ending-asc").AddProduction(
        CreateProduction(
          fnGetElement("end-Volume-default"),
          fnGetElement("Volume-default-ending-cont")
        )
      );
      fnGetNonTerminal("Volume-ending").AddProduction(
        CreateProduction(
          fnGetElement("Volume-ending-asc")
        )
      );
      if (parseType != ParseType.Detect)
      {
        fnGetNonTerminal("more-Volume").AddProduction(
          CreateProduction(
            fnGetElement("list-separator"),
            fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)
          )
        );
      }
      // Outer range end: an anchored reference, or a plain outer end such as the 5 in "3-5".
      fnGetNonTerminal("more-Volume").AddProduction(
        CreateProduction(
          fnGetElement("range-separator"),
          fnGetElement("anchored-ending")
        )
      );
      fnGetNonTerminal("more-Volume").AddProduction(
        CreateProduction(
          fnGetElement("range-separator"),
          fnGetElement("Volume-ending")
        )
      );
      fnGetNonTerminal("Volume-cont").AddProduction(
        CreateProduction(
          fnGetElement("more-Volume").AsOptional(GrammarParsingResult.Empty)
        )
      );
      // After an outer start either the outer continuation or a separator and an inner range
      // follows.
      fnGetNonTerminal("Volume-default-cont").AddProduction(
        CreateProduction(
          fnGetElement("Volume-cont")
        )
      );
      // Trace of "3:12-15": start-Volume-default takes 3, the colon matches X-Y-separator, and
      // Article-asc takes 12 as start-field2; more-Article then reads "-15" as end-field2.
      fnGetNonTerminal("Volume-default-cont").AddProduction(
        CreateProduction(
          fnGetElement("X-Y-separator"),
          fnGetElement("Article-asc")
        )
      );
      fnGetNonTerminal("Volume-asc").AddProduction(
        CreateProduction(
          fnGetElement("start-Volume-default"),
          fnGetElement("Volume-default-cont")
        )
      );
      // Outer range built only from Volume-asc; it covers bare outer ranges as well as
      // outer-plus-inner forms.
      fnGetNonTerminal("Volume-range").AddProduction(
        CreateProduction(
          fnGetElement("Volume-asc")
        )
      );
      // A title-anchored end is the title, whitespace, then an outer end with its optional inner
      // part.
      fnGetNonTerminal("Title-default-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("XWord-Y-separator"),
          fnGetElement("Volume-ending-asc")
        )
      );
      fnGetNonTerminal("Title-ending-asc").AddProduction(
        CreateProduction(
          fnGetElement("Title-default"),
          fnGetElement("Title-default-ending-cont")
        )
      );
      fnGetNonTerminal("Title-ending").AddProduction(
        CreateProduction(
          fnGetElement("Title-ending-asc")
        )
      );
      // Title-default-cont has a single production, so a title must be followed by whitespace and
      // an outer number; a title alone does not match.
      fnGetNonTerminal("Title-default-cont").AddProduction(
        CreateProduction(
          fnGetElement("XWord-Y-separator"),
          fnGetElement("Volume-asc")
        )
      );
      fnGetNonTerminal("Title-asc").AddProduction(
        CreateProduction(
          fnGetElement("Title-default"),
          fnGetElement("Title-default-cont")
        )
      );
      fnGetNonTerminal("Title-range").AddProduction(
        CreateProduction(
          fnGetElement("Title-asc")
        )
      );
      // An author-anchored end is author, separator, then the full title-anchored end.
      fnGetNonTerminal("Author-default-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("X-YWord-separator"),
          fnGetElement("Title-ending-asc")
        )
      );
      fnGetNonTerminal("Author-ending-asc").AddProduction(
        CreateProduction(
          fnGetElement("Author-default"),
          fnGetElement("Author-default-ending-cont")
        )
      );
      fnGetNonTerminal("Author-ending").AddProduction(
        CreateProduction(
          fnGetElement("Author-ending-asc")
        )
      );
      // An author must be followed by a title and then numbers; an author alone does not match.
      fnGetNonTerminal("Author-default-cont").AddProduction(
        CreateProduction(
          fnGetElement("X-YWord-separator"),
          fnGetElement("Title-asc")
        )
      );
      fnGetNonTerminal("Author-asc").AddProduction(
        CreateProduction(
          fnGetElement("Author-default"),
          fnGetElement("Author-default-cont")
        )
      );
      fnGetNonTerminal("Author-range").AddProduction(
        CreateProduction(
          fnGetElement("Author-asc")
        )
      );
      #endregion
      #region initial rules
      // This CreateProduction overload takes parseType and two numbers and may return null; in
      // that case the outer-range alternative is simply not added for this parse type.
      var tempProd = CreateProduction(parseType, 60, 60, null, fnGetElement("Volume-range"));
      if (tempProd != null)
      {
        fnGetNonTerminal("detect").AddProduction(tempProd);
      }
      // Same guarded addition for title-anchored ranges, with different numeric arguments.
      tempProd = CreateProduction(parseType, 80, 80, null, fnGetElement("Title-range"));
      if (tempProd != null)
      {
        fnGetNonTerminal("detect").AddProduction(tempProd);
      }
      // Author-anchored ranges are always added to "detect", without the null guard.
      fnGetNonTerminal("detect").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-range")
        )
      );
      // With no specific parse mode the grammar falls back to the detection rules.
      fnGetNonTerminal("parse-none").AddProduction(
        CreateProduction(
          fnGetElement("detect")
        )
      );
      // Author-anchored references, guarded outer ranges and title ranges are the alternatives
      // when parsing a value of this data type.
      fnGetNonTerminal("parse-data-type").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-range")
        )
      );
      tempProd = CreateProduction(parseType, 60, 60, null, fnGetElement("Volume-range"));
      if (tempProd != null)
      {
        fnGetNonTerminal("parse-data-type").AddProduction(tempProd);
      }
      fnGetNonTerminal("parse-data-type").AddProduction(
        CreateProduction(
          fnGetElement("Title-range")
        )
      );
      // Level 0 accepts only anchored forms: author-led or title-led ranges.
      fnGetNonTerminal("parse-level0-anchors").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-range")
        )
      );
      fnGetNonTerminal("parse-level0-anchors").AddProduction(
        CreateProduction(
          fnGetElement("Title-range")
        )
      );
      fnGetNonTerminal("parse-level0").AddProduction(
        CreateProduction(
          fnGetElement("parse-level0-anchors")
        )
      );
      // Each level reuses the previous level's anchors: level 1 also accepts bare outer ranges and
      // level 2 bare inner ranges, so higher levels accept more inputs.
      fnGetNonTerminal("parse-level1-anchors").AddProduction(
        CreateProduction(
          fnGetElement("parse-level0-anchors")
        )
      );
      fnGetNonTerminal("parse-level1").AddProduction(
        CreateProduction(
          fnGetElement("parse-level1-anchors")
        )
      );
      fnGetNonTerminal("parse-level1").AddProduction(
        CreateProduction(
          fnGetElement("Volume-range")
        )
      );
      fnGetNonTerminal("parse-level2-anchors").AddProduction(
        CreateProduction(
          fnGetElement("parse-level1-anchors")
        )
      );
      fnGetNonTerminal("parse-level2").AddProduction(
        CreateProduction(
          fnGetElement("parse-level2-anchors")
        )
      );
      fnGetNonTerminal("parse-level2").AddProduction(
        CreateProduction(
          fnGetElement("Article-range")
        )
      );
      #endregion
      // Every name created during the build is returned, including the helper nonterminals, not
      // just the entry points.
      return (dictElements);
    }
  }
}
