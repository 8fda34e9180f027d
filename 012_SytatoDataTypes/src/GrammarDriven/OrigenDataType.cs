/*
 * Builds the grammar for a data type whose values go down from an author or work name through
 * Book, Chapter and Paragraph numbers. It also accepts ranges joined by a dash and, unless
 * parseType is Ranges, lists joined by commas or semicolons. GenerateGrammar fills one dictionary
 * of named elements: first the prebuilt numbers, tables and whitespace, then nonterminals that are
 * created on first mention and given their alternatives later. Matched values are tagged with the
 * field names that StartHierarchy and EndHierarchy return: start-field1..4 for the opening side
 * and end-field1..4 after a dash. The method ends with the entry rules detect, parse-none,
 * parse-data-type and parse-level0 to parse-level4.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// The class only supplies field names, a factory and the grammar; the parsing itself goes
    /// through GrammarDrivenDataTypeBase and the elements that GenerateGrammar returns.
    /// </summary>
    public sealed class OrigenDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Only passes the name to the base class; the grammar is not built here, and Create pairs
        /// construction with a call to Initialize.
        /// </summary>
        public OrigenDataType( string strName )
            : base( strName ) { }

        /// <summary>
        /// Opening-side field names, from the highest level down. In GenerateGrammar the Work and
        /// AmbiguousWork tables set start-field1, Book sets start-field2, Chapter start-field3 and
        /// Paragraph start-field4. A new array is returned on each get.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }

        /// <summary>
        /// Closing-side names in the same order: end-field1 from the work tables after a dash, then
        /// end-field2 Book, end-field3 Chapter and end-field4 Paragraph. The AsField calls in
        /// GenerateGrammar use these exact strings, so a rename has to be made in both places.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }

        /// <summary>
        /// Returns the new instance only after Initialize has run on it.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            OrigenDataType retVal = new OrigenDataType(strName);
            retVal.Initialize();
            return retVal;
        }

        #region GenerateGrammar
        /// <summary>
        /// Builds the grammar for one culture and parse type. culture and parseType flow into
        /// MatchString, into the title-table helpers and into the CreateProduction overload that
        /// takes parseType. parseType also decides whether list continuations are added at all.
        /// </summary>
        protected override System.Collections.Generic.Dictionary<string, Sytato.DataTypes.Grammar.IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Sytato.Globalization.Culture culture, ParseType parseType)
        {
            System.Collections.Generic.Dictionary<string, Sytato.DataTypes.Grammar.IProductionElement<string, GrammarParsingResult>> dictElements = new System.Collections.Generic.Dictionary<string, Sytato.DataTypes.Grammar.IProductionElement<string, GrammarParsingResult>>();
            // fnGetElement returns the element stored under a name, or stores and returns a new
            // empty NonTerminal with that name. This lets a rule mention a nonterminal before its
            // own productions exist: "Book-ending-asc" is used by the AmbiguousWork rules well
            // before its productions are added near the Book rules. The object is shared, so later
            // AddProduction calls reach every earlier reference.
            System.Func<string, Sytato.DataTypes.Grammar.IProductionElement<string, GrammarParsingResult>> fnGetElement = str => Sytato.Utility.DictionaryUtility.GetOrAddValue<string, Sytato.DataTypes.Grammar.IProductionElement<string, GrammarParsingResult>>(dictElements, str, () => new Sytato.DataTypes.Grammar.NonTerminal<string, GrammarParsingResult>(str));
            // The same lookup with an as cast, which yields null for a name whose stored element
            // is not a NonTerminal. Every AddProduction target below is a name first created
            // through fnGetElement, never one of the prebuilt elements.
            System.Func<string, Sytato.DataTypes.Grammar.NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as Sytato.DataTypes.Grammar.NonTerminal<string, GrammarParsingResult>;
            // Holds the result of the CreateProduction overload that takes parseType. That result
            // can be null, so each use is checked before it is added.
            Sytato.DataTypes.Grammar.Production<string, GrammarParsingResult> production;
            // The prebuilt elements must be added before any fnGetElement call with the same name.
            // Otherwise fnGetElement would already have stored a new nonterminal under it, and
            // Dictionary.Add throws on a duplicate key.
            dictElements.Add( "ws", Whitespace );
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );
            // long-arabic reads one or two digits, the culture-aware comma, then three digits.
            // Original is the three matched texts joined together, and NumericValue is first *
            // 1000 + third: "12,345" gives 12 * 1000 + 345 = 12345. list[1], the comma, adds
            // nothing to the value.
            dictElements.Add( "long-arabic", new Sytato.DataTypes.Grammar.NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal => {
                nonTerminal.AddProduction( new Sytato.DataTypes.Grammar.Production<string, GrammarParsingResult>( list => new GrammarParsingResult( System.Linq.Enumerable.Aggregate( list, "", ( str, result ) => str + result.Original ) ) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue }, new Sytato.DataTypes.Grammar.Terminal<string, GrammarParsingResult>[] { new Sytato.DataTypes.Grammar.Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => System.Text.RegularExpressions.Regex.IsMatch( str, "[0-9]{1,2}" ) ), MatchString( ",", culture, parseType ), new Sytato.DataTypes.Grammar.Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => System.Text.RegularExpressions.Regex.IsMatch( str, "[0-9]{3}" ) ) } ) );
            } ) );
            // The author and preface tables are built by ValuesFromTitleTable from just the
            // culture, parse type, element name and table name, with no extra list.
            dictElements.Add( "author-table", ValuesFromTitleTable( culture, parseType, "author-table", "author" ) );
            // Work and AmbiguousWork both draw on the "work" table and receive the identical list
            // of fourteen strings. One goes through ValuesFromTitleTable and the other through
            // SpecificValuesFromTitleTable.
            dictElements.Add( "work-table", ValuesFromTitleTable( culture, parseType, "work-table", "work", new string[] { "5", "6", "8", "9", "10", "11", "12", "13", "14", "15", "16", "17", "19", "21" } ) );
            dictElements.Add( "ambiguouswork-table", SpecificValuesFromTitleTable( culture, parseType, "ambiguouswork-table", "work", new string[] { "5", "6", "8", "9", "10", "11", "12", "13", "14", "15", "16", "17", "19", "21" } ) );
            dictElements.Add( "preface-table", ValuesFromTitleTable( culture, parseType, "preface-table", "preface" ) );
            // dash accepts any character in the Unicode dash-punctuation class \p{Pd}, with
            // optional whitespace on both sides. When the whitespace is absent, AsOptional
            // supplies GrammarParsingResult.Empty.
            fnGetNonTerminal( "dash" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchRegex( @"\p{Pd}" ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "period" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ".", culture, parseType ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "colon" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ":", culture, parseType ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
            // Unlike period and colon, semicolon-ws and comma-ws take the ws element after the
            // mark as a required part, not an optional one.
            fnGetNonTerminal( "semicolon-ws" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ";", culture, parseType ), fnGetElement( "ws" ) ) );
            fnGetNonTerminal( "comma-ws" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ",", culture, parseType ), fnGetElement( "ws" ) ) );
            // Each *-default rule wraps a number element in Transform(AsField(...)), so the match
            // is recorded under its field name. Paragraph accepts only arabic. Chapter accepts
            // upper-roman, lower-roman or arabic.
            fnGetNonTerminal( "end-Paragraph-default" ).AddProduction( CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field4" ) ) ) );
            fnGetNonTerminal( "start-Paragraph-default" ).AddProduction( CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field4" ) ) ) );
            fnGetNonTerminal( "end-Chapter-default" ).AddProduction( CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );
            fnGetNonTerminal( "end-Chapter-default" ).AddProduction( CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );
            fnGetNonTerminal( "end-Chapter-default" ).AddProduction( CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) ) );
            fnGetNonTerminal( "start-Chapter-default" ).AddProduction( CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );
            fnGetNonTerminal( "start-Chapter-default" ).AddProduction( CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );
            fnGetNonTerminal( "start-Chapter-default" ).AddProduction( CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) ) );
            // Book accepts the same three number forms as Chapter plus an entry from the preface
            // table, on both the start and end side.
            fnGetNonTerminal( "end-Book-default" ).AddProduction( CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );
            fnGetNonTerminal( "end-Book-default" ).AddProduction( CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );
            fnGetNonTerminal( "end-Book-default" ).AddProduction( CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );
            fnGetNonTerminal( "end-Book-default" ).AddProduction( CreateProduction( fnGetElement( "preface-table" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) ) );
            fnGetNonTerminal( "start-Book-default" ).AddProduction( CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );
            fnGetNonTerminal( "start-Book-default" ).AddProduction( CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );
            fnGetNonTerminal( "start-Book-default" ).AddProduction( CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );
            fnGetNonTerminal( "start-Book-default" ).AddProduction( CreateProduction( fnGetElement( "preface-table" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) ) );
            // AmbiguousWork and Work both fill field1 from their tables. Author-default wraps the
            // author table with no AsField tag.
            fnGetNonTerminal( "end-AmbiguousWork-default" ).AddProduction( CreateProduction( fnGetElement( "ambiguouswork-table" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) ) );
            fnGetNonTerminal( "start-AmbiguousWork-default" ).AddProduction( CreateProduction( fnGetElement( "ambiguouswork-table" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) ) );
            fnGetNonTerminal( "end-Work-default" ).AddProduction( CreateProduction( fnGetElement( "work-table" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) ) );
            fnGetNonTerminal( "start-Work-default" ).AddProduction( CreateProduction( fnGetElement( "work-table" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) ) );
            fnGetNonTerminal( "Author-default" ).AddProduction( CreateProduction( fnGetElement( "author-table" ) ) );
            // list-separator splits list items, and range-separator is the dash. X-Y-separator
            // steps down between numeric levels and allows whitespace, comma, colon or period.
            // X-YWord-separator follows an author or work name and allows only whitespace or
            // comma.
            fnGetNonTerminal( "list-separator" ).AddProduction( CreateProduction( fnGetElement( "semicolon-ws" ) ) );
            fnGetNonTerminal( "list-separator" ).AddProduction( CreateProduction( fnGetElement( "comma-ws" ) ) );
            fnGetNonTerminal( "range-separator" ).AddProduction( CreateProduction( fnGetElement( "dash" ) ) );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "ws" ) ) );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "comma-ws" ) ) );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "colon" ) ) );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( CreateProduction( fnGetElement( "period" ) ) );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( CreateProduction( fnGetElement( "ws" ) ) );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( CreateProduction( fnGetElement( "comma-ws" ) ) );
            // Anchored rules are the ones that start from a name. Internal means an ambiguous
            // work; external means a work or an author. anchored-range opens a reference, and
            // anchored-ending closes one after a dash.
            fnGetNonTerminal( "internal-anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "AmbiguousWork-ending" ) ) );
            fnGetNonTerminal( "internal-anchored-range" ).AddProduction( CreateProduction( fnGetElement( "AmbiguousWork-range" ) ) );
            fnGetNonTerminal( "external-anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "Work-ending" ) ) );
            fnGetNonTerminal( "external-anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "Author-ending" ) ) );
            fnGetNonTerminal( "external-anchored-range" ).AddProduction( CreateProduction( fnGetElement( "Work-range" ) ) );
            fnGetNonTerminal( "external-anchored-range" ).AddProduction( CreateProduction( fnGetElement( "Author-range" ) ) );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "internal-anchored-ending" ) ) );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-ending" ) ) );
            fnGetNonTerminal( "anchored-range" ).AddProduction( CreateProduction( fnGetElement( "internal-anchored-range" ) ) );
            fnGetNonTerminal( "anchored-range" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
            // After a list separator in an ambiguous-work chain, the next item can only be another
            // anchored range, not a bare book number.
            fnGetNonTerminal( "next-AmbiguousWork" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
            // When parseType is Ranges, the alternative of list-separator plus an AsNext-tagged
            // next item is left out, so only the dash alternatives remain. The same test guards
            // every more-* rule below.
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-AmbiguousWork-ending" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-AmbiguousWork" ).Transform( GrammarParsingResult.AsNext ) ) );
            fnGetNonTerminal( "more-AmbiguousWork-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) ) );
            // If the parseType overload returns null, AmbiguousWork-ending-cont gets no production
            // from this step, and the AmbiguousWork-default-ending-cont alternative that uses it
            // can match nothing.
            production = CreateProduction( parseType, null, 0, null, fnGetElement( "more-AmbiguousWork-ending" ).AsOptional( GrammarParsingResult.Empty ) );
            if ( production != null )
                fnGetNonTerminal( "AmbiguousWork-ending-cont" ).AddProduction( production );
            // After the closing work name, the ending either stops through
            // AmbiguousWork-ending-cont or drops through X-YWord-separator into Book-ending-asc.
            // That lets the end of a range give a work followed by book, chapter and paragraph.
            fnGetNonTerminal( "AmbiguousWork-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "AmbiguousWork-ending-cont" ) ) );
            fnGetNonTerminal( "AmbiguousWork-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Book-ending-asc" ) ) );
            // Each *-asc rule reads its own level's value and then either continues at that level
            // or descends through a separator into the next lower *-asc rule. For example,
            // AmbiguousWork-asc can read start-AmbiguousWork-default, X-YWord-separator,
            // start-Book-default, X-Y-separator, start-Chapter-default, and then end in
            // Chapter-cont.
            fnGetNonTerminal( "AmbiguousWork-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "end-AmbiguousWork-default" ), fnGetElement( "AmbiguousWork-default-ending-cont" ) ) );
            fnGetNonTerminal( "AmbiguousWork-ending" ).AddProduction( CreateProduction( fnGetElement( "AmbiguousWork-ending-asc" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-AmbiguousWork" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-AmbiguousWork" ).Transform( GrammarParsingResult.AsNext ) ) );
            // At this level a dash must be followed by an anchored ending; a dash straight to a
            // bare book number is not offered.
            fnGetNonTerminal( "more-AmbiguousWork" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) ) );
            production = CreateProduction( parseType, null, 0, null, fnGetElement( "more-AmbiguousWork" ).AsOptional( GrammarParsingResult.Empty ) );
            if ( production != null )
                fnGetNonTerminal( "AmbiguousWork-cont" ).AddProduction( production );
            fnGetNonTerminal( "AmbiguousWork-default-cont" ).AddProduction( CreateProduction( fnGetElement( "AmbiguousWork-cont" ) ) );
            fnGetNonTerminal( "AmbiguousWork-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Book-asc" ) ) );
            fnGetNonTerminal( "AmbiguousWork-asc" ).AddProduction( CreateProduction( fnGetElement( "start-AmbiguousWork-default" ), fnGetElement( "AmbiguousWork-default-cont" ) ) );
            fnGetNonTerminal( "AmbiguousWork-range" ).AddProduction( CreateProduction( fnGetElement( "AmbiguousWork-asc" ) ) );
            // A Paragraph list item may be a new anchored range or another Paragraph-range. Since
            // Paragraph-range may restate chapter and book, an item after a separator can climb
            // back up the hierarchy.
            fnGetNonTerminal( "next-Paragraph" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
            fnGetNonTerminal( "next-Paragraph" ).AddProduction( CreateProduction( fnGetElement( "Paragraph-range" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-Paragraph-ending" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Paragraph" ).Transform( GrammarParsingResult.AsNext ) ) );
            fnGetNonTerminal( "more-Paragraph-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) ) );
            // Unlike the AmbiguousWork and Work cont rules, the Paragraph, Chapter and Book cont
            // rules use the plain CreateProduction, so they are present whatever parseType is.
            fnGetNonTerminal( "Paragraph-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Paragraph-ending" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Paragraph-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "Paragraph-ending-cont" ) ) );
            // Optional prefix of higher levels in front of a closing paragraph: first an optional
            // end-Book plus separator (desc-from-Chapter-ending), then end-Chapter and an
            // X-Y-separator. With it, a closing side can be end-field3 followed by end-field4, not
            // only a lone paragraph number.
            fnGetNonTerminal( "desc-from-Paragraph-ending" ).AddProduction( CreateProduction( fnGetElement( "desc-from-Chapter-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "end-Chapter-default" ), fnGetElement( "X-Y-separator" ) ) );
            fnGetNonTerminal( "Paragraph-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "end-Paragraph-default" ), fnGetElement( "Paragraph-default-ending-cont" ) ) );
            // After a dash, a paragraph range may close with a completely new work or author
            // reference instead of a paragraph number.
            fnGetNonTerminal( "Paragraph-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );
            fnGetNonTerminal( "Paragraph-ending" ).AddProduction( CreateProduction( fnGetElement( "desc-from-Paragraph-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "Paragraph-ending-asc" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-Paragraph" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Paragraph" ).Transform( GrammarParsingResult.AsNext ) ) );
            // Both dash alternatives sit beside the list alternative. Either the dash leads to an
            // anchored reference, or it leads to a paragraph ending that may itself repeat chapter
            // and book.
            fnGetNonTerminal( "more-Paragraph" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) ) );
            fnGetNonTerminal( "more-Paragraph" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Paragraph-ending" ) ) );
            fnGetNonTerminal( "Paragraph-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Paragraph" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Paragraph-default-cont" ).AddProduction( CreateProduction( fnGetElement( "Paragraph-cont" ) ) );
            // desc-from-Paragraph is an optional desc-from-Chapter (start-Book and separator)
            // followed by start-Chapter and a separator. So Paragraph-range reads
            // book-chapter-paragraph, chapter-paragraph or a lone paragraph, tagged start-field2,
            // start-field3 and start-field4.
            fnGetNonTerminal( "desc-from-Paragraph" ).AddProduction( CreateProduction( fnGetElement( "desc-from-Chapter" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "start-Chapter-default" ), fnGetElement( "X-Y-separator" ) ) );
            fnGetNonTerminal( "Paragraph-asc" ).AddProduction( CreateProduction( fnGetElement( "start-Paragraph-default" ), fnGetElement( "Paragraph-default-cont" ) ) );
            fnGetNonTerminal( "Paragraph-range" ).AddProduction( CreateProduction( fnGetElement( "desc-from-Paragraph" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "Paragraph-asc" ) ) );
            // The Chapter rules mirror the Paragraph rules. Chapter-default-ending-cont and
            // Chapter-default-cont also offer a step down through X-Y-separator into the paragraph
            // *-asc rules.
            fnGetNonTerminal( "next-Chapter" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
            fnGetNonTerminal( "next-Chapter" ).AddProduction( CreateProduction( fnGetElement( "Chapter-range" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-Chapter-ending" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) ) );
            fnGetNonTerminal( "more-Chapter-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Chapter-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Chapter-ending" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Chapter-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "Chapter-ending-cont" ) ) );
            fnGetNonTerminal( "Chapter-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Paragraph-ending-asc" ) ) );
            fnGetNonTerminal( "desc-from-Chapter-ending" ).AddProduction( CreateProduction( fnGetElement( "end-Book-default" ), fnGetElement( "X-Y-separator" ) ) );
            fnGetNonTerminal( "Chapter-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "end-Chapter-default" ), fnGetElement( "Chapter-default-ending-cont" ) ) );
            // Chapter-ending has three alternatives. It can be an anchored ending, or end-Chapter
            // followed by an optional more-Chapter-ending, which may continue a list. It can also
            // be a closing book plus separator and then Chapter-ending-asc, which may go on into a
            // paragraph.
            fnGetNonTerminal( "Chapter-ending" ).AddProduction( CreateProduction( fnGetElement( "anchored-ending" ) ) );
            fnGetNonTerminal( "Chapter-ending" ).AddProduction( CreateProduction( fnGetElement( "end-Chapter-default" ), fnGetElement( "more-Chapter-ending" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Chapter-ending" ).AddProduction( CreateProduction( fnGetElement( "desc-from-Chapter-ending" ), fnGetElement( "Chapter-ending-asc" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-Chapter" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) ) );
            fnGetNonTerminal( "more-Chapter" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) ) );
            fnGetNonTerminal( "more-Chapter" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Chapter-ending" ) ) );
            fnGetNonTerminal( "Chapter-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Chapter" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Chapter-default-cont" ).AddProduction( CreateProduction( fnGetElement( "Chapter-cont" ) ) );
            fnGetNonTerminal( "Chapter-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Paragraph-asc" ) ) );
            fnGetNonTerminal( "desc-from-Chapter" ).AddProduction( CreateProduction( fnGetElement( "start-Book-default" ), fnGetElement( "X-Y-separator" ) ) );
            fnGetNonTerminal( "Chapter-asc" ).AddProduction( CreateProduction( fnGetElement( "start-Chapter-default" ), fnGetElement( "Chapter-default-cont" ) ) );
            // Chapter-range is either a lone start chapter with an optional more-Chapter, or a
            // book prefix followed by Chapter-asc. The first path never descends to a paragraph,
            // so a bare chapter-paragraph pair is matched only by Paragraph-range.
            fnGetNonTerminal( "Chapter-range" ).AddProduction( CreateProduction( fnGetElement( "start-Chapter-default" ), fnGetElement( "more-Chapter" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Chapter-range" ).AddProduction( CreateProduction( fnGetElement( "desc-from-Chapter" ), fnGetElement( "Chapter-asc" ) ) );
            // The Book rules follow the same pattern but have no desc-from prefix, because Book is
            // the top numeric level. A dash after a book may lead to an anchored ending or to
            // Book-ending, which is only Book-ending-asc.
            fnGetNonTerminal( "next-Book" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
            fnGetNonTerminal( "next-Book" ).AddProduction( CreateProduction( fnGetElement( "Book-range" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-Book-ending" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Book" ).Transform( GrammarParsingResult.AsNext ) ) );
            fnGetNonTerminal( "more-Book-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Book-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Book-ending" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Book-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "Book-ending-cont" ) ) );
            fnGetNonTerminal( "Book-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Chapter-ending-asc" ) ) );
            fnGetNonTerminal( "Book-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "end-Book-default" ), fnGetElement( "Book-default-ending-cont" ) ) );
            fnGetNonTerminal( "Book-ending" ).AddProduction( CreateProduction( fnGetElement( "Book-ending-asc" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-Book" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Book" ).Transform( GrammarParsingResult.AsNext ) ) );
            fnGetNonTerminal( "more-Book" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) ) );
            fnGetNonTerminal( "more-Book" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Book-ending" ) ) );
            fnGetNonTerminal( "Book-cont" ).AddProduction( CreateProduction( fnGetElement( "more-Book" ).AsOptional( GrammarParsingResult.Empty ) ) );
            fnGetNonTerminal( "Book-default-cont" ).AddProduction( CreateProduction( fnGetElement( "Book-cont" ) ) );
            fnGetNonTerminal( "Book-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Chapter-asc" ) ) );
            fnGetNonTerminal( "Book-asc" ).AddProduction( CreateProduction( fnGetElement( "start-Book-default" ), fnGetElement( "Book-default-cont" ) ) );
            fnGetNonTerminal( "Book-range" ).AddProduction( CreateProduction( fnGetElement( "Book-asc" ) ) );
            // For Work, the next list item and the text after a dash must both be anchored.
            // Descent into books goes through X-YWord-separator. Work-ending-cont and Work-cont
            // come from the parseType overload and are added only when it returns a production.
            fnGetNonTerminal( "next-Work" ).AddProduction( CreateProduction( fnGetElement( "anchored-range" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-Work-ending" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Work" ).Transform( GrammarParsingResult.AsNext ) ) );
            fnGetNonTerminal( "more-Work-ending" ).AddProduction( CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) ) );
            production = CreateProduction( parseType, null, 0, null, fnGetElement( "more-Work-ending" ).AsOptional( GrammarParsingResult.Empty ) );
            if ( production != null )
                fnGetNonTerminal( "Work-ending-cont" ).AddProduction( production );
            fnGetNonTerminal( "Work-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "Work-ending-cont" ) ) );
            fnGetNonTerminal( "Work-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Book-ending-asc" ) ) );
            fnGetNonTerminal( "Work-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "end-Work-default" ), fnGetElement( "Work-default-ending-cont" ) ) );
            fnGetNonTerminal( "Work-ending" ).AddProduction( CreateProduction( fnGetElement( "Work-ending-asc" ) ) );
            if ( ParseType.Ranges != parseType )
                fnGetNonTerminal( "more-Work" ).AddProduction( CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Work" ).Transform( GrammarParsingResult.AsNext ) ) );
            fnGetNonTerminal( "more-Work" ).AddProduction( CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) ) );
            production = CreateProduction( parseType, null, 0, null, fnGetElement( "more-Work" ).AsOptional( GrammarParsingResult.Empty ) );
            if ( production != null )
                fnGetNonTerminal( "Work-cont" ).AddProduction( production );
            fnGetNonTerminal( "Work-default-cont" ).AddProduction( CreateProduction( fnGetElement( "Work-cont" ) ) );
            fnGetNonTerminal( "Work-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Book-asc" ) ) );
            fnGetNonTerminal( "Work-asc" ).AddProduction( CreateProduction( fnGetElement( "start-Work-default" ), fnGetElement( "Work-default-cont" ) ) );
            fnGetNonTerminal( "Work-range" ).AddProduction( CreateProduction( fnGetElement( "Work-asc" ) ) );
            // In the rules built here an author always needs a work after it. Both
            // Author-default-cont and Author-default-ending-cont require X-YWord-separator
            // followed by an AmbiguousWork or Work *-asc rule, so an author name alone forms no
            // Author-range.
            fnGetNonTerminal( "Author-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "AmbiguousWork-ending-asc" ) ) );
            fnGetNonTerminal( "Author-default-ending-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Work-ending-asc" ) ) );
            fnGetNonTerminal( "Author-ending-asc" ).AddProduction( CreateProduction( fnGetElement( "Author-default" ), fnGetElement( "Author-default-ending-cont" ) ) );
            fnGetNonTerminal( "Author-ending" ).AddProduction( CreateProduction( fnGetElement( "Author-ending-asc" ) ) );
            fnGetNonTerminal( "Author-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "AmbiguousWork-asc" ) ) );
            fnGetNonTerminal( "Author-default-cont" ).AddProduction( CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Work-asc" ) ) );
            fnGetNonTerminal( "Author-asc" ).AddProduction( CreateProduction( fnGetElement( "Author-default" ), fnGetElement( "Author-default-cont" ) ) );
            fnGetNonTerminal( "Author-range" ).AddProduction( CreateProduction( fnGetElement( "Author-asc" ) ) );
            // detect gets the AmbiguousWork-range alternative, built through the overload with the
            // extra 80, 80 arguments, only if that overload returns a production. The
            // external-anchored-range alternative is always added, and parse-none simply delegates
            // to detect.
            production = CreateProduction( parseType, 80, 80, null, fnGetElement( "AmbiguousWork-range" ) );
            if ( production != null )
                fnGetNonTerminal( "detect" ).AddProduction( production );
            fnGetNonTerminal( "detect" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
            fnGetNonTerminal( "parse-none" ).AddProduction( CreateProduction( fnGetElement( "detect" ) ) );
            // parse-data-type and parse-level0-anchors offer the same two alternatives: an
            // anchored work or author range, or an ambiguous-work range.
            fnGetNonTerminal( "parse-data-type" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
            fnGetNonTerminal( "parse-data-type" ).AddProduction( CreateProduction( fnGetElement( "AmbiguousWork-range" ) ) );
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( CreateProduction( fnGetElement( "external-anchored-range" ) ) );
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( CreateProduction( fnGetElement( "AmbiguousWork-range" ) ) );
            // Each parse-levelN-anchors rule wraps the previous level's anchors, so all of them
            // reduce to the level-0 anchors. parse-level0 and parse-level1 accept only anchored
            // forms. parse-level2, 3 and 4 each add one bare form: Book-range, Chapter-range or
            // Paragraph-range in turn.
            fnGetNonTerminal( "parse-level0" ).AddProduction( CreateProduction( fnGetElement( "parse-level0-anchors" ) ) );
            fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level0-anchors" ) ) );
            fnGetNonTerminal( "parse-level1" ).AddProduction( CreateProduction( fnGetElement( "parse-level1-anchors" ) ) );
            fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level1-anchors" ) ) );
            fnGetNonTerminal( "parse-level2" ).AddProduction( CreateProduction( fnGetElement( "parse-level2-anchors" ) ) );
            fnGetNonTerminal( "parse-level2" ).AddProduction( CreateProduction( fnGetElement( "Book-range" ) ) );
            fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level2-anchors" ) ) );
            fnGetNonTerminal( "parse-level3" ).AddProduction( CreateProduction( fnGetElement( "parse-level3-anchors" ) ) );
            fnGetNonTerminal( "parse-level3" ).AddProduction( CreateProduction( fnGetElement( "Chapter-range" ) ) );
            fnGetNonTerminal( "parse-level4-anchors" ).AddProduction( CreateProduction( fnGetElement( "parse-level3-anchors" ) ) );
            fnGetNonTerminal( "parse-level4" ).AddProduction( CreateProduction( fnGetElement( "parse-level4-anchors" ) ) );
            fnGetNonTerminal( "parse-level4" ).AddProduction( CreateProduction( fnGetElement( "Paragraph-range" ) ) );

            // The returned dictionary holds the prebuilt elements and every nonterminal named in
            // this method, keyed by name.
            return dictElements;
        }
        #endregion
    }
}
