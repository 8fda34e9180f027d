/*
 * Converts a reference of this data type between a stored text form and a list of up to four
 * integers, and builds the grammar that recognizes references written in running text.
 * PointToStringData writes a paragraph, roman sub-point, note letter and fourth number as
 * period-separated segments, and PointValuesFromStringData reads that text back through one
 * anchored pattern. Zero sub-points get special handling on both sides so that writing and reading
 * agree. GenerateGrammar builds a table of named grammar elements for one culture and parse type,
 * whose leaves tag each value with a field name from StartHierarchy or EndHierarchy. Create builds
 * an instance and calls Initialize on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Wintellect.PowerCollections;
using System.Globalization;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;

using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using GrammarParseTable = System.Collections.Generic.Dictionary<string, Sytato.DataTypes.Grammar.IProductionElement<string, Sytato.DataTypes.GrammarDriven.GrammarParsingResult>>;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Data type for references of up to four levels: an arabic paragraph, a lower-case roman
    /// sub-point, a note letter and an arabic fourth number. The two string-data overrides define
    /// the stored text, and GenerateGrammar defines how written references are recognized.
    /// </summary>
    public sealed class DiatessaricaDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Writes the values of a point in the form that PointValuesFromStringData reads. Positions
        /// are fixed: index 0 is the paragraph, 1 the sub-point, 2 the note letter and 3 the fourth
        /// number.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            NumericHierarchyReferencePointValueCollection pointData = point.Values;
            int cPoints = pointData.Count;

            // With no values the result is the empty string, and with a single value it is just
            // the paragraph digits.
            if (cPoints > 0)
            {
                // Invariant culture keeps the digits in the form that int.Parse with
                // InvariantCulture reads back. A round trip needs non-negative values, because the
                // reading pattern accepts only digits.
                sb.Append(pointData[0].ToString(CultureInfo.InvariantCulture));
                if (cPoints > 1)
                {
                    // A zero sub-point is left out, but the later segments are still written. So
                    // 12, 0, n, 4 becomes 12, the letter form of n and 4, with no empty segment
                    // between them, and 12, 0 is just "12". PointValuesFromStringData reads a
                    // letter directly after the paragraph back with sub-point 0, except a lone
                    // i, v, x, l or m, which it reads as the sub-point; before such a lone note
                    // letter the zero is written, as in "12.0.v".
                    if (pointData[1] != 0)
                    {
                        sb.Append(".");
                        // The roman form has to be lower case, because the reading pattern has no
                        // IgnoreCase option and lists only lower-case roman letters.
                        sb.Append(RomanNumerals.ToLowerCaseString(pointData[1]));
                    }
                    else if (cPoints == 3 && Regex.IsMatch(AlphabeticNumerals.ToLowerCaseString(pointData[2]), @"^[ivxlm]$"))
                        sb.Append(".0");
                    // The later segments are written whether or not the sub-point was written.
                    // With four values a zero sub-point gets no ".0", even before a lone i, v, x,
                    // l or m. For 12, 0, v, 4 the text is "12.v.4", and the reader takes v as a
                    // note letter under sub-point 0 because digits follow, so the values come back
                    // unchanged.
                    if (cPoints > 2)
                    {
                        sb.Append(".");
                        // The third value always goes out in letter form, so with four values
                        // segment 3 is a letter and the reading pattern accepts a fourth segment
                        // after it.
                        sb.Append(AlphabeticNumerals.ToLowerCaseString(pointData[2]));
                        if (cPoints > 3)
                        {
                            sb.Append(".");
                            // The fourth value is plain arabic digits in the invariant culture,
                            // the form that segment 4 of the pattern reads.
                            sb.Append(pointData[3].ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Stored form: an arabic paragraph, then up to three period-separated segments. The second
        /// segment is roman letters from [ivxlm], one letter or 0, the third is digits or one letter,
        /// and the fourth is digits. The lookahead stops digits in the third segment from being
        /// followed by a fourth segment, so "12.b.3" matches but "12.b.3.4" does not match at all.
        /// c and d are outside the roman set, so they match only as single letters, which the code
        /// below reads as note letters. The anchors mean any text before or after the reference
        /// makes the match fail.
        /// </summary>
        private static readonly Regex s_reDiatessaricaDataTypeReference = new Regex(@"^(?'segment1'\d+)(\.(?'segment2'(?:[ivxlm]+|[a-z]|0))(\.(?'segment3'(?:\d+(?!\d*\.\d+)|[a-z]))(\.(?'segment4'\d+))?)?)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        /// <summary>
        /// Parses the stored form back into point values, in the order PointToStringData writes
        /// them. Text that the pattern rejects, or that matches but has no valid reading, throws
        /// FormatException. On success the result holds one to four values.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> list = new List<int>();
            // The pattern is anchored at both ends and runs on the segment's own text, so the
            // whole segment must be a reference.
            Match match = s_reDiatessaricaDataTypeReference.Match(segData.ToString());

            // The message quotes segData.Owner, not only the text of the segment that failed.
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            // The pattern requires segment 1, so this test passes whenever the match has
            // succeeded. NumberStyles.None admits digits only. A paragraph too large for an int
            // makes int.Parse throw OverflowException rather than FormatException.
            if (match.Groups["segment1"].Success)
                list.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            // Segment 2 "0" is accepted only when a single letter follows. So "12.0" alone and
            // "12.0.3" both reach the throw below. "12.0.b" and "12.b" both read as 12, 0 and the
            // letter value of b, which gives a zero sub-point two spellings that yield the same
            // values.
            if (match.Groups["segment2"].Success)
            {
                // A single letter in the second segment is ambiguous, because i, v, x, l and m fit
                // both alternatives of the pattern. It is read as a note letter under sub-point 0
                // when digits follow in the third segment, or when it is not one of i, v, x, l and
                // m and nothing follows; otherwise a roman sub-point is the only reading left. So
                // "12.b" gives 12, 0 and the letter value of b, while "12.v" gives 12 and 5,
                // "12.vi" gives 12 and 6, and "12.v.a" gives 12, 5 and the letter value of a. A
                // note letter i, v, x, l or m alone under sub-point 0 is written after a 0, as in
                // "12.0.v".
                // Roman letters followed by digits, as in "12.iii.4", match the pattern but reach
                // the throw below. Two letters in a row where the first is not roman, as in
                // "12.b.c", also reach the throw. A group that did not take part has the empty
                // string as its Value, so it fails both tests.
                if (Regex.IsMatch(match.Groups["segment2"].Value, @"^[a-z]$") && !Regex.IsMatch(match.Groups["segment3"].Value, @"^[a-z]$") && !Regex.IsMatch(match.Groups["segment2"].Value + match.Groups["segment3"].Value, @"^[ivxlm]$"))
                {
                    // This branch pushes two values, so a later segment 3 lands in the fourth
                    // position. "12.b.3" yields 12, 0, the letter value of b, and 3.
                    list.Add(0);
                    list.Add(AlphabeticNumerals.ToInteger(match.Groups["segment2"].Value));
                }
                else if (Regex.IsMatch(match.Groups["segment2"].Value, @"^[ivxlm]+$") && !Regex.IsMatch(match.Groups["segment3"].Value, @"^\d+$"))
                    list.Add(RomanNumerals.ToInteger(match.Groups["segment2"].Value));
                else if (match.Groups["segment2"].Value == "0" && Regex.IsMatch(match.Groups["segment3"].Value, @"^[a-z]$"))
                    list.Add(0);
                else
                    throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }
            // Segment 3 takes the next free position. After a roman sub-point or a 0 it can only
            // be a single letter, because the checks above reject digits there. After a lone note
            // letter it can only be digits, because two letters in a row were rejected.
            if (match.Groups["segment3"].Success)
            {
                // Digits reach this line only after a lone note letter in segment 2, since the
                // other two branches above exclude digits in segment 3.
                if (Regex.IsMatch(match.Groups["segment3"].Value, @"^\d+$"))
                    list.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
                else if (Regex.IsMatch(match.Groups["segment3"].Value, @"^[a-z]$"))
                    list.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3"].Value));
                else
                    throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }
            // The lookahead in the pattern allows segment 4 only after a letter in segment 3. A
            // letter there means segment 2 pushed exactly one value, so this value is always the
            // fourth.
            if (match.Groups["segment4"].Success)
                list.Add(int.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

            // The array is never empty, because segment 1 is always present. The lookahead and the
            // branch checks together keep it at no more than four entries.
            return list.ToArray();
        }

        /// <summary>
        /// Builds the type without calling Initialize. Create below pairs construction with that
        /// call.
        /// </summary>
        public DiatessaricaDataType( string strName )
            : base( strName )
        { }

        /// <summary>
        /// Field names for the start of a reference, in the order paragraph, sub-point, note
        /// letter, fourth number. The start- leaves in GenerateGrammar tag values with exactly
        /// these names: arabic paragraphs field1, roman sub-points field2, letters field3 and
        /// trailing arabic numbers field4.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }

        /// <summary>
        /// End counterparts of StartHierarchy, used by the leaves that GenerateGrammar reaches
        /// after a range separator. The position of each name matches its start twin.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }

        /// <summary>
        /// Returns a new instance on which Initialize has already been called, so callers don't
        /// have to make that second call themselves.
        /// </summary>
        public static DataType Create( DataTypeManager dtm, string strName )
		{
            var dt = new DiatessaricaDataType(strName);
            dt.Initialize();
            return dt;
		}

        /// <summary>
        /// Builds, for one culture and parse type, a table from names to grammar elements: a few
        /// terminals and literal matchers first, then nonterminals assembled from productions.
        /// Names are wired by string, so a production can point at a nonterminal whose own
        /// productions are added further down. Each AddProduction call gives that name one more
        /// alternative. The entries detect, parse-none, parse-data-type and parse-level0 to
        /// parse-level4 at the end choose which reference shapes each entry accepts.
        /// </summary>
        protected override GrammarParseTable GenerateGrammar(Culture culture, ParseType parseType)
        {
            // This table is the only state the method keeps. Every name, terminal or nonterminal,
            // lives here, and each later lookup of a name returns the same object.
            var dictElements = new GrammarParseTable();

            // utility for getting named elements
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => dictElements.GetOrAddValue( str, () => new NonTerminal<string,GrammarParsingResult>(str) );
            // The as-cast yields null for an element that isn't a NonTerminal, such as an entry
            // added directly below, so AddProduction must only be called through this helper on
            // names that are nonterminals.
            Func<string, NonTerminal<string,GrammarParsingResult>> fnGetNonTerminal = ( str ) => fnGetElement( str ) as NonTerminal<string, GrammarParsingResult>;

            // terminals
            dictElements.Add( "ws", Whitespace );
            // Terminals go in with Add, which throws on a name that is already present. They
            // therefore have to be added before any fnGetElement lookup could create a NonTerminal
            // under the same name.
            dictElements.Add( "upper-roman", UpperRomanNumber );
            dictElements.Add( "lower-roman", LowerRomanNumber );
            dictElements.Add( "arabic", ArabicNumber );
            dictElements.Add( "upper-letter", UpperLetterNumber );
            dictElements.Add( "lower-letter", LowerLetterNumber );
            // long-arabic is built in place as a single three-part production: one or two digits,
            // a comma matched through MatchString for this culture and parse type, and three
            // digits. Its Original text is the Original strings of the three parts joined in
            // order.
            dictElements.Add( "long-arabic", new NonTerminal<string, GrammarParsingResult>( "long-arabic" ).With( nonTerminal =>
                nonTerminal.AddProduction( new Production<string, GrammarParsingResult>( list => new GrammarParsingResult( list.Aggregate( "", ( str, result ) => str + result.Original ) )
                {
                    // The comma in list[1] adds nothing to the value. For "12,345" the value is 12
                    // * 1000 + 345 = 12345, and the result is marked as arabic.
                    NumberStyle = NumberStyle.Arabic,
                    NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                },
                    new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, "[0-9]{1,2}" ) ),
                    MatchString( ",", culture, parseType ),
                    new Terminal<string, GrammarParsingResult>( str => new GrammarParsingResult( str ) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse( str ) }, str => Regex.IsMatch( str, @"[0-9]{3}" ) ) ) ) ) );
            // The name table is built from the title table for this culture and parse type.
            // Name-default below is the only place that uses it, and every name-led form starts
            // there.
            dictElements.Add( "DatatypeName-table", ValuesFromTitleTable( culture, parseType, "DatatypeName-table", "DatatypeName" ) );

            // combinators
            Production<string, GrammarParsingResult> production;
            // number reads an optional comma and whitespace, then text matching nos?|# (no, nos or
            // #), then an optional period and whitespace. XName-Y-separator uses it between a data
            // type name and the paragraph.
            production = CreateProduction(
                MatchString(",", culture, parseType).AsOptional(GrammarParsingResult.Empty),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchRegex("nos?|#"),
                MatchString(".", culture, parseType).AsOptional(GrammarParsingResult.Empty),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("number").AddProduction(production);
            // ws-optional matches empty when no whitespace is present, so it can't fail.
            // alternation-separator is built on it.
            production = CreateProduction(
                fnGetElement("ws").AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal("ws-optional").AddProduction(production);
            // dash accepts any character of the Unicode dash-punctuation category Pd, which
            // includes the hyphen-minus and the en and em dashes, with optional whitespace on
            // either side. It is the only range-separator.
            production = CreateProduction(
                fnGetElement("ws").AsOptional( GrammarParsingResult.Empty ),
                MatchRegex(@"\p{Pd}"),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("dash").AddProduction( production );
            // period, colon, semicolon-ws and comma-ws each require their punctuation and allow
            // whitespace on both sides of it.
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(".", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("period").AddProduction( production );
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(":", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("colon").AddProduction( production );
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(";", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("semicolon-ws").AddProduction( production );
            production = CreateProduction(
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                MatchString(",", culture, parseType),
                fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal("comma-ws").AddProduction(production);
            // The -default nonterminals are the leaves that fill fields. Arabic numbers at the
            // deepest levels go to field4, lower-case letters to field3, lower-case roman numbers
            // to field2 and arabic paragraphs to field1. Start- leaves serve the first reference
            // and each list item, and end- leaves serve what follows a range separator.
            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4" ) )
            );
            fnGetNonTerminal("end-SubPointNoteSubPoint-default").AddProduction( production );
            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4" ) )
            );
            fnGetNonTerminal("start-SubPointNoteSubPoint-default").AddProduction( production );
            production = CreateProduction(
                fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField( "end-field3" ) )
            );
            fnGetNonTerminal( "end-SubPointNoteLetter-default" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField( "start-field3" ) )
            );
            fnGetNonTerminal( "start-SubPointNoteLetter-default" ).AddProduction( production );
            // A sub-point is read only as a lower-case roman number and tagged as field2.
            production = CreateProduction(
                fnGetElement("lower-roman").Transform( GrammarParsingResult.AsField( "end-field2" ) )
            );
            fnGetNonTerminal( "end-SubPointNumber-default" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("lower-roman").Transform( GrammarParsingResult.AsField( "start-field2" ) )
            );
            fnGetNonTerminal( "start-SubPointNumber-default" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("arabic").Transform( GrammarParsingResult.AsField( "end-field4" ) )
            );
            fnGetNonTerminal("end-NoteSubPoint-default").AddProduction( production );
            production = CreateProduction(
                fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4" ) )
            );
            fnGetNonTerminal( "start-NoteSubPoint-default" ).AddProduction( production );
            // A note letter directly under a paragraph uses the CreateProduction overload that
            // takes the parse type, two optional numbers (here left null) and field pairs. It
            // passes the pair (end-field2, 0), in line with the stored form where such a letter
            // carries sub-point 0. The overload can return null, and then end-NoteLetter-default
            // gets no production from this call.
            production = this.CreateProduction(
                parseType,
                default( int? ),
                default( int? ),
                new[] { new KeyValuePair<string,int>( "end-field2", 0 ) },
                fnGetElement("lower-letter").Transform( GrammarParsingResult.AsField( "end-field3" ) )
            );
            if ( production != null )
                fnGetNonTerminal("end-NoteLetter-default").AddProduction( production );
            // Start-side twin of the note-letter leaf above, passing (start-field2, 0). It too is
            // added only when the overload returns a production.
            production = this.CreateProduction(
                parseType,
                default( int? ),
                default( int? ),
                new[] { new KeyValuePair<string,int>("start-field2", 0) },
                fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3"))
            );
            if ( production != null )
                fnGetNonTerminal("start-NoteLetter-default").AddProduction( production );
            // Paragraph numbers are plain arabic numbers tagged as field1, on the end side here
            // and on the start side next.
            production = CreateProduction(
                fnGetElement("arabic").Transform( GrammarParsingResult.AsField( "end-field1" ) )
            );
            fnGetNonTerminal( "end-ParagraphNumber-default" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("arabic").Transform( GrammarParsingResult.AsField( "start-field1" ) )
            );
            fnGetNonTerminal( "start-ParagraphNumber-default" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "DatatypeName-table" )
            );
            fnGetNonTerminal( "Name-default" ).AddProduction( production );
            // alternation-separator is only optional whitespace, so it can also match nothing.
            production = CreateProduction(
                fnGetElement( "ws-optional" )
            );
            fnGetNonTerminal( "alternation-separator" ).AddProduction( production );
            // list-separator gets two alternatives, so a semicolon and a comma can each separate
            // list items.
            production = CreateProduction(
                fnGetElement( "semicolon-ws" )
            );
            fnGetNonTerminal( "list-separator" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "comma-ws" )
            );
            fnGetNonTerminal( "list-separator" ).AddProduction( production );
            // Ranges are split only by the dash element.
            production = CreateProduction(
                fnGetElement( "dash" )
            );
            fnGetNonTerminal( "range-separator" ).AddProduction( production );
            // X-YWord-separator accepts whitespace, a period or a comma, while XWord-Y-separator
            // accepts only whitespace.
            production = CreateProduction(
                fnGetElement( "ws" )
            );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "period" )
            );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "comma-ws" )
            );
            fnGetNonTerminal( "X-YWord-separator" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("ws")
            );
            fnGetNonTerminal( "XWord-Y-separator" ).AddProduction( production );
            // X-Y-separator joins one level to the next, and a restated parent to its child. It
            // accepts whitespace, a colon or a period, so "12.iii", "12:iii" and "12 iii" take the
            // same path.
            production = CreateProduction(
                fnGetElement("ws")
            );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("colon")
            );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("period")
            );
            fnGetNonTerminal( "X-Y-separator" ).AddProduction( production );
            // XName-Y-separator sits between a data type name and its paragraph. It accepts a no,
            // nos or # marker, a comma, or whitespace.
            production = CreateProduction(
                fnGetElement("number")
            );
            fnGetNonTerminal("XName-Y-separator").AddProduction(production);
            production = CreateProduction(
                fnGetElement("comma-ws")
            );
            fnGetNonTerminal("XName-Y-separator").AddProduction(production);
            production = CreateProduction(
                fnGetElement("ws")
            );
            fnGetNonTerminal( "XName-Y-separator" ).AddProduction( production );
            // The external anchored forms wrap the name-led productions Name-ending and
            // Name-range.
            production = CreateProduction(
                fnGetElement("Name-ending")
            );
            fnGetNonTerminal( "external-anchored-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "Name-range" )
            );
            fnGetNonTerminal( "external-anchored-range" ).AddProduction( production );
            // anchored-ending and anchored-range each offer an internal form and an external form
            // as alternatives. Every level's next- and more- names accept them, so a list item or
            // a range end can switch to a name-led reference.
            production = CreateProduction(
                fnGetElement( "internal-anchored-ending" )
            );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "external-anchored-ending" )
            );
            fnGetNonTerminal( "anchored-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "internal-anchored-range" )
            );
            fnGetNonTerminal( "anchored-range" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "external-anchored-range" )
            );
            fnGetNonTerminal( "anchored-range" ).AddProduction( production );
            // The levels below (SubPointNoteSubPoint, SubPointNoteLetter, SubPointNumber,
            // NoteSubPoint, NoteLetter, ParagraphNumber) each use the same set of names. next-X is
            // what may follow a list separator. X-asc reads a start value and may descend, and
            // X-range may first restate parent levels through desc-from-X. more-X continues with a
            // list item or with a dash and an ending. The -ending names repeat this pattern on the
            // end fields.
            production = CreateProduction(
                fnGetElement( "anchored-range" )
            );
            fnGetNonTerminal( "next-SubPointNoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubPointNoteSubPoint-range" )
            );
            fnGetNonTerminal( "next-SubPointNoteSubPoint" ).AddProduction( production );
            // List continuations exist only when parseType is not ParseNone. In that mode
            // more-...-ending is left with just the optional fallback below, and more-X has only
            // its dash alternatives.
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SubPointNoteSubPoint").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-SubPointNoteSubPoint-ending").AddProduction(production);
            }
            // The fallback is an optional reference to undefined, so
            // more-SubPointNoteSubPoint-ending can also match nothing.
            production = CreateProduction(
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal( "more-SubPointNoteSubPoint-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("more-SubPointNoteSubPoint-ending").AsOptional(GrammarParsingResult.Empty)
            );
            // -ending-cont makes the whole continuation optional. At this deepest level
            // -default-ending-cont has no descent alternative, because nothing lies below the
            // fourth number.
            fnGetNonTerminal( "SubPointNoteSubPoint-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("SubPointNoteSubPoint-ending-cont" )
            );
            fnGetNonTerminal( "SubPointNoteSubPoint-default-ending-cont" ).AddProduction( production );
            // An ending may restate its ancestors after the dash. This one reads the note letter
            // end leaf and a separator, optionally preceded in turn by the sub-point and then the
            // paragraph.
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNoteLetter-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement("end-SubPointNoteLetter-default"),
                fnGetElement("X-Y-separator")
            );
            fnGetNonTerminal( "desc-from-SubPointNoteSubPoint-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "end-SubPointNoteSubPoint-default" ),
                fnGetElement("SubPointNoteSubPoint-default-ending-cont")
            );
            // -ending-asc reads the end value at this level and then whatever may continue after
            // it.
            fnGetNonTerminal( "SubPointNoteSubPoint-ending-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "SubPointNoteSubPoint-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNoteSubPoint-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "SubPointNoteSubPoint-ending-asc" )
            );
            // Besides an anchored ending, a fourth-number ending is an end value, optionally led
            // by its restated note letter, sub-point and paragraph.
            fnGetNonTerminal( "SubPointNoteSubPoint-ending" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SubPointNoteSubPoint").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-SubPointNoteSubPoint").AddProduction(production);
            }
            // After a fourth-number start, a dash may lead to an anchored ending, a fourth-number
            // ending under a sub-point, or one under a bare note letter. A comma or semicolon
            // leads to a new list item.
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "more-SubPointNoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "SubPointNoteSubPoint-ending" )
            );
            fnGetNonTerminal( "more-SubPointNoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "NoteSubPoint-ending" )
            );
            fnGetNonTerminal( "more-SubPointNoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-SubPointNoteSubPoint" ).AsOptional( GrammarParsingResult.Empty )
            );
            // -cont makes more- optional, so a start value alone is a complete reference at this
            // level.
            fnGetNonTerminal( "SubPointNoteSubPoint-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubPointNoteSubPoint-cont" )
            );
            fnGetNonTerminal( "SubPointNoteSubPoint-default-cont" ).AddProduction( production );
            // desc-from-SubPointNoteSubPoint lets the start restate its note letter, sub-point and
            // paragraph. Because this part is optional in SubPointNoteSubPoint-range, a list item
            // can give just the fourth number.
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNoteLetter" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-SubPointNoteLetter-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-from-SubPointNoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "start-SubPointNoteSubPoint-default" ),
                fnGetElement( "SubPointNoteSubPoint-default-cont" )
            );
            // The start value is followed only by its continuation, because
            // SubPointNoteSubPoint-default-cont has no deeper alternative.
            fnGetNonTerminal( "SubPointNoteSubPoint-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNoteSubPoint" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "SubPointNoteSubPoint-asc" )
            );
            fnGetNonTerminal( "SubPointNoteSubPoint-range" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "anchored-range" )
            );
            // Note letters under a sub-point follow the same pattern one level up. In their
            // -default- names a separator can lead down to a fourth number.
            fnGetNonTerminal( "next-SubPointNoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubPointNoteLetter-range" )
            );
            fnGetNonTerminal( "next-SubPointNoteLetter" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SubPointNoteLetter").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-SubPointNoteLetter-ending").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "more-SubPointNoteLetter-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-SubPointNoteLetter-ending" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "SubPointNoteLetter-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubPointNoteLetter-ending-cont" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-default-ending-cont" ).AddProduction( production );
            // The ending can descend one level after a separator, so a dash may be followed by a
            // note letter and then a fourth number.
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubPointNoteSubPoint-ending-asc" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-default-ending-cont" ).AddProduction( production );
            // desc-some restates only the sub-point. desc-all, next, requires the paragraph as
            // well. desc-from-SubPointNoteLetter-ending, used by the level below, makes the
            // paragraph optional.
            production = CreateProduction(
                fnGetElement( "end-SubPointNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-some-from-SubPointNoteLetter-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNumber-ending" ),
                fnGetElement( "end-SubPointNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-all-from-SubPointNoteLetter-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNumber-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-SubPointNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-from-SubPointNoteLetter-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "end-SubPointNoteLetter-default" ),
                fnGetElement( "SubPointNoteLetter-default-ending-cont" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-ending-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-ending" ).AddProduction( production );
            // This ending has three shapes. The first is an anchored ending. The second is a
            // letter, optionally led by its sub-point, with only a list continuation after it. The
            // third restates sub-point and paragraph, after which the letter may descend to a
            // fourth number.
            production = CreateProduction(
                fnGetElement( "desc-some-from-SubPointNoteLetter-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-SubPointNoteLetter-default" ),
                fnGetElement( "more-SubPointNoteLetter-ending" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "SubPointNoteLetter-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-all-from-SubPointNoteLetter-ending" ),
                fnGetElement( "SubPointNoteLetter-ending-asc" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-ending" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SubPointNoteLetter").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-SubPointNoteLetter").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "more-SubPointNoteLetter" ).AddProduction( production );
            // After a note-letter start under a sub-point, a dash may lead to an ending of either
            // note-letter form or to an anchored ending.
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "SubPointNoteLetter-ending" )
            );
            fnGetNonTerminal( "more-SubPointNoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "NoteLetter-ending" )
            );
            fnGetNonTerminal( "more-SubPointNoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-SubPointNoteLetter" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "SubPointNoteLetter-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubPointNoteLetter-cont" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-default-cont" ).AddProduction( production );
            // A note letter read on the start side may descend to a fourth number after a
            // separator.
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubPointNoteSubPoint-asc" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-default-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "start-SubPointNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-some-from-SubPointNoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNumber" ),
                fnGetElement( "start-SubPointNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-all-from-SubPointNoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNumber" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-SubPointNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-from-SubPointNoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "start-SubPointNoteLetter-default" ),
                fnGetElement( "SubPointNoteLetter-default-cont" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-asc" ).AddProduction( production );
            // The start side repeats the ending's shapes. A letter led by at most its sub-point
            // can only be followed by more. With both sub-point and paragraph restated, the letter
            // may descend.
            production = CreateProduction(
                fnGetElement( "desc-some-from-SubPointNoteLetter" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "start-SubPointNoteLetter-default" ),
                fnGetElement( "more-SubPointNoteLetter" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "SubPointNoteLetter-range" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-all-from-SubPointNoteLetter" ),
                fnGetElement( "SubPointNoteLetter-asc" )
            );
            fnGetNonTerminal( "SubPointNoteLetter-range" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "anchored-range" )
            );
            // Sub-points follow the same pattern, with the paragraph as the only level that can be
            // restated above them.
            fnGetNonTerminal( "next-SubPointNumber" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubPointNumber-range" )
            );
            fnGetNonTerminal( "next-SubPointNumber" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SubPointNumber").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-SubPointNumber-ending").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "more-SubPointNumber-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-SubPointNumber-ending" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "SubPointNumber-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubPointNumber-ending-cont" )
            );
            fnGetNonTerminal( "SubPointNumber-default-ending-cont" ).AddProduction( production );
            // A sub-point ending may descend to a note-letter ending after a separator.
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubPointNoteLetter-ending-asc" )
            );
            fnGetNonTerminal( "SubPointNumber-default-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "end-ParagraphNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-from-SubPointNumber-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "end-SubPointNumber-default" ),
                fnGetElement( "SubPointNumber-default-ending-cont" )
            );
            fnGetNonTerminal( "SubPointNumber-ending-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "SubPointNumber-ending" ).AddProduction( production );
            // A sub-point ending with no restated paragraph can't descend. The third alternative
            // requires the paragraph through desc-from-SubPointNumber-ending and then allows
            // descent, as in "12.iii-13.ii.b".
            production = CreateProduction(
                fnGetElement( "end-SubPointNumber-default" ),
                fnGetElement( "more-SubPointNumber-ending" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "SubPointNumber-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNumber-ending" ),
                fnGetElement( "SubPointNumber-ending-asc" )
            );
            fnGetNonTerminal( "SubPointNumber-ending" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                // For "12.iii; v", the semicolon is taken as list-separator and v goes through
                // next-SubPointNumber to SubPointNumber-range, where it is read as a new
                // start-field2 value and passed through GrammarParsingResult.AsNext.
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-SubPointNumber").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-SubPointNumber").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "more-SubPointNumber" ).AddProduction( production );
            // A dash after a sub-point start leads to an anchored ending or a sub-point ending.
            // Unlike the note levels, this level has no cross-form alternative.
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "SubPointNumber-ending" )
            );
            fnGetNonTerminal( "more-SubPointNumber" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-SubPointNumber" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "SubPointNumber-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "SubPointNumber-cont" )
            );
            fnGetNonTerminal( "SubPointNumber-default-cont" ).AddProduction( production );
            // After a sub-point start, a separator may lead down to a note letter under that
            // sub-point.
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubPointNoteLetter-asc" )
            );
            fnGetNonTerminal( "SubPointNumber-default-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "start-ParagraphNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-from-SubPointNumber" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "start-SubPointNumber-default" ),
                fnGetElement( "SubPointNumber-default-cont" )
            );
            fnGetNonTerminal( "SubPointNumber-asc" ).AddProduction( production );
            // A bare sub-point with optional more- serves list items. The restated form that comes
            // next requires the paragraph and may descend.
            production = CreateProduction(
                fnGetElement( "start-SubPointNumber-default" ),
                fnGetElement( "more-SubPointNumber" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "SubPointNumber-range" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-SubPointNumber" ),
                fnGetElement( "SubPointNumber-asc" )
            );
            fnGetNonTerminal( "SubPointNumber-range" ).AddProduction( production );
            // NoteSubPoint is a fourth number under a note letter with no sub-point. Its block
            // mirrors SubPointNoteSubPoint, with NoteLetter names in place of SubPointNoteLetter.
            production = CreateProduction(
                fnGetElement( "anchored-range" )
            );
            fnGetNonTerminal( "next-NoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "NoteSubPoint-range" )
            );
            fnGetNonTerminal( "next-NoteSubPoint" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-NoteSubPoint").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-NoteSubPoint-ending").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "more-NoteSubPoint-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-NoteSubPoint-ending" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "NoteSubPoint-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "NoteSubPoint-ending-cont" )
            );
            fnGetNonTerminal( "NoteSubPoint-default-ending-cont" ).AddProduction( production );
            // A note letter restated here goes through end-NoteLetter-default, the leaf that
            // carries the (end-field2, 0) pair.
            production = CreateProduction(
                fnGetElement( "desc-from-NoteLetter-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "end-NoteLetter-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-from-NoteSubPoint-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "end-NoteSubPoint-default" ),
                fnGetElement( "NoteSubPoint-default-ending-cont" )
            );
            fnGetNonTerminal( "NoteSubPoint-ending-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "NoteSubPoint-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-NoteSubPoint-ending" ).AsOptional( GrammarParsingResult.Empty ),
                fnGetElement( "NoteSubPoint-ending-asc" )
            );
            fnGetNonTerminal( "NoteSubPoint-ending" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-NoteSubPoint").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-NoteSubPoint").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "more-NoteSubPoint" ).AddProduction( production );
            // As in more-SubPointNoteSubPoint, a dash after a fourth number under a bare note may
            // be followed by either fourth-number ending form.
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "SubPointNoteSubPoint-ending" )
            );
            fnGetNonTerminal( "more-NoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "NoteSubPoint-ending" )
            );
            fnGetNonTerminal( "more-NoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-NoteSubPoint" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "NoteSubPoint-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "NoteSubPoint-cont" )
            );
            fnGetNonTerminal( "NoteSubPoint-default-cont" ).AddProduction( production );
            // The start side restates through start-NoteLetter-default, optionally preceded by the
            // paragraph, before the fourth number.
            production = CreateProduction(
                fnGetElement( "desc-from-NoteLetter" ).AsOptional( GrammarParsingResult.Empty ),
                    fnGetElement( "start-NoteLetter-default" ),
                    fnGetElement( "X-Y-separator" )
                );
            fnGetNonTerminal( "desc-from-NoteSubPoint" ).AddProduction( production );
            production = CreateProduction(
                    fnGetElement( "start-NoteSubPoint-default" ),
                    fnGetElement( "NoteSubPoint-default-cont" )
                );
            fnGetNonTerminal( "NoteSubPoint-asc" ).AddProduction( production );
            production = CreateProduction(
                    fnGetElement( "desc-from-NoteSubPoint" ).AsOptional( GrammarParsingResult.Empty ),
                    fnGetElement( "NoteSubPoint-asc" )
                );
            fnGetNonTerminal( "NoteSubPoint-range" ).AddProduction( production );
            // NoteLetter is a note letter directly under a paragraph, so only the paragraph can be
            // restated before it.
            production = CreateProduction(
                fnGetElement( "anchored-range" )
            );
            fnGetNonTerminal( "next-NoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "NoteLetter-range" )
            );
            fnGetNonTerminal( "next-NoteLetter" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-NoteLetter").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-NoteLetter-ending").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "more-NoteLetter-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-NoteLetter-ending" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "NoteLetter-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "NoteLetter-ending-cont" )
            );
            fnGetNonTerminal( "NoteLetter-default-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "NoteSubPoint-ending-asc" )
            );
            fnGetNonTerminal( "NoteLetter-default-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "end-ParagraphNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-from-NoteLetter-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "end-NoteLetter-default" ),
                fnGetElement( "NoteLetter-default-ending-cont" )
            );
            fnGetNonTerminal( "NoteLetter-ending-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "NoteLetter-ending" ).AddProduction( production );
            // As with sub-points, a bare letter ending can only be continued. The restated form,
            // which requires the paragraph, can descend to a fourth number.
            production = CreateProduction(
                fnGetElement( "end-NoteLetter-default" ),
                fnGetElement( "more-NoteLetter-ending" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "NoteLetter-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-NoteLetter-ending" ),
                fnGetElement( "NoteLetter-ending-asc" )
            );
            fnGetNonTerminal( "NoteLetter-ending" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-NoteLetter").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-NoteLetter").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "more-NoteLetter" ).AddProduction( production );
            // After a bare note letter, a dash can lead to a note-letter ending under a sub-point
            // as well as to one directly under a paragraph.
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "SubPointNoteLetter-ending" )
            );
            fnGetNonTerminal( "more-NoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "NoteLetter-ending" )
            );
            fnGetNonTerminal( "more-NoteLetter" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-NoteLetter" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "NoteLetter-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "NoteLetter-cont" )
            );
            fnGetNonTerminal( "NoteLetter-default-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "NoteSubPoint-asc" )
            );
            fnGetNonTerminal( "NoteLetter-default-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "start-ParagraphNumber-default" ),
                fnGetElement( "X-Y-separator" )
            );
            fnGetNonTerminal( "desc-from-NoteLetter" ).AddProduction( production );
            // For "12.b-d", ParagraphNumber-asc reads 12, and the period as X-Y-separator leads to
            // NoteLetter-asc. There b becomes start-field3 through start-NoteLetter-default, then
            // NoteLetter-cont reaches more-NoteLetter, whose dash alternative reads d as
            // end-field3 through NoteLetter-ending.
            production = CreateProduction(
                fnGetElement( "start-NoteLetter-default" ),
                fnGetElement( "NoteLetter-default-cont" )
            );
            fnGetNonTerminal( "NoteLetter-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("start-NoteLetter-default"),
                fnGetElement("more-NoteLetter").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal( "NoteLetter-range" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "desc-from-NoteLetter" ),
                fnGetElement( "NoteLetter-asc" )
            );
            fnGetNonTerminal( "NoteLetter-range" ).AddProduction( production );
            // ParagraphNumber is the top level. It has no desc-from names, and its list items and
            // range ends may switch to an anchored form.
            production = CreateProduction(
                fnGetElement( "anchored-range" )
            );
            fnGetNonTerminal( "next-ParagraphNumber" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "ParagraphNumber-range" )
            );
            fnGetNonTerminal( "next-ParagraphNumber" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ParagraphNumber").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-ParagraphNumber-ending").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "undefined" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "more-ParagraphNumber-ending" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("more-ParagraphNumber-ending").AsOptional(GrammarParsingResult.Empty)
            );
            fnGetNonTerminal( "ParagraphNumber-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("ParagraphNumber-ending-cont" )
            );
            fnGetNonTerminal("ParagraphNumber-default-ending-cont").AddProduction(production);
            // After a paragraph end, a separator may lead to a sub-point ending or to a
            // note-letter ending, the same choice the start side offers.
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubPointNumber-ending-asc" )
            );
            fnGetNonTerminal( "ParagraphNumber-default-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "NoteLetter-ending-asc" )
            );
            fnGetNonTerminal( "ParagraphNumber-default-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "end-ParagraphNumber-default" ),
                fnGetElement( "ParagraphNumber-default-ending-cont" )
            );
            fnGetNonTerminal( "ParagraphNumber-ending-asc" ).AddProduction( production );
            // Unlike the lower levels, ParagraphNumber-ending has no anchored alternative of its
            // own. more-ParagraphNumber offers the anchored ending directly after the dash.
            production = CreateProduction(
                fnGetElement( "ParagraphNumber-ending-asc" )
            );
            fnGetNonTerminal( "ParagraphNumber-ending" ).AddProduction( production );
            if ( parseType != ParseType.ParseNone )
            {
                production = CreateProduction(
                    fnGetElement("list-separator"),
                    fnGetElement("next-ParagraphNumber").Transform(GrammarParsingResult.AsNext)
                );
                fnGetNonTerminal("more-ParagraphNumber").AddProduction(production);
            }
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "anchored-ending" )
            );
            fnGetNonTerminal( "more-ParagraphNumber" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "range-separator" ),
                fnGetElement( "ParagraphNumber-ending" )
            );
            fnGetNonTerminal( "more-ParagraphNumber" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "more-ParagraphNumber" ).AsOptional( GrammarParsingResult.Empty )
            );
            fnGetNonTerminal( "ParagraphNumber-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "ParagraphNumber-cont" )
            );
            fnGetNonTerminal( "ParagraphNumber-default-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "SubPointNumber-asc" )
            );
            fnGetNonTerminal( "ParagraphNumber-default-cont" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "X-Y-separator" ),
                fnGetElement( "NoteLetter-asc" )
            );
            fnGetNonTerminal( "ParagraphNumber-default-cont" ).AddProduction( production );
            // For "12.iii-v", start-ParagraphNumber-default reads 12 as start-field1, the period
            // leads to SubPointNumber-asc and iii becomes start-field2. SubPointNumber-cont then
            // reaches more-SubPointNumber, where the dash and SubPointNumber-ending read v as
            // end-field2, with no end paragraph given.
            production = CreateProduction(
                fnGetElement( "start-ParagraphNumber-default" ),
                fnGetElement( "ParagraphNumber-default-cont" )
            );
            fnGetNonTerminal( "ParagraphNumber-asc" ).AddProduction( production );
            // ParagraphNumber-range is the only way into a bare reference at the top. detect,
            // parse-data-type and parse-level1 reach it.
            production = CreateProduction(
                fnGetElement( "ParagraphNumber-asc" )
            );
            fnGetNonTerminal( "ParagraphNumber-range" ).AddProduction( production );
            // Name-ending reads a data type name, the name-to-paragraph separator and a paragraph
            // ending that may descend. It is the only content of external-anchored-ending.
            production = CreateProduction(
                fnGetElement( "XName-Y-separator" ),
                fnGetElement( "ParagraphNumber-ending-asc" )
            );
            fnGetNonTerminal( "Name-default-ending-cont" ).AddProduction( production );
            production = CreateProduction(
                    fnGetElement("Name-default"),
                fnGetElement( "Name-default-ending-cont" )
            );
            fnGetNonTerminal( "Name-ending-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "Name-ending-asc" )
            );
            fnGetNonTerminal( "Name-ending" ).AddProduction( production );
            // Name-range reads a name, the separator and a full ParagraphNumber-asc. A name-led
            // reference can therefore carry ranges and lists at any depth below the paragraph.
            production = CreateProduction(
                fnGetElement( "XName-Y-separator" ),
                fnGetElement( "ParagraphNumber-asc" )
            );
            fnGetNonTerminal("Name-default-cont").AddProduction(production);
            production = CreateProduction(
                fnGetElement("Name-default"),
                fnGetElement( "Name-default-cont" )
            );
            fnGetNonTerminal( "Name-asc" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "Name-asc" )
            );
            fnGetNonTerminal("Name-range").AddProduction(production);

            // The bare-paragraph alternative of detect comes from the overload that takes the
            // parse type and two optional numbers, both given as 80. If it returns null, detect
            // keeps only the name-led alternative added next.
            production = this.CreateProduction(
                parseType,
                80,
                80,
                default( KeyValuePair<string,int>[] ),
                fnGetElement( "ParagraphNumber-range" )
            );
            if ( production != null )
                fnGetNonTerminal( "detect" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "external-anchored-range" )
            );
            fnGetNonTerminal( "detect" ).AddProduction( production );
            // parse-none takes exactly what detect takes.
            production = CreateProduction(
                fnGetElement( "detect" )
            );
            fnGetNonTerminal( "parse-none" ).AddProduction( production );
            // parse-data-type accepts a reference with or without a leading name, but a bare
            // reference must start at the paragraph.
            production = CreateProduction(
                fnGetElement( "external-anchored-range" )
            );
            fnGetNonTerminal( "parse-data-type" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "ParagraphNumber-range" )
            );
            fnGetNonTerminal( "parse-data-type" ).AddProduction( production );
            // Each parse-levelN-anchors points at the one before it, down to
            // external-anchored-range, so the name-led form is accepted at every level.
            production = CreateProduction(
                fnGetElement( "external-anchored-range" )
            );
            fnGetNonTerminal( "parse-level0-anchors" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level0-anchors" )
            );
            fnGetNonTerminal( "parse-level0" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level0-anchors" )
            );
            fnGetNonTerminal( "parse-level1-anchors" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level1-anchors" )
            );
            fnGetNonTerminal( "parse-level1" ).AddProduction( production );
            // Level 1 adds bare ranges that start at a paragraph. Each deeper level adds only the
            // ranges that start at its own depth, not those of the levels above.
            production = CreateProduction(
                fnGetElement( "ParagraphNumber-range" )
            );
            fnGetNonTerminal( "parse-level1" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level1-anchors" ) 
            );
            fnGetNonTerminal( "parse-level2-anchors" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level2-anchors" )
            );
            fnGetNonTerminal( "parse-level2" ).AddProduction( production );
            // Level 2 adds bare ranges that start at a sub-point, such as the list item "v".
            production = CreateProduction(
                fnGetElement( "SubPointNumber-range" )
            );
            fnGetNonTerminal( "parse-level2" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level2-anchors" )
            );
            fnGetNonTerminal( "parse-level3-anchors" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level3-anchors" )
            );
            fnGetNonTerminal( "parse-level3" ).AddProduction( production );
            // Level 3 adds bare ranges that start at a note letter, in both forms: under a
            // sub-point and directly under a paragraph.
            production = CreateProduction(
                fnGetElement( "SubPointNoteLetter-range" )
            );
            fnGetNonTerminal( "parse-level3" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "NoteLetter-range" )
            );
            fnGetNonTerminal( "parse-level3" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level3-anchors" )
            );
            fnGetNonTerminal( "parse-level4-anchors" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement( "parse-level4-anchors" )
            );
            fnGetNonTerminal( "parse-level4" ).AddProduction( production );
            // Level 4 adds bare ranges that start at a fourth number, again in both forms.
            production = CreateProduction(
                fnGetElement( "SubPointNoteSubPoint-range" )
            );
            fnGetNonTerminal( "parse-level4" ).AddProduction( production );
            production = CreateProduction(
                fnGetElement("NoteSubPoint-range")
            );
            fnGetNonTerminal( "parse-level4" ).AddProduction( production );

            // Besides the defined entries, the table holds every name that was only referenced,
            // such as undefined, internal-anchored-ending and internal-anchored-range, as a
            // NonTerminal with no production added here.
            return dictElements;
        }
    }
}
