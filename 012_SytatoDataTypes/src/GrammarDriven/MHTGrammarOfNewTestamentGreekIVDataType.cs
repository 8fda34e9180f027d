/*
 * Defines a grammar-driven data type whose grammar reads references made of an optional title or
 * section word, a chapter number and a section number, plus ranges and comma- or
 * semicolon-separated lists of them. GenerateGrammar fills a dictionary of named elements: first
 * the base class's number, whitespace and table elements, then NonTerminals whose productions are
 * added by name, so a rule can name another before that rule is defined. Chapter numbers are
 * tagged start-field1/end-field1 and section numbers start-field2/end-field2, matching the names
 * StartHierarchy and EndHierarchy return. Named entry rules such as detect, parse-data-type and
 * parse-level0 to parse-level2 choose which forms are accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.DataTypes.Grammar;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
    using IElement = IProductionElement<string, GrammarParsingResult>;

    /// <summary>
    /// Grammar driven data type for a New Testament Greek grammar.
    /// </summary>
    public sealed class MHTGrammarOfNewTestamentGreekIVDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MHTGrammarOfNewTestamentGreekIVDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// The NonTerminals that appear in the start hierarchy of the AnchorIndex.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                // Field1 is the chapter level and field2 the section level, matching the AsField
                // tags applied to chapter and section numbers in GenerateGrammar.
                return new string[] { "start-field1", "start-field2" };
            }
        }

        /// <summary>
        /// The NonTerminals that appear in the end hierarchy of the AnchorIndex.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                // Same two levels as StartHierarchy, in the same order, matching the end-Chapter
                // and end-Section tags.
                return new string[] { "end-field1", "end-field2" };
            }
        }

        /// <summary>
        /// Creates and initializes the data type.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            MHTGrammarOfNewTestamentGreekIVDataType dataType = new MHTGrammarOfNewTestamentGreekIVDataType( strName );
            // The instance is returned only after Initialize has run on it.
            dataType.Initialize();
            return dataType;
        }

        /// <summary>
        /// Builds the grammar used to parse references.
        /// </summary>
        protected override Dictionary<string, IElement> GenerateGrammar( Culture culture, ParseType parseType )
        {
            // Maps every rule name to its element; this dictionary is the method's result.
            Dictionary<string, IElement> dictElements = new Dictionary<string, IElement>();

            // GetOrAddValue creates a NonTerminal the first time a name is seen and returns that
            // same instance afterwards, so a forward reference such as SectionWord-ending and its
            // later definition share one object.
            Func<string, IElement> fnGetElement = str =>
                dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );
            // The as-cast yields null for a name that was registered with an element that is not a
            // NonTerminal, so productions should only be added under names not preloaded below.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str =>
                fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;
            // Wraps the named element so it can match nothing and then contributes
            // GrammarParsingResult.Empty.
            Func<string, IElement> fnOptional = str =>
                fnGetElement( str ).AsOptional( GrammarParsingResult.Empty );
            // Calling this again for the same name adds another alternative production to that
            // NonTerminal rather than replacing the earlier one.
            Action<string, IElement[]> fnAddProduction = ( name, elements ) =>
                fnGetNonTerminal( name ).AddProduction( CreateProduction( elements ) );
            // The second delegate decides a match with Regex.IsMatch; the first builds the result,
            // taking NumericValue from int.Parse of the matched text.
            Func<string, Terminal<string, GrammarParsingResult>> fnDigits = pattern =>
                new Terminal<string, GrammarParsingResult>(
                    str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) },
                    str => Regex.IsMatch( str, pattern ) );

            // These primitive elements must be added before any rule names them, because
            // fnGetElement would otherwise create a NonTerminal under the same key and the later
            // Add would throw on the duplicate key.
            dictElements.Add( "ws", Whitespace );
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );
            // Reads a number with a thousands comma: one or two digits, a comma, then exactly
            // three digits.
            dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal =>
                nonTerminal.AddProduction( new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) )
                    {
                        // Index 1 is the comma, so only indexes 0 and 2 carry digits; for 12,345
                        // the value is 12 * 1000 + 345 = 12345 and Original is the three parts
                        // joined back as 12,345.
                        NumberStyle = NumberStyle.Arabic,
                        NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    },
                    new IElement[] { fnDigits( "[0-9]{1,2}" ), MatchString( ",", culture, parseType ), fnDigits( "[0-9]{3}" ) } ) ) ) );
            // Both tables come from ValuesFromTitleTable under the given culture and parse type,
            // with title and section as the table keys.
            dictElements.Add( "Title-table", ValuesFromTitleTable( culture, parseType, "Title-table", "title" ) );
            dictElements.Add( "SectionWord-table", ValuesFromTitleTable( culture, parseType, "SectionWord-table", "section" ) );

            // punctuation and separators
            fnAddProduction( "dash", new IElement[] { fnOptional( "ws" ), MatchRegex( "\\p{Pd}" ), fnOptional( "ws" ) } );
            // Unlike colon and period, the semicolon and comma separators require whitespace after
            // them; 1, 2 matches comma-ws but 1,2 does not.
            fnAddProduction( "semicolon-ws", new IElement[] { fnOptional( "ws" ), MatchString( ";", culture, parseType ), fnGetElement( "ws" ) } );
            fnAddProduction( "colon", new IElement[] { fnOptional( "ws" ), MatchString( ":", culture, parseType ), fnOptional( "ws" ) } );
            fnAddProduction( "period", new IElement[] { fnOptional( "ws" ), MatchString( ".", culture, parseType ), fnOptional( "ws" ) } );
            fnAddProduction( "comma-ws", new IElement[] { fnOptional( "ws" ), MatchString( ",", culture, parseType ), fnGetElement( "ws" ) } );
            // A rule that always succeeds, matching either whitespace or nothing.
            fnAddProduction( "optional-ws", new IElement[] { fnOptional( "ws" ) } );

            // fields
            fnAddProduction( "end-Section-default", new IElement[] { fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) } );
            // Section numbers accept only arabic digits, while chapters below also accept upper or
            // lower roman numerals.
            fnAddProduction( "start-Section-default", new IElement[] { fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) } );
            fnAddProduction( "SectionWord-default", new IElement[] { fnGetElement( "SectionWord-table" ) } );
            // Three alternatives tag the same end-field1 whatever the numeral style, so IV, iv and
            // 4 all fill the chapter field.
            fnAddProduction( "end-Chapter-default", new IElement[] { fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) } );
            fnAddProduction( "end-Chapter-default", new IElement[] { fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) } );
            fnAddProduction( "end-Chapter-default", new IElement[] { fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) } );
            fnAddProduction( "start-Chapter-default", new IElement[] { fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) } );
            fnAddProduction( "start-Chapter-default", new IElement[] { fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) } );
            fnAddProduction( "start-Chapter-default", new IElement[] { fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) } );
            fnAddProduction( "Title-default", new IElement[] { fnGetElement( "Title-table" ) } );

            // A list item may be introduced by either a semicolon or a comma, each followed by
            // whitespace.
            fnAddProduction( "list-separator", new IElement[] { fnGetElement( "semicolon-ws" ) } );
            fnAddProduction( "list-separator", new IElement[] { fnGetElement( "comma-ws" ) } );
            fnAddProduction( "range-separator", new IElement[] { fnGetElement( "dash" ) } );
            // Chapter and section may be joined by whitespace, a colon or a period, so 2 4, 2:4
            // and 2.4 all give chapter 2 and section 4.
            fnAddProduction( "X-Y-separator", new IElement[] { fnGetElement( "ws" ) } );
            fnAddProduction( "X-Y-separator", new IElement[] { fnGetElement( "colon" ) } );
            fnAddProduction( "X-Y-separator", new IElement[] { fnGetElement( "period" ) } );
            fnAddProduction( "Title-Y-separator", new IElement[] { fnGetElement( "ws" ) } );
            fnAddProduction( "Title-Y-separator", new IElement[] { fnGetElement( "comma-ws" ) } );
            fnAddProduction( "Title-Y-separator", new IElement[] { fnGetElement( "colon" ) } );
            fnAddProduction( "X-YWord-separator", new IElement[] { fnGetElement( "ws" ) } );
            fnAddProduction( "X-YWord-separator", new IElement[] { fnGetElement( "comma-ws" ) } );
            // After a section word, the following number may come directly or after whitespace.
            fnAddProduction( "XWord-Y-separator", new IElement[] { fnGetElement( "optional-ws" ) } );

            // anchors
            fnAddProduction( "internal-anchored-ending", new IElement[] { fnGetElement( "SectionWord-ending" ) } );
            fnAddProduction( "internal-anchored-range", new IElement[] { fnGetElement( "SectionWord-range" ) } );
            fnAddProduction( "external-anchored-ending", new IElement[] { fnGetElement( "Title-ending" ) } );
            fnAddProduction( "external-anchored-range", new IElement[] { fnGetElement( "Title-range" ) } );
            fnAddProduction( "anchored-ending", new IElement[] { fnGetElement( "internal-anchored-ending" ) } );
            fnAddProduction( "anchored-ending", new IElement[] { fnGetElement( "external-anchored-ending" ) } );
            fnAddProduction( "anchored-range", new IElement[] { fnGetElement( "internal-anchored-range" ) } );
            fnAddProduction( "anchored-range", new IElement[] { fnGetElement( "external-anchored-range" ) } );

            // sections
            fnAddProduction( "next-Section", new IElement[] { fnGetElement( "anchored-range" ) } );
            fnAddProduction( "next-Section", new IElement[] { fnGetElement( "Section-range" ) } );
            // List continuations are registered only when parseType is not None, so with None
            // these rules lack the list-separator alternative and lists are not joined.
            if ( parseType != ParseType.None )
                fnAddProduction( "more-Section-ending", new IElement[] { fnGetElement( "list-separator" ), fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext ) } );
            fnAddProduction( "more-Section-ending", new IElement[] { fnOptional( "undefined" ) } );
            fnAddProduction( "Section-ending-cont", new IElement[] { fnOptional( "more-Section-ending" ) } );
            fnAddProduction( "Section-default-ending-cont", new IElement[] { fnGetElement( "Section-ending-cont" ) } );
            // An ending may restate the chapter before its section, letting a range cross
            // chapters.
            fnAddProduction( "desc-from-Section-ending", new IElement[] { fnGetElement( "end-Chapter-default" ), fnGetElement( "X-Y-separator" ) } );
            fnAddProduction( "Section-ending-asc", new IElement[] { fnGetElement( "end-Section-default" ), fnGetElement( "Section-default-ending-cont" ) } );
            fnAddProduction( "Section-ending", new IElement[] { fnGetElement( "anchored-ending" ) } );
            // Tracing 2:4-5 through Section-range: start chapter 2, colon, start section 4, then
            // more-Section takes the dash and this rule without the optional chapter part, giving
            // end section 5.
            fnAddProduction( "Section-ending", new IElement[] { fnOptional( "desc-from-Section-ending" ), fnGetElement( "Section-ending-asc" ) } );
            if ( parseType != ParseType.None )
                fnAddProduction( "more-Section", new IElement[] { fnGetElement( "list-separator" ), fnGetElement( "next-Section" ).Transform( GrammarParsingResult.AsNext ) } );
            // After a range separator the ending may be a plain section ending or an anchored
            // ending led by a title or section word.
            fnAddProduction( "more-Section", new IElement[] { fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) } );
            fnAddProduction( "more-Section", new IElement[] { fnGetElement( "range-separator" ), fnGetElement( "Section-ending" ) } );
            fnAddProduction( "Section-cont", new IElement[] { fnOptional( "more-Section" ) } );
            fnAddProduction( "Section-default-cont", new IElement[] { fnGetElement( "Section-cont" ) } );
            fnAddProduction( "desc-from-Section", new IElement[] { fnGetElement( "start-Chapter-default" ), fnGetElement( "X-Y-separator" ) } );
            fnAddProduction( "Section-asc", new IElement[] { fnGetElement( "start-Section-default" ), fnGetElement( "Section-default-cont" ) } );
            // The chapter prefix is optional, so a bare number here is read as a start section.
            fnAddProduction( "Section-range", new IElement[] { fnOptional( "desc-from-Section" ), fnGetElement( "Section-asc" ) } );

            // section words
            fnAddProduction( "SectionWord-default-ending-cont", new IElement[] { fnGetElement( "XWord-Y-separator" ), fnGetElement( "Section-ending-asc" ) } );
            fnAddProduction( "desc-from-SectionWord-ending", new IElement[] { fnGetElement( "end-Chapter-default" ), fnGetElement( "X-YWord-separator" ) } );
            fnAddProduction( "SectionWord-ending-asc", new IElement[] { fnGetElement( "SectionWord-default" ), fnGetElement( "SectionWord-default-ending-cont" ) } );
            fnAddProduction( "SectionWord-ending", new IElement[] { fnOptional( "desc-from-SectionWord-ending" ), fnGetElement( "SectionWord-ending-asc" ) } );
            fnAddProduction( "SectionWord-default-cont", new IElement[] { fnGetElement( "XWord-Y-separator" ), fnGetElement( "Section-asc" ) } );
            fnAddProduction( "desc-from-SectionWord", new IElement[] { fnGetElement( "start-Chapter-default" ), fnGetElement( "X-YWord-separator" ) } );
            fnAddProduction( "SectionWord-asc", new IElement[] { fnGetElement( "SectionWord-default" ), fnGetElement( "SectionWord-default-cont" ) } );
            fnAddProduction( "SectionWord-range", new IElement[] { fnOptional( "desc-from-SectionWord" ), fnGetElement( "SectionWord-asc" ) } );

            // chapters
            fnAddProduction( "next-Chapter", new IElement[] { fnGetElement( "anchored-range" ) } );
            fnAddProduction( "next-Chapter", new IElement[] { fnGetElement( "Chapter-range" ) } );
            if ( parseType != ParseType.None )
                fnAddProduction( "more-Chapter-ending", new IElement[] { fnGetElement( "list-separator" ), fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) } );
            fnAddProduction( "more-Chapter-ending", new IElement[] { fnOptional( "undefined" ) } );
            fnAddProduction( "Chapter-ending-cont", new IElement[] { fnOptional( "more-Chapter-ending" ) } );
            fnAddProduction( "Chapter-default-ending-cont", new IElement[] { fnGetElement( "Chapter-ending-cont" ) } );
            // A chapter ending may be followed by a section, so 3:1 as an ending sets end-field1
            // to 3 and end-field2 to 1.
            fnAddProduction( "Chapter-default-ending-cont", new IElement[] { fnGetElement( "X-Y-separator" ), fnGetElement( "Section-ending-asc" ) } );
            fnAddProduction( "Chapter-default-ending-cont", new IElement[] { fnGetElement( "X-YWord-separator" ), fnGetElement( "SectionWord-ending-asc" ) } );
            fnAddProduction( "Chapter-ending-asc", new IElement[] { fnGetElement( "end-Chapter-default" ), fnGetElement( "Chapter-default-ending-cont" ) } );
            // Chapter endings do not take the optional leading prefix used by section endings,
            // because the chapter is the outermost numbered level.
            fnAddProduction( "Chapter-ending", new IElement[] { fnGetElement( "Chapter-ending-asc" ) } );
            if ( parseType != ParseType.None )
                fnAddProduction( "more-Chapter", new IElement[] { fnGetElement( "list-separator" ), fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) } );
            fnAddProduction( "more-Chapter", new IElement[] { fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) } );
            fnAddProduction( "more-Chapter", new IElement[] { fnGetElement( "range-separator" ), fnGetElement( "Chapter-ending" ) } );
            fnAddProduction( "Chapter-cont", new IElement[] { fnOptional( "more-Chapter" ) } );
            fnAddProduction( "Chapter-default-cont", new IElement[] { fnGetElement( "Chapter-cont" ) } );
            // Tracing 2:4-3:1: start chapter 2, then this alternative reads the colon and start
            // section 4, and more-Section reads the dash and a Section-ending with chapter 3 and
            // section 1.
            fnAddProduction( "Chapter-default-cont", new IElement[] { fnGetElement( "X-Y-separator" ), fnGetElement( "Section-asc" ) } );
            fnAddProduction( "Chapter-default-cont", new IElement[] { fnGetElement( "X-YWord-separator" ), fnGetElement( "SectionWord-asc" ) } );
            fnAddProduction( "Chapter-asc", new IElement[] { fnGetElement( "start-Chapter-default" ), fnGetElement( "Chapter-default-cont" ) } );
            fnAddProduction( "Chapter-range", new IElement[] { fnGetElement( "Chapter-asc" ) } );

            // titles
            fnAddProduction( "Title-default-ending-cont", new IElement[] { fnGetElement( "Title-Y-separator" ), fnGetElement( "Chapter-ending-asc" ) } );
            fnAddProduction( "Title-ending-asc", new IElement[] { fnGetElement( "Title-default" ), fnGetElement( "Title-default-ending-cont" ) } );
            fnAddProduction( "Title-ending", new IElement[] { fnGetElement( "Title-ending-asc" ) } );
            fnAddProduction( "Title-default-cont", new IElement[] { fnGetElement( "Title-Y-separator" ), fnGetElement( "Chapter-asc" ) } );
            fnAddProduction( "Title-asc", new IElement[] { fnGetElement( "Title-default" ), fnGetElement( "Title-default-cont" ) } );
            fnAddProduction( "Title-range", new IElement[] { fnGetElement( "Title-asc" ) } );

            // entry points
            Production<string, GrammarParsingResult> productionDetect = CreateProduction( parseType, 80, 80, null, new IElement[] { fnGetElement( "Chapter-range" ) } );
            if ( productionDetect != null )
                fnGetNonTerminal( "detect" ).AddProduction( productionDetect );
            // Title-led ranges are always added to detect, whatever CreateProduction returned.
            fnAddProduction( "detect", new IElement[] { fnGetElement( "external-anchored-range" ) } );
            // Parsing with no requested level falls back to the detect rules.
            fnAddProduction( "parse-none", new IElement[] { fnGetElement( "detect" ) } );
            // Accepts either a title-led range or a bare chapter range.
            fnAddProduction( "parse-data-type", new IElement[] { fnGetElement( "external-anchored-range" ) } );
            fnAddProduction( "parse-data-type", new IElement[] { fnGetElement( "Chapter-range" ) } );
            // The levels widen step by step: level0 accepts only title-led ranges, level1 adds
            // section-word ranges and bare chapter ranges, and level2 adds bare section ranges.
            fnAddProduction( "parse-level0-anchors", new IElement[] { fnGetElement( "external-anchored-range" ) } );
            fnAddProduction( "parse-level0", new IElement[] { fnGetElement( "parse-level0-anchors" ) } );
            // Each anchors rule includes the one below it, so anchored forms accepted at a lower
            // level stay accepted higher up.
            fnAddProduction( "parse-level1-anchors", new IElement[] { fnGetElement( "parse-level0-anchors" ) } );
            fnAddProduction( "parse-level1-anchors", new IElement[] { fnGetElement( "SectionWord-range" ) } );
            fnAddProduction( "parse-level1", new IElement[] { fnGetElement( "parse-level1-anchors" ) } );
            // Chapter-range is an alternative of parse-level1 itself, not of its anchors rule, so
            // level2 does not inherit bare chapter ranges.
            fnAddProduction( "parse-level1", new IElement[] { fnGetElement( "Chapter-range" ) } );
            fnAddProduction( "parse-level2-anchors", new IElement[] { fnGetElement( "parse-level1-anchors" ) } );
            fnAddProduction( "parse-level2", new IElement[] { fnGetElement( "parse-level2-anchors" ) } );
            // At level2 a bare number such as 5 is read as a start section rather than a chapter.
            fnAddProduction( "parse-level2", new IElement[] { fnGetElement( "Section-range" ) } );

            // The returned map holds the preloaded primitives and every NonTerminal created or
            // referenced while building the rules.
            return dictElements;
        }
    }
}
