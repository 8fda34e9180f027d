/*
 * Defines a grammar-driven data type that recognises references to numbered articles, written as a
 * bare number, as an article word plus number, or as a title followed by either, and combined into
 * ranges and lists. GenerateGrammar fills one dictionary that maps rule names to grammar elements
 * and returns it. That dictionary holds shared number and whitespace elements, two table-driven
 * word elements, and nonterminals created by name on first lookup. Because lookup creates the
 * nonterminal, a rule can refer to one whose productions are added further down. Start and end
 * numbers are tagged with the field names that StartHierarchy and EndHierarchy return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Provides the Thirty Nine Articles datatype.
    /// </summary>
    public sealed class ThirtyNineArticlesDataType : GrammarDrivenDataTypeBase
    {
        public ThirtyNineArticlesDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// Must match the name passed to AsField in start-Article-default, or the parsed start
        /// number is not found under this hierarchy; a new array is built on every read.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1" }; }
        }

        /// <summary>
        /// Must match the AsField name used in end-Article-default for the end of a range.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1" }; }
        }

        /// <summary>
        /// Calls Initialize before handing the instance out, so callers of Create get a ready data
        /// type, while calling the constructor directly leaves that step to them.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            ThirtyNineArticlesDataType dataType = new ThirtyNineArticlesDataType( strName );
            dataType.Initialize();
            return dataType;
        }

        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
        {
            // Serves both as the registry that fnGetElement looks names up in and as the method's
            // result.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

            // Returns the element already stored under the name, or stores and returns a new empty
            // NonTerminal of that name, so repeated lookups share one object.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                str => dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );

            // The as cast gives null for a name bound to an element that is not a NonTerminal, so
            // this helper is only used for rule names that are created lazily here.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                str => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

            // These fixed elements are added before the first fnGetElement call; Dictionary.Add
            // throws on a duplicate key, so a name created lazily first could not be added here
            // afterwards.
            dictElements.Add( "ws", Whitespace );
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );
            // One or two digits, a comma, then three digits. The value is first * 1000 + third;
            // for example "12", ",", "345" gives 12345, with Original concatenated to "12,345".
            dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With(
                nonTerminal => nonTerminal.AddProduction( new Production<string, GrammarParsingResult>(
                    list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) ) {
                        // Index 1 is the comma, so only indices 0 and 2 carry numeric values.
                        NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                    },
                    new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) {
                        NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str )
                    }, str => System.Text.RegularExpressions.Regex.IsMatch( str, "[0-9]{1,2}" ) ),
                    MatchString( ",", culture, parseType ),
                    new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) {
                        NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str )
                    }, str => System.Text.RegularExpressions.Regex.IsMatch( str, "[0-9]{3}" ) ) ) ) ) );

            // Both word elements come from tables, with the keys "title" and "article" selecting
            // which values are matched.
            dictElements.Add( "Title-table", ValuesFromTitleTable( culture, parseType, "Title-table", "title" ) );
            dictElements.Add( "ArticleWord-table", ValuesFromTitleTable( culture, parseType, "ArticleWord-table", "article" ) );

            // \p{Pd} is the Unicode dash punctuation category, so hyphen, en dash and em dash all
            // separate a range, with optional whitespace on either side.
            fnGetNonTerminal( "dash" ).AddProduction(
                CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchRegex( @"\p{Pd}" ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );

            // Whitespace before the semicolon is optional, but the whitespace after it is a
            // required element.
            fnGetNonTerminal( "semicolon-ws" ).AddProduction(
                CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ";", culture, parseType ), fnGetElement( "ws" ) ) );

            fnGetNonTerminal( "comma-ws" ).AddProduction(
                CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ",", culture, parseType ), fnGetElement( "ws" ) ) );


            // A range end may be upper roman, lower roman or arabic, and each form is tagged as
            // end-field1.
            fnGetNonTerminal( "end-Article-default" ).AddProduction(
                CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) ) );
            fnGetNonTerminal( "end-Article-default" ).AddProduction(
                CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) ) );
            fnGetNonTerminal( "end-Article-default" ).AddProduction(
                CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) ) );

            // The same three number forms, tagged as start-field1 for the first number of a
            // reference.
            fnGetNonTerminal( "start-Article-default" ).AddProduction(
                CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) ) );
            fnGetNonTerminal( "start-Article-default" ).AddProduction(
                CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) ) );
            fnGetNonTerminal( "start-Article-default" ).AddProduction(
                CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) ) );

            fnGetNonTerminal( "ArticleWord-default" ).AddProduction(
                CreateProduction( fnGetElement( "ArticleWord-table" ) ) );

            fnGetNonTerminal( "Title-default" ).AddProduction(
                CreateProduction( fnGetElement( "Title-table" ) ) );

            // List items may be separated by a semicolon or a comma.
            fnGetNonTerminal( "list-separator" ).AddProduction(
                CreateProduction( fnGetElement( "semicolon-ws" ) ) );
            fnGetNonTerminal( "list-separator" ).AddProduction(
                CreateProduction( fnGetElement( "comma-ws" ) ) );

            fnGetNonTerminal( "range-separator" ).AddProduction(
                CreateProduction( fnGetElement( "dash" ) ) );

            // Between a title and what follows, whitespace or a comma is allowed. Between an
            // article word and its number, XWord-Y-separator allows only whitespace.
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction(
                CreateProduction( fnGetElement( "ws" ) ) );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction(
                CreateProduction( fnGetElement( "comma-ws" ) ) );

            fnGetNonTerminal( "XWord-Y-separator" ).AddProduction(
                CreateProduction( fnGetElement( "ws" ) ) );

            // Internal anchors begin with the article word, and external anchors begin with a
            // title.
            fnGetNonTerminal( "internal-anchored-ending" ).AddProduction(
                CreateProduction( fnGetElement( "ArticleWord-ending" ) ) );

            fnGetNonTerminal( "internal-anchored-range" ).AddProduction(
                CreateProduction( fnGetElement( "ArticleWord-range" ) ) );

            fnGetNonTerminal( "external-anchored-ending" ).AddProduction(
                CreateProduction( fnGetElement( "Title-ending" ) ) );

            fnGetNonTerminal( "external-anchored-range" ).AddProduction(
                CreateProduction( fnGetElement( "Title-range" ) ) );

            fnGetNonTerminal( "anchored-ending" ).AddProduction(
                CreateProduction( fnGetElement( "internal-anchored-ending" ) ) );
            fnGetNonTerminal( "anchored-ending" ).AddProduction(
                CreateProduction( fnGetElement( "external-anchored-ending" ) ) );

            fnGetNonTerminal( "anchored-range" ).AddProduction(
                CreateProduction( fnGetElement( "internal-anchored-range" ) ) );
            fnGetNonTerminal( "anchored-range" ).AddProduction(
                CreateProduction( fnGetElement( "external-anchored-range" ) ) );

            // An item after a list separator may be anchored or a bare number.
            fnGetNonTerminal( "next-Article" ).AddProduction(
                CreateProduction( fnGetElement( "anchored-range" ) ) );
            fnGetNonTerminal( "next-Article" ).AddProduction(
                CreateProduction( fnGetElement( "Article-range" ) ) );

            // List continuation is added only when parseType is not None, so in that mode a
            // reference cannot run on into a list.
            if( parseType != ParseType.None )
            {
                // AsNext marks the following item as a further entry rather than part of the
                // current one.
                fnGetNonTerminal( "more-Article-ending" ).AddProduction(
                    CreateProduction(
                        fnGetElement( "list-separator" ),
                        fnGetElement( "next-Article" ).Transform( GrammarParsingResult.AsNext ) ) );
            }

            // No productions are added to "undefined" in this method; through AsOptional this
            // alternative stands for GrammarParsingResult.Empty.
            fnGetNonTerminal( "more-Article-ending" ).AddProduction(
                CreateProduction(
                    fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) ) );

            fnGetNonTerminal( "Article-ending-cont" ).AddProduction(
                CreateProduction( fnGetElement( "more-Article-ending" ).AsOptional( GrammarParsingResult.Empty ) ) );

            fnGetNonTerminal( "Article-default-ending-cont" ).AddProduction(
                CreateProduction( fnGetElement( "Article-ending-cont" ) ) );

            // An end number followed by an optional list continuation, so "3-5; 7" can carry on
            // after the 5.
            fnGetNonTerminal( "Article-ending-asc" ).AddProduction(
                CreateProduction( fnGetElement( "end-Article-default" ),
                     fnGetElement( "Article-default-ending-cont" ) ) );

            fnGetNonTerminal( "Article-ending" ).AddProduction(
                CreateProduction( fnGetElement( "Article-ending-asc" ) ) );

            if( parseType != ParseType.None )
            {
                fnGetNonTerminal( "more-Article" ).AddProduction(
                    CreateProduction(
                        fnGetElement( "list-separator" ),
                        fnGetElement( "next-Article" ).Transform( GrammarParsingResult.AsNext ) ) );
            }

            // After a dash, an anchored ending such as "Article 5" is listed before the
            // bare-number ending.
            fnGetNonTerminal( "more-Article" ).AddProduction(
                CreateProduction(
                    fnGetElement( "range-separator" ),
                    fnGetElement( "anchored-ending" ) ) );

            fnGetNonTerminal( "more-Article" ).AddProduction(
                CreateProduction(
                    fnGetElement( "range-separator" ),
                    fnGetElement( "Article-ending" ) ) );

            fnGetNonTerminal( "Article-cont" ).AddProduction(
                CreateProduction( fnGetElement( "more-Article" ).AsOptional( GrammarParsingResult.Empty ) ) );

            fnGetNonTerminal( "Article-default-cont" ).AddProduction(
                CreateProduction( fnGetElement( "Article-cont" ) ) );

            // Trace "3-5": start-Article-default tags 3 as start-field1, then more-Article takes
            // the dash. Article-ending tags 5 as end-field1, and Article-ending-cont is left
            // empty.
            fnGetNonTerminal( "Article-asc" ).AddProduction(
                CreateProduction( fnGetElement( "start-Article-default" ),
                    fnGetElement( "Article-default-cont" ) ) );

            fnGetNonTerminal( "Article-range" ).AddProduction(
                CreateProduction( fnGetElement( "Article-asc" ) ) );

            // The ending form needs the article word, whitespace, and then an end number with its
            // optional list continuation.
            fnGetNonTerminal( "ArticleWord-default-ending-cont" ).AddProduction(
                CreateProduction( fnGetElement( "XWord-Y-separator" ),
                    fnGetElement( "Article-ending-asc" ) ) );

            fnGetNonTerminal( "ArticleWord-ending-asc" ).AddProduction(
                CreateProduction( fnGetElement( "ArticleWord-default" ),
                     fnGetElement( "ArticleWord-default-ending-cont" ) ) );

            fnGetNonTerminal( "ArticleWord-ending" ).AddProduction(
                CreateProduction( fnGetElement( "ArticleWord-ending-asc" ) ) );

            // An article word, whitespace, and then a full Article-asc, so the word anchors only
            // the start number while the end may be bare or anchored.
            fnGetNonTerminal( "ArticleWord-default-cont" ).AddProduction(
                CreateProduction( fnGetElement( "XWord-Y-separator" ),
                    fnGetElement( "Article-asc" ) ) );

            fnGetNonTerminal( "ArticleWord-asc" ).AddProduction(
                CreateProduction(
                    fnGetElement( "ArticleWord-default" ),
                    fnGetElement( "ArticleWord-default-cont" ) ) );

            fnGetNonTerminal( "ArticleWord-range" ).AddProduction(
                CreateProduction( fnGetElement( "ArticleWord-asc" ) ) );

            // After a title, the end may be a bare number or an article word with a number.
            fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction(
                CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Article-ending-asc" ) ) );
            fnGetNonTerminal( "Title-default-ending-cont" ).AddProduction(
                CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "ArticleWord-ending-asc" ) ) );

            fnGetNonTerminal( "Title-ending-asc" ).AddProduction(
                CreateProduction( fnGetElement( "Title-default" ), fnGetElement( "Title-default-ending-cont" ) ) );

            fnGetNonTerminal( "Title-ending" ).AddProduction(
                CreateProduction( fnGetElement( "Title-ending-asc" ) ) );

            fnGetNonTerminal( "Title-default-cont" ).AddProduction(
                CreateProduction( fnGetElement( "X-YWord-separator" ),
                    fnGetElement( "Article-asc" ) ) );
            fnGetNonTerminal( "Title-default-cont" ).AddProduction(
                CreateProduction( fnGetElement( "X-YWord-separator" ),
                    fnGetElement( "ArticleWord-asc" ) ) );

            // A title, then a whitespace or comma separator, then a bare or article-word-led
            // start, as in a title followed by ", Article 4".
            fnGetNonTerminal( "Title-asc" ).AddProduction(
                CreateProduction( fnGetElement( "Title-default" ),
                    fnGetElement( "Title-default-cont" ) ) );

            fnGetNonTerminal( "Title-range" ).AddProduction(
                CreateProduction( fnGetElement( "Title-asc" ) ) );


            // This overload may return null, so its production is added to detect only when one is
            // produced.
            var production = CreateProduction(
                parseType, 80, 80, null,
                fnGetElement( "Article-range" ) );
            if( production != null ) fnGetNonTerminal( "detect" ).AddProduction( production );

            production = CreateProduction(
                parseType, 80, 80, null,
                fnGetElement( "ArticleWord-range" ) );
            if( production != null ) fnGetNonTerminal( "detect" ).AddProduction( production );

            // Title-led ranges are added to detect unconditionally, unlike the two forms above.
            fnGetNonTerminal( "detect" ).AddProduction(
                    CreateProduction(
                        fnGetElement( "external-anchored-range" )
                    ) );

            // With no parse type, parsing starts from detect.
            fnGetNonTerminal( "parse-none" ).AddProduction(
                CreateProduction( fnGetElement( "detect" ) ) );

            // All three entry forms are accepted: title-led, bare number, and article-word-led.
            fnGetNonTerminal( "parse-data-type" ).AddProduction(
                CreateProduction( fnGetElement( "external-anchored-range" ) ) );
            fnGetNonTerminal( "parse-data-type" ).AddProduction(
                CreateProduction( fnGetElement( "Article-range" ) ) );
            fnGetNonTerminal( "parse-data-type" ).AddProduction(
                CreateProduction( fnGetElement( "ArticleWord-range" ) ) );

            // Level 0 accepts only references with a title or article word in front, never a bare
            // number.
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction(
                CreateProduction( fnGetElement( "external-anchored-range" ) ) );
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction(
                CreateProduction( fnGetElement( "ArticleWord-range" ) ) );

            fnGetNonTerminal( "parse-level0" ).AddProduction(
                CreateProduction( fnGetElement( "parse-level0-anchors" ) ) );

            fnGetNonTerminal( "parse-level1-anchors" ).AddProduction(
                CreateProduction( fnGetElement( "parse-level0-anchors" ) ) );

            // Level 1 extends level 0 by also accepting a bare Article-range.
            fnGetNonTerminal( "parse-level1" ).AddProduction(
                CreateProduction( fnGetElement( "parse-level1-anchors" ) ) );
            fnGetNonTerminal( "parse-level1" ).AddProduction(
                CreateProduction( fnGetElement( "Article-range" ) ) );

            // The result also holds every nonterminal created by lookup above, including the entry
            // names that no other rule here refers to.
            return dictElements;
        }
    }
}
