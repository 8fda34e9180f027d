/*
 * Defines a data type that recognizes Quran references. A reference is a surah given as a number
 * or as a name from a title table, an optional verse number in upper Roman, lower Roman or Arabic
 * style, a colon, period or whitespace between the two, dash ranges, and comma or semicolon lists.
 * GenerateGrammar builds a dictionary of named grammar elements for a given culture and parse
 * type. Nonterminals are created on first reference, so rules can point at rules defined further
 * down and at themselves. Parsed pieces are tagged as start or end fields 1 and 2, which the
 * hierarchy properties order as surah then verse. Create is the path that both constructs and
 * initializes an instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using System.Text.RegularExpressions;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed grammar-driven data type whose only logic is the grammar below plus the field names
    /// the base class is given through overridden properties.
    /// </summary>
    public sealed class QuranDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Only forwards the name, so a type built here has not had Initialize run; Create does
        /// both.
        /// </summary>
        public QuranDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Field 1 holds the surah and field 2 the verse, as the start-surah and start-verse rules
        /// show, so this array lists the start of a reference from coarse to fine.
        /// </summary>
        protected override string[] StartHierarchy { get { return new[] { "start-field1", "start-field2" }; } }
        /// <summary>
        /// Same order as StartHierarchy but for the end of a range, e.g. in 2:5-3:7 end-field1 is 3
        /// and end-field2 is 7.
        /// </summary>
        protected override string[] EndHierarchy { get { return new[] { "end-field1", "end-field2" }; } }

        /// <summary>
        /// Pairs the verse-level start and end fields; how they are linked is decided by the base
        /// class.
        /// </summary>
        protected override string[] LinkedFields { get { return new[] { "start-field2", "end-field2" }; } }

        /// <summary>
        /// Names the field that every surah/verse separator is tagged with in surah-verse-sep
        /// below.
        /// </summary>
        protected override string[] ConsistentFields { get { return new[] { "surah-verse" }; } }

        /// <summary>
        /// Factory that constructs the type and runs Initialize before returning it; the manager
        /// argument is not read here.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new QuranDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Builds a fresh grammar on every call, so elements built with MatchString for one culture
        /// and parse type are not mixed with those of another.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Maps rule names to grammar elements; the returned dictionary is the whole grammar.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up and falls back to a new NonTerminal of that name. This lets a rule
            // be referenced before its productions are added. For example, verse-word-ending is
            // used by anchored-ending before its own production is added, and next-verse reaches
            // verse-range, which reaches next-verse again.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

            // The as cast yields null when the named element is not a NonTerminal, so
            // AddProduction is only called on names that the lazy lookup creates.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonterminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // The fixed elements are added with Add before any lookup, because an earlier lookup
            // would already have inserted a NonTerminal under the same name, and Add would then
            // throw on the duplicate key.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // long-arabic has one production of three parts: one or two digits, the culture's
            // comma, then three digits. Its original text is the concatenation of all three parts'
            // original text.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
                                                                                                              nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                                                                                                                  list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                                                                                                      {
                                                                                                                          // The value combines the first and third parts,
                                                                                                                          // skipping the comma at index 1. For example, 12,345
                                                                                                                          // gives 12 × 1000 + 345 = 12345.
                                                                                                                          NumberStyle = NumberStyle.Arabic,
                                                                                                                          NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
                                                                                                                      },
                                                                                                                  new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                                                                                                      {
                                                                                                                          NumberStyle = NumberStyle.Arabic,
                                                                                                                          NumericValue = int.Parse(str)
                                                                                                                      }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                                                                                                                  MatchString(",", culture, parseType),
                                                                                                                  new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                                                                                                      {
                                                                                                                          NumberStyle = NumberStyle.Arabic,
                                                                                                                          NumericValue = int.Parse(str)
                                                                                                                      }, str => Regex.IsMatch(str, @"[0-9]{3}"))))));

            // The three table elements come from title tables keyed by these names and are the
            // only source of surah names and of the words used for verse and surah.
            dictElements.Add("surah-table", ValuesFromTitleTable(culture, parseType, "surah-table", "surah"));
            dictElements.Add("verse-table", ValuesFromTitleTable(culture, parseType, "verse-table", "verse"));
            dictElements.Add("surah-name-table", ValuesFromTitleTable(culture, parseType, "surah-name-table", "surah-name"));

            // dash matches one Unicode dash-punctuation character (hyphen, en dash, em dash and so
            // on) with optional whitespace on either side, so 5-7 and 5 – 7 both match.
            Production<string, GrammarParsingResult> production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonterminal("dash").AddProduction(production);

            // colon allows whitespace on both sides, so 2:255 and 2 : 255 both match.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

            fnGetNonterminal("colon").AddProduction(production);

            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonterminal("period").AddProduction(production);

            // Unlike colon and period, the whitespace after the semicolon is required, so 2:5; 7
            // matches list-sep but 2:5;7 does not.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws"));
            fnGetNonterminal("semicolon-ws").AddProduction(production);

            // Same as semicolon-ws: whitespace after the comma is required.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
            fnGetNonterminal("comma-ws").AddProduction(production);

            // number-styles accepts upper Roman, lower Roman or Arabic numbers. All surah and
            // verse numbers go through it, so II:5 and 2:v are accepted as well as 2:5.
            production = CreateProduction(fnGetElement("upper-roman"));
            fnGetNonterminal("number-styles").AddProduction(production);
            production = CreateProduction(fnGetElement("lower-roman"));
            fnGetNonterminal("number-styles").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic"));
            fnGetNonterminal("number-styles").AddProduction(production);

            // A name from the surah-name table fills the surah field directly, as start or end of
            // the range.
            production = CreateProduction(fnGetElement("surah-name-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonterminal("start-surah-name").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-name-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonterminal("end-surah-name").AddProduction(production);

            // Verse numbers fill field 2; the same number-styles element is tagged differently
            // depending on whether it starts or ends a range.
            production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonterminal("start-verse").AddProduction(production);
            production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonterminal("end-verse").AddProduction(production);

            // verse-word and surah-word are table words written before a number, like a label.
            // They are not tagged as fields themselves.
            production = CreateProduction(fnGetElement("verse-table"));
            fnGetNonterminal("verse-word").AddProduction(production);

            // Surah numbers fill field 1 for the start or the end of a range.
            production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonterminal("start-surah").AddProduction(production);
            production = CreateProduction(fnGetElement("number-styles").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonterminal("end-surah").AddProduction(production);

            production = CreateProduction(fnGetElement("surah-table"));
            fnGetNonterminal("surah-word").AddProduction(production);

            // A list separator is either comma-ws or semicolon-ws.
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonterminal("list-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("semicolon-ws"));
            fnGetNonterminal("list-sep").AddProduction(production);

            // Whitespace, a colon or a period may sit between surah and verse, and each is tagged
            // as the surah-verse field. For example, 2 255, 2:255 and 2.255 all split into surah 2
            // and verse 255.
            production = CreateProduction(fnGetElement("ws").Transform(GrammarParsingResult.AsField("surah-verse")));
            fnGetNonterminal("surah-verse-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("colon").Transform(GrammarParsingResult.AsField("surah-verse")));
            fnGetNonterminal("surah-verse-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("period").Transform(GrammarParsingResult.AsField("surah-verse")));
            fnGetNonterminal("surah-verse-sep").AddProduction(production);

            // Between a reference and a following word, a comma with whitespace or plain
            // whitespace is allowed; between a word and its number, whitespace only.
            production = CreateProduction(fnGetElement("comma-ws"));
            fnGetNonterminal("ref-word-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("ws"));
            fnGetNonterminal("ref-word-sep").AddProduction(production);

            production = CreateProduction(fnGetElement("ws"));
            fnGetNonterminal("word-ref-sep").AddProduction(production);

            // An anchored ending is one that begins with a table word, either a verse word or a
            // surah name/word, so it can close a range started in another form.
            production = CreateProduction(fnGetElement("verse-word-ending"));
            fnGetNonterminal("anchored-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-word-ending"));
            fnGetNonterminal("anchored-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("verse-word-range"));
            fnGetNonterminal("anchored-range").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-word-range"));
            fnGetNonterminal("anchored-range").AddProduction(production);

            // next-verse is what may follow a list separator after a verse: an anchored range or
            // another verse range, possibly with its own surah prefix.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonterminal("next-verse").AddProduction(production);
            production = CreateProduction(fnGetElement("verse-range"));
            fnGetNonterminal("next-verse").AddProduction(production);

            // List continuations are only built when the parse type is not DetectOnly, so in
            // detection 2:5, 7 is not read as a list.
            if (parseType != ParseType.DetectOnly)
            {
                // Ending verse, separator and next item are combined. ValidateSequence checks the
                // end verse alone and again once the next item, marked by AsNext, is joined. For
                // example, 2:5-7, 9 ends with 7 and continues with 9.
                production = CreateProduction(fnGetElement("end-verse").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-verse").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
                fnGetNonterminal("verse-ending-asc").AddProduction(production);
            }

            // Without a list, the ending is just the end verse number.
            production = CreateProduction(fnGetElement("end-verse"));
            fnGetNonterminal("verse-ending-asc").AddProduction(production);

            // A verse ending is either anchored, or an optional end surah plus separator before
            // the end verse. The optional part covers 2:5-3:7, whose ending 3:7 changes surah, as
            // well as 2:5-7.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonterminal("verse-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-ending-desc-from-verse").AsOptional(GrammarParsingResult.Empty), fnGetElement("verse-ending-asc"));
            fnGetNonterminal("verse-ending").AddProduction(production);

            if (parseType != ParseType.DetectOnly)
            {
                // Same list pattern as the verse ending, but for a start verse not followed by a
                // dash, e.g. 2:5, 9.
                production = CreateProduction(fnGetElement("start-verse").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-verse").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
                fnGetNonterminal("verse-asc").AddProduction(production);
            }

            // A start verse with an optional dash and verse ending. 5 alone and 5-7 both match;
            // the missing part is filled with the empty result.
            production = CreateProduction(fnGetElement("start-verse"), fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-ending")).AsOptional(GrammarParsingResult.Empty));
            fnGetNonterminal("verse-asc").AddProduction(production);

            // Optional surah prefix plus the verse part, checked by ValidateRange on the prefix
            // and on the joined whole. For example, 2:5-7 gives start-field1 2, start-field2 5,
            // end-field2 7.
            production = CreateProduction(fnGetElement("surah-desc-from-verse").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-asc")).Validate(ValidateRange));
            fnGetNonterminal("verse-range").AddProduction(production);


            // Word forms mirror the number forms: a verse word from the table, whitespace, then
            // the verse ending or start.
            production = CreateProduction(fnGetElement("verse-word"), fnGetElement("word-ref-sep"), fnGetElement("verse-ending-asc"));
            fnGetNonterminal("verse-word-ending-asc").AddProduction(production);

            // An optional end surah may be followed by a separator, as ref-word-sep allows comma
            // or whitespace before the verse word.
            production = CreateProduction(fnGetElement("surah-ending-desc-from-verse-word").AsOptional(GrammarParsingResult.Empty), fnGetElement("verse-word-ending-asc"));
            fnGetNonterminal("verse-word-ending").AddProduction(production);

            production = CreateProduction(fnGetElement("verse-word"), fnGetElement("word-ref-sep"), fnGetElement("verse-asc"));
            fnGetNonterminal("verse-word-asc").AddProduction(production);

            // Validated like verse-range, but the verse part is introduced by a verse word.
            production = CreateProduction(fnGetElement("surah-desc-from-verse-word").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("verse-word-asc")).Validate(ValidateRange));
            fnGetNonterminal("verse-word-range").AddProduction(production);




            // After a list separator following a surah, the next item is an anchored range or
            // another surah range.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonterminal("next-surah").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-range"));
            fnGetNonterminal("next-surah").AddProduction(production);

            // After an end surah, either a separator and verse ending (3:7) or a separator and a
            // verse word with its ending.
            production = CreateProduction(fnGetElement("surah-verse-sep"), fnGetElement("verse-ending-asc"));
            fnGetNonterminal("surah-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("verse-word-ending-asc"));
            fnGetNonterminal("surah-ending-cont").AddProduction(production);

            // An end surah followed by the separator that leads into an end verse; the second form
            // leads into a verse word.
            production = CreateProduction(fnGetElement("end-surah"), fnGetElement("surah-verse-sep"));
            fnGetNonterminal("surah-ending-desc-from-verse").AddProduction(production);
            production = CreateProduction(fnGetElement("end-surah"), fnGetElement("ref-word-sep"));
            fnGetNonterminal("surah-ending-desc-from-verse-word").AddProduction(production);

            if (parseType != ParseType.DetectOnly)
            {
                // List form of a surah ending, e.g. in 2-3, 5 the end surah 3 is followed by 5 as
                // the next item.
                production = CreateProduction(fnGetElement("end-surah").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-surah").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
                fnGetNonterminal("surah-ending-asc").AddProduction(production);
            }

            // Without a list, an end surah may carry a verse continuation or stand alone.
            production = CreateProduction(fnGetElement("end-surah"), fnGetElement("surah-ending-cont").AsOptional(GrammarParsingResult.Empty));
            fnGetNonterminal("surah-ending-asc").AddProduction(production);

            // A surah ending is either anchored or an ascending surah ending.
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetNonterminal("surah-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-ending-asc"));
            fnGetNonterminal("surah-ending").AddProduction(production);

            // What may follow a start surah: a dash and surah ending (2-3), a separator and verse
            // part (2:5-7), or a separator and verse word with number.
            production = CreateProduction(fnGetElement("dash"), fnGetElement("surah-ending"));
            fnGetNonterminal("surah-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("surah-verse-sep"), fnGetElement("verse-asc"));
            fnGetNonterminal("surah-cont").AddProduction(production);

            production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("verse-word-asc"));
            fnGetNonterminal("surah-cont").AddProduction(production);

            // Start surah plus separator, used as the optional prefix of verse ranges.
            production = CreateProduction(fnGetElement("start-surah"), fnGetElement("surah-verse-sep"));
            fnGetNonterminal("surah-desc-from-verse").AddProduction(production);
            production = CreateProduction(fnGetElement("start-surah"), fnGetElement("ref-word-sep"));
            fnGetNonterminal("surah-desc-from-verse-word").AddProduction(production);

            if (parseType != ParseType.DetectOnly)
            {
                // List form of a start surah, e.g. 2, 5 reads 2 followed by next item 5.
                production = CreateProduction(fnGetElement("start-surah").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-surah").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
                fnGetNonterminal("surah-asc").AddProduction(production);
            }

            // A start surah with an optional continuation, so a bare 2 is a range on its own.
            production = CreateProduction(fnGetElement("start-surah"), fnGetElement("surah-cont").AsOptional(GrammarParsingResult.Empty));
            fnGetNonterminal("surah-asc").AddProduction(production);

            // Top of the number-only forms; the surah-asc result is passed through ValidateRange.
            production = CreateProduction(fnGetElement("surah-asc").Validate(ValidateRange).Validate(ValidateRange));
            fnGetNonterminal("surah-range").AddProduction(production);

            // After an end surah name, either whitespace and a verse ending, or a separator and
            // verse word ending.
            production = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("verse-ending-asc"));
            fnGetNonterminal("surah-word-ending-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("verse-word-ending-asc"));
            fnGetNonterminal("surah-word-ending-cont").AddProduction(production);

            if (parseType != ParseType.DetectOnly)
            {
                // This CreateProduction overload can return null, so every production built with
                // it is only added when it is not null.
                production = CreateProduction(parseType, null, 0, null, fnGetElement("end-surah-name").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
                if (production != null)
                    fnGetNonterminal("surah-word-ending").AddProduction(production);
            }

            // Three ways to end on a surah: name with a verse continuation, bare name (when the
            // overload yields a production), or a surah word followed by a number ending.
            production = CreateProduction(fnGetElement("end-surah-name"), fnGetElement("surah-word-ending-cont"));
            fnGetNonterminal("surah-word-ending").AddProduction(production);
            production = CreateProduction(parseType, null, 0, null, fnGetElement("end-surah-name"));
            if (production != null)
                fnGetNonterminal("surah-word-ending").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-word"), fnGetElement("word-ref-sep"), fnGetElement("surah-ending-asc"));
            fnGetNonterminal("surah-word-ending").AddProduction(production);

            // The dash part is optional, so when this production exists surah-word-cont can match
            // nothing and a start surah name alone forms a complete range.
            production = CreateProduction(parseType, null, 0, null, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty));
            if (production != null)
                fnGetNonterminal("surah-word-cont").AddProduction(production);
            // A surah name may also be followed by a verse word and number, or by whitespace and a
            // bare verse part.
            production = CreateProduction(fnGetElement("ref-word-sep"), fnGetElement("verse-word-asc"));
            fnGetNonterminal("surah-word-cont").AddProduction(production);
            production = CreateProduction(fnGetElement("word-ref-sep"), fnGetElement("verse-asc"));
            fnGetNonterminal("surah-word-cont").AddProduction(production);

            if (parseType != ParseType.DetectOnly)
            {
                // List form of a starting surah name followed by an anchored range as the next
                // item.
                production = CreateProduction(parseType, null, 0, null, fnGetElement("start-surah-name").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
                if (production != null)
                    fnGetNonterminal("surah-word-range").AddProduction(production);
            }

            // A surah name with its continuation, or a surah word, whitespace and a surah number
            // form. Both check ValidateRange before and after joining.
            production = CreateProduction(fnGetElement("start-surah-name").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("surah-word-cont")).Validate(ValidateRange));
            fnGetNonterminal("surah-word-range").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-word").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("word-ref-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("surah-asc")).Validate(ValidateRange));
            fnGetNonterminal("surah-word-range").AddProduction(production);


            // Detection only goes through surah-word-range, so a match must contain a surah name
            // or surah word from the tables, and a bare 2:255 is not detected.
            production = CreateProduction(fnGetElement("surah-word-range"));
            fnGetNonterminal("detect").AddProduction(production);

            // The number-only surah range enters parse through the nullable overload with extra
            // arguments and is left out when it yields null; word-led ranges are always added.
            production = CreateProduction(parseType, 60, 60, null, fnGetElement("surah-range"));
            if (production != null)
                fnGetNonterminal("parse").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-word-range"));
            fnGetNonterminal("parse").AddProduction(production);
            // parse-level1 allows anchored or surah-led number ranges; parse-level2 allows
            // anchored ranges or verse ranges whose surah prefix is optional.
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonterminal("parse-level1").AddProduction(production);
            production = CreateProduction(fnGetElement("surah-range"));
            fnGetNonterminal("parse-level1").AddProduction(production);
            production = CreateProduction(fnGetElement("anchored-range"));
            fnGetNonterminal("parse-level2").AddProduction(production);
            production = CreateProduction(fnGetElement("verse-range"));
            fnGetNonterminal("parse-level2").AddProduction(production);
            // parse-data-type reaches parse through parse-none, so all three accept the same
            // input.
            production = CreateProduction(fnGetElement("parse"));
            fnGetNonterminal("parse-none").AddProduction(production);
            production = CreateProduction(fnGetElement("parse-none"));
            fnGetNonterminal("parse-data-type").AddProduction(production);

            // The dictionary holds the fixed elements plus every NonTerminal created by name
            // during the build.
            return dictElements;
        }
    }
}
