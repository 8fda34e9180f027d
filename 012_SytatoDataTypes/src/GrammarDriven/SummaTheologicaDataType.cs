/*
 * Builds the grammar that reads references into a five-level hierarchy. Numbers and table words
 * matched in the input become start-field1 to start-field5 and end-field1 to end-field5 values.
 * GenerateGrammar fills one dictionary of named elements: fixed terminals and lookup tables first,
 * then nonterminals that are created the first time they are mentioned, so a rule can refer to one
 * whose productions come later. Each level repeats one pattern: a start value, an optional
 * continuation, a dash-led range ending and, outside SimpleKey, a list continuation. Cross-level
 * alternatives let a reference descend, as from a question number to an article number. The
 * parse-* entries at the end choose which range forms each parse mode accepts.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    #region using directives
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    using Sytato.Utility;
    using Sytato.Utility.With;
    using Sytato.Globalization;

    using Sytato.DataTypes.Grammar;
    #endregion

    /// <summary>
    /// All parsing behaviour of this data type comes from the element map that GenerateGrammar
    /// returns and from the two five-name field hierarchies, whose names are the targets of every
    /// AsField transform below.
    /// </summary>
    public sealed class SummaTheologicaDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The constructor only passes the name to the base. Create also calls Initialize before
        /// handing the instance out, so constructing directly leaves that step to the caller.
        /// </summary>
        public SummaTheologicaDataType(string strName) : base(strName) { }

        /// <summary>
        /// Start-field names, level 1 first. Each start-*-default element below writes to one of
        /// these strings through GrammarParsingResult.AsField, so renaming an entry here means
        /// renaming it in those transforms too. Each read returns a new array.
        /// </summary>
        protected override string[] StartHierarchy { get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; } }

        /// <summary>
        /// End-field names in the same level order as StartHierarchy. The end-*-default elements
        /// write to these. Position i here pairs with position i there, so a range such as question
        /// 2 to 5 fills start-field2 and end-field2.
        /// </summary>
        protected override string[] EndHierarchy { get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; } }

        /// <summary>
        /// Factory that constructs the data type and runs Initialize on it in one step. The
        /// instance is returned only after Initialize has run.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new SummaTheologicaDataType(strName);
            // Initialize is inherited from the base class. Running it here keeps every instance
            // that comes out of Create set up the same way.
            dt.Initialize();

            return dt;
        }

        /// <summary>
        /// Returns a new map from element name to grammar element for one culture and parse type.
        /// Nothing is cached here, so each call builds its own element objects. Punctuation goes
        /// through MatchString with the culture and parse type. List continuations are added only
        /// when parseType is not SimpleKey, and a few alternatives come from the parseType-aware
        /// CreateProduction overload that may return null.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // The single registry for the whole grammar. Every name below resolves through it, so
            // two mentions of the same name yield the same element object, and productions added
            // under that name are visible wherever it is referenced.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Looks a name up and, on a miss, stores and returns a new NonTerminal with no
            // productions. This is what lets a rule mention Question-ending or Article-ending
            // before their productions are added further down. A misspelt name therefore yields a
            // new, separate element rather than an error.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            // Casts with as, so for a name whose stored element is not a NonTerminal the result is
            // null and the AddProduction call that follows would throw. In this method it is
            // called only for names that are first created as NonTerminals by fnGetElement.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGet = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            // The fixed elements are stored with Add before any lookup creates a placeholder.
            // Dictionary.Add throws on a duplicate key, so moving an fnGetElement call for one of
            // these names above this block would make the matching Add throw.
            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Matches a number written with a thousands comma: a one- or two-digit part, a
            // culture-matched comma, then a three-digit part. For example, 12 , 345 gives
            // NumericValue 12 * 1000 + 345 = 12345 with NumberStyle.Arabic. With attaches the
            // production before the element is stored, so the stored element is already complete.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
            {
                // The combined result's Original joins the three parts' Original strings in order.
                // Its NumericValue uses only list[0] and list[2], skipping the comma at list[1].
                // Each digit terminal parses its text with int.Parse.
                nonTerminal.AddProduction(
                        new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                            new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
                            MatchString(",", culture, parseType),
                            new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}")))
                );
            }));

            // Each table element comes from ValuesFromTitleTable with its own element name and a
            // second key. The Title, QuestionWord and ArticleWord tables are used without field
            // transforms. Part-table and ArticlePartWord-table feed field1 and field4, and
            // XPreface-table feeds fields 1 to 3.
            dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
            // XPreface-table is one element shared by three levels. The field a match fills
            // depends only on the wrapper that refers to it: field1 for TitlePreface, field2 for
            // PartPreface and field3 for QuestionPreface.
            dictElements.Add("XPreface-table", ValuesFromTitleTable(culture, parseType, "XPreface-table", "preface"));
            dictElements.Add("Part-table", ValuesFromTitleTable(culture, parseType, "Part-table", "part"));
            dictElements.Add("QuestionWord-table", ValuesFromTitleTable(culture, parseType, "QuestionWord-table", "question"));
            dictElements.Add("ArticleWord-table", ValuesFromTitleTable(culture, parseType, "ArticleWord-table", "article"));
            dictElements.Add("ArticlePartWord-table", ValuesFromTitleTable(culture, parseType, "ArticlePartWord-table", "article-part"));

            // A dash is any character in the Unicode dash punctuation category (\p{Pd}), with
            // optional whitespace on both sides. This is the only form of range-separator, so
            // "3-5" and "3 - 5" both mark a range.
            var prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchRegex(@"\p{Pd}"),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

            fnGet("dash").AddProduction(prod);

            // Period and colon get the same optional whitespace on both sides as the dash. Both
            // are offered only through X-Y-separator, where they join a higher number to a lower
            // one.
            prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                    MatchString(".", culture, parseType),
                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

            fnGet("period").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                    MatchString(":", culture, parseType),
                                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));

            fnGet("colon").AddProduction(prod);

            // Unlike dash, period and colon, the semicolon and comma forms list ws after the mark
            // without AsOptional. These two elements serve as list-separator, and comma-ws also
            // appears in X-Y-separator and X-YWord-separator.
            prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                    MatchString(";", culture, parseType),
                                    fnGetElement("ws"));

            fnGet("semicolon-ws").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                    MatchString(",", culture, parseType),
                                    fnGetElement("ws"));

            fnGet("comma-ws").AddProduction(prod);

            // Wraps optional whitespace in its own NonTerminal so that separators can offer it as
            // one named alternative.
            prod = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGet("optional-ws").AddProduction(prod);

            // From here the *-default elements bind a raw value to a field. Arabic numbers go to
            // field5 for ArticlePart, field3 for Article and field2 for Question. Table words go
            // to field4 for ArticlePartWord and field1 for Part. Each has a start variant writing
            // StartHierarchy names and an end variant writing EndHierarchy names.
            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));
            fnGet("end-ArticlePart-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));
            fnGet("start-ArticlePart-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticlePartWord-table").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGet("end-ArticlePartWord-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticlePartWord-table").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGet("start-ArticlePartWord-default").AddProduction(prod);

            // The preface wrappers reuse XPreface-table at field3 here, field2 for PartPreface and
            // field1 for TitlePreface. This places a preface at the same level as the Article,
            // Question or Part value it can be joined to by a range.
            prod = CreateProduction(fnGetElement("XPreface-table").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGet("end-QuestionPreface-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XPreface-table").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGet("start-QuestionPreface-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGet("end-Article-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGet("start-Article-default").AddProduction(prod);

            // ArticleWord-default passes a table match through with no AsField. As with
            // QuestionWord-default and Title-default, the word sets no field itself; the number or
            // nested range that follows it does.
            prod = CreateProduction(fnGetElement("ArticleWord-table"));
            fnGet("ArticleWord-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XPreface-table").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGet("end-PartPreface-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XPreface-table").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGet("start-PartPreface-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGet("end-Question-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGet("start-Question-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("QuestionWord-table"));
            fnGet("QuestionWord-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XPreface-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGet("end-TitlePreface-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XPreface-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGet("start-TitlePreface-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Part-table").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGet("end-Part-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Part-table").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGet("start-Part-default").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-table"));
            fnGet("Title-default").AddProduction(prod);

            // list-separator is a semicolon or comma followed by whitespace. It appears only
            // inside the productions added when parseType is not SimpleKey.
            prod = CreateProduction(fnGetElement("semicolon-ws"));
            fnGet("list-separator").AddProduction(prod);
            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGet("list-separator").AddProduction(prod);

            // range-separator is only the dash. Every more-* rule below that ends a range begins
            // with it.
            prod = CreateProduction(fnGetElement("dash"));
            fnGet("range-separator").AddProduction(prod);

            // X-Y-separator joins two numeric levels, as between a question number and an article
            // number. It accepts whitespace, comma-ws, period or colon, so "2.3" and "2:3" both
            // descend from field2 to field3. A comma followed by whitespace can therefore be read
            // either as this separator or as list-separator.
            prod = CreateProduction(fnGetElement("ws"));
            fnGet("X-Y-separator").AddProduction(prod);
            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGet("X-Y-separator").AddProduction(prod);
            prod = CreateProduction(fnGetElement("period"));
            fnGet("X-Y-separator").AddProduction(prod);
            prod = CreateProduction(fnGetElement("colon"));
            fnGet("X-Y-separator").AddProduction(prod);

            // XWord-Y-separator sits between a level word and the number under it and may match
            // nothing, because its only alternative is optional-ws.
            prod = CreateProduction(fnGetElement("optional-ws"));
            fnGet("XWord-Y-separator").AddProduction(prod);

            // X-YWord-separator sits between a value and a following level word. It is either
            // optional whitespace or a comma followed by whitespace.
            prod = CreateProduction(fnGetElement("optional-ws"));
            fnGet("X-YWord-separator").AddProduction(prod);
            prod = CreateProduction(fnGetElement("comma-ws"));
            fnGet("X-YWord-separator").AddProduction(prod);

            // Internal anchored endings each begin with their own table word or Part value:
            // ArticlePartWord, ArticleWord, QuestionWord or Part. Because the anchor names its
            // level, a dash can be followed by one of these to end a range at a level other than
            // the start's.
            prod = CreateProduction(fnGetElement("ArticlePartWord-ending"));
            fnGet("internal-anchored-ending").AddProduction(prod);
            prod = CreateProduction(fnGetElement("ArticleWord-ending"));
            fnGet("internal-anchored-ending").AddProduction(prod);
            prod = CreateProduction(fnGetElement("QuestionWord-ending"));
            fnGet("internal-anchored-ending").AddProduction(prod);
            prod = CreateProduction(fnGetElement("Part-ending"));
            fnGet("internal-anchored-ending").AddProduction(prod);

            // Internal anchored ranges are the same four word-led forms as the endings above, used
            // where a whole range rather than an ending is expected, such as after a list
            // separator.
            prod = CreateProduction(fnGetElement("ArticlePartWord-range"));
            fnGet("internal-anchored-range").AddProduction(prod);
            prod = CreateProduction(fnGetElement("ArticleWord-range"));
            fnGet("internal-anchored-range").AddProduction(prod);
            prod = CreateProduction(fnGetElement("QuestionWord-range"));
            fnGet("internal-anchored-range").AddProduction(prod);
            prod = CreateProduction(fnGetElement("Part-range"));
            fnGet("internal-anchored-range").AddProduction(prod);

            // The external anchored forms hold only the Title forms, which start with a
            // Title-table word and then descend to a TitlePreface or Part value.
            prod = CreateProduction(fnGetElement("Title-ending"));
            fnGet("external-anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-range"));
            fnGet("external-anchored-range").AddProduction(prod);

            // anchored-ending and anchored-range merge the internal and external sets. They are
            // the forms every next-* and more-* rule accepts regardless of level.
            prod = CreateProduction(fnGetElement("internal-anchored-ending"));
            fnGet("anchored-ending").AddProduction(prod);
            prod = CreateProduction(fnGetElement("external-anchored-ending"));
            fnGet("anchored-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("internal-anchored-range"));
            fnGet("anchored-range").AddProduction(prod);
            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGet("anchored-range").AddProduction(prod);

            // TitlePreface shows the pattern every level repeats. next-X is what may follow a list
            // separator: any anchored range or another range of this level. X-ending is an end
            // value plus an optional list continuation. more-X is a list continuation or a dash
            // followed by an ending. X-range is a start value plus optional more-X.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGet("next-TitlePreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("TitlePreface-range"));
            fnGet("next-TitlePreface").AddProduction(prod);
            // List continuations are added only when parseType is not SimpleKey. Under SimpleKey a
            // reference can still hold a range but cannot continue into a list of ranges.
            if (parseType != ParseType.SimpleKey)
            {
                // The next item is passed through GrammarParsingResult.AsNext, so its fields are
                // carried as a following entry rather than merged into the current one.
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TitlePreface").Transform(GrammarParsingResult.AsNext));
                fnGet("more-TitlePreface-ending").AddProduction(prod);
            }
            // The remaining alternative is an optional undefined element, so
            // more-TitlePreface-ending can also match with nothing after the ending.
            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGet("more-TitlePreface-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-TitlePreface-ending").AsOptional(GrammarParsingResult.Empty));
            fnGet("TitlePreface-ending-cont").AddProduction(prod);

            // The default-ending-cont layer adds nothing for TitlePreface. Levels with child words
            // add alternatives to their own copy, for example ArticlePartWord-default-ending-cont
            // gains a trailing article part number.
            prod = CreateProduction(fnGetElement("TitlePreface-ending-cont"));
            fnGet("TitlePreface-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-TitlePreface-default"), fnGetElement("TitlePreface-default-ending-cont"));
            fnGet("TitlePreface-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("TitlePreface-ending-asc"));
            fnGet("TitlePreface-ending").AddProduction(prod);

            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-TitlePreface").Transform(GrammarParsingResult.AsNext));
                fnGet("more-TitlePreface").AddProduction(prod);
            }
            // After a dash a TitlePreface range may end on any anchored form or on another
            // TitlePreface value, giving start-field1 and end-field1 from the two preface words.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGet("more-TitlePreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("TitlePreface-ending"));
            fnGet("more-TitlePreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("more-TitlePreface").AsOptional(GrammarParsingResult.Empty));
            fnGet("TitlePreface-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("TitlePreface-cont"));
            fnGet("TitlePreface-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-TitlePreface-default"), fnGetElement("TitlePreface-default-cont"));
            fnGet("TitlePreface-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("TitlePreface-asc"));
            fnGet("TitlePreface-range").AddProduction(prod);

            // PartPreface repeats the pattern at field2. Its start and end values come from
            // XPreface-table through the field2 wrappers.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGet("next-PartPreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("PartPreface-range"));
            fnGet("next-PartPreface").AddProduction(prod);
            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PartPreface").Transform(GrammarParsingResult.AsNext));
                fnGet("more-PartPreface-ending").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGet("more-PartPreface-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-PartPreface-ending").AsOptional(GrammarParsingResult.Empty));
            fnGet("PartPreface-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("PartPreface-ending-cont"));
            fnGet("PartPreface-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-PartPreface-default"), fnGetElement("PartPreface-default-ending-cont"));
            fnGet("PartPreface-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("PartPreface-ending-asc"));
            fnGet("PartPreface-ending").AddProduction(prod);

            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-PartPreface").Transform(GrammarParsingResult.AsNext));
                fnGet("more-PartPreface").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGet("more-PartPreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("PartPreface-ending"));
            fnGet("more-PartPreface").AddProduction(prod);
            // Question also fills field2, so a range that starts at a part preface may end at a
            // question number. That fills start-field2 from the preface word and end-field2 from
            // the number.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Question-ending"));
            fnGet("more-PartPreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("more-PartPreface").AsOptional(GrammarParsingResult.Empty));
            fnGet("PartPreface-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("PartPreface-cont"));
            fnGet("PartPreface-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-PartPreface-default"), fnGetElement("PartPreface-default-cont"));
            fnGet("PartPreface-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("PartPreface-asc"));
            fnGet("PartPreface-range").AddProduction(prod);

            // QuestionPreface repeats the pattern at field3. Unlike the two preface levels above,
            // both its range and its ending may be preceded by a question number that fills field2
            // first.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGet("next-QuestionPreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("QuestionPreface-range"));
            fnGet("next-QuestionPreface").AddProduction(prod);
            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-QuestionPreface").Transform(GrammarParsingResult.AsNext));
                fnGet("more-QuestionPreface-ending").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGet("more-QuestionPreface-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-QuestionPreface-ending").AsOptional(GrammarParsingResult.Empty));
            fnGet("QuestionPreface-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("QuestionPreface-ending-cont"));
            fnGet("QuestionPreface-default-ending-cont").AddProduction(prod);

            // The question-then-preface prefix for endings is end-Question-default followed by
            // X-YWord-separator. It fills end-field2 before the preface word fills end-field3.
            prod = CreateProduction(fnGetElement("end-Question-default"), fnGetElement("X-YWord-separator"));
            fnGet("desc-from-QuestionPreface-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-QuestionPreface-default"), fnGetElement("QuestionPreface-default-ending-cont"));
            fnGet("QuestionPreface-ending-asc").AddProduction(prod);

            // QuestionPreface-ending accepts any anchored ending, or an optional restated question
            // number followed by the preface word and its continuation.
            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGet("QuestionPreface-ending").AddProduction(prod);
            prod = CreateProduction(fnGetElement("desc-from-QuestionPreface-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("QuestionPreface-ending-asc"));
            fnGet("QuestionPreface-ending").AddProduction(prod);

            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-QuestionPreface").Transform(GrammarParsingResult.AsNext));
                fnGet("more-QuestionPreface").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGet("more-QuestionPreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("QuestionPreface-ending"));
            fnGet("more-QuestionPreface").AddProduction(prod);
            // Article also fills field3, so a QuestionPreface range may end at an Article-ending
            // after the dash, pairing a preface start with an article-number end.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Article-ending"));
            fnGet("more-QuestionPreface").AddProduction(prod);
            prod = CreateProduction(fnGetElement("more-QuestionPreface").AsOptional(GrammarParsingResult.Empty));
            fnGet("QuestionPreface-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("QuestionPreface-cont"));
            fnGet("QuestionPreface-default-cont").AddProduction(prod);

            // The question-then-preface prefix for starts is start-Question-default and
            // X-YWord-separator. Leaving it out gives a QuestionPreface range that begins directly
            // with the preface word.
            prod = CreateProduction(fnGetElement("start-Question-default"), fnGetElement("X-YWord-separator"));
            fnGet("desc-from-QuestionPreface").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-QuestionPreface-default"), fnGetElement("QuestionPreface-default-cont"));
            fnGet("QuestionPreface-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-QuestionPreface").AsOptional(GrammarParsingResult.Empty), fnGetElement("QuestionPreface-asc"));
            fnGet("QuestionPreface-range").AddProduction(prod);

            // ArticlePart repeats the pattern at field5 using plain arabic numbers.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGet("next-ArticlePart").AddProduction(prod);
            prod = CreateProduction(fnGetElement("ArticlePart-range"));
            fnGet("next-ArticlePart").AddProduction(prod);
            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ArticlePart").Transform(GrammarParsingResult.AsNext));
                fnGet("more-ArticlePart-ending").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGet("more-ArticlePart-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-ArticlePart-ending").AsOptional(GrammarParsingResult.Empty));
            fnGet("ArticlePart-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticlePart-ending-cont"));
            fnGet("ArticlePart-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-ArticlePart-default"), fnGetElement("ArticlePart-default-ending-cont"));
            fnGet("ArticlePart-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticlePart-ending-asc"));
            fnGet("ArticlePart-ending").AddProduction(prod);

            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ArticlePart").Transform(GrammarParsingResult.AsNext));
                fnGet("more-ArticlePart").AddProduction(prod);
            }
            // A dash in an ArticlePart range is followed by an anchored ending or another article
            // part number, which fills end-field5.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGet("more-ArticlePart").AddProduction(prod);
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("ArticlePart-ending"));
            fnGet("more-ArticlePart").AddProduction(prod);
            prod = CreateProduction(fnGetElement("more-ArticlePart").AsOptional(GrammarParsingResult.Empty));
            fnGet("ArticlePart-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticlePart-cont"));
            fnGet("ArticlePart-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-ArticlePart-default"), fnGetElement("ArticlePart-default-cont"));
            fnGet("ArticlePart-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticlePart-asc"));
            fnGet("ArticlePart-range").AddProduction(prod);

            // ArticlePartWord ranges start with a table word in field4. Here next-ArticlePartWord
            // accepts only anchored-range, and more-ArticlePartWord offers only a list
            // continuation or a dash followed by an anchored ending.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGet("next-ArticlePartWord").AddProduction(prod);
            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ArticlePartWord").Transform(GrammarParsingResult.AsNext));
                fnGet("more-ArticlePartWord-ending").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGet("more-ArticlePartWord-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-ArticlePartWord-ending").AsOptional(GrammarParsingResult.Empty));
            fnGet("ArticlePartWord-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticlePartWord-ending-cont"));
            fnGet("ArticlePartWord-default-ending-cont").AddProduction(prod);

            // A word ending may carry an article part number after it: end-field4 from the table
            // word, optional whitespace, then end-field5 from ArticlePart-ending-asc.
            prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("ArticlePart-ending-asc"));
            fnGet("ArticlePartWord-default-ending-cont").AddProduction(prod);

            // The prefix that lets an ArticlePartWord ending restate its parents is an optional
            // question number with X-Y-separator, then the article number and X-YWord-separator,
            // filling end-field2, end-field3 and then end-field4.
            prod = CreateProduction(fnGetElement("desc-from-Article-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("end-Article-default"),
                fnGetElement("X-YWord-separator"));
            fnGet("desc-from-ArticlePartWord-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-ArticlePartWord-default"), fnGetElement("ArticlePartWord-default-ending-cont"));
            fnGet("ArticlePartWord-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-ArticlePartWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("ArticlePartWord-ending-asc"));
            fnGet("ArticlePartWord-ending").AddProduction(prod);

            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-ArticlePartWord").Transform(GrammarParsingResult.AsNext));
                fnGet("more-ArticlePartWord").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGet("more-ArticlePartWord").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-ArticlePartWord").AsOptional(GrammarParsingResult.Empty));
            fnGet("ArticlePartWord-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticlePartWord-cont"));
            fnGet("ArticlePartWord-default-cont").AddProduction(prod);

            // The start form may likewise take an article part number after the word, continuing
            // through ArticlePart-asc into start-field5.
            prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("ArticlePart-asc"));
            fnGet("ArticlePartWord-default-cont").AddProduction(prod);

            // Worked start example: question 2, ".", article 3, ", ", an ArticlePartWord-table
            // word, then 1. This gives start-field2 = 2, start-field3 = 3, start-field4 from the
            // table and start-field5 = 1. The question part and its separator may be left out.
            prod = CreateProduction(fnGetElement("desc-from-Article").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-Article-default"), fnGetElement("X-YWord-separator"));
            fnGet("desc-from-ArticlePartWord").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-ArticlePartWord-default"), fnGetElement("ArticlePartWord-default-cont"));
            fnGet("ArticlePartWord-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-ArticlePartWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("ArticlePartWord-asc"));
            fnGet("ArticlePartWord-range").AddProduction(prod);

            // Article repeats the pattern at field3 with arabic numbers. It may descend into
            // ArticlePartWord through X-YWord-separator.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGet("next-Article").AddProduction(prod);
            prod = CreateProduction(fnGetElement("Article-range"));
            fnGet("next-Article").AddProduction(prod);
            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Article").Transform(GrammarParsingResult.AsNext));
                fnGet("more-Article-ending").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGet("more-Article-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Article-ending").AsOptional(GrammarParsingResult.Empty));
            fnGet("Article-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Article-ending-cont"));
            fnGet("Article-default-ending-cont").AddProduction(prod);

            // After an end article number, X-YWord-separator can lead into an ArticlePartWord
            // ending, so an ending may go down to field4 and field5.
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ArticlePartWord-ending-asc"));
            fnGet("Article-default-ending-cont").AddProduction(prod);

            // desc-from-Article-ending is an end question number followed by X-Y-separator. It is
            // required by the third Article-ending alternative and optional inside
            // desc-from-ArticlePartWord-ending.
            prod = CreateProduction(fnGetElement("end-Question-default"), fnGetElement("X-Y-separator"));
            fnGet("desc-from-Article-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Article-default"), fnGetElement("Article-default-ending-cont"));
            fnGet("Article-ending-asc").AddProduction(prod);

            // Article-ending takes one of three forms: an anchored ending; a bare end article
            // number with an optional list continuation; or a question number, separator and
            // article number with the full continuation. In "2.3-5", the 5 takes the second form
            // and sets end-field3 = 5.
            prod = CreateProduction(fnGetElement("anchored-ending"));
            fnGet("Article-ending").AddProduction(prod);
            prod = CreateProduction(fnGetElement("end-Article-default"), fnGetElement("more-Article-ending").AsOptional(GrammarParsingResult.Empty));
            fnGet("Article-ending").AddProduction(prod);
            prod = CreateProduction(fnGetElement("desc-from-Article-ending"), fnGetElement("Article-ending-asc"));
            fnGet("Article-ending").AddProduction(prod);

            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Article").Transform(GrammarParsingResult.AsNext));
                fnGet("more-Article").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGet("more-Article").AddProduction(prod);
            // A dash after an article may also lead to a QuestionPreface ending, since both levels
            // use field3.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("QuestionPreface-ending"));
            fnGet("more-Article").AddProduction(prod);
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Article-ending"));
            fnGet("more-Article").AddProduction(prod);
            prod = CreateProduction(fnGetElement("more-Article").AsOptional(GrammarParsingResult.Empty));
            fnGet("Article-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Article-cont"));
            fnGet("Article-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ArticlePartWord-asc"));
            fnGet("Article-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Question-default"), fnGetElement("X-Y-separator"));
            fnGet("desc-from-Article").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Article-default"), fnGetElement("Article-default-cont"));
            fnGet("Article-asc").AddProduction(prod);

            // A bare article number is followed only by more-Article. The form preceded by a
            // question number continues through Article-asc and so can descend into an
            // ArticlePartWord. Trace for "2.3-5": start-field2 = 2, period, start-field3 = 3, then
            // dash and end-field3 = 5.
            prod = CreateProduction(fnGetElement("start-Article-default"), fnGetElement("more-Article").AsOptional(GrammarParsingResult.Empty));
            fnGet("Article-range").AddProduction(prod);
            prod = CreateProduction(fnGetElement("desc-from-Article"), fnGetElement("Article-asc"));
            fnGet("Article-range").AddProduction(prod);

            // An ArticleWord is a table word that sets no field, then optional whitespace and an
            // article number. For example, the word followed by 4 yields end-field3 = 4 here and
            // start-field3 = 4 in the start form.
            prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Article-ending-asc"));
            fnGet("ArticleWord-default-ending-cont").AddProduction(prod);

            // An ArticleWord form may be preceded by a question number and X-YWord-separator,
            // placing it under a field2 value.
            prod = CreateProduction(fnGetElement("end-Question-default"), fnGetElement("X-YWord-separator"));
            fnGet("desc-from-ArticleWord-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticleWord-default"), fnGetElement("ArticleWord-default-ending-cont"));
            fnGet("ArticleWord-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-ArticleWord-ending").AsOptional(GrammarParsingResult.Empty), fnGetElement("ArticleWord-ending-asc"));
            fnGet("ArticleWord-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Article-asc"));
            fnGet("ArticleWord-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Question-default"), fnGetElement("X-YWord-separator"));
            fnGet("desc-from-ArticleWord").AddProduction(prod);

            prod = CreateProduction(fnGetElement("ArticleWord-default"), fnGetElement("ArticleWord-default-cont"));
            fnGet("ArticleWord-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("desc-from-ArticleWord").AsOptional(GrammarParsingResult.Empty), fnGetElement("ArticleWord-asc"));
            fnGet("ArticleWord-range").AddProduction(prod);

            // Question repeats the pattern at field2. Through its default continuation it can
            // descend to a QuestionPreface, an Article or an ArticleWord.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGet("next-Question").AddProduction(prod);
            prod = CreateProduction(fnGetElement("Question-range"));
            fnGet("next-Question").AddProduction(prod);
            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Question").Transform(GrammarParsingResult.AsNext));
                fnGet("more-Question-ending").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGet("more-Question-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("more-Question-ending").AsOptional(GrammarParsingResult.Empty));
            fnGet("Question-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Question-ending-cont"));
            fnGet("Question-default-ending-cont").AddProduction(prod);

            // The three descents use different separators. A preface word or an ArticleWord
            // follows X-YWord-separator, while a plain article number follows X-Y-separator, so
            // "2.3" goes from question 2 to article 3.
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("QuestionPreface-ending-asc"));
            fnGet("Question-default-ending-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Article-ending-asc"));
            fnGet("Question-default-ending-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ArticleWord-ending-asc"));
            fnGet("Question-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Question-default"), fnGetElement("Question-default-ending-cont"));
            fnGet("Question-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Question-ending-asc"));
            fnGet("Question-ending").AddProduction(prod);

            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Question").Transform(GrammarParsingResult.AsNext));
                fnGet("more-Question").AddProduction(prod);
            }
            // A dash after a question may lead to an anchored ending, a PartPreface ending (same
            // field2) or another question number.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGet("more-Question").AddProduction(prod);
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("PartPreface-ending"));
            fnGet("more-Question").AddProduction(prod);
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("Question-ending"));
            fnGet("more-Question").AddProduction(prod);
            prod = CreateProduction(fnGetElement("more-Question").AsOptional(GrammarParsingResult.Empty));
            fnGet("Question-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Question-cont"));
            fnGet("Question-default-cont").AddProduction(prod);

            // These descents mirror the ending side: question then preface word, question then
            // article number via X-Y-separator, or question then ArticleWord.
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("QuestionPreface-asc"));
            fnGet("Question-default-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Article-asc"));
            fnGet("Question-default-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("ArticleWord-asc"));
            fnGet("Question-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Question-default"), fnGetElement("Question-default-cont"));
            fnGet("Question-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Question-asc"));
            fnGet("Question-range").AddProduction(prod);

            // A QuestionWord is a table word that sets no field, then optional whitespace and a
            // question number that fills field2, followed by that question's continuation.
            prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Question-ending-asc"));
            fnGet("QuestionWord-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("QuestionWord-default"), fnGetElement("QuestionWord-default-ending-cont"));
            fnGet("QuestionWord-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("QuestionWord-ending-asc"));
            fnGet("QuestionWord-ending").AddProduction(prod);

            prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Question-asc"));
            fnGet("QuestionWord-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("QuestionWord-default"), fnGetElement("QuestionWord-default-cont"));
            fnGet("QuestionWord-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("QuestionWord-asc"));
            fnGet("QuestionWord-range").AddProduction(prod);

            // Part repeats the pattern at field1 with Part-table words. Here next-Part accepts
            // anchored-range or TitlePreface-range.
            prod = CreateProduction(fnGetElement("anchored-range"));
            fnGet("next-Part").AddProduction(prod);
            prod = CreateProduction(fnGetElement("TitlePreface-range"));
            fnGet("next-Part").AddProduction(prod);
            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Part").Transform(GrammarParsingResult.AsNext));
                fnGet("more-Part-ending").AddProduction(prod);
            }
            prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
            fnGet("more-Part-ending").AddProduction(prod);

            // This CreateProduction overload takes parseType and three more arguments and may
            // return null. In that case Part-ending-cont gets no alternative here, and the check
            // keeps the null away from AddProduction.
            prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Part-ending").AsOptional(GrammarParsingResult.Empty));
            if (prod != null)
                fnGet("Part-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Part-ending-cont"));
            fnGet("Part-default-ending-cont").AddProduction(prod);

            // From a Part value a reference can descend to a part preface or a QuestionWord
            // through X-YWord-separator, or to a plain question number through X-Y-separator.
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PartPreface-ending-asc"));
            fnGet("Part-default-ending-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Question-ending-asc"));
            fnGet("Part-default-ending-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("QuestionWord-ending-asc"));
            fnGet("Part-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("end-Part-default"), fnGetElement("Part-default-ending-cont"));
            fnGet("Part-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Part-ending-asc"));
            fnGet("Part-ending").AddProduction(prod);

            if (parseType != ParseType.SimpleKey)
            {
                prod = CreateProduction(fnGetElement("list-separator"), fnGetElement("next-Part").Transform(GrammarParsingResult.AsNext));
                fnGet("more-Part").AddProduction(prod);
            }
            // A dash after a Part may lead to any anchored ending or to a TitlePreface ending,
            // both of which can fill field1.
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("anchored-ending"));
            fnGet("more-Part").AddProduction(prod);
            prod = CreateProduction(fnGetElement("range-separator"), fnGetElement("TitlePreface-ending"));
            fnGet("more-Part").AddProduction(prod);
            // The same null check applies to Part-cont, whose plain continuation also comes from
            // the parseType-aware overload.
            prod = CreateProduction(parseType, null, 0, null, fnGetElement("more-Part").AsOptional(GrammarParsingResult.Empty));
            if (prod != null)
                fnGet("Part-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Part-cont"));
            fnGet("Part-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("PartPreface-asc"));
            fnGet("Part-default-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-Y-separator"), fnGetElement("Question-asc"));
            fnGet("Part-default-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("QuestionWord-asc"));
            fnGet("Part-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("start-Part-default"), fnGetElement("Part-default-cont"));
            fnGet("Part-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Part-asc"));
            fnGet("Part-range").AddProduction(prod);

            // Title-default-ending-cont offers only descents into a TitlePreface or a Part after
            // X-YWord-separator. The Title word sets no field, so every Title form goes on to fill
            // field1.
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TitlePreface-ending-asc"));
            fnGet("Title-default-ending-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Part-ending-asc"));
            fnGet("Title-default-ending-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont"));
            fnGet("Title-ending-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-ending-asc"));
            fnGet("Title-ending").AddProduction(prod);

            // Title-default-cont likewise has only these two descents, so a Title word alone does
            // not form a Title range.
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("TitlePreface-asc"));
            fnGet("Title-default-cont").AddProduction(prod);
            prod = CreateProduction(fnGetElement("X-YWord-separator"), fnGetElement("Part-asc"));
            fnGet("Title-default-cont").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont"));
            fnGet("Title-asc").AddProduction(prod);

            prod = CreateProduction(fnGetElement("Title-asc"));
            fnGet("Title-range").AddProduction(prod);

            // detect takes the TitlePreface and Part ranges only through the parseType-aware
            // overload, with arguments 80 and 80, and adds each only when the overload returns
            // non-null.
            prod = CreateProduction(parseType, 80, 80, null, fnGetElement("TitlePreface-range"));
            if (prod != null)
                fnGet("detect").AddProduction(prod);

            prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Part-range"));
            if (prod != null)
                fnGet("detect").AddProduction(prod);

            // The external anchored range, the Title forms, is added to detect with no null check.
            // It is the one detect alternative that does not depend on the overload.
            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGet("detect").AddProduction(prod);

            // parse-none is an alias for detect.
            prod = CreateProduction(fnGetElement("detect"));
            fnGet("parse-none").AddProduction(prod);

            // parse-data-type accepts Title, TitlePreface and Part ranges. Each of these fills
            // start-field1 first.
            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGet("parse-data-type").AddProduction(prod);
            prod = CreateProduction(fnGetElement("TitlePreface-range"));
            fnGet("parse-data-type").AddProduction(prod);
            prod = CreateProduction(fnGetElement("Part-range"));
            fnGet("parse-data-type").AddProduction(prod);

            // Each parse-levelN-anchors includes the previous set plus one word-led range. Level 0
            // has Title and Part (field1), level 1 adds QuestionWord (field2), level 2 adds
            // ArticleWord (field3) and level 3 adds ArticlePartWord (field4).
            prod = CreateProduction(fnGetElement("external-anchored-range"));
            fnGet("parse-level0-anchors").AddProduction(prod);
            prod = CreateProduction(fnGetElement("Part-range"));
            fnGet("parse-level0-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGet("parse-level0").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level0-anchors"));
            fnGet("parse-level1-anchors").AddProduction(prod);
            prod = CreateProduction(fnGetElement("QuestionWord-range"));
            fnGet("parse-level1-anchors").AddProduction(prod);

            // Each parse-levelN also accepts bare ranges that start at fieldN: TitlePreface for
            // level 1; PartPreface and Question for level 2; QuestionPreface and Article for level
            // 3; and ArticlePart for level 5.
            prod = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGet("parse-level1").AddProduction(prod);
            prod = CreateProduction(fnGetElement("TitlePreface-range"));
            fnGet("parse-level1").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level1-anchors"));
            fnGet("parse-level2-anchors").AddProduction(prod);
            prod = CreateProduction(fnGetElement("ArticleWord-range"));
            fnGet("parse-level2-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGet("parse-level2").AddProduction(prod);
            prod = CreateProduction(fnGetElement("PartPreface-range"));
            fnGet("parse-level2").AddProduction(prod);
            prod = CreateProduction(fnGetElement("Question-range"));
            fnGet("parse-level2").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level2-anchors"));
            fnGet("parse-level3-anchors").AddProduction(prod);
            prod = CreateProduction(fnGetElement("ArticlePartWord-range"));
            fnGet("parse-level3-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGet("parse-level3").AddProduction(prod);
            prod = CreateProduction(fnGetElement("QuestionPreface-range"));
            fnGet("parse-level3").AddProduction(prod);
            prod = CreateProduction(fnGetElement("Article-range"));
            fnGet("parse-level3").AddProduction(prod);

            // Levels 4 and 5 add no new anchors, and level 4 adds no bare range, because the
            // field4 form, ArticlePartWord, is already an anchor from level 3.
            prod = CreateProduction(fnGetElement("parse-level3-anchors"));
            fnGet("parse-level4-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGet("parse-level4").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level4-anchors"));
            fnGet("parse-level5-anchors").AddProduction(prod);

            prod = CreateProduction(fnGetElement("parse-level5-anchors"));
            fnGet("parse-level5").AddProduction(prod);

            // Level 5 is the only level that accepts a bare ArticlePart range, whose arabic number
            // fills start-field5.
            prod = CreateProduction(fnGetElement("ArticlePart-range"));
            fnGet("parse-level5").AddProduction(prod);

            // The returned map holds the fixed elements, the tables and every name created on
            // first mention above.
            return dictElements;
        }
    }
}
