/*
 * Builds a grammar for one culture and parse type and returns it as a dictionary from rule name to
 * grammar element; nothing in it parses text. The grammar's levels are mapped by
 * GrammarParsingResult.AsField into four numbered fields, each with a start- and an end- variant.
 * Work names go to field1. Part, legenda-part and prologue words go to field2. Chapters go to
 * field3 and verses to field4. Terminals and word tables are registered first under fixed names.
 * Every later rule is reached through a lazy lookup that creates an empty NonTerminal the first
 * time a name is used, so rules can refer to each other before their productions are added. Each
 * numbered family repeats one scheme of start and end values, descents to the level below, and
 * dash or list continuations, and the closing region chains the families into "parse-" entry rules
 * by level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Utility.With;
using Sytato.Utility;
using Sytato.Globalization;
using Sytato.DataTypes.Grammar;
using NonTerminal = Sytato.DataTypes.Grammar.NonTerminal<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using Terminal = Sytato.DataTypes.Grammar.Terminal<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using IProductionElement = Sytato.DataTypes.Grammar.IProductionElement<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;
using Production = Sytato.DataTypes.Grammar.Production<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>;

namespace Sytato.DataTypes.GrammarDriven {
  public sealed partial class BonaventureDataType : GrammarDrivenDataTypeBase {
    #region Overrides
    /// <summary>
    /// Builds the whole grammar in one pass by adding productions to shared NonTerminal objects. A
    /// rule may be referenced long before its own region runs, because every reference goes through
    /// the same stored object. The parseType argument changes the result in two visible ways.
    /// List-separator continuations are left out for ParseType.Internal. The CreateProduction
    /// overloads that take parseType may return null, and then that production is not attached.
    /// </summary>
    protected override Dictionary<string, IProductionElement> GenerateGrammar(Culture culture, ParseType parseType) {
      // The single registry of every element by name. Both lambdas below close over it, and it is
      // the returned value. A caller therefore sees the terminals, the word tables and every rule
      // created on the way, including names that were only referenced.
      Dictionary<string, IProductionElement> dictElements = new Dictionary<string, IProductionElement>();
      // Looks a name up and, if it is absent, stores and returns a new NonTerminal with that name.
      // This lets "Chapter-asc" be used inside "LegendaPart-default-cont" long before the Chapter
      // region adds its productions, since both calls yield the same stored object.
      Func<string, IProductionElement> fnGetElement = (str) => dictElements.GetOrAddValue(str, () => new NonTerminal(str));
      // The cast uses "as", so any stored element that is not a NonTerminal comes back null, and
      // the following AddProduction call would throw. The method only passes rule names here,
      // never the names registered in the terminal and word regions.
      Func<string, NonTerminal> fnGetNonTerminal = (str) => fnGetElement(str) as NonTerminal;
      // One variable holds each production in turn; every value is attached right after it is
      // built. The null checks after the parseType-aware overloads of CreateProduction read this
      // variable before it is overwritten.
      Production c;
      #region Terminals
      // These Add calls must run before any fnGetElement call with the same key. Otherwise
      // fnGetElement would already have stored a NonTerminal under that key, and Dictionary.Add
      // throws when the key exists. The first lookup of such a key, "ws", happens in the Fragments
      // region, after this block.
      dictElements.Add("ws", GrammarDrivenDataTypeBase.Whitespace);
      dictElements.Add("upper-roman", GrammarDrivenDataTypeBase.UpperRomanNumber);
      dictElements.Add("lower-roman", GrammarDrivenDataTypeBase.LowerRomanNumber);
      dictElements.Add("arabic", GrammarDrivenDataTypeBase.ArabicNumber);
      dictElements.Add("upper-letter", GrammarDrivenDataTypeBase.UpperLetterNumber);
      dictElements.Add("lower-letter", GrammarDrivenDataTypeBase.LowerLetterNumber);
      // A number written with a comma between digit groups, built as a NonTerminal with one
      // production of three parts. The parts are a terminal for the leading digits, the comma
      // string from MatchString (which receives culture and parseType), and a terminal for the
      // three-digit group.
      dictElements.Add("long-arabic",
        new NonTerminal("long-arabic").With((nonTerminal) => {
          nonTerminal.AddProduction(new Production((list) => {
            // The combined result keeps the source text by joining Original of all three parts,
            // comma included. The number comes from parts 0 and 2 only, skipping the separator at
            // index 1. For "12,345" the parts hold 12, the comma and 345, so NumericValue is 12 *
            // 1000 + 345 = 12345 and Original is "12,345". The indexes rely on the production
            // having exactly these three parts in this order.
            return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) {
              NumberStyle = NumberStyle.Arabic,
              NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
            };
          }, new Terminal((str) => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, (str) => Regex.IsMatch(str, @"[0-9]{1,2}")),
            GrammarDrivenDataTypeBase.MatchString(",", culture, parseType),
            new Terminal((str) => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, (str) => Regex.IsMatch(str, @"[0-9]{3}"))));
        })
      );
      #region Words
      // The four work tables all draw on the "work" title group, each with its own key list. This
      // one takes "1", "2", "4", "5" and "8", and the next three take "3", "6" and "7", so
      // together they cover "1" to "8" with no key in two lists. In the Work region, the table
      // that matches decides which lower-level families may follow the work name.
      dictElements.Add("work-table", this.SpecificValuesFromTitleTable(culture, parseType, "work-table", "work", "1", "2", "4", "5", "8"));
      dictElements.Add("treeoflife-table", this.SpecificValuesFromTitleTable(culture, parseType, "treeoflife-table", "work", "3"));
      dictElements.Add("brev-table", this.SpecificValuesFromTitleTable(culture, parseType, "brev-table", "work", "6"));
      dictElements.Add("legendamajor-table", this.SpecificValuesFromTitleTable(culture, parseType, "legendamajor-table", "work", "7"));
      // Unlike the work tables, these four take their title group with no key filter. Each becomes
      // a named element used later: part-table by PartWord, prologue-table by the prologue rules
      // and Chapter, chapter-table by both chapter-word rules, and legendapart-table by
      // LegendaPart.
      dictElements.Add("part-table", this.ValuesFromTitleTable(culture, parseType, "part-table", "part"));
      dictElements.Add("prologue-table", this.ValuesFromTitleTable(culture, parseType, "prologue-table", "prologue"));
      dictElements.Add("chapter-table", this.ValuesFromTitleTable(culture, parseType, "chapter-table", "chapter"));
      dictElements.Add("legendapart-table", this.ValuesFromTitleTable(culture, parseType, "legendapart-table", "legendapart"));
      #endregion
      #endregion
      #region NonTerminals

      #region Fragments
      // The ws on either side of the dash is optional, and each absent side yields
      // GrammarParsingResult.Empty. \p{Pd} is the Unicode dash-punctuation category, which covers
      // the hyphen-minus as well as en and em dashes. It is matched by regex, not by the
      // culture-aware MatchString used for the other punctuation.
      fnGetNonTerminal("dash").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchRegex(@"\p{Pd}"),
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
      ));
      // Period and colon use the same optional-whitespace shape as dash but match their character
      // through MatchString with the culture and parseType. They are used only as alternatives of
      // X-Y-separator.
      fnGetNonTerminal("period").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchString(".", culture, parseType),
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
      ));
      fnGetNonTerminal("colon").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchString(":", culture, parseType),
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
      ));
      // Unlike dash, period and colon, semicolon-ws and comma-ws require a ws after the
      // punctuation; only the ws before it is optional. Where ws cannot match after the semicolon
      // or comma, these fragments fail even though the punctuation is present.
      fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchString(";", culture, parseType),
        fnGetElement("ws")
      ));
      fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
        MatchString(",", culture, parseType),
        fnGetElement("ws")
      ));
      #endregion

      #region TreeVerse3
      // This CreateProduction overload takes parseType and a list of field names paired with
      // integers before the element. For TreeVerse3 the pairs are field2 with 0 and field3 with 3,
      // and the arabic number is mapped by AsField to field4. The overload can return null, which
      // is why each call to it is followed by a null check before anything is attached.
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 0),
          new KeyValuePair<string, int>("end-field3", 3)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
      );
      // A null result leaves end-TreeVerse3-default without this production. The name still exists
      // later, because fnGetElement creates it when TreeVerse3-ending-asc refers to it, but it
      // then has no production from this region.
      if (c != null) {
        fnGetNonTerminal("end-TreeVerse3-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 0),
          new KeyValuePair<string, int>("start-field3", 3)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
      );
      if (c != null) {
        fnGetNonTerminal("start-TreeVerse3-default").AddProduction(c);
      }
      #endregion

      #region TreeVerse2
      // Same shape as TreeVerse3, with field3 paired with 2 instead of 3. All three TreeVerse
      // families put the verse number in field4 and pair field2 with 0, so that one integer is the
      // only difference between them.
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 0),
          new KeyValuePair<string, int>("end-field3", 2)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
      );
      if (c != null) {
        fnGetNonTerminal("end-TreeVerse2-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 0),
          new KeyValuePair<string, int>("start-field3", 2)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
      );
      if (c != null) {
        fnGetNonTerminal("start-TreeVerse2-default").AddProduction(c);
      }
      #endregion

      #region TreeVerse1
      // The third member of the set, with field3 paired with 1. Its start and end rules are again
      // null-checked separately.
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 0),
          new KeyValuePair<string, int>("end-field3", 1)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
      );
      if (c != null) {
        fnGetNonTerminal("end-TreeVerse1-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 0),
          new KeyValuePair<string, int>("start-field3", 1)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
      );
      if (c != null) {
        fnGetNonTerminal("start-TreeVerse1-default").AddProduction(c);
      }
      #endregion

      #region VerseSansPart
      // Verse numbers with no part level: field3 is paired with 0 and the arabic value goes to
      // field4. Unlike the TreeVerse families, this pair list names no field2.
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field3", 0)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))
      );
      if (c != null) {
        fnGetNonTerminal("end-VerseSansPart-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field3", 0)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))
      );
      if (c != null) {
        fnGetNonTerminal("start-VerseSansPart-default").AddProduction(c);
      }
      // The plain Verse rules use the single-element CreateProduction overload, which takes no
      // parseType and is attached without a null check. So start-Verse-default and
      // end-Verse-default always get this production, and it maps only field4.
      c = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
      fnGetNonTerminal("end-Verse-default").AddProduction(c);
      c = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
      fnGetNonTerminal("start-Verse-default").AddProduction(c);
      #endregion

      #region LegendaChapter
      // LegendaChapter pairs field2 with 1 and accepts three numeral styles for the chapter in
      // field3: lower-roman, upper-roman and arabic. Each style is its own production and its own
      // null check, first for the end rule and then for the start rule.
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 1)
        },
        fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("end-LegendaChapter-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 1)
        },
        fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("end-LegendaChapter-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 1)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("end-LegendaChapter-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 1)
        },
        fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("start-LegendaChapter-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 1)
        },
        fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("start-LegendaChapter-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 1)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("start-LegendaChapter-default").AddProduction(c);
      }
      // The word form applies no field transform, so whatever chapter-table yields passes into
      // LegendaChapterWord-default unchanged. The LegendaChapterWord region then puts this word in
      // front of a numeric LegendaChapter.
      c = CreateProduction(fnGetElement("chapter-table"));
      fnGetNonTerminal("LegendaChapterWord-default").AddProduction(c);
      #endregion

      #region TreeChapter
      // TreeChapter accepts arabic and lower-roman for field3, with no field pairs and no
      // parseType. Unlike LegendaChapter and ChapterSansPart, none of these four productions can
      // be skipped.
      c = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
      fnGetNonTerminal("end-TreeChapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
      fnGetNonTerminal("end-TreeChapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
      fnGetNonTerminal("start-TreeChapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
      fnGetNonTerminal("start-TreeChapter-default").AddProduction(c);
      #endregion

      #region ChapterSansPart
      // ChapterSansPart pairs field2 with 0, where LegendaChapter pairs it with 1, and both put
      // the chapter number in field3. The numeral order is upper-roman, arabic, lower-roman, each
      // null-checked on its own.
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 0)
        },
        fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("end-ChapterSansPart-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 0)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("end-ChapterSansPart-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field2", 0)
        },
        fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("end-ChapterSansPart-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 0)
        },
        fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("start-ChapterSansPart-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 0)
        },
        fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("start-ChapterSansPart-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field2", 0)
        },
        fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))
      );
      if (c != null) {
        fnGetNonTerminal("start-ChapterSansPart-default").AddProduction(c);
      }
      #endregion

      #region Chapter
      // The general Chapter rules have no field pairs and take four alternatives for field3:
      // upper-roman, arabic, lower-roman, or a prologue-table word. So a prologue word can fill
      // the chapter slot here, while the Prologue, TreePrologue, LegendaPrologue and BrevPrologue
      // rules map prologue-table to field2.
      c = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")));
      fnGetNonTerminal("end-Chapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
      fnGetNonTerminal("end-Chapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")));
      fnGetNonTerminal("end-Chapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field3")));
      fnGetNonTerminal("end-Chapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")));
      fnGetNonTerminal("start-Chapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
      fnGetNonTerminal("start-Chapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")));
      fnGetNonTerminal("start-Chapter-default").AddProduction(c);
      c = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field3")));
      fnGetNonTerminal("start-Chapter-default").AddProduction(c);
      // A bare chapter word with no field transform, like LegendaChapterWord-default. Both read
      // the same chapter-table element but feed different families: this one feeds ChapterWord,
      // which the brev and default work families use.
      c = CreateProduction(fnGetElement("chapter-table"));
      fnGetNonTerminal("ChapterWord-default").AddProduction(c);
      #endregion

      #region LegendaPart
      // LegendaPart has no numeric form in this method. Its only value is a legendapart-table word
      // mapped to field2, through the plain overload, so it is always attached.
      c = CreateProduction(fnGetElement("legendapart-table").Transform(GrammarParsingResult.AsField("end-field2")));
      fnGetNonTerminal("end-LegendaPart-default").AddProduction(c);
      c = CreateProduction(fnGetElement("legendapart-table").Transform(GrammarParsingResult.AsField("start-field2")));
      fnGetNonTerminal("start-LegendaPart-default").AddProduction(c);
      #endregion

      #region LegendaPrologue
      // LegendaPrologue and BrevPrologue are built the same way, from prologue-table into field2
      // with no pairs. Their separate names let the families below route them differently:
      // LegendaPrologue descends only into VerseSansPart, and BrevPrologue into VerseSansPart or
      // Chapter.
      c = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2")));
      fnGetNonTerminal("end-LegendaPrologue-default").AddProduction(c);
      c = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2")));
      fnGetNonTerminal("start-LegendaPrologue-default").AddProduction(c);
      #endregion

      #region BrevPrologue
      c = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2")));
      fnGetNonTerminal("end-BrevPrologue-default").AddProduction(c);
      c = CreateProduction(fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2")));
      fnGetNonTerminal("start-BrevPrologue-default").AddProduction(c);
      #endregion

      #region TreePrologue
      // TreePrologue pairs field3 with 0 and maps the prologue-table word to field2, through the
      // parseType overload with null checks. LegendaPrologue and BrevPrologue have no such field3
      // pair.
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field3", 0)
        },
        fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2"))
      );
      if (c != null) {
        fnGetNonTerminal("end-TreePrologue-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field3", 0)
        },
        fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2"))
      );
      if (c != null) {
        fnGetNonTerminal("start-TreePrologue-default").AddProduction(c);
      }
      #endregion

      #region Prologue
      // Built exactly like TreePrologue under separate names. Prologue serves the default work
      // family and TreePrologue the treeoflife family, as wired in the Work region.
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("end-field3", 0)
        },
        fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("end-field2"))
      );
      if (c != null) {
        fnGetNonTerminal("end-Prologue-default").AddProduction(c);
      }
      c = CreateProduction(parseType, null, null,
        new[] {
          new KeyValuePair<string, int>("start-field3", 0)
        },
        fnGetElement("prologue-table").Transform(GrammarParsingResult.AsField("start-field2"))
      );
      if (c != null) {
        fnGetNonTerminal("start-Prologue-default").AddProduction(c);
      }
      #endregion

      #region Part
      // Part accepts arabic and upper-roman for field2, through the plain overload. Lower-roman,
      // which Chapter accepts, is not a Part alternative.
      c = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
      fnGetNonTerminal("end-Part-default").AddProduction(c);
      c = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")));
      fnGetNonTerminal("end-Part-default").AddProduction(c);
      c = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
      fnGetNonTerminal("start-Part-default").AddProduction(c);
      c = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")));
      fnGetNonTerminal("start-Part-default").AddProduction(c);
      // PartWord-default passes the part-table value through with no field transform. The PartWord
      // rules place it before a numeric Part.
      c = CreateProduction(fnGetElement("part-table"));
      fnGetNonTerminal("PartWord-default").AddProduction(c);
      #endregion

      #region Work
      // Each work family has its own end and start rule tied to its own table, all mapped to
      // field1. The rule that matches selects the Work-<family>-cont or -ending-cont that may
      // follow, and through that which lower-level families may appear after the work name.
      c = CreateProduction(fnGetElement("legendamajor-table").Transform(GrammarParsingResult.AsField("end-field1")));
      fnGetNonTerminal("end-Work-legendamajor").AddProduction(c);
      c = CreateProduction(fnGetElement("brev-table").Transform(GrammarParsingResult.AsField("end-field1")));
      fnGetNonTerminal("end-Work-brev").AddProduction(c);
      c = CreateProduction(fnGetElement("treeoflife-table").Transform(GrammarParsingResult.AsField("end-field1")));
      fnGetNonTerminal("end-Work-treeoflife").AddProduction(c);
      c = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1")));
      fnGetNonTerminal("end-Work-default").AddProduction(c);
      c = CreateProduction(fnGetElement("legendamajor-table").Transform(GrammarParsingResult.AsField("start-field1")));
      fnGetNonTerminal("start-Work-legendamajor").AddProduction(c);
      c = CreateProduction(fnGetElement("brev-table").Transform(GrammarParsingResult.AsField("start-field1")));
      fnGetNonTerminal("start-Work-brev").AddProduction(c);
      c = CreateProduction(fnGetElement("treeoflife-table").Transform(GrammarParsingResult.AsField("start-field1")));
      fnGetNonTerminal("start-Work-treeoflife").AddProduction(c);
      c = CreateProduction(fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1")));
      fnGetNonTerminal("start-Work-default").AddProduction(c);
      #endregion

      #region Connectors
      #region List separators
      // A list item may follow either a semicolon or a comma, and both need a trailing ws. These
      // two are the only separators that lead into the next- rules.
      c = CreateProduction(fnGetElement("semicolon-ws"));
      fnGetNonTerminal("list-separator").AddProduction(c);
      c = CreateProduction(fnGetElement("comma-ws"));
      fnGetNonTerminal("list-separator").AddProduction(c);
      #endregion
      #region Range separators
      // The dash is the only range separator. Every more- rule uses it to move from a start value
      // to an ending rule.
      c = CreateProduction(fnGetElement("dash"));
      fnGetNonTerminal("range-separator").AddProduction(c);
      #endregion
      #region Field continuations
      #region X-Y
      // These four separators sit between a higher level and the numeric level below it. The comma
      // form also belongs to list-separator, so a comma between numbers can be read as either a
      // descent or a new list item, and both derivations stay in the grammar.
      c = CreateProduction(fnGetElement("ws"));
      fnGetNonTerminal("X-Y-separator").AddProduction(c);
      c = CreateProduction(fnGetElement("comma-ws"));
      fnGetNonTerminal("X-Y-separator").AddProduction(c);
      c = CreateProduction(fnGetElement("colon"));
      fnGetNonTerminal("X-Y-separator").AddProduction(c);
      c = CreateProduction(fnGetElement("period"));
      fnGetNonTerminal("X-Y-separator").AddProduction(c);
      #endregion
      #region X-YWord
      // The narrower separator used after a work name or a part word, before the rule that
      // follows: only ws or comma-ws, with no colon or period.
      c = CreateProduction(fnGetElement("ws"));
      fnGetNonTerminal("X-YWord-separator").AddProduction(c);
      c = CreateProduction(fnGetElement("comma-ws"));
      fnGetNonTerminal("X-YWord-separator").AddProduction(c);
      #endregion
      #region Level3-Level2
      // Internal anchors are the word-led rules below the work level: a LegendaChapter, Chapter or
      // Part word followed by its numbers. The ending variants are what the more- rules accept
      // after a dash. The range variants are what the next- rules accept after a list separator.
      c = CreateProduction(fnGetElement("LegendaChapterWord-ending"));
      fnGetNonTerminal("internal-anchored-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterWord-ending"));
      fnGetNonTerminal("internal-anchored-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("PartWord-ending"));
      fnGetNonTerminal("internal-anchored-ending").AddProduction(c);

      c = CreateProduction(fnGetElement("LegendaChapterWord-range"));
      fnGetNonTerminal("internal-anchored-range").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterWord-range"));
      fnGetNonTerminal("internal-anchored-range").AddProduction(c);
      c = CreateProduction(fnGetElement("PartWord-range"));
      fnGetNonTerminal("internal-anchored-range").AddProduction(c);
      #endregion
      #region Level4-Level3
      // External anchors begin with a work name. Work-ending covers the right side of a dash and
      // Work-range a list item or a top-level reference.
      c = CreateProduction(fnGetElement("Work-ending"));
      fnGetNonTerminal("external-anchored-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("Work-range"));
      fnGetNonTerminal("external-anchored-range").AddProduction(c);
      #endregion
      #region Level4-Level2-Level3
      // These rules join internal and external anchors. After a dash or a list separator, a purely
      // numeric sequence can therefore switch to a new word-led or work-led reference.
      c = CreateProduction(fnGetElement("internal-anchored-ending"));
      fnGetNonTerminal("anchored-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("external-anchored-ending"));
      fnGetNonTerminal("anchored-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("internal-anchored-range"));
      fnGetNonTerminal("anchored-range").AddProduction(c);
      c = CreateProduction(fnGetElement("external-anchored-range"));
      fnGetNonTerminal("anchored-range").AddProduction(c);
      #endregion
      #endregion
      #endregion
      #endregion

      #region Numerals

      #region LegendaPart
      // Each numbered region repeats one scheme. next-X is what may follow a list separator.
      // X-ending is the right side of a dash, and X-range the left side with its continuation. The
      // -asc rules read one start or end value and then stop, continue with more-X, or take a
      // separator and descend into the next lower level's -asc rule. For LegendaPart, the next-
      // rule uses legendamajor-anchored-range instead of the generic anchored-range.
      c = CreateProduction(fnGetElement("legendamajor-anchored-range"));
      fnGetNonTerminal("next-LegendaPart").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPart-range"));
      fnGetNonTerminal("next-LegendaPart").AddProduction(c);
      // Under ParseType.Internal no list-separator production is added, so a list of several
      // references is not part of that grammar. Only the dash continuations and the optional
      // branch below remain.
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LegendaPart").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-LegendaPart-ending").AddProduction(c);
      }
      // This alternative wraps "undefined", which this method gives no productions, as optional
      // with GrammarParsingResult.Empty as its value. The same line appears in every numbered
      // region for its more-X-ending rule.
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-LegendaPart-ending").AddProduction(c);
      // An optional wrapper again at the next layer, so LegendaPart-ending-cont may contribute
      // nothing even when more-LegendaPart-ending has productions.
      c = CreateProduction(fnGetElement("more-LegendaPart-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("LegendaPart-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPart-ending-cont"));
      fnGetNonTerminal("LegendaPart-default-ending-cont").AddProduction(c);
      // After an end LegendaPart word, an X-Y-separator may lead to a chapter ending, or an
      // X-YWord-separator to a chapter-word ending. So one ending can name both a part and a
      // chapter. The descents live in the default-ending-cont layer, while ending-cont holds only
      // the same-level continuation.
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
      fnGetNonTerminal("LegendaPart-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-ending-asc"));
      fnGetNonTerminal("LegendaPart-default-ending-cont").AddProduction(c);
      // An ending starts with end-LegendaPart-default, whose word is mapped to end-field2. It then
      // takes one of the continuations above: nothing, a list item, or a descent to a chapter.
      c = CreateProduction(fnGetElement("end-LegendaPart-default"), fnGetElement("LegendaPart-default-ending-cont"));
      fnGetNonTerminal("LegendaPart-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPart-ending-asc"));
      fnGetNonTerminal("LegendaPart-ending").AddProduction(c);
      // The same Internal guard as above, this time for continuing a range start rather than an
      // ending.
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LegendaPart").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-LegendaPart").AddProduction(c);
      }
      // After a dash, a LegendaPart start may end with a legendamajor-anchored ending, another
      // LegendaPart ending or a LegendaPrologue ending. So a range may run from a
      // legendapart-table word to a prologue-table word.
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("legendamajor-anchored-ending"));
      fnGetNonTerminal("more-LegendaPart").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("LegendaPart-ending"));
      fnGetNonTerminal("more-LegendaPart").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("LegendaPrologue-ending"));
      fnGetNonTerminal("more-LegendaPart").AddProduction(c);
      // The start side gets the same double optional layering as the ending side, so
      // LegendaPart-cont may be empty.
      c = CreateProduction(fnGetElement("more-LegendaPart").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("LegendaPart-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPart-cont"));
      fnGetNonTerminal("LegendaPart-default-cont").AddProduction(c);
      // The same descents as for endings, but into the start-side -asc rules. The start of a range
      // can therefore name a part and then a chapter before the dash.
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
      fnGetNonTerminal("LegendaPart-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-asc"));
      fnGetNonTerminal("LegendaPart-default-cont").AddProduction(c);
      // LegendaPart-asc reads the start word into start-field2 and then its continuation.
      // LegendaPart-range adds nothing else, unlike the Chapter, Verse and VerseSansPart ranges,
      // which also accept a prefix naming a higher level.
      c = CreateProduction(fnGetElement("start-LegendaPart-default"), fnGetElement("LegendaPart-default-cont"));
      fnGetNonTerminal("LegendaPart-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPart-asc"));
      fnGetNonTerminal("LegendaPart-range").AddProduction(c);
      #endregion

      #region LegendaPrologue
      // LegendaPrologue repeats the LegendaPart scheme, but its only descent is into VerseSansPart
      // through X-Y-separator, with no word-separator branch. Its dash alternatives are the same
      // three as LegendaPart's, so either family may end a range begun by the other.
      c = CreateProduction(fnGetElement("legendamajor-anchored-range"));
      fnGetNonTerminal("next-LegendaPrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPrologue-range"));
      fnGetNonTerminal("next-LegendaPrologue").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LegendaPrologue").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-LegendaPrologue-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-LegendaPrologue-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-LegendaPrologue-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("LegendaPrologue-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPrologue-ending-cont"));
      fnGetNonTerminal("LegendaPrologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("VerseSansPart-ending-asc"));
      fnGetNonTerminal("LegendaPrologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-LegendaPrologue-default"), fnGetElement("LegendaPrologue-default-ending-cont"));
      fnGetNonTerminal("LegendaPrologue-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPrologue-ending-asc"));
      fnGetNonTerminal("LegendaPrologue-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LegendaPrologue").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-LegendaPrologue").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("legendamajor-anchored-ending"));
      fnGetNonTerminal("more-LegendaPrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("LegendaPart-ending"));
      fnGetNonTerminal("more-LegendaPrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("LegendaPrologue-ending"));
      fnGetNonTerminal("more-LegendaPrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("more-LegendaPrologue").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("LegendaPrologue-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPrologue-cont"));
      fnGetNonTerminal("LegendaPrologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("VerseSansPart-asc"));
      fnGetNonTerminal("LegendaPrologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-LegendaPrologue-default"), fnGetElement("LegendaPrologue-default-cont"));
      fnGetNonTerminal("LegendaPrologue-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPrologue-asc"));
      fnGetNonTerminal("LegendaPrologue-range").AddProduction(c);
      #endregion

      #region LegendaChapter
      // LegendaChapter descends into the generic Verse rules through X-Y-separator. After a dash
      // it offers only a legendamajor-anchored ending or another LegendaChapter ending, so a range
      // begun at a legenda chapter cannot end at a part or prologue word here.
      c = CreateProduction(fnGetElement("legendamajor-anchored-range"));
      fnGetNonTerminal("next-LegendaChapter").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapter-range"));
      fnGetNonTerminal("next-LegendaChapter").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LegendaChapter").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-LegendaChapter-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-LegendaChapter-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-LegendaChapter-ending").AsOptional(GrammarParsingResult.Empty));

      fnGetNonTerminal("LegendaChapter-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapter-ending-cont"));
      fnGetNonTerminal("LegendaChapter-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-ending-asc"));
      fnGetNonTerminal("LegendaChapter-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-LegendaChapter-default"), fnGetElement("LegendaChapter-default-ending-cont"));
      fnGetNonTerminal("LegendaChapter-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapter-ending-asc"));
      fnGetNonTerminal("LegendaChapter-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-LegendaChapter").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-LegendaChapter").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("legendamajor-anchored-ending"));
      fnGetNonTerminal("more-LegendaChapter").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("LegendaChapter-ending"));
      fnGetNonTerminal("more-LegendaChapter").AddProduction(c);
      c = CreateProduction(fnGetElement("more-LegendaChapter").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("LegendaChapter-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapter-cont"));
      fnGetNonTerminal("LegendaChapter-default-cont").AddProduction(c);
      // For example, taking ii as lower-roman and 4 as arabic, "ii.4" can derive as
      // start-LegendaChapter-default (ii to start-field3, with start-field2 paired with 1), then a
      // period X-Y-separator, then Verse-asc with 4 mapped to start-field4.
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-asc"));
      fnGetNonTerminal("LegendaChapter-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-LegendaChapter-default"), fnGetElement("LegendaChapter-default-cont"));
      fnGetNonTerminal("LegendaChapter-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapter-asc"));
      fnGetNonTerminal("LegendaChapter-range").AddProduction(c);
      #endregion

      #region LegendaChapterWord
      // A legenda chapter word must be followed by an X-Y-separator and a numeric LegendaChapter;
      // the word alone is neither a LegendaChapterWord ending nor a range. Since the word carries
      // no field transform, the numeric rule supplies the fields.
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("LegendaChapter-ending-asc"));
      fnGetNonTerminal("LegendaChapterWord-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapterWord-default"), fnGetElement("LegendaChapterWord-default-ending-cont"));
      fnGetNonTerminal("LegendaChapterWord-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapterWord-ending-asc"));
      fnGetNonTerminal("LegendaChapterWord-ending").AddProduction(c);

      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("LegendaChapter-asc"));
      fnGetNonTerminal("LegendaChapterWord-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapterWord-default"), fnGetElement("LegendaChapterWord-default-cont"));
      fnGetNonTerminal("LegendaChapterWord-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapterWord-asc"));
      fnGetNonTerminal("LegendaChapterWord-range").AddProduction(c);
  #endregion

      #region VerseSansPart
      // VerseSansPart's next- rule uses the generic anchored-range. Its ending and range may be
      // preceded by a desc-from rule that names a prologue first.
      c = CreateProduction(fnGetElement("anchored-range"));
      fnGetNonTerminal("next-VerseSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("VerseSansPart-range"));
      fnGetNonTerminal("next-VerseSansPart").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-VerseSansPart").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-VerseSansPart-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-VerseSansPart-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-VerseSansPart-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("VerseSansPart-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("VerseSansPart-ending-cont"));
      fnGetNonTerminal("VerseSansPart-default-ending-cont").AddProduction(c);
      // desc-from-VerseSansPart-ending is a LegendaPrologue or BrevPrologue end word followed by
      // an X-Y-separator. A range ending can thus carry the prologue it belongs to: the prologue
      // word, a separator, then the verse number.
      c = CreateProduction(fnGetElement("end-LegendaPrologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-VerseSansPart-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-BrevPrologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-VerseSansPart-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-VerseSansPart-default"), fnGetElement("VerseSansPart-default-ending-cont"));
      fnGetNonTerminal("VerseSansPart-ending-asc").AddProduction(c);
      // A VerseSansPart ending is either a new anchored ending or the optional prologue prefix
      // followed by the end verse. Because the prefix is optional, a bare number after a dash
      // matches the second form, with Empty in place of the prefix.
      c = CreateProduction(fnGetElement("anchored-ending"));
      fnGetNonTerminal("VerseSansPart-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("desc-from-VerseSansPart-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("VerseSansPart-ending-asc"));
      fnGetNonTerminal("VerseSansPart-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-VerseSansPart").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-VerseSansPart").AddProduction(c);
      }
      // After a dash, a VerseSansPart start may end with an anchored ending, another VerseSansPart
      // ending or a general Verse ending. The last allows an end that names a chapter through
      // desc-from-Verse-ending.
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
      fnGetNonTerminal("more-VerseSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("VerseSansPart-ending"));
      fnGetNonTerminal("more-VerseSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("Verse-ending"));
      fnGetNonTerminal("more-VerseSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("more-VerseSansPart").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("VerseSansPart-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("VerseSansPart-cont"));
      fnGetNonTerminal("VerseSansPart-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-LegendaPrologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-VerseSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("start-BrevPrologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-VerseSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("start-VerseSansPart-default"), fnGetElement("VerseSansPart-default-cont"));
      fnGetNonTerminal("VerseSansPart-asc").AddProduction(c);
      // The start side mirrors the ending: an optional prologue prefix, then the verse and its
      // continuation.
      c = CreateProduction(fnGetElement("desc-from-VerseSansPart").AsOptional(GrammarParsingResult.Empty), fnGetElement("VerseSansPart-asc"));
      fnGetNonTerminal("VerseSansPart-range").AddProduction(c);
      #endregion

      #region BrevPrologue
      // BrevPrologue is the one prologue family that can descend into Chapter as well as into
      // VerseSansPart. Its dash alternatives are a brev-anchored ending or another BrevPrologue
      // ending.
      c = CreateProduction(fnGetElement("brev-anchored-range"));
      fnGetNonTerminal("next-BrevPrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("BrevPrologue-range"));
      fnGetNonTerminal("next-BrevPrologue").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-BrevPrologue").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-BrevPrologue-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-BrevPrologue-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-BrevPrologue-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("BrevPrologue-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("BrevPrologue-ending-cont"));
      fnGetNonTerminal("BrevPrologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("VerseSansPart-ending-asc"));
      fnGetNonTerminal("BrevPrologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
      fnGetNonTerminal("BrevPrologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-BrevPrologue-default"), fnGetElement("BrevPrologue-default-ending-cont"));
      fnGetNonTerminal("BrevPrologue-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("BrevPrologue-ending-asc"));
      fnGetNonTerminal("BrevPrologue-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-BrevPrologue").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-BrevPrologue").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("brev-anchored-ending"));
      fnGetNonTerminal("more-BrevPrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("BrevPrologue-ending"));
      fnGetNonTerminal("more-BrevPrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("more-BrevPrologue").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("BrevPrologue-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("BrevPrologue-cont"));
      fnGetNonTerminal("BrevPrologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("VerseSansPart-asc"));
      fnGetNonTerminal("BrevPrologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
      fnGetNonTerminal("BrevPrologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-BrevPrologue-default"), fnGetElement("BrevPrologue-default-cont"));
      fnGetNonTerminal("BrevPrologue-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("BrevPrologue-asc"));
      fnGetNonTerminal("BrevPrologue-range").AddProduction(c);
      #endregion

      #region TreeVerse3
      // The three TreeVerse regions differ only in their own names. Each more- rule accepts any of
      // the three TreeVerse endings after a dash, so a range may start in one TreeVerse family and
      // end in another, whose end rule has its own field3 pair.
      c = CreateProduction(fnGetElement("treeoflife-anchored-range"));
      fnGetNonTerminal("next-TreeVerse3").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse3-range"));
      fnGetNonTerminal("next-TreeVerse3").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreeVerse3").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreeVerse3-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-TreeVerse3-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreeVerse3-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreeVerse3-ending-cont").AddProduction(c);
      // No descent is added here, because TreeVerse is the lowest level of its family. The
      // default-ending-cont layer only passes ending-cont through.
      c = CreateProduction(fnGetElement("TreeVerse3-ending-cont"));
      fnGetNonTerminal("TreeVerse3-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-TreeVerse3-default"), fnGetElement("TreeVerse3-default-ending-cont"));
      fnGetNonTerminal("TreeVerse3-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse3-ending-asc"));
      fnGetNonTerminal("TreeVerse3-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreeVerse3").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreeVerse3").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("treeoflife-anchored-ending"));
      fnGetNonTerminal("more-TreeVerse3").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse3-ending"));
      fnGetNonTerminal("more-TreeVerse3").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse2-ending"));
      fnGetNonTerminal("more-TreeVerse3").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse1-ending"));
      fnGetNonTerminal("more-TreeVerse3").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreeVerse3").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreeVerse3-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse3-cont"));
      fnGetNonTerminal("TreeVerse3-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-TreeVerse3-default"), fnGetElement("TreeVerse3-default-cont"));
      fnGetNonTerminal("TreeVerse3-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse3-asc"));
      fnGetNonTerminal("TreeVerse3-range").AddProduction(c);
      #endregion

      #region TreeVerse2
      c = CreateProduction(fnGetElement("treeoflife-anchored-range"));
      fnGetNonTerminal("next-TreeVerse2").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse2-range"));
      fnGetNonTerminal("next-TreeVerse2").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreeVerse2").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreeVerse2-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-TreeVerse2-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreeVerse2-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreeVerse2-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse2-ending-cont"));
      fnGetNonTerminal("TreeVerse2-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-TreeVerse2-default"), fnGetElement("TreeVerse2-default-ending-cont"));
      fnGetNonTerminal("TreeVerse2-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse2-ending-asc"));
      fnGetNonTerminal("TreeVerse2-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreeVerse2").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreeVerse2").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("treeoflife-anchored-ending"));
      fnGetNonTerminal("more-TreeVerse2").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse3-ending"));
      fnGetNonTerminal("more-TreeVerse2").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse2-ending"));
      fnGetNonTerminal("more-TreeVerse2").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse1-ending"));
      fnGetNonTerminal("more-TreeVerse2").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreeVerse2").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreeVerse2-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse2-cont"));
      fnGetNonTerminal("TreeVerse2-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-TreeVerse2-default"), fnGetElement("TreeVerse2-default-cont"));
      fnGetNonTerminal("TreeVerse2-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse2-asc"));
      fnGetNonTerminal("TreeVerse2-range").AddProduction(c);
      #endregion

      #region TreeVerse1
      // The third copy of the TreeVerse scheme; after a dash it again reaches all three TreeVerse
      // endings and the treeoflife-anchored ending.
      c = CreateProduction(fnGetElement("treeoflife-anchored-range"));
      fnGetNonTerminal("next-TreeVerse1").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse1-range"));
      fnGetNonTerminal("next-TreeVerse1").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreeVerse1").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreeVerse1-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-TreeVerse1-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreeVerse1-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreeVerse1-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse1-ending-cont"));
      fnGetNonTerminal("TreeVerse1-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-TreeVerse1-default"), fnGetElement("TreeVerse1-default-ending-cont"));
      fnGetNonTerminal("TreeVerse1-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse1-ending-asc"));
      fnGetNonTerminal("TreeVerse1-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreeVerse1").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreeVerse1").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("treeoflife-anchored-ending"));
      fnGetNonTerminal("more-TreeVerse1").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse3-ending"));
      fnGetNonTerminal("more-TreeVerse1").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse2-ending"));
      fnGetNonTerminal("more-TreeVerse1").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeVerse1-ending"));
      fnGetNonTerminal("more-TreeVerse1").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreeVerse1").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreeVerse1-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse1-cont"));
      fnGetNonTerminal("TreeVerse1-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-TreeVerse1-default"), fnGetElement("TreeVerse1-default-cont"));
      fnGetNonTerminal("TreeVerse1-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse1-asc"));
      fnGetNonTerminal("TreeVerse1-range").AddProduction(c);
      #endregion

      #region TreeChapter
      // TreeChapter descends into the generic Verse rules through X-Y-separator. After a dash it
      // offers a treeoflife-anchored ending or another TreeChapter ending, but no TreePrologue
      // ending.
      c = CreateProduction(fnGetElement("treeoflife-anchored-range"));
      fnGetNonTerminal("next-TreeChapter").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeChapter-range"));
      fnGetNonTerminal("next-TreeChapter").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreeChapter").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreeChapter-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-TreeChapter-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreeChapter-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreeChapter-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeChapter-ending-cont"));
      fnGetNonTerminal("TreeChapter-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-ending-asc"));
      fnGetNonTerminal("TreeChapter-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-TreeChapter-default"), fnGetElement("TreeChapter-default-ending-cont"));
      fnGetNonTerminal("TreeChapter-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeChapter-ending-asc"));
      fnGetNonTerminal("TreeChapter-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreeChapter").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreeChapter").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("treeoflife-anchored-ending"));
      fnGetNonTerminal("more-TreeChapter").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreeChapter-ending"));
      fnGetNonTerminal("more-TreeChapter").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreeChapter").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreeChapter-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeChapter-cont"));
      fnGetNonTerminal("TreeChapter-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-asc"));
      fnGetNonTerminal("TreeChapter-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-TreeChapter-default"), fnGetElement("TreeChapter-default-cont"));
      fnGetNonTerminal("TreeChapter-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeChapter-asc"));
      fnGetNonTerminal("TreeChapter-range").AddProduction(c);
      #endregion

      #region TreePrologue
      // TreePrologue follows the TreeChapter scheme, including the descent into Verse. Its own
      // start and end rules map the prologue word to field2 and pair field3 with 0.
      c = CreateProduction(fnGetElement("treeoflife-anchored-range"));
      fnGetNonTerminal("next-TreePrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("TreePrologue-range"));
      fnGetNonTerminal("next-TreePrologue").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreePrologue").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreePrologue-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-TreePrologue-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreePrologue-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreePrologue-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreePrologue-ending-cont"));
      fnGetNonTerminal("TreePrologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-ending-asc"));
      fnGetNonTerminal("TreePrologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-TreePrologue-default"), fnGetElement("TreePrologue-default-ending-cont"));
      fnGetNonTerminal("TreePrologue-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreePrologue-ending-asc"));
      fnGetNonTerminal("TreePrologue-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TreePrologue").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-TreePrologue").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("treeoflife-anchored-ending"));
      fnGetNonTerminal("more-TreePrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("TreePrologue-ending"));
      fnGetNonTerminal("more-TreePrologue").AddProduction(c);
      c = CreateProduction(fnGetElement("more-TreePrologue").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("TreePrologue-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("TreePrologue-cont"));
      fnGetNonTerminal("TreePrologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-asc"));
      fnGetNonTerminal("TreePrologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-TreePrologue-default"), fnGetElement("TreePrologue-default-cont"));
      fnGetNonTerminal("TreePrologue-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("TreePrologue-asc"));
      fnGetNonTerminal("TreePrologue-range").AddProduction(c);
      #endregion

      #region ChapterSansPart
      // ChapterSansPart descends into Verse. After a dash it may end with an anchored ending,
      // another ChapterSansPart ending or a general Chapter ending, so the end of a range may name
      // a part that the start did not.
      c = CreateProduction(fnGetElement("anchored-range"));
      fnGetNonTerminal("next-ChapterSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterSansPart-range"));
      fnGetNonTerminal("next-ChapterSansPart").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ChapterSansPart").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-ChapterSansPart-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-ChapterSansPart-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-ChapterSansPart-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("ChapterSansPart-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterSansPart-ending-cont"));
      fnGetNonTerminal("ChapterSansPart-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-ending-asc"));
      fnGetNonTerminal("ChapterSansPart-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-ChapterSansPart-default"), fnGetElement("ChapterSansPart-default-ending-cont"));
      fnGetNonTerminal("ChapterSansPart-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterSansPart-ending-asc"));
      fnGetNonTerminal("ChapterSansPart-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ChapterSansPart").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-ChapterSansPart").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
      fnGetNonTerminal("more-ChapterSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("ChapterSansPart-ending"));
      fnGetNonTerminal("more-ChapterSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
      fnGetNonTerminal("more-ChapterSansPart").AddProduction(c);
      c = CreateProduction(fnGetElement("more-ChapterSansPart").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("ChapterSansPart-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterSansPart-cont"));
      fnGetNonTerminal("ChapterSansPart-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-asc"));
      fnGetNonTerminal("ChapterSansPart-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-ChapterSansPart-default"), fnGetElement("ChapterSansPart-default-cont"));
      fnGetNonTerminal("ChapterSansPart-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterSansPart-asc"));
      fnGetNonTerminal("ChapterSansPart-range").AddProduction(c);
      #endregion

      #region Chapter
      // Chapter follows the usual scheme and adds two things: desc-from rules that let a
      // part-level value come first, and productions that let a bare chapter value skip the
      // default-cont layer.
      c = CreateProduction(fnGetElement("anchored-range"));
      fnGetNonTerminal("next-Chapter").AddProduction(c);
      c = CreateProduction(fnGetElement("Chapter-range"));
      fnGetNonTerminal("next-Chapter").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Chapter-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-Chapter-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Chapter-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("Chapter-ending-cont"));
      fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-ending-asc"));
      fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(c);
      // desc-from-Chapter-ending names a LegendaPart, BrevPrologue or Part end value followed by
      // an X-Y-separator. For example, taking 2 and 3 as arabic, "2.3" after a dash can read end
      // part 2 and end chapter 3.
      c = CreateProduction(fnGetElement("end-LegendaPart-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-BrevPrologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Part-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Chapter-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("Chapter-default-ending-cont"));
      fnGetNonTerminal("Chapter-ending-asc").AddProduction(c);
      // There are three forms of Chapter ending: an anchored ending, a bare end chapter with only
      // its same-level continuation, or a required part prefix followed by the full
      // Chapter-ending-asc. The prefix in the third form is not optional, since the unprefixed
      // chapter is already the second form.
      c = CreateProduction(fnGetElement("anchored-ending"));
      fnGetNonTerminal("Chapter-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Chapter-default"), fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Chapter-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("desc-from-Chapter-ending"), fnGetElement("Chapter-ending-asc"));
      fnGetNonTerminal("Chapter-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Chapter").AddProduction(c);
      }
      // After a dash, a Chapter start may end with an anchored ending, a ChapterSansPart ending or
      // another Chapter ending.
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
      fnGetNonTerminal("more-Chapter").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("ChapterSansPart-ending"));
      fnGetNonTerminal("more-Chapter").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("Chapter-ending"));
      fnGetNonTerminal("more-Chapter").AddProduction(c);
      c = CreateProduction(fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Chapter-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("Chapter-cont"));
      fnGetNonTerminal("Chapter-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-asc"));
      fnGetNonTerminal("Chapter-default-cont").AddProduction(c);
      // Start-side twins of the desc-from-Chapter-ending productions above, used both by
      // Chapter-range and by the three-level entry of desc-from-Verse.
      c = CreateProduction(fnGetElement("start-LegendaPart-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Chapter").AddProduction(c);
      c = CreateProduction(fnGetElement("start-BrevPrologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Chapter").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Part-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Chapter").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("Chapter-default-cont"));
      fnGetNonTerminal("Chapter-asc").AddProduction(c);
      // Like Chapter-ending, Chapter-range has a short form: a start chapter with only its
      // same-level continuation. It also has a form with a required part prefix before
      // Chapter-asc. Elsewhere Chapter-asc is reached from chapter words and from the Part,
      // LegendaPart and BrevPrologue continuations.
      c = CreateProduction(fnGetElement("start-Chapter-default"), fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Chapter-range").AddProduction(c);
      c = CreateProduction(fnGetElement("desc-from-Chapter"), fnGetElement("Chapter-asc"));
      fnGetNonTerminal("Chapter-range").AddProduction(c);
      #endregion

      #region ChapterWord
      // A chapter word needs an X-Y-separator and a numeric chapter after it. It may itself be
      // preceded by a LegendaPart or Part value and an X-YWord-separator, the word separator being
      // used because a word follows.
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
      fnGetNonTerminal("ChapterWord-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-LegendaPart-default"), fnGetElement("X-YWord-separator"));
      fnGetNonTerminal("desc-from-ChapterWord-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Part-default"), fnGetElement("X-YWord-separator"));
      fnGetNonTerminal("desc-from-ChapterWord-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterWord-default"), fnGetElement("ChapterWord-default-ending-cont"));
      fnGetNonTerminal("ChapterWord-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("desc-from-ChapterWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("ChapterWord-ending-asc"));
      fnGetNonTerminal("ChapterWord-ending").AddProduction(c);

      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
      fnGetNonTerminal("ChapterWord-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-LegendaPart-default"), fnGetElement("X-YWord-separator"));
      fnGetNonTerminal("desc-from-ChapterWord").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Part-default"), fnGetElement("X-YWord-separator"));
      fnGetNonTerminal("desc-from-ChapterWord").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterWord-default"), fnGetElement("ChapterWord-default-cont"));
      fnGetNonTerminal("ChapterWord-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("desc-from-ChapterWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("ChapterWord-asc"));
      fnGetNonTerminal("ChapterWord-range").AddProduction(c);
      #endregion

      #region Part
      // Part follows the LegendaPart shape: it descends into Chapter through X-Y-separator, or
      // into ChapterWord through X-YWord-separator.
      c = CreateProduction(fnGetElement("anchored-range"));
      fnGetNonTerminal("next-Part").AddProduction(c);
      c = CreateProduction(fnGetElement("Part-range"));
      fnGetNonTerminal("next-Part").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Part").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Part-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-Part-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-Part-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Part-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("Part-ending-cont"));
      fnGetNonTerminal("Part-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-ending-asc"));
      fnGetNonTerminal("Part-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-ending-asc"));
      fnGetNonTerminal("Part-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Part-default"), fnGetElement("Part-default-ending-cont"));
      fnGetNonTerminal("Part-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("Part-ending-asc"));
      fnGetNonTerminal("Part-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Part").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Part").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
      fnGetNonTerminal("more-Part").AddProduction(c);
      // After a dash, a Part start may end in an anchored ending, a Prologue ending or another
      // Part ending. The Prologue region lists Part-ending in turn, so a range can run between a
      // part and a prologue in either direction.
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("Prologue-ending"));
      fnGetNonTerminal("more-Part").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("Part-ending"));
      fnGetNonTerminal("more-Part").AddProduction(c);
      c = CreateProduction(fnGetElement("more-Part").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Part-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("Part-cont"));
      fnGetNonTerminal("Part-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Chapter-asc"));
      fnGetNonTerminal("Part-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-asc"));
      fnGetNonTerminal("Part-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Part-default"), fnGetElement("Part-default-cont"));
      fnGetNonTerminal("Part-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("Part-asc"));
      fnGetNonTerminal("Part-range").AddProduction(c);
      #endregion

      #region PartWord
      // A part word, then an X-Y-separator and a numeric Part; the word alone is neither a
      // PartWord ending nor a range.
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Part-ending-asc"));
      fnGetNonTerminal("PartWord-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("PartWord-default"), fnGetElement("PartWord-default-ending-cont"));
      fnGetNonTerminal("PartWord-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("PartWord-ending-asc"));
      fnGetNonTerminal("PartWord-ending").AddProduction(c);

      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Part-asc"));
      fnGetNonTerminal("PartWord-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("PartWord-default"), fnGetElement("PartWord-default-cont"));
      fnGetNonTerminal("PartWord-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("PartWord-asc"));
      fnGetNonTerminal("PartWord-range").AddProduction(c);
      #endregion

      #region Verse
      // Verse is the lowest general level, with no descent, only prefixes. For example, taking 3,
      // 5 and 7 as arabic, "3:5-7" can derive as a Verse-range. desc-from-Verse reads start
      // chapter 3 and the colon, and Verse-asc maps 5 to start-field4. more-Verse takes the dash,
      // and Verse-ending maps 7 to end-field4 with an empty prefix.
      c = CreateProduction(fnGetElement("anchored-range"));
      fnGetNonTerminal("next-Verse").AddProduction(c);
      c = CreateProduction(fnGetElement("Verse-range"));
      fnGetNonTerminal("next-Verse").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Verse").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Verse-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-Verse-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-Verse-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Verse-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("Verse-ending-cont"));
      fnGetNonTerminal("Verse-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-LegendaChapter-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-TreeChapter-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-ChapterSansPart-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse-ending").AddProduction(c);
      // This entry accepts an optional part prefix before the end chapter, giving a three-level
      // ending. For example, taking 2, 3 and 5 as arabic, "2.3.5" after a dash can read end part
      // 2, end chapter 3 and end verse 5, all through period X-Y-separators.
      c = CreateProduction(fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-Chapter-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-TreePrologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Prologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Verse-default"), fnGetElement("Verse-default-ending-cont"));
      fnGetNonTerminal("Verse-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("anchored-ending"));
      fnGetNonTerminal("Verse-ending").AddProduction(c);
      // With a prefix, "4:2" after a dash maps 4 to end-field3 and 2 to end-field4. The prefix is
      // optional, so a bare "7" fills only end-field4.
      c = CreateProduction(fnGetElement("desc-from-Verse-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("Verse-ending-asc"));
      fnGetNonTerminal("Verse-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Verse").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Verse").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
      fnGetNonTerminal("more-Verse").AddProduction(c);
      // After a dash, a Verse start may also end in a VerseSansPart ending, which mirrors the
      // Verse-ending alternative in the VerseSansPart region.
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("VerseSansPart-ending"));
      fnGetNonTerminal("more-Verse").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("Verse-ending"));
      fnGetNonTerminal("more-Verse").AddProduction(c);
      c = CreateProduction(fnGetElement("more-Verse").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Verse-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("Verse-cont"));
      fnGetNonTerminal("Verse-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-LegendaChapter-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse").AddProduction(c);
      c = CreateProduction(fnGetElement("start-TreeChapter-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse").AddProduction(c);
      c = CreateProduction(fnGetElement("start-ChapterSansPart-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse").AddProduction(c);
      // The start-side twin of the three-level entry, so "2.3.5" at the start of a range maps 2 to
      // start-field2, 3 to start-field3 and 5 to start-field4.
      c = CreateProduction(fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Chapter-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse").AddProduction(c);
      c = CreateProduction(fnGetElement("start-TreePrologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Prologue-default"), fnGetElement("X-Y-separator"));
      fnGetNonTerminal("desc-from-Verse").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Verse-default"), fnGetElement("Verse-default-cont"));
      fnGetNonTerminal("Verse-asc").AddProduction(c);
      // Every Verse range is an optional higher-level prefix followed by Verse-asc. A bare start
      // verse therefore also counts as a Verse-range, with Empty in place of the prefix.
      c = CreateProduction(fnGetElement("desc-from-Verse").AsOptional(GrammarParsingResult.Empty), fnGetElement("Verse-asc"));
      fnGetNonTerminal("Verse-range").AddProduction(c);
      #endregion

      #region Prologue
      // Prologue descends into Verse through X-Y-separator. After a dash it may end in an anchored
      // ending, another Prologue ending or a Part ending.
      c = CreateProduction(fnGetElement("anchored-range"));
      fnGetNonTerminal("next-Prologue").AddProduction(c);
      c = CreateProduction(fnGetElement("Prologue-range"));
      fnGetNonTerminal("next-Prologue").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Prologue").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Prologue-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-Prologue-ending").AddProduction(c);
      c = CreateProduction(fnGetElement("more-Prologue-ending").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Prologue-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("Prologue-ending-cont"));
      fnGetNonTerminal("Prologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-ending-asc"));
      fnGetNonTerminal("Prologue-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Prologue-default"), fnGetElement("Prologue-default-ending-cont"));
      fnGetNonTerminal("Prologue-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("Prologue-ending-asc"));
      fnGetNonTerminal("Prologue-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Prologue").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Prologue").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
      fnGetNonTerminal("more-Prologue").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("Prologue-ending"));
      fnGetNonTerminal("more-Prologue").AddProduction(c);
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("Part-ending"));
      fnGetNonTerminal("more-Prologue").AddProduction(c);
      c = CreateProduction(fnGetElement("more-Prologue").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("Prologue-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("Prologue-cont"));
      fnGetNonTerminal("Prologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Verse-asc"));
      fnGetNonTerminal("Prologue-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Prologue-default"), fnGetElement("Prologue-default-cont"));
      fnGetNonTerminal("Prologue-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("Prologue-asc"));
      fnGetNonTerminal("Prologue-range").AddProduction(c);
      #endregion

      #region Work
      // next-Work has no Work-range alternative of its own. After a list separator it takes
      // anchored-range, which reaches Work-range through external-anchored-range.
      c = CreateProduction(fnGetElement("anchored-range"));
      fnGetNonTerminal("next-Work").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Work-ending").AddProduction(c);
      }
      c = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
      fnGetNonTerminal("more-Work-ending").AddProduction(c);
      // Work-ending-cont goes through the overload that takes parseType, null, 0 and null before
      // the optional element. When that returns null, Work-ending-cont gets no production here,
      // and the Work-<family>-ending-cont alternatives that refer to it reach a rule with no
      // productions from this method.
      c = CreateProduction(
        parseType, null, 0, null,
        fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty)
      );
      if (c != null) {
        fnGetNonTerminal("Work-ending-cont").AddProduction(c);
      }
      // After a legendamajor work name, an X-YWord-separator may lead into a Part, PartWord,
      // LegendaPart, LegendaPrologue, LegendaChapter or LegendaChapterWord ending.
      c = CreateProduction(fnGetElement("Work-ending-cont"));
      fnGetNonTerminal("Work-legendamajor-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Part-ending-asc"));
      fnGetNonTerminal("Work-legendamajor-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PartWord-ending-asc"));
      fnGetNonTerminal("Work-legendamajor-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LegendaPart-ending-asc"));
      fnGetNonTerminal("Work-legendamajor-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LegendaPrologue-ending-asc"));
      fnGetNonTerminal("Work-legendamajor-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LegendaChapter-ending-asc"));
      fnGetNonTerminal("Work-legendamajor-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LegendaChapterWord-ending-asc"));
      fnGetNonTerminal("Work-legendamajor-ending-cont").AddProduction(c);
      // The brev family's successors: ChapterSansPart, ChapterWord, Part, PartWord and
      // BrevPrologue endings, each after an X-YWord-separator.
      c = CreateProduction(fnGetElement("Work-ending-cont"));
      fnGetNonTerminal("Work-brev-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterSansPart-ending-asc"));
      fnGetNonTerminal("Work-brev-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-ending-asc"));
      fnGetNonTerminal("Work-brev-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Part-ending-asc"));
      fnGetNonTerminal("Work-brev-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PartWord-ending-asc"));
      fnGetNonTerminal("Work-brev-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("BrevPrologue-ending-asc"));
      fnGetNonTerminal("Work-brev-ending-cont").AddProduction(c);
      // The treeoflife family's successors: the three TreeVerse families, TreeChapter and
      // TreePrologue, with no part or word forms.
      c = CreateProduction(fnGetElement("Work-ending-cont"));
      fnGetNonTerminal("Work-treeoflife-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreeVerse3-ending-asc"));
      fnGetNonTerminal("Work-treeoflife-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreeVerse2-ending-asc"));
      fnGetNonTerminal("Work-treeoflife-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreeVerse1-ending-asc"));
      fnGetNonTerminal("Work-treeoflife-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreeChapter-ending-asc"));
      fnGetNonTerminal("Work-treeoflife-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreePrologue-ending-asc"));
      fnGetNonTerminal("Work-treeoflife-ending-cont").AddProduction(c);
      // The default family's successors: ChapterSansPart, ChapterWord, Part, PartWord and the
      // generic Prologue. None of the four families lists the generic Chapter, Verse or
      // VerseSansPart rules as direct successors of a work name.
      c = CreateProduction(fnGetElement("Work-ending-cont"));
      fnGetNonTerminal("Work-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterSansPart-ending-asc"));
      fnGetNonTerminal("Work-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-ending-asc"));
      fnGetNonTerminal("Work-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Part-ending-asc"));
      fnGetNonTerminal("Work-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PartWord-ending-asc"));
      fnGetNonTerminal("Work-default-ending-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Prologue-ending-asc"));
      fnGetNonTerminal("Work-default-ending-cont").AddProduction(c);
      // Each family pairs its own end rule, and so its own table, with its own continuation. A
      // work name from brev-table can therefore be followed only by the brev successors, and
      // likewise for the other three.
      c = CreateProduction(fnGetElement("end-Work-legendamajor"), fnGetElement("Work-legendamajor-ending-cont"));
      fnGetNonTerminal("Work-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Work-brev"), fnGetElement("Work-brev-ending-cont"));
      fnGetNonTerminal("Work-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Work-treeoflife"), fnGetElement("Work-treeoflife-ending-cont"));
      fnGetNonTerminal("Work-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("end-Work-default"), fnGetElement("Work-default-ending-cont"));
      fnGetNonTerminal("Work-ending-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("Work-ending-asc"));
      fnGetNonTerminal("Work-ending").AddProduction(c);
      if (parseType != ParseType.Internal) {
        c = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
        fnGetNonTerminal("more-Work").AddProduction(c);
      }
      // After a dash, a Work start may end only in an anchored ending. That covers a new work-led
      // Work-ending and the word-led internal endings, but no bare numbers.
      c = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
      fnGetNonTerminal("more-Work").AddProduction(c);
      // The same overload as for Work-ending-cont, on the start side; a null result is handled the
      // same way.
      c = CreateProduction(
        parseType, null, 0, null,
        fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty)
      );
      if (c != null) {
        fnGetNonTerminal("Work-cont").AddProduction(c);
      }
      // The start-side continuations mirror the ending lists above family by family, using the
      // -asc rules in place of -ending-asc.
      c = CreateProduction(fnGetElement("Work-cont"));
      fnGetNonTerminal("Work-legendamajor-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Part-asc"));
      fnGetNonTerminal("Work-legendamajor-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PartWord-asc"));
      fnGetNonTerminal("Work-legendamajor-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LegendaPart-asc"));
      fnGetNonTerminal("Work-legendamajor-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LegendaPrologue-asc"));
      fnGetNonTerminal("Work-legendamajor-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LegendaChapter-asc"));
      fnGetNonTerminal("Work-legendamajor-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("LegendaChapterWord-asc"));
      fnGetNonTerminal("Work-legendamajor-cont").AddProduction(c);

      c = CreateProduction(fnGetElement("Work-cont"));
      fnGetNonTerminal("Work-brev-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterSansPart-asc"));
      fnGetNonTerminal("Work-brev-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-asc"));
      fnGetNonTerminal("Work-brev-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Part-asc"));
      fnGetNonTerminal("Work-brev-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PartWord-asc"));
      fnGetNonTerminal("Work-brev-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("BrevPrologue-asc"));
      fnGetNonTerminal("Work-brev-cont").AddProduction(c);

      c = CreateProduction(fnGetElement("Work-cont"));
      fnGetNonTerminal("Work-treeoflife-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreeVerse3-asc"));
      fnGetNonTerminal("Work-treeoflife-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreeVerse2-asc"));
      fnGetNonTerminal("Work-treeoflife-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreeVerse1-asc"));
      fnGetNonTerminal("Work-treeoflife-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreeChapter-asc"));
      fnGetNonTerminal("Work-treeoflife-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TreePrologue-asc"));
      fnGetNonTerminal("Work-treeoflife-cont").AddProduction(c);

      c = CreateProduction(fnGetElement("Work-cont"));
      fnGetNonTerminal("Work-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterSansPart-asc"));
      fnGetNonTerminal("Work-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ChapterWord-asc"));
      fnGetNonTerminal("Work-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Part-asc"));
      fnGetNonTerminal("Work-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PartWord-asc"));
      fnGetNonTerminal("Work-default-cont").AddProduction(c);
      c = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Prologue-asc"));
      fnGetNonTerminal("Work-default-cont").AddProduction(c);

      // Work-asc pairs each family's start rule with its continuation. Work-range is just
      // Work-asc, so every external anchored range begins with a work name.
      c = CreateProduction(fnGetElement("start-Work-legendamajor"), fnGetElement("Work-legendamajor-cont"));
      fnGetNonTerminal("Work-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Work-brev"), fnGetElement("Work-brev-cont"));
      fnGetNonTerminal("Work-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Work-treeoflife"), fnGetElement("Work-treeoflife-cont"));
      fnGetNonTerminal("Work-asc").AddProduction(c);
      c = CreateProduction(fnGetElement("start-Work-default"), fnGetElement("Work-default-cont"));
      fnGetNonTerminal("Work-asc").AddProduction(c);

      c = CreateProduction(fnGetElement("Work-asc"));
      fnGetNonTerminal("Work-range").AddProduction(c);
      #endregion

      #region Detect
      // detect accepts only ranges that begin with a work name, through external-anchored-range.
      c = CreateProduction(fnGetElement("external-anchored-range"));
      fnGetNonTerminal("detect").AddProduction(c);
      #endregion

      #endregion

      #region ParseTypes
      #region parse-none
      // The entry rules begin here. parse-none goes through detect and parse-data-type goes
      // straight to external-anchored-range, so both accept the same language under different
      // names.
      c = CreateProduction(fnGetElement("detect"));
      fnGetNonTerminal("parse-none").AddProduction(c);
      #endregion

      #region parse-data-type
      c = CreateProduction(fnGetElement("external-anchored-range"));
      fnGetNonTerminal("parse-data-type").AddProduction(c);
      #endregion

      #region parse-legendamajor-level0
      // Level 0 of each work family is the same external-anchored-range. The separate anchors name
      // lets each next level extend it without inheriting that level's bare ranges.
      c = CreateProduction(fnGetElement("external-anchored-range"));
      fnGetNonTerminal("parse-legendamajor-level0-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-legendamajor-level0-anchors"));
      fnGetNonTerminal("parse-legendamajor-level0").AddProduction(c);
      #endregion

      #region parse-brev-level0
      c = CreateProduction(fnGetElement("external-anchored-range"));
      fnGetNonTerminal("parse-brev-level0-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-brev-level0-anchors"));
      fnGetNonTerminal("parse-brev-level0").AddProduction(c);
      #endregion

      #region parse-treeoflife-level0
      c = CreateProduction(fnGetElement("external-anchored-range"));
      fnGetNonTerminal("parse-treeoflife-level0-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-treeoflife-level0-anchors"));
      fnGetNonTerminal("parse-treeoflife-level0").AddProduction(c);
      #endregion

      #region parse-level0
      c = CreateProduction(fnGetElement("external-anchored-range"));
      fnGetNonTerminal("parse-level0-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-level0-anchors"));
      fnGetNonTerminal("parse-level0").AddProduction(c);
      #endregion

      #region parse-legendamajor-level1
      // Legendamajor level 1 adds nothing to the level-0 anchors; it only passes them on under the
      // level-1 names.
      c = CreateProduction(fnGetElement("parse-legendamajor-level0-anchors"));
      fnGetNonTerminal("parse-legendamajor-level1-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-legendamajor-level1-anchors"));
      fnGetNonTerminal("parse-legendamajor-level1").AddProduction(c);
      #endregion

      #region parse-brev-level1
      c = CreateProduction(fnGetElement("parse-brev-level0-anchors"));
      fnGetNonTerminal("parse-brev-level1-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-brev-level1-anchors"));
      fnGetNonTerminal("parse-brev-level1").AddProduction(c);
      #endregion

      #region parse-treeoflife-level1
      c = CreateProduction(fnGetElement("parse-treeoflife-level0-anchors"));
      fnGetNonTerminal("parse-treeoflife-level1-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-treeoflife-level1-anchors"));
      fnGetNonTerminal("parse-treeoflife-level1").AddProduction(c);
      #endregion

      #region parse-level1
      // Generic level 1 adds PartWord-range to the anchors, so part-word references are accepted
      // at level 1 and every generic level above it.
      c = CreateProduction(fnGetElement("parse-level0-anchors"));
      fnGetNonTerminal("parse-level1-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("PartWord-range"));
      fnGetNonTerminal("parse-level1-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-level1-anchors"));
      fnGetNonTerminal("parse-level1").AddProduction(c);
      #endregion

      #region parse-legendamajor-level2
      // Legendamajor level 2 carries the level-1 anchors forward. It adds LegendaPart-range and
      // LegendaPrologue-range only to parse-legendamajor-level2, not to its anchors, so level 3
      // does not inherit them.
      c = CreateProduction(fnGetElement("parse-legendamajor-level1-anchors"));
      fnGetNonTerminal("parse-legendamajor-level2-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-legendamajor-level2-anchors"));
      fnGetNonTerminal("parse-legendamajor-level2").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPart-range"));
      fnGetNonTerminal("parse-legendamajor-level2").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaPrologue-range"));
      fnGetNonTerminal("parse-legendamajor-level2").AddProduction(c);
      #endregion

      #region parse-brev-level2
      // Brev level 2 adds BrevPrologue-range as a bare alternative outside the anchors.
      c = CreateProduction(fnGetElement("parse-brev-level1-anchors"));
      fnGetNonTerminal("parse-brev-level2-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-brev-level2-anchors"));
      fnGetNonTerminal("parse-brev-level2").AddProduction(c);
      c = CreateProduction(fnGetElement("BrevPrologue-range"));
      fnGetNonTerminal("parse-brev-level2").AddProduction(c);
      #endregion

      #region parse-treeoflife-level2
      // Treeoflife level 2 adds TreePrologue-range outside the anchors.
      c = CreateProduction(fnGetElement("parse-treeoflife-level1-anchors"));
      fnGetNonTerminal("parse-treeoflife-level2-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-treeoflife-level2-anchors"));
      fnGetNonTerminal("parse-treeoflife-level2").AddProduction(c);
      c = CreateProduction(fnGetElement("TreePrologue-range"));
      fnGetNonTerminal("parse-treeoflife-level2").AddProduction(c);
      #endregion

      #region parse-level2
      // Generic level-2 anchors add the legenda-chapter-word and chapter-word ranges, which every
      // later generic level inherits.
      c = CreateProduction(fnGetElement("parse-level1-anchors"));
      fnGetNonTerminal("parse-level2-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapterWord-range"));
      fnGetNonTerminal("parse-level2-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterWord-range"));
      fnGetNonTerminal("parse-level2-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-level2-anchors"));
      fnGetNonTerminal("parse-level2").AddProduction(c);
      // Prologue-range and Part-range go only to parse-level2, so parse-level3 and parse-level4 do
      // not accept them without a work or word anchor.
      c = CreateProduction(fnGetElement("Prologue-range"));
      fnGetNonTerminal("parse-level2").AddProduction(c);
      c = CreateProduction(fnGetElement("Part-range"));
      fnGetNonTerminal("parse-level2").AddProduction(c);
      #endregion

      #region parse-legendamajor-level3
      // Legendamajor level 3 adds LegendaChapter-range as a bare alternative outside the anchors.
      c = CreateProduction(fnGetElement("parse-legendamajor-level2-anchors"));
      fnGetNonTerminal("parse-legendamajor-level3-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-legendamajor-level3-anchors"));
      fnGetNonTerminal("parse-legendamajor-level3").AddProduction(c);
      c = CreateProduction(fnGetElement("LegendaChapter-range"));
      fnGetNonTerminal("parse-legendamajor-level3").AddProduction(c);
      #endregion

      #region parse-brev-level3
      // Brev levels 3 and 4 add no bare ranges and accept only the chained anchors, so a bare
      // BrevPrologue-range is accepted only by parse-brev-level2.
      c = CreateProduction(fnGetElement("parse-brev-level2-anchors"));
      fnGetNonTerminal("parse-brev-level3-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-brev-level3-anchors"));
      fnGetNonTerminal("parse-brev-level3").AddProduction(c);
      #endregion

      #region parse-treeoflife-level3
      // Treeoflife level 3 adds TreeChapter-range outside the anchors.
      c = CreateProduction(fnGetElement("parse-treeoflife-level2-anchors"));
      fnGetNonTerminal("parse-treeoflife-level3-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-treeoflife-level3-anchors"));
      fnGetNonTerminal("parse-treeoflife-level3").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeChapter-range"));
      fnGetNonTerminal("parse-treeoflife-level3").AddProduction(c);
      #endregion

      #region parse-level3
      // Generic level 3 keeps the level-2 anchors unchanged and adds ChapterSansPart-range and
      // Chapter-range as bare alternatives.
      c = CreateProduction(fnGetElement("parse-level2-anchors"));
      fnGetNonTerminal("parse-level3-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-level3-anchors"));
      fnGetNonTerminal("parse-level3").AddProduction(c);
      c = CreateProduction(fnGetElement("ChapterSansPart-range"));
      fnGetNonTerminal("parse-level3").AddProduction(c);
      c = CreateProduction(fnGetElement("Chapter-range"));
      fnGetNonTerminal("parse-level3").AddProduction(c);
      #endregion

      #region parse-legendamajor-level4
      // Legendamajor level 4 accepts only the chained anchors.
      c = CreateProduction(fnGetElement("parse-legendamajor-level3-anchors"));
      fnGetNonTerminal("parse-legendamajor-level4-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-legendamajor-level4-anchors"));
      fnGetNonTerminal("parse-legendamajor-level4").AddProduction(c);
      #endregion

      #region parse-brev-level4
      c = CreateProduction(fnGetElement("parse-brev-level3-anchors"));
      fnGetNonTerminal("parse-brev-level4-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-brev-level4-anchors"));
      fnGetNonTerminal("parse-brev-level4").AddProduction(c);
      #endregion

      #region parse-treeoflife-level4
      // Treeoflife level 4 adds the three TreeVerse ranges as bare alternatives outside the
      // anchors.
      c = CreateProduction(fnGetElement("parse-treeoflife-level3-anchors"));
      fnGetNonTerminal("parse-treeoflife-level4-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-treeoflife-level4-anchors"));
      fnGetNonTerminal("parse-treeoflife-level4").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse3-range"));
      fnGetNonTerminal("parse-treeoflife-level4").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse2-range"));
      fnGetNonTerminal("parse-treeoflife-level4").AddProduction(c);
      c = CreateProduction(fnGetElement("TreeVerse1-range"));
      fnGetNonTerminal("parse-treeoflife-level4").AddProduction(c);
      #endregion

      #region parse-level4
      // Generic level 4 adds VerseSansPart-range and Verse-range outside the anchors.
      c = CreateProduction(fnGetElement("parse-level3-anchors"));
      fnGetNonTerminal("parse-level4-anchors").AddProduction(c);
      c = CreateProduction(fnGetElement("parse-level4-anchors"));
      fnGetNonTerminal("parse-level4").AddProduction(c);
      c = CreateProduction(fnGetElement("VerseSansPart-range"));
      fnGetNonTerminal("parse-level4").AddProduction(c);
      c = CreateProduction(fnGetElement("Verse-range"));
      fnGetNonTerminal("parse-level4").AddProduction(c);
      #endregion

      #endregion

      // Returns the registry as built. Every name used anywhere above is a key, including names
      // that were only referenced and have no production from this method.
      return dictElements;
    }
    #endregion
  }
}
