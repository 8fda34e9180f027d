/*
 * Builds a grammar for citations arranged as author, work, book and chapter. Each level's number
 * or name is written into start-field1..3 or end-field1..3, so a parse result records where a
 * reference begins and where it ends. GenerateGrammar fills one dictionary keyed by element name.
 * Elements are fetched by name through a helper that creates an empty NonTerminal on first use, so
 * a rule can refer to a name whose productions are added later. Fixed terminals and tables are
 * registered first, then punctuation and numbering, then continuations from chapter up to author,
 * and last the parse-* entry points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Sytato.DataTypes.Grammar;
using Sytato.DataTypes;
using Sytato.Globalization;
using System.Text.RegularExpressions;
using Sytato.Utility.With;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
   public sealed class PaulinusDataType : GrammarDrivenDataTypeBase
   {
      public PaulinusDataType( string strName ) : base( strName ) { }

      /// <summary>
      /// Field names from outermost to innermost. field1 holds the work, field2 the book number and
      /// field3 the chapter number, as the Transform calls in GenerateGrammar assign them. A new
      /// array is built on every read.
      /// </summary>
      protected override string[] StartHierarchy
      {
         get { return new[] { "start-field1", "start-field2", "start-field3" }; }
      }

      /// <summary>
      /// Counterpart of StartHierarchy for the end of a range. The productions below fill
      /// end-field2 only from book endings and end-field3 only from chapter endings, pairing each
      /// index here with the same index in StartHierarchy.
      /// </summary>
      protected override string[] EndHierarchy
      {
         get { return new[] { "end-field1", "end-field2", "end-field3" }; }
      }

      /// <summary>
      /// Constructs the type and runs Initialize before returning it, so a caller going through
      /// this factory gets an initialized instance.
      /// </summary>
      public static DataType Create( DataTypeManager dtm, string strName )
      {
         PaulinusDataType dtResult = new PaulinusDataType( strName );
         dtResult.Initialize();
         return dtResult;
      }

      /// <summary>
      /// Builds and returns the whole element table for one culture and parse type. The separators
      /// made with MatchString depend on both arguments, and parseType also decides whether list
      /// continuations are added.
      /// </summary>
      protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar( Culture culture, ParseType parseType )
      {
         // Every terminal, table and nonterminal lives here under its name; the returned
         // dictionary is the entire grammar.
         Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

         // Looks a name up in dictElements and, when it is absent, stores a new empty NonTerminal
         // under it, so every later request for that name returns the same object. This is what
         // lets next-Chapter mention Chapter-range before Chapter-range has any productions.
         Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue( str, () => new NonTerminal<string, GrammarParsingResult>( str ) );
         // Same lookup, cast with as. For a name already bound to something other than a
         // NonTerminal this yields null, and the AddProduction call that follows would throw
         // NullReferenceException. It is only applied to names the grammar builds itself.
         Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

         // The fixed elements go in with Add before any fnGetElement call. Add throws on a
         // duplicate key, so if a placeholder named ws had already been created by fnGetElement,
         // this registration would fail.
         dictElements.Add( "ws", Whitespace );

         dictElements.Add( "upper-roman", UpperRomanNumber );
         dictElements.Add( "lower-roman", LowerRomanNumber );
         dictElements.Add( "arabic", ArabicNumber );
         dictElements.Add( "upper-letter", UpperLetterNumber );
         dictElements.Add( "lower-letter", LowerLetterNumber );

         // long-arabic reads a number with a thousands comma: a part tested against one or two
         // digits, a comma matched for the culture and parse type, then a part tested against
         // three digits.
         dictElements.Add( "long-arabic",
            new NonTerminal<string, GrammarParsingResult>( "long-arabic" )
               .With( nonTerminal =>
               {
                  // The value is first * 1000 + third, and Original is the concatenation of all
                  // three pieces. For example, "12,345" gives Original "12,345" and NumericValue
                  // 12 * 1000 + 345 = 12345.
                  nonTerminal.AddProduction( new Production<string, GrammarParsingResult>(
                     list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) ) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue },
                     new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{1,2}" ) ),
                     MatchString( ",", culture, parseType ),
                     new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{3}" ) )
                  ) );
               } )
         );

         // Author and work names come from title tables rather than from patterns. Work-table
         // results become start-field1 or end-field1 below, while author-table results are given
         // no field.
         dictElements.Add( "author-table", ValuesFromTitleTable( culture, parseType, "author-table", "author" ) );
         dictElements.Add( "work-table", ValuesFromTitleTable( culture, parseType, "work-table", "work" ) );

         // Reused holder for each production before it is attached to its nonterminal.
         Production<string, GrammarParsingResult> production;

         // punctuation and whitespace
         fnGetNonTerminal( "dash" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchRegex( @"\p{Pd}" ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
         // Like dash, which accepts any Unicode dash punctuation (\p{Pd}), period and colon allow
         // optional whitespace on either side of the mark.
         fnGetNonTerminal( "period" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ".", culture, parseType ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
         fnGetNonTerminal( "colon" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ":", culture, parseType ), fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ) ) );
         // Unlike the marks above, the semicolon and comma forms require a ws element after the
         // mark rather than an optional one.
         fnGetNonTerminal( "semicolon-ws" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ";", culture, parseType ), fnGetElement( "ws" ) ) );
         fnGetNonTerminal( "comma-ws" ).AddProduction( CreateProduction( fnGetElement( "ws" ).AsOptional( GrammarParsingResult.Empty ), MatchString( ",", culture, parseType ), fnGetElement( "ws" ) ) );

         // numbering ends
         production = CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
         // Chapter numbers, in upper Roman, lower Roman or Arabic form, are tagged as field3, the
         // innermost level. The end- variants mark the end of a range and the start- variants its
         // start.
         fnGetNonTerminal( "end-Chapter-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
         fnGetNonTerminal( "end-Chapter-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field3" ) ) );
         fnGetNonTerminal( "end-Chapter-default" ).AddProduction( production );


         // numbering starts
         production = CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
         fnGetNonTerminal( "start-Chapter-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
         fnGetNonTerminal( "start-Chapter-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field3" ) ) );
         fnGetNonTerminal( "start-Chapter-default" ).AddProduction( production );

         // numbering ends
         production = CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
         // Book numbers use the same three styles but are tagged as field2.
         fnGetNonTerminal( "end-Book-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
         fnGetNonTerminal( "end-Book-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "end-field2" ) ) );
         fnGetNonTerminal( "end-Book-default" ).AddProduction( production );

         // numbering starts
         production = CreateProduction( fnGetElement( "upper-roman" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
         fnGetNonTerminal( "start-Book-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "lower-roman" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
         fnGetNonTerminal( "start-Book-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "arabic" ).Transform( GrammarParsingResult.AsField( "start-field2" ) ) );
         fnGetNonTerminal( "start-Book-default" ).AddProduction( production );


         // numbering ends
         production = CreateProduction( fnGetElement( "work-table" ).Transform( GrammarParsingResult.AsField( "end-field1" ) ) );
         // Works are named from the work table and tagged as field1; this level has no numeric
         // form.
         fnGetNonTerminal( "end-Work-default" ).AddProduction( production );

         // numbering starts
         production = CreateProduction( fnGetElement( "work-table" ).Transform( GrammarParsingResult.AsField( "start-field1" ) ) );
         fnGetNonTerminal( "start-Work-default" ).AddProduction( production );

         // no explicit author denotation
         production = CreateProduction( fnGetElement( "author-table" ) );
         // Author-default passes the table result on unchanged, so an author is matched but stored
         // in no start or end field.
         fnGetNonTerminal( "Author-default" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "semicolon-ws" ) );
         // list-separator divides the items of a list, using a semicolon or comma followed by
         // whitespace. range-separator joins a start to an end, and X-Y-separator joins an outer
         // number to an inner one.
         fnGetNonTerminal( "list-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "comma-ws" ) );
         fnGetNonTerminal( "list-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "dash" ) );
         fnGetNonTerminal( "range-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "ws" ) );
         // X-Y-separator allows plain whitespace, a comma, a colon or a period between a book and
         // a chapter, as in "II 4", "II, 4", "II:4" or "II.4".
         fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "comma-ws" ) );
         fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "colon" ) );
         fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "period" ) );
         fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "ws" ) );
         // After a work or author name only whitespace or a comma is accepted; colon and period
         // belong to the numeric levels.
         fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "comma-ws" ) );
         fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Work-ending" ) );
         // External anchors begin with a work or author name, so a continuation that names one
         // again restarts the hierarchy at the top.
         fnGetNonTerminal( "external-anchored-ending" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Author-ending" ) );
         fnGetNonTerminal( "external-anchored-ending" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Work-range" ) );
         fnGetNonTerminal( "external-anchored-range" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Author-range" ) );
         fnGetNonTerminal( "external-anchored-range" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "internal-anchored-ending" ) );
         // Anchored forms gather the internal and external anchors; range ends and list items
         // below use them to switch to another author or work.
         fnGetNonTerminal( "anchored-ending" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "external-anchored-ending" ) );
         fnGetNonTerminal( "anchored-ending" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "internal-anchored-range" ) );
         fnGetNonTerminal( "anchored-range" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "external-anchored-range" ) );
         fnGetNonTerminal( "anchored-range" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "anchored-range" ) );
         // After a chapter list separator, the next item may be a fresh anchored reference or
         // another chapter range.
         fnGetNonTerminal( "next-Chapter" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Chapter-range" ) );
         fnGetNonTerminal( "next-Chapter" ).AddProduction( production );

         // List continuation is only added for parse types other than ParseNone, so with ParseNone
         // a chapter ending has no list alternative.
         if ( parseType != ParseType.ParseNone )
         {
            production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) );
            fnGetNonTerminal( "more-Chapter-ending" ).AddProduction( production );
         }

         production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
         fnGetNonTerminal( "more-Chapter-ending" ).AddProduction( production );

         // The continuation is wrapped as optional, so a chapter ending may stand alone.
         production = CreateProduction( fnGetElement( "more-Chapter-ending" ).AsOptional( GrammarParsingResult.Empty ) );
         fnGetNonTerminal( "Chapter-ending-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Chapter-ending-cont" ) );
         fnGetNonTerminal( "Chapter-default-ending-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "end-Book-default" ), fnGetElement( "X-Y-separator" ) );
         // An ending can repeat the book before the chapter: desc-from-Chapter-ending reads a book
         // number as end-field2, followed by an X-Y separator.
         fnGetNonTerminal( "desc-from-Chapter-ending" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "end-Chapter-default" ), fnGetElement( "Chapter-default-ending-cont" ) );
         fnGetNonTerminal( "Chapter-ending-asc" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "anchored-ending" ) );
         fnGetNonTerminal( "Chapter-ending" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "desc-from-Chapter-ending" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "Chapter-ending-asc" ) );
         // For example, an end part "III.2" matches end-Book-default III as end-field2, a period,
         // then Chapter-ending-asc 2 as end-field3. A bare "7" skips the optional book and sets
         // only end-field3.
         fnGetNonTerminal( "Chapter-ending" ).AddProduction( production );



         if ( parseType != ParseType.ParseNone )
         {
            production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Chapter" ).Transform( GrammarParsingResult.AsNext ) );
            fnGetNonTerminal( "more-Chapter" ).AddProduction( production );
         }

         // more-Chapter either continues a list or closes a range after a dash, and the end may be
         // anchored or a plain chapter ending.
         production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
         fnGetNonTerminal( "more-Chapter" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Chapter-ending" ) );
         fnGetNonTerminal( "more-Chapter" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "more-Chapter" ).AsOptional( GrammarParsingResult.Empty ) );
         fnGetNonTerminal( "Chapter-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Chapter-cont" ) );
         fnGetNonTerminal( "Chapter-default-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "start-Book-default" ), fnGetElement( "X-Y-separator" ) );
         fnGetNonTerminal( "desc-from-Chapter" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "start-Chapter-default" ), fnGetElement( "Chapter-default-cont" ) );
         fnGetNonTerminal( "Chapter-asc" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "desc-from-Chapter" ).AsOptional( GrammarParsingResult.Empty ), fnGetElement( "Chapter-asc" ) );
         // Traced example: "II.4-7" reads II as start-field2, then a period, then 4 as
         // start-field3. Through more-Chapter it then reads a dash and 7 as end-field3.
         fnGetNonTerminal( "Chapter-range" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "anchored-range" ) );
         fnGetNonTerminal( "next-Book" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Book-range" ) );
         // next-Book accepts an anchored reference or a Book-range, so an item listed after a book
         // can stay at book level or restart with a name.
         fnGetNonTerminal( "next-Book" ).AddProduction( production );

         if ( parseType != ParseType.ParseNone )
         {
            production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Book" ).Transform( GrammarParsingResult.AsNext ) );
            fnGetNonTerminal( "more-Book-ending" ).AddProduction( production );
         }

         production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
         fnGetNonTerminal( "more-Book-ending" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "more-Book-ending" ).AsOptional( GrammarParsingResult.Empty ) );
         fnGetNonTerminal( "Book-ending-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Book-ending-cont" ) );
         fnGetNonTerminal( "Book-default-ending-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Chapter-ending-asc" ) );
         // A book ending may carry a chapter: after an X-Y separator, Chapter-ending-asc fills
         // end-field3 and may go on as a chapter list.
         fnGetNonTerminal( "Book-default-ending-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "end-Book-default" ), fnGetElement( "Book-default-ending-cont" ) );
         fnGetNonTerminal( "Book-ending-asc" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Book-ending-asc" ) );
         fnGetNonTerminal( "Book-ending" ).AddProduction( production );

         if ( parseType != ParseType.ParseNone )
         {
            production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Book" ).Transform( GrammarParsingResult.AsNext ) );
            fnGetNonTerminal( "more-Book" ).AddProduction( production );
         }

         production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
         fnGetNonTerminal( "more-Book" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "Book-ending" ) );
         fnGetNonTerminal( "more-Book" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "more-Book" ).AsOptional( GrammarParsingResult.Empty ) );
         fnGetNonTerminal( "Book-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Book-cont" ) );
         fnGetNonTerminal( "Book-default-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "X-Y-separator" ), fnGetElement( "Chapter-asc" ) );
         // Book-default-cont either stops or continues through optional more-Book, or it descends
         // to a chapter through an X-Y separator and Chapter-asc. "II.4" gives start-field2 II and
         // start-field3 4.
         fnGetNonTerminal( "Book-default-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "start-Book-default" ), fnGetElement( "Book-default-cont" ) );
         fnGetNonTerminal( "Book-asc" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Book-asc" ) );
         fnGetNonTerminal( "Book-range" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "anchored-range" ) );
         // After a work, a list item must be anchored again; this level has no bare Book or
         // Chapter alternative.
         fnGetNonTerminal( "next-Work" ).AddProduction( production );

         if ( parseType != ParseType.ParseNone )
         {
            production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Work" ).Transform( GrammarParsingResult.AsNext ) );
            fnGetNonTerminal( "more-Work-ending" ).AddProduction( production );
         }

         production = CreateProduction( fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty ) );
         fnGetNonTerminal( "more-Work-ending" ).AddProduction( production );

         // This overload also takes parseType and may return null, in which case Work-ending-cont
         // gets no production from it.
         production = CreateProduction( parseType, null, 0, null, fnGetElement( "more-Work-ending" ).AsOptional( GrammarParsingResult.Empty ) );
         if ( production != null ) fnGetNonTerminal( "Work-ending-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Work-ending-cont" ) );
         fnGetNonTerminal( "Work-default-ending-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Book-ending-asc" ) );
         // A work ending can descend into a book ending and from there into a chapter ending, with
         // whitespace or a comma after the work name.
         fnGetNonTerminal( "Work-default-ending-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "end-Work-default" ), fnGetElement( "Work-default-ending-cont" ) );
         fnGetNonTerminal( "Work-ending-asc" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Work-ending-asc" ) );
         fnGetNonTerminal( "Work-ending" ).AddProduction( production );

         if ( parseType != ParseType.ParseNone )
         {
            production = CreateProduction( fnGetElement( "list-separator" ), fnGetElement( "next-Work" ).Transform( GrammarParsingResult.AsNext ) );
            fnGetNonTerminal( "more-Work" ).AddProduction( production );
         }

         production = CreateProduction( fnGetElement( "range-separator" ), fnGetElement( "anchored-ending" ) );
         // A range after a work start may only end in an anchored ending, that is, one that names
         // a work or author again.
         fnGetNonTerminal( "more-Work" ).AddProduction( production );

         // Same null check as for Work-ending-cont.
         production = CreateProduction( parseType, null, 0, null, fnGetElement( "more-Work" ).AsOptional( GrammarParsingResult.Empty ) );
         if ( production != null ) fnGetNonTerminal( "Work-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Work-cont" ) );
         fnGetNonTerminal( "Work-default-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Book-asc" ) );
         // Work-default-cont descends into Book-asc after whitespace or a comma, so a work name
         // can be followed by book and chapter numbers.
         fnGetNonTerminal( "Work-default-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "start-Work-default" ), fnGetElement( "Work-default-cont" ) );
         fnGetNonTerminal( "Work-asc" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Work-asc" ) );
         fnGetNonTerminal( "Work-range" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Work-ending-asc" ) );
         fnGetNonTerminal( "Author-default-ending-cont" ).AddProduction( production );

         // An author must be followed by a work: the only continuation is X-YWord-separator
         // followed by the work level, and the same holds for Author-asc below.
         production = CreateProduction( fnGetElement( "Author-default" ), fnGetElement( "Author-default-ending-cont" ) );
         fnGetNonTerminal( "Author-ending-asc" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Author-ending-asc" ) );
         fnGetNonTerminal( "Author-ending" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "X-YWord-separator" ), fnGetElement( "Work-asc" ) );
         fnGetNonTerminal( "Author-default-cont" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Author-default" ), fnGetElement( "Author-default-cont" ) );
         fnGetNonTerminal( "Author-asc" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Author-asc" ) );
         fnGetNonTerminal( "Author-range" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "external-anchored-range" ) );
         // Entry points: parse-none (via detect), parse-data-type and parse-level0 all resolve to
         // the author- or work-anchored range.
         fnGetNonTerminal( "detect" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "detect" ) );
         fnGetNonTerminal( "parse-none" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "external-anchored-range" ) );
         fnGetNonTerminal( "parse-data-type" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "external-anchored-range" ) );
         fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
         fnGetNonTerminal( "parse-level0" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "parse-level0-anchors" ) );
         // Each -anchors chain resolves to external-anchored-range. parse-level2 also accepts a
         // bare Book-range, and parse-level3 a bare Chapter-range but not a Book-range; that
         // Chapter-range still allows an optional book prefix.
         fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "parse-level1-anchors" ) );
         fnGetNonTerminal( "parse-level1" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "parse-level1-anchors" ) );
         fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "parse-level2-anchors" ) );
         fnGetNonTerminal( "parse-level2" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Book-range" ) );
         fnGetNonTerminal( "parse-level2" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "parse-level2-anchors" ) );
         fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "parse-level3-anchors" ) );
         fnGetNonTerminal( "parse-level3" ).AddProduction( production );

         production = CreateProduction( fnGetElement( "Chapter-range" ) );
         fnGetNonTerminal( "parse-level3" ).AddProduction( production );

         // The result holds the registered terminals and tables plus every nonterminal created by
         // name along the way.
         return dictElements;
      }
   }
}
