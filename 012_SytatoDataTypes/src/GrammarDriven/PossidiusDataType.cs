/*
 * Builds a grammar for citation references shaped as author, work, book and chapter, with single
 * items, ranges and lists, for the given culture and parse type. GenerateGrammar fills a
 * dictionary of named production elements, creating each nonterminal on first mention so that
 * productions can point at elements whose own productions are added further down, including
 * recursive ones such as next-Chapter and Chapter-range. Matched values are tagged as start-field1
 * to start-field3 or end-field1 to end-field3, the names exposed by StartHierarchy and
 * EndHierarchy, with work as field1, book as field2 and chapter as field3. When the parse type is
 * Absolute, the list-continuation productions are not added. Create constructs an instance and
 * calls Initialize before returning it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
  /// <summary>
  /// Grammar-driven data type with a three-level hierarchy. All parsing rules come from
  /// GenerateGrammar; the class adds no state of its own beyond what the base class holds.
  /// </summary>
  public sealed class PossidiusDataType : GrammarDrivenDataTypeBase
  {
    /// <summary>
    /// Only hands the name to the base class. An instance built here has not had Initialize called,
    /// unlike one built by Create.
    /// </summary>
    public PossidiusDataType(string strName)
      : base(strName)
    {
    }

    #region Overriden Properties

    /// <summary>
    /// Field names for the start of a reference, from outermost to innermost level. The grammar
    /// writes these exact strings through GrammarParsingResult.AsField: start-field1 for the work,
    /// start-field2 for the book and start-field3 for the chapter. Renaming an entry means changing
    /// the matching AsField strings in GenerateGrammar.
    /// </summary>
    protected override string[] StartHierarchy
    {
      get { return new[] { "start-field1", "start-field2", "start-field3" }; }
    }

    #endregion

    #region Overriden Properties

    /// <summary>
    /// Field names for the end of a range, matching the end-fieldN strings used in GenerateGrammar.
    /// Work is end-field1, book is end-field2 and chapter is end-field3.
    /// </summary>
    protected override string[] EndHierarchy
    {
      get { return new[] { "end-field1", "end-field2", "end-field3" }; }
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Factory that pairs construction with Initialize, so the returned object is ready to use. The
    /// dtm argument is not read in this body.
    /// </summary>
    public static DataType Create(DataTypeManager dtm, string strName)
    {
      PossidiusDataType dataType = new PossidiusDataType(strName);

      dataType.Initialize();

      return dataType;
    }

    #endregion

    /// <summary>
    /// Builds a new dictionary on every call, so each culture and parse-type pair gets its own
    /// element objects. culture and parseType reach the literal matchers through MatchString and
    /// reach the title lookups through ValuesFromTitleTable. parseType also decides whether the
    /// list productions and the Work continuations are added.
    /// </summary>
    protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
    {
      Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

      // Lookup-or-create by name: an unknown name is stored as an empty NonTerminal and returned.
      // Later AddProduction calls then fill it in, which is why elements can be referenced before
      // they are defined. Terminals put in with dictElements.Add must be added before their name
      // is first requested here. Otherwise the key is already taken by a NonTerminal, and
      // Dictionary.Add throws on the duplicate key.
      System.Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
        (str) =>
        dictElements.GetOrAddValue(str,
                                   () => new NonTerminal<string, GrammarParsingResult>(str));

      // Casts with as, so for a name stored as a terminal such as ws or arabic it yields null, and
      // calling AddProduction on that throws. Use it only for names meant to be nonterminals.
      System.Func<string, NonTerminal<string, GrammarParsingResult>> GetElement =
        (str) => (fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);
      /*
       * The whitespace terminal should match any sequence of whitespace
       * characters
       */
      dictElements.Add("ws", Whitespace);

      /*
       * These are terminals corresponding to roman, arabic, and letter
       * systems of writing numbers.
       */
      dictElements.Add("upper-roman", UpperRomanNumber);
      dictElements.Add("lower-roman", LowerRomanNumber);
      // These number terminals come from the base class. Roman numerals and arabic numbers are the
      // styles accepted below for the book and chapter levels.
      dictElements.Add("arabic", ArabicNumber);
      dictElements.Add("upper-letter", UpperLetterNumber);
      dictElements.Add("lower-letter", LowerLetterNumber);

      // Comma-grouped arabic number built from one production of three parts: a one- or two-digit
      // group, a culture-aware comma and a three-digit group. The resulting Original is the
      // concatenation of all three parts' Original text, comma included.
      dictElements.Add(
          "long-arabic",
          new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
              nonTerminal =>
              nonTerminal.AddProduction(
                  new Production<string, GrammarParsingResult>(
                      list =>
                      new GrammarParsingResult(
                          list.Aggregate("", (str, result) => str + result.Original))
                          {
                              // list[1] is the comma match and is skipped. For "12,345", list[0]
                              // gives 12 and list[2] gives 345, so the value is 12 * 1000 + 345 =
                              // 12345.
                              NumberStyle = NumberStyle.Arabic,
                              NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                          },
                      new Terminal<string, GrammarParsingResult>(
                          str => new GrammarParsingResult(str)
                          {
                              NumberStyle = NumberStyle.Arabic,
                              NumericValue = int.Parse(str)
                          },
                          str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                      MatchString(",", culture, parseType),
                      new Terminal<string, GrammarParsingResult>(
                          str => new GrammarParsingResult(str)
                          {
                              NumberStyle = NumberStyle.Arabic,
                              NumericValue = int.Parse(str)
                          },
                          str => Regex.IsMatch(str, @"[0-9]{3}"))))));

      // Author names are looked up from the title table under "author". Author-default uses this
      // element without AsField, so an author match sets no start or end field here.
      dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));

      // Work titles are looked up under "work". They become start-field1 or end-field1 through
      // start-Work-default and end-Work-default.
      dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work"));

      // Preface entries are looked up under "preface" and offered as one more alternative at the
      // book level, alongside the numerals, filling field2.
      dictElements.Add("preface-table", ValuesFromTitleTable(culture, parseType, "preface-table", "preface"));

      /*
       * dash
       */
      GetElement("dash").AddProduction(
          CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                           MatchRegex(@"\p{Pd}"),
                           fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

      /*
       * period
       */
      GetElement("period").AddProduction(
          CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                           MatchString(".", culture, parseType),
                           fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

      /*
       * colon
       */
      GetElement("colon").AddProduction(
          CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                           MatchString(":", culture, parseType),
                           fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

      /*
       * semicolon-ws
       */
      GetElement("semicolon-ws").AddProduction(
          CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                           MatchString(";", culture, parseType),
                           fnGetElement("ws")));

      /*
       * comma-ws
       */
      GetElement("comma-ws").AddProduction(
          CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                           MatchString(",", culture, parseType),
                           fnGetElement("ws")));

      /*
       * end-Chapter
       */
      GetElement("end-Chapter-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))));

      // Chapter ends can be upper roman, lower roman or arabic. Each alternative stores its value
      // as end-field3, so "xii", "XII" and "12" all land in the same field.
      GetElement("end-Chapter-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))));

      // Arabic alternative for the chapter end. long-arabic is not offered here, so comma-grouped
      // numbers are not accepted at this level.
      GetElement("end-Chapter-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));

      /*
       * start-Chapter
       */
      GetElement("start-Chapter-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))));

      // Chapter starts accept the same three numeral styles as chapter ends, stored as
      // start-field3.
      GetElement("start-Chapter-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))));

      // The arabic alternative completes the three-way choice for start-Chapter-default.
      GetElement("start-Chapter-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

      /*
       * end-Book
       */
      GetElement("end-Book-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))));

      // Book ends accept roman numerals, arabic numbers or a preface title, each stored as
      // end-field2.
      GetElement("end-Book-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))));

      // Arabic alternative for the book end, stored as end-field2.
      GetElement("end-Book-default")
          .AddProduction(
              CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")))
      );

      // Lets a preface title stand in for a book number at the end of a range.
      GetElement("end-Book-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("end-field2")))
      );

      /*
       * start-Book
       */
      GetElement("start-Book-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))));

      // Book starts mirror book ends, with every alternative stored as start-field2.
      GetElement("start-Book-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))));

      // Arabic alternative for the book start.
      GetElement("start-Book-default")
          .AddProduction(
              CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))));

      // Preface title as a book start, stored as start-field2 like the numerals.
      GetElement("start-Book-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("preface-table").Transform(GrammarParsingResult.AsField("start-field2"))));

      /*
       * end-Work
       */

      GetElement("end-Work-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))));


      /*
       * start-Work
       */
      GetElement("start-Work-default")
          .AddProduction(
              CreateProduction(
                  fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))));

      /*
       * Author
       */
      GetElement("Author-default")
          .AddProduction(
              CreateProduction(fnGetElement("author-table")));

      /*
       * list-separator
       */
      GetElement("list-separator")
          .AddProduction(
              CreateProduction(fnGetElement("semicolon-ws")));

      // List items are split by a semicolon or a comma. In both semicolon-ws and comma-ws the
      // trailing ws is not wrapped in AsOptional, unlike the leading one.
      GetElement("list-separator")
          .AddProduction(
              CreateProduction(fnGetElement("comma-ws")));

      /*
       * range-separator
       */
      GetElement("range-separator")
          .AddProduction(
              CreateProduction(fnGetElement("dash")));

      /*
       * X-Y-separator
       */
      GetElement("X-Y-separator")
          .AddProduction(
              CreateProduction(fnGetElement("ws")));

      // Separator between a book and its chapter. Besides whitespace it accepts a comma, colon or
      // period, so "II 3", "II, 3", "II:3" and "II.3" all split book from chapter.
      GetElement("X-Y-separator")
          .AddProduction(
              CreateProduction(fnGetElement("comma-ws")));

      // Colon alternative, for forms like "2:5".
      GetElement("X-Y-separator")
          .AddProduction(
              CreateProduction(fnGetElement("colon")));

      // Period alternative, for forms like "2.5". The period element allows optional whitespace on
      // both sides.
      GetElement("X-Y-separator")
          .AddProduction(
              CreateProduction(fnGetElement("period")));

      /*
       * X-YWord-separator
       */
      GetElement("X-YWord-separator")
          .AddProduction(
              CreateProduction(fnGetElement("ws")));

      // Separator after an author or work name. It is narrower than X-Y-separator and allows only
      // whitespace or a comma, not a colon or period.
      GetElement("X-YWord-separator")
          .AddProduction(
              CreateProduction(fnGetElement("comma-ws")));
      /*
       * external-anchored-ending
       */
      GetElement("external-anchored-ending")
          .AddProduction(
              CreateProduction(fnGetElement("Work-ending")));

      // An ending that restarts from a named work or author, rather than from a bare book or
      // chapter number.
      GetElement("external-anchored-ending")
          .AddProduction(
              CreateProduction(fnGetElement("Author-ending")));

      /*
       * external-anchored-range
       */
      GetElement("external-anchored-range")
          .AddProduction(
              CreateProduction(fnGetElement("Work-range")));

      // A range that begins at a named work or author. detect, parse-data-type and the anchor
      // chain of the parse levels all reduce to this element.
      GetElement("external-anchored-range")
          .AddProduction(
              CreateProduction(fnGetElement("Author-range")));

      /*
       * anchored-ending
       */
      GetElement("anchored-ending")
          .AddProduction(
              CreateProduction(fnGetElement("internal-anchored-ending")));

      // Either an internally or an externally anchored ending is accepted where a range end may
      // name its own anchor.
      GetElement("anchored-ending")
          .AddProduction(
              CreateProduction(fnGetElement("external-anchored-ending")));

      /*
       * anchored-range
       */
      GetElement("anchored-range")
          .AddProduction(
              CreateProduction(fnGetElement("internal-anchored-range")));

      // Same two-way choice as anchored-ending, for the start of a range.
      GetElement("anchored-range")
          .AddProduction(
              CreateProduction(fnGetElement("external-anchored-range")));

      /*
     * next-Chapter
     */
      GetElement("next-Chapter")
          .AddProduction(
              CreateProduction(fnGetElement("anchored-range")));

      // A list item after a chapter can be a fully anchored range or another chapter range.
      // Through Chapter-range it may also carry its own book prefix.
      GetElement("next-Chapter")
          .AddProduction(
              CreateProduction(fnGetElement("Chapter-range")));

      // In Absolute parsing this list alternative is not added, so a chapter-level ending cannot
      // be followed by further list items.
      if (parseType != ParseType.Absolute)
      {
        /*
         * more-Chapter-ending
         */
        GetElement("more-Chapter-ending")
            .AddProduction(
                CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter")
                        .Transform(GrammarParsingResult.AsNext))
            );
      }

      // Added in every parse type, so more-Chapter-ending always has at least one production, even
      // when the list alternative above is skipped.
      GetElement("more-Chapter-ending")
          .AddProduction(
              CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
          );

      /*
       * Chapter-ending-cont
       */
      GetElement("Chapter-ending-cont")
          .AddProduction(
              CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)));

      /*
       * Chapter-default-ending-cont
       */
      GetElement("Chapter-default-ending-cont")
          .AddProduction(
              CreateProduction(fnGetElement("Chapter-ending-cont")));

      /*
       * desc-from-Chapter-ending
       */
      GetElement("desc-from-Chapter-ending")
          .AddProduction(
              CreateProduction(fnGetElement("end-Book-default"),
                               fnGetElement("X-Y-separator"))
          );

      /*
       * Chapter-ending-asc
       */
      GetElement("Chapter-ending-asc")
          .AddProduction(
              CreateProduction(fnGetElement("end-Chapter-default"),
                               fnGetElement("Chapter-default-ending-cont")
                  )
          );

      /*
       * Chapter-ending
       */
      GetElement("Chapter-ending")
          .AddProduction(
              CreateProduction(fnGetElement("anchored-ending"))
          );

      // A chapter-level ending may be prefixed by a book number and a separator. For "IV.7" that
      // gives end-field2 = IV and end-field3 = 7; without the prefix only end-field3 is set.
      GetElement("Chapter-ending")
          .AddProduction(
              CreateProduction(
                  fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                  fnGetElement("Chapter-ending-asc"))
          );

      // List continuation after a chapter start. As with the other list productions, it is left
      // out in Absolute mode and each following item is transformed with AsNext.
      if (parseType != ParseType.Absolute)
      {
        /*
         * more-Chapter
         */
        GetElement("more-Chapter")
            .AddProduction(
                CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter")
                        .Transform(GrammarParsingResult.AsNext))
            );
      }

      // A dash after a chapter start may jump to an ending anchored at a work or author.
      GetElement("more-Chapter")
          .AddProduction(
              CreateProduction(fnGetElement("range-separator"),
                               fnGetElement("anchored-ending"))
          );

      // Or it may end at a chapter, optionally with a book. For "2.5-7", desc-from-Chapter takes
      // "2" as start-field2 and the period, and Chapter-asc takes "5" as start-field3.
      // more-Chapter then takes the dash, and Chapter-ending takes "7" as end-field3.
      GetElement("more-Chapter")
          .AddProduction(
              CreateProduction(fnGetElement("range-separator"),
                               fnGetElement("Chapter-ending"))
          );

      /*
       * Chapter-cont
       */
      GetElement("Chapter-cont")
          .AddProduction(
              CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)));

      /*
       * Chapter-default-cont
       */
      GetElement("Chapter-default-cont")
          .AddProduction(
              CreateProduction(fnGetElement("Chapter-cont")));

      /*
       * desc-from-Chapter
       */
      GetElement("desc-from-Chapter")
          .AddProduction(
              CreateProduction(fnGetElement("start-Book-default"),
                               fnGetElement("X-Y-separator"))
          );

      /*
       * Chapter-asc
       */
      GetElement("Chapter-asc")
          .AddProduction(
              CreateProduction(fnGetElement("start-Chapter-default"),
                               fnGetElement("Chapter-default-cont")
                  )
          );

      /*
       * Chapter-range
       */
      GetElement("Chapter-range")
          .AddProduction(
              CreateProduction(
                  fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                  fnGetElement("Chapter-asc"))
          );

      /*
       * next-Book
       */

      GetElement("next-Book")
          .AddProduction(
              CreateProduction(fnGetElement("anchored-range"))
          );

      // A list item after a book can be an anchored range or another book range.
      GetElement("next-Book")
          .AddProduction(
              CreateProduction(fnGetElement("Book-range"))
          );

      // Book-level list continuation, left out in Absolute mode.
      if (parseType != ParseType.Absolute)
      {
        /*
         * more-Book-ending
         */
        GetElement("more-Book-ending")
            .AddProduction(
                CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book")
                        .Transform(GrammarParsingResult.AsNext))
            );
      }

      // Always-added alternative, so more-Book-ending has a production in every parse type.
      GetElement("more-Book-ending")
          .AddProduction(
              CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
          );

      /*
       * Book-ending-cont
       */
      GetElement("Book-ending-cont")
          .AddProduction(
              CreateProduction(fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty)));

      /*
       * Book-default-ending-cont
       */
      GetElement("Book-default-ending-cont")
          .AddProduction(
              CreateProduction(fnGetElement("Book-ending-cont")));

      // A book ending may go on into a chapter ending through X-Y-separator. For example, "3.4" as
      // a range end gives end-field2 = 3 and end-field3 = 4.
      GetElement("Book-default-ending-cont")
          .AddProduction(
              CreateProduction(fnGetElement("X-Y-separator"),
                               fnGetElement("Chapter-ending-asc"))
          );

      /*
       * Book-ending-asc
       */
      GetElement("Book-ending-asc")
          .AddProduction(
              CreateProduction(fnGetElement("end-Book-default"),
                               fnGetElement("Book-default-ending-cont")
                  )
          );

      /*
       * Book-ending
       */
      GetElement("Book-ending")
          .AddProduction(
              CreateProduction(fnGetElement("Book-ending-asc"))
          );

      // Book-level list continuation after a start, left out in Absolute mode.
      if (parseType != ParseType.Absolute)
      {
        /*
         * more-Book
         */
        GetElement("more-Book")
            .AddProduction(
                CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Book")
                        .Transform(GrammarParsingResult.AsNext))
            );
      }

      // After a book start, a dash may lead to an ending anchored at a work or author.
      GetElement("more-Book")
          .AddProduction(
              CreateProduction(fnGetElement("range-separator"),
                               fnGetElement("anchored-ending"))
          );

      // Or a dash leads to a book ending, which can itself descend to a chapter through
      // Book-default-ending-cont.
      GetElement("more-Book")
          .AddProduction(
              CreateProduction(fnGetElement("range-separator"),
                               fnGetElement("Book-ending"))
          );

      /*
       * Book-cont
       */
      GetElement("Book-cont")
          .AddProduction(
              CreateProduction(fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty)));

      /*
       * Book-default-cont
       */
      GetElement("Book-default-cont")
          .AddProduction(
              CreateProduction(fnGetElement("Book-cont"))
          );

      // A book start may descend into a chapter start via X-Y-separator. Chapter-asc then supplies
      // its own continuation, so "2.5-7" is handled at the chapter level.
      GetElement("Book-default-cont")
          .AddProduction(
              CreateProduction(fnGetElement("X-Y-separator"),
                               fnGetElement("Chapter-asc"))
          );

      /*
       * Book-asc
       */
      GetElement("Book-asc")
          .AddProduction(
              CreateProduction(fnGetElement("start-Book-default"),
                               fnGetElement("Book-default-cont")
                  )
          );

      /*
       * Book-range
       */
      GetElement("Book-range")
          .AddProduction(
              CreateProduction(
                  fnGetElement("Book-asc"))
          );

      /*
       * next-Work
       */

      GetElement("next-Work")
          .AddProduction(
              CreateProduction(fnGetElement("anchored-range"))
          );

      // Work-level list continuation; next-Work offers only anchored-range.
      if (parseType != ParseType.Absolute)
      {
        /*
         * more-Work-ending
         */
        GetElement("more-Work-ending")
            .AddProduction(
                CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work")
                        .Transform(GrammarParsingResult.AsNext))
            );
      }

      // Always-added alternative for more-Work-ending.
      GetElement("more-Work-ending")
          .AddProduction(
              CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
          );

      /*
       * Work-ending-cont
       */
      Production<string, GrammarParsingResult> production =
          CreateProduction(parseType, null, 0, null,
              fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty)
          );

      // This CreateProduction overload takes parseType and may return null. In that case
      // Work-ending-cont gets no production from here and is left with no production.
      if (production != null)
        GetElement("Work-ending-cont").AddProduction(production);

      /*
       * Work-default-ending-cont
       */
      GetElement("Work-default-ending-cont")
          .AddProduction(
              CreateProduction(fnGetElement("Work-ending-cont")));

      // A work ending may continue into a book ending after whitespace or a comma, as in the end
      // of "Work 2.3".
      GetElement("Work-default-ending-cont")
          .AddProduction(
              CreateProduction(fnGetElement("X-YWord-separator"),
                               fnGetElement("Book-ending-asc"))
          );

      /*
       * Work-ending-asc
       */
      GetElement("Work-ending-asc")
          .AddProduction(
              CreateProduction(fnGetElement("end-Work-default"),
                               fnGetElement("Work-default-ending-cont")
                  )
          );

      /*
       * Work-ending
       */
      GetElement("Work-ending")
          .AddProduction(
              CreateProduction(fnGetElement("Work-ending-asc"))
          );

      // Work-level list continuation after a start, left out in Absolute mode.
      if (parseType != ParseType.Absolute)
      {
        /*
         * more-Work
         */
        GetElement("more-Work")
            .AddProduction(
                CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-Work")
                        .Transform(GrammarParsingResult.AsNext))
            );
      }

      // The only range alternative after a work start is a dash to an anchored ending. No plain
      // Work-ending alternative is added to more-Work.
      GetElement("more-Work")
          .AddProduction(
              CreateProduction(fnGetElement("range-separator"),
                               fnGetElement("anchored-ending"))
          );

      /*
       * Work-cont
       */
      production =
          CreateProduction(parseType, null, 0, null,
              fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty)
          );

      // The production variable is reused. As for Work-ending-cont, nothing is added when the
      // overload returns null.
      if (production != null)
        GetElement("Work-cont").AddProduction(production);

      /*
       * Work-default-cont
       */
      GetElement("Work-default-cont")
          .AddProduction(
              CreateProduction(fnGetElement("Work-cont"))
          );

      // A work start may descend into a book start after whitespace or a comma, carrying on
      // through the book and chapter levels.
      GetElement("Work-default-cont")
          .AddProduction(
              CreateProduction(fnGetElement("X-YWord-separator"),
                               fnGetElement("Book-asc"))
          );

      /*
       * Work-asc
       */
      GetElement("Work-asc")
          .AddProduction(
              CreateProduction(fnGetElement("start-Work-default"),
                               fnGetElement("Work-default-cont")
                  )
          );

      /*
       * Work-range
       */
      GetElement("Work-range")
          .AddProduction(
              CreateProduction(
                  fnGetElement("Work-asc"))
          );

      /*
       * Author-default-ending-cont
       */
      GetElement("Author-default-ending-cont")
          .AddProduction(
              CreateProduction(fnGetElement("X-YWord-separator"),
                               fnGetElement("Work-ending-asc"))
          );

      /*
       * Author-ending-asc
       */
      GetElement("Author-ending-asc")
          .AddProduction(
              CreateProduction(fnGetElement("Author-default"),
                               fnGetElement("Author-default-ending-cont")
                  )
          );

      /*
       * Author-ending
       */
      GetElement("Author-ending")
          .AddProduction(
              CreateProduction(fnGetElement("Author-ending-asc"))
          );

      /*
       * Author-default-cont
       */
      GetElement("Author-default-cont")
          .AddProduction(
              CreateProduction(fnGetElement("X-YWord-separator"),
                               fnGetElement("Work-asc"))
          );

      /*
       * Author-asc
       */
      GetElement("Author-asc")
          .AddProduction(
              CreateProduction(fnGetElement("Author-default"),
                               fnGetElement("Author-default-cont")
                  )
          );

      /*
       * Author-range
       */
      GetElement("Author-range")
          .AddProduction(
              CreateProduction(
                  fnGetElement("Author-asc"))
          );

      /*
       * detect
       */
      GetElement("detect")
          .AddProduction(
              CreateProduction(fnGetElement("external-anchored-range"))
          );

      /*
       * parse-none
       */
      GetElement("parse-none")
          .AddProduction(
              CreateProduction(fnGetElement("detect"))
          );

      /*
       * parse-data-type
       */
      GetElement("parse-data-type")
          .AddProduction(
              CreateProduction(fnGetElement("external-anchored-range"))
          );

      /*
       * parse-level0-anchors
       */
      GetElement("parse-level0-anchors")
          .AddProduction(
              CreateProduction(fnGetElement("external-anchored-range"))
          );

      /*
       * parse-level0
       */
      GetElement("parse-level0")
          .AddProduction(
              CreateProduction(fnGetElement("parse-level0-anchors"))
          );

      /*
       * parse-level1-anchors
       */
      GetElement("parse-level1-anchors")
          .AddProduction(
              CreateProduction(fnGetElement("parse-level0-anchors"))
          );

      /*
       * parse-level1
       */
      GetElement("parse-level1")
          .AddProduction(
              CreateProduction(fnGetElement("parse-level1-anchors"))
          );

      /*
       * parse-level2-anchors
       */
      GetElement("parse-level2-anchors")
          .AddProduction(
              CreateProduction(fnGetElement("parse-level1-anchors"))
          );

      /*
       * parse-level2
       */
      GetElement("parse-level2")
          .AddProduction(
              CreateProduction(fnGetElement("parse-level2-anchors"))
          );

      // Each parse-levelN-anchors only delegates to the level below, down to
      // external-anchored-range. parse-level2 additionally accepts a Book-range with no work or
      // author in front.
      GetElement("parse-level2")
          .AddProduction(
              CreateProduction(
                  fnGetElement("Book-range"))
          );

      /*
       * parse-level3-anchors
       */
      GetElement("parse-level3-anchors")
          .AddProduction(
              CreateProduction(fnGetElement("parse-level2-anchors"))
          );

      /*
       * parse-level3
       */
      GetElement("parse-level3")
          .AddProduction(
              CreateProduction(fnGetElement("parse-level3-anchors"))
          );

      // parse-level3 additionally accepts a bare Chapter-range, such as "5-7" or "2.5-7".
      GetElement("parse-level3")
          .AddProduction(
              CreateProduction(
                  fnGetElement("Chapter-range"))
          );

      // The dictionary holds the terminals added directly and every nonterminal ever requested
      // through fnGetElement. That includes any name that was referenced but never given a
      // production.
      return dictElements;
    }
  }
}
