/*
 * Builds the grammar that recognises references to church documents: a title drawn from a title
 * table, optionally followed by a paragraph number written as upper or lower Roman or Arabic, with
 * ranges joined by a dash and lists joined by a semicolon or comma. GenerateGrammar fills one
 * dictionary of named elements, creating each nonterminal on first mention so rules can refer to
 * names whose productions are added further down. Matched values are tagged as
 * start-field1/end-field1 for the document and start-field2/end-field2 for the paragraph, the same
 * names that StartHierarchy and EndHierarchy list. The parse type decides whether list
 * continuations and two optional continuations are added, and a chain of parse-level rules ends
 * the grammar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
  public sealed class RomanCatholicChurchDocumentsDataType : GrammarDrivenDataTypeBase
  {

    public RomanCatholicChurchDocumentsDataType(string strName)
      : base(strName) 
    {
    }

    /// <summary>
    /// Order matters here: document first, then paragraph, matching the field names given by the
    /// Transform calls for documents and paragraphs in GenerateGrammar.
    /// </summary>
    protected override string[] StartHierarchy { get { return new string[] { "start-field1", "start-field2" }; } }
    protected override string[] EndHierarchy { get { return new string[] { "end-field1", "end-field2" }; } }
    /// <summary>
    /// Initialize is called on the new instance before it is returned, so callers receive it ready
    /// to use.
    /// </summary>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
      RomanCatholicChurchDocumentsDataType dataType = new RomanCatholicChurchDocumentsDataType(strName);
      dataType.Initialize();

      return dataType;
      
    }


    /// <summary>
    /// For example, "&lt;title&gt; 12–15" parses as document-range, then document-asc: the title
    /// becomes start-field1, whitespace matches X-YWord-separator, 12 becomes start-field2 through
    /// paragraph-asc, the dash is range-separator, and 15 becomes end-field2 through
    /// paragraph-ending.
    /// </summary>
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
      var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
      // GetOrAddValue returns the element already stored under the name or stores a new empty
      // NonTerminal, so "document-ending" can be used in a rule before its own production is
      // added.
      Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
      // The as cast yields null when the stored element is not a NonTerminal, so this is used only
      // for names this method itself creates as nonterminals.
      Func<string, NonTerminal<string, GrammarParsingResult>> fnNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

      // Dictionary.Add throws on a duplicate key, so these fixed elements must be added before any
      // lookup through fnGetElement creates an entry with the same name.
      dictElements.Add("ws", Whitespace);
      dictElements.Add("upper-roman", UpperRomanNumber);
      dictElements.Add("lower-roman", LowerRomanNumber);
      dictElements.Add("arabic", ArabicNumber);
      dictElements.Add("upper-letter", UpperLetterNumber);
      dictElements.Add("lower-letter", LowerLetterNumber);
      // Matches an Arabic number written with a thousands separator, parsing each digit group as
      // its own terminal.
      dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
      {
        nonTerminal.AddProduction(
            new Production<string, GrammarParsingResult>(lGrmRslts =>
              {
                // Index 1 is the comma's result, so groups 0 and 2 carry the digits: for "12,345"
                // the value is 12 * 1000 + 345 = 12345 and Original is "12" + "," + "345".
                return new GrammarParsingResult(lGrmRslts.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = lGrmRslts[0].NumericValue * 1000 + lGrmRslts[2].NumericValue };
              },
              new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
              MatchString(",", culture, parseType),
              new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}"))
                 ));
      }));

      // Document titles come from the base helper ValuesFromTitleTable, given the table name
      // "document-table" and the label "document".
      dictElements.Add("document-table", ValuesFromTitleTable(culture, parseType, "document-table", "document"));
      
      // \p{Pd} is the Unicode dash-punctuation category, so a hyphen, en dash or em dash all
      // count, with optional whitespace on either side.
      fnNonTerminal("dash").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          MatchRegex(@"\p{Pd}"),
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
          ));

      fnNonTerminal("period").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          MatchString(".", culture, parseType),
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
          ));

      fnNonTerminal("colon").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          MatchString(":", culture, parseType),
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
          ));

      // Unlike period and colon, the semicolon and comma forms require whitespace after the mark,
      // so "3; 4" matches but "3;4" does not.
      fnNonTerminal("semicolon-ws").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          MatchString(";", culture, parseType),
          fnGetElement("ws")
          ));

      fnNonTerminal("comma-ws").AddProduction(
        CreateProduction(
          fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
          MatchString(",", culture, parseType),
          fnGetElement("ws")
          ));
 
      // Three alternatives, one per number style; whichever matches is tagged as the paragraph end
      // of a range.
      fnNonTerminal("end-paragraph-default").AddProduction(
        CreateProduction(
          fnGetElement("upper-roman").Transform(lGrmRslts => GrammarParsingResult.AsField("end-field2")(lGrmRslts))
          ));

      fnNonTerminal("end-paragraph-default").AddProduction(
        CreateProduction(
          fnGetElement("lower-roman").Transform(lGrmRslts => GrammarParsingResult.AsField("end-field2")(lGrmRslts))
          ));

      fnNonTerminal("end-paragraph-default").AddProduction(
        CreateProduction(
          fnGetElement("arabic").Transform(lGrmRslts => GrammarParsingResult.AsField("end-field2")(lGrmRslts))
          ));

      // The same three number styles as the end rule, tagged as the paragraph start instead.
      fnNonTerminal("start-paragraph-default").AddProduction(
        CreateProduction(
          fnGetElement("upper-roman").Transform(lGrmRslts => GrammarParsingResult.AsField("start-field2")(lGrmRslts))
          ));

      fnNonTerminal("start-paragraph-default").AddProduction(
        CreateProduction(
          fnGetElement("lower-roman").Transform(lGrmRslts => GrammarParsingResult.AsField("start-field2")(lGrmRslts))
          ));

      fnNonTerminal("start-paragraph-default").AddProduction(
        CreateProduction(
          fnGetElement("arabic").Transform(lGrmRslts => GrammarParsingResult.AsField("start-field2")(lGrmRslts))
          ));

      // The document title at the end of a range goes into end-field1, mirroring start-field1
      // below.
      fnNonTerminal("end-document-default").AddProduction(
        CreateProduction(
        fnGetElement("document-table").Transform(lGrmRslts => GrammarParsingResult.AsField("end-field1")(lGrmRslts))
        ));

      fnNonTerminal("start-document-default").AddProduction(
        CreateProduction(
        fnGetElement("document-table").Transform(lGrmRslts => GrammarParsingResult.AsField("start-field1")(lGrmRslts))
        ));

      // Two alternatives separate list items, a semicolon or a comma, each with the whitespace
      // rule above.
      fnNonTerminal("list-separator").AddProduction(
        CreateProduction(
          fnGetElement("semicolon-ws")
        ));

      fnNonTerminal("list-separator").AddProduction(
        CreateProduction(
          fnGetElement("comma-ws")
        ));

      fnNonTerminal("range-separator").AddProduction(
      CreateProduction(
        fnGetElement("dash")
        ));

      // Four alternatives: plain whitespace, comma, colon or period.
      fnNonTerminal("X-Y-separator").AddProduction(
        CreateProduction(
          fnGetElement("ws")
        ));

      fnNonTerminal("X-Y-separator").AddProduction(
        CreateProduction(
          fnGetElement("comma-ws")
        ));

      fnNonTerminal("X-Y-separator").AddProduction(
        CreateProduction(
          fnGetElement("colon")
        ));

      fnNonTerminal("X-Y-separator").AddProduction(
        CreateProduction(
          fnGetElement("period")
        ));

      // Sits between a document title and its paragraph number, either whitespace or a comma
      // followed by whitespace; used at the document-ending and document-start continuations.
      fnNonTerminal("X-YWord-separator").AddProduction(
        CreateProduction(
          fnGetElement("ws")
        ));

      fnNonTerminal("X-YWord-separator").AddProduction(
        CreateProduction(
          fnGetElement("comma-ws")
        ));

      // The external forms are anchored to a document title, so they go through document-ending
      // and document-range.
      fnNonTerminal("external-anchored-ending").AddProduction(
        CreateProduction(
          fnGetElement("document-ending")
        ));

      fnNonTerminal("external-anchored-range").AddProduction(
        CreateProduction(
          fnGetElement("document-range")
        ));

      fnNonTerminal("anchored-ending").AddProduction(
        CreateProduction(
          fnGetElement("internal-anchored-ending")
        ));

      fnNonTerminal("anchored-ending").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-ending")
        ));

      fnNonTerminal("anchored-range").AddProduction(
        CreateProduction(
          fnGetElement("internal-anchored-range")
        ));

      fnNonTerminal("anchored-range").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-range")
        ));

      // A list item after a separator may name a new document or give only another paragraph
      // range, as in "3, 5".
      fnNonTerminal("next-paragraph").AddProduction(
        CreateProduction(
          fnGetElement("anchored-range")
        ));

      fnNonTerminal("next-paragraph").AddProduction(
        CreateProduction(
          fnGetElement("paragraph-range")
        ));

      // With ParseNone the separator-plus-next-item production is not added, so a list separator
      // cannot continue a paragraph ending in this rule.
      if (parseType != ParseType.ParseNone)
      { 
        fnNonTerminal("more-paragraph-ending").AddProduction(
          CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-paragraph").Transform(GrammarParsingResult.AsNext)
          ));
      }

      fnNonTerminal("more-paragraph-ending").AddProduction(
        CreateProduction(
          fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
        ));

      fnNonTerminal("paragraph-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("more-paragraph-ending").AsOptional(GrammarParsingResult.Empty)
          ));

      fnNonTerminal("paragraph-default-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("paragraph-ending-cont")
          ));

      // A paragraph ending is the end number followed by an optional continuation, which lets a
      // list follow a range such as "3–7; 9".
      fnNonTerminal("paragraph-ending-asc").AddProduction(
        CreateProduction(
          fnGetElement("end-paragraph-default"),
          fnGetElement("paragraph-default-ending-cont")
        ));
      
      fnNonTerminal("paragraph-ending").AddProduction(
        CreateProduction(
          fnGetElement("paragraph-ending-asc")
        ));

      if (parseType != ParseType.ParseNone)
      {
        fnNonTerminal("more-paragraph").AddProduction(
          CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-paragraph").Transform(GrammarParsingResult.AsNext)
          ));
      }

      // After a dash the end of the range may be a whole anchored ending, naming a document, or
      // just a paragraph number as in "3–7".
      fnNonTerminal("more-paragraph").AddProduction(
        CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")
        ));

      fnNonTerminal("more-paragraph").AddProduction(
        CreateProduction(
          fnGetElement("range-separator"),
          fnGetElement("paragraph-ending")
        ));

      fnNonTerminal("paragraph-cont").AddProduction(
        CreateProduction(
          fnGetElement("more-paragraph").AsOptional(GrammarParsingResult.Empty)
          ));

      fnNonTerminal("paragraph-default-cont").AddProduction(
        CreateProduction(
          fnGetElement("paragraph-cont")
          ));

      // A paragraph range starts with its number and may be followed by a list or a range
      // continuation.
      fnNonTerminal("paragraph-asc").AddProduction(
        CreateProduction(
          fnGetElement("start-paragraph-default"),
          fnGetElement("paragraph-default-cont")
        ));
      
      fnNonTerminal("paragraph-range").AddProduction(
        CreateProduction(
          fnGetElement("paragraph-asc")
          ));

      // After a list separator in document context the next item must carry its own title, because
      // only anchored-range is offered here.
      fnNonTerminal("next-document").AddProduction(
        CreateProduction(
          fnGetElement("anchored-range")
        ));

      if (parseType != ParseType.ParseNone)
      {
        fnNonTerminal("more-document-ending").AddProduction(
          CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-document").Transform(GrammarParsingResult.AsNext)
          ));
      }

      fnNonTerminal("more-document-ending").AddProduction(
        CreateProduction(
          fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
        ));

      // This CreateProduction overload takes the parse type and may return null; in that case
      // document-ending-cont gets no production from this step.
      var grammarNull = CreateProduction(
          parseType,
          null,
          0,
          null,
          fnGetElement("more-document-ending").AsOptional(GrammarParsingResult.Empty)
        );
      if (grammarNull != null)
        fnNonTerminal("document-ending-cont").AddProduction(grammarNull);

      fnNonTerminal("document-default-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("document-ending-cont")
          ));

      // The end of a document range may also carry a paragraph, so "… – <title> 5" ends with
      // end-field1 and end-field2 both set.
      fnNonTerminal("document-default-ending-cont").AddProduction(
        CreateProduction(
          fnGetElement("X-YWord-separator"),
          fnGetElement("paragraph-ending-asc")
        ));

      fnNonTerminal("document-ending-asc").AddProduction(
        CreateProduction(
          fnGetElement("end-document-default"),
          fnGetElement("document-default-ending-cont")
        ));
      
      fnNonTerminal("document-ending").AddProduction(
        CreateProduction(
          fnGetElement("document-ending-asc")
        ));

      // As with paragraphs, the list continuation after a document is added only when the parse
      // type is not ParseNone.
      if (parseType != ParseType.ParseNone)
      {
        fnNonTerminal("more-document").AddProduction(
          CreateProduction(
          fnGetElement("list-separator"),
          fnGetElement("next-document").Transform(GrammarParsingResult.AsNext)
          ));
      }

      fnNonTerminal("more-document").AddProduction(
        CreateProduction(
        fnGetElement("range-separator"),
        fnGetElement("anchored-ending")
        ));

      // Same pattern as above: the optional more-document continuation is attached only when this
      // overload returns a production.
      var grammarNull2 = CreateProduction(
          parseType,
          null,
          0,
          null,
          fnGetElement("more-document").AsOptional(GrammarParsingResult.Empty)
        );
      if (grammarNull2 != null)
        fnNonTerminal("document-cont").AddProduction(grammarNull2);

      fnNonTerminal("document-default-cont").AddProduction(
        CreateProduction(
          fnGetElement("document-cont")
          ));

      // After the title, either a range or list continuation follows directly or a separator
      // introduces a paragraph range, giving start-field1 and start-field2 together.
      fnNonTerminal("document-default-cont").AddProduction(
        CreateProduction(
          fnGetElement("X-YWord-separator"),
          fnGetElement("paragraph-asc")
        ));

      fnNonTerminal("document-asc").AddProduction(
        CreateProduction(
          fnGetElement("start-document-default"),
          fnGetElement("document-default-cont")
        ));
      
      fnNonTerminal("document-range").AddProduction(
        CreateProduction(
          fnGetElement("document-asc")
          ));

      // detect and parse-none both lead only to title-anchored ranges.
      fnNonTerminal("detect").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-range")
          ));

      fnNonTerminal("parse-none").AddProduction(
        CreateProduction(
          fnGetElement("detect")
          ));

      fnNonTerminal("parse-data-type").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-range")
          ));

      // Each level's anchors rule contains the level below it, so level 2 reaches
      // external-anchored-range through level 1 and level 0.
      fnNonTerminal("parse-level0-anchors").AddProduction(
        CreateProduction(
          fnGetElement("external-anchored-range")
          ));

      fnNonTerminal("parse-level0").AddProduction(
        CreateProduction(
          fnGetElement("parse-level0-anchors")
          ));

      fnNonTerminal("parse-level1-anchors").AddProduction(
        CreateProduction(
          fnGetElement("parse-level0-anchors")
          ));

      fnNonTerminal("parse-level1").AddProduction(
        CreateProduction(
          fnGetElement("parse-level1-anchors")
          ));

      fnNonTerminal("parse-level2-anchors").AddProduction(
        CreateProduction(
          fnGetElement("parse-level1-anchors")
          ));

      fnNonTerminal("parse-level2").AddProduction(
        CreateProduction(
          fnGetElement("parse-level2-anchors")
          ));

      // Level 2 also accepts a bare paragraph range with no document title, such as "5–7", which
      // yields only start-field2 and end-field2.
      fnNonTerminal("parse-level2").AddProduction(
        CreateProduction(
          fnGetElement("paragraph-range")
          ));

      // The returned dictionary holds the fixed elements plus every nonterminal created by name
      // along the way, including ones first mentioned only in other rules.
      return dictElements;
    }
  }

}
