/*
 * Describes dates, as single points or start/end ranges, and converts them between
 * culture-specific text, a compact string key, and a bit-packed byte form. Parsing and detection
 * get ANTLR lexers and parsers from the DateDataTypeCultureInfo for the culture, and turn parser
 * results into references through GetReferenceFromParseResult. For the string key,
 * PointToStringData writes the form that the PointFromStringData state machine reads back, and
 * SetNumericValue and SetPrecisionOrModifier fill a DateReferencePointData one part at a time. For
 * bytes, ReferenceToBytes writes through WriteBitsUtility, and LoadReferenceFromBytes reads a
 * start point, a flag bit and, for ranges, an end point. Rendering gets the reference's period and
 * passes it to the culture info's renderer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Antlr.Runtime;

using Sytato.DataTypes.Core;
using Sytato.DataTypes.ProtoBuf;
using Sytato.DataTypes.References;
using Sytato.Globalization;
using Sytato.Utility;

using DataTypeReference = Sytato.DataTypes.Core.DataTypeReference;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Defines a type that describes a date. Represents historical dates as well as current/future dates.
    /// </summary>
    public sealed class DateDataType : StandardRangedDataType<DateReference, DateReferencePoint, DateReferenceRange>
    {

        /// <summary>
        /// The constructor is private, so every instance is built here, and Initialize has run
        /// before the type is returned to the caller.
        /// </summary>
        public static new DataType Create(DataTypeManager dtm, string strName)
        {
            DateDataType dt = new DateDataType(strName);
            dt.Initialize();
            return dt;
        }

        #region Constructor

        private DateDataType(string strName) : base(strName)
        {
        }

        #endregion

        #region Public

        public override int? MaxSortKeyLength
        {
            get
            {
                return 26;
            }
        }

        #endregion Public

        #region Protected

        protected override StandardDataTypeCultureInfo CreateCultureInfo(Sytato.Globalization.Culture culture)
        {
            return DateDataTypeCultureInfo.Create(culture, this);
        }

        /// <summary>
        /// Builds a name-keyed table of presentation templates from the culture message. Because it
        /// assigns through the indexer, a later presentation with the same name replaces an earlier
        /// one. The table is stored read-only on the date culture info.
        /// </summary>
        protected override void ReadCustomCultureInfo(DataTypeCultureInfo cultureInfoMessage,
            StandardDataTypeCultureInfo cultureInfo)
        {
            DateDataTypeCultureInfo dataTypeCultureInfo = (DateDataTypeCultureInfo)cultureInfo;

            Dictionary<string, DatePeriodPresentation> presentations = new Dictionary<string, DatePeriodPresentation>();
            foreach (Presentation presentationMessage in cultureInfoMessage.Presentations)
            {
                DatePeriodPresentation presentation = ReadPresentation(presentationMessage);
                presentations[presentation.Name] = presentation;
            }

            dataTypeCultureInfo.Presentations = DictionaryUtility.AsReadOnly(presentations);
        }

        /// <summary>
        /// A reference with no period cannot be rendered, so it throws with the reference's saved
        /// string form in the message. Otherwise the two-argument RenderPeriod derives the
        /// year-qualifier and ordinal styles from the render style.
        /// </summary>
        protected override string RenderStandardReferenceCore(DateReference reference,
            StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
        {
            DateDataTypeCultureInfo dtDate = (DateDataTypeCultureInfo)infoCulture;

            DatePeriod period = reference.GetPeriod();

            if (period == null)
            {
                throw new InvalidOperationException(
                    StringUtility.FormatInvariant("Unable to get period for {0}", reference.SaveToString()));
            }

            return dtDate.RenderPeriod(period, style);
        }

        /// <summary>
        /// Throws NotSupportedException on every call; date text is produced by
        /// RenderStandardReferenceCore through the culture's period renderer.
        /// </summary>
        protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture,
            DataTypeRenderStyle style)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A merge of two points is the range from the first point to the second, built by the same
        /// path as any other range.
        /// </summary>
        protected override DateReferenceRange CreateMergedReferenceRange(DateReferencePoint ptOne, DateReferencePoint ptTwo)
        {
            return CreateReferenceRange(ptOne, ptTwo);
        }

        /// <summary>
        /// Two points count as consecutive only when the first is directly adjacent before the
        /// second, in that order.
        /// </summary>
        protected override bool AreConsecutive(DateReferencePoint ptOne, DateReferencePoint ptTwo)
        {
            return ptOne.IsAdjacentBefore(ptTwo);
        }

        /// <summary>
        /// Returns null when TryInitialize reports failure. The throws value is passed on, so
        /// TryInitialize decides whether a bad start/end pair raises instead.
        /// </summary>
        protected override DateReferenceRange CreateReferenceRangeCore(ThrowOnError throws, DateReferencePoint refStart,
            DateReferencePoint refEnd)
        {
            DateReferenceRange range = new DateReferenceRange();
            if (!range.TryInitialize(throws, refStart, refEnd))
                return null;
            else
                return range;
        }

        /// <summary>
        /// Writes the key as an optional "b" for negative years, the absolute year, one ".n" part
        /// for each unit down to the precision unit, then optional "+" suffixes for length,
        /// modifier and hint. For example, year -44, month 3, day 15 at Day precision with the
        /// Circa modifier gives "b44.3.15+c". The &gt;= tests depend on precision units being
        /// ordered from coarse to fine.
        /// </summary>
        protected override string PointToStringData(DateReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            if (point.Year < 0)
                sb.Append("b");

            long year = Math.Abs(point.Year);
            sb.AppendInvariant(year);

            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Month)
                sb.AppendFormatInvariant(".{0}", point.Month);
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Day)
                sb.AppendFormatInvariant(".{0}", point.Day);
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Hour)
                sb.AppendFormatInvariant(".{0}", point.Hour);
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Minute)
                sb.AppendFormatInvariant(".{0}", point.Minute);
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Second)
                sb.AppendFormatInvariant(".{0}", point.Second);

            // A precision length of 1 or less is left out, so only longer spans add a "+n" suffix.
            if (point.PrecisionLength > 1)
                sb.AppendFormatInvariant("+{0}", point.PrecisionLength);

            // Only the four modifiers below have a letter; any other modifier value adds no
            // suffix.
            string modifierString = null;
            switch (point.Modifier)
            {
                case DateReferenceModifier.Circa:
                    modifierString = "c";
                    break;

                case DateReferenceModifier.Early:
                    modifierString = "e";
                    break;

                case DateReferenceModifier.Middle:
                    modifierString = "m";
                    break;

                case DateReferenceModifier.Late:
                    modifierString = "l";
                    break;
            }
            if (modifierString != null)
                sb.AppendFormatInvariant("+{0}", modifierString);

            // Only the two season hints are written; any other hint value adds no suffix.
            // PointFromStringData reads the same letters back.
            string hintString = null;
            switch (point.Hint)
            {
                case DateReferenceHint.Season:
                    hintString = "s";
                    break;
                case DateReferenceHint.SouthernSeason:
                    hintString = "ss";
                    break;
            }
            if (hintString != null)
                sb.AppendFormatInvariant("+{0}", hintString);


            return sb.ToString();
        }

        /// <summary>
        /// Reads the key form written by PointToStringData using a character state machine. Tracing
        /// "b44.3.15+c": 'b' sets the BC flag; "44" is committed as year -44 at the first '.'; 3
        /// becomes the month; 15 becomes the day at the '+'; and "c" is committed after the loop as
        /// Circa. Empty input, a lone "b", uppercase letters, or a trailing '.' or '+' all end in
        /// FormatException.
        /// </summary>
        protected override DateReferencePoint PointFromStringData(StringSegment segData)
        {
            var date = new DateReferencePointData();

            bool isBC = false;
            long numericValue = 0;
            int currentNumber = 0;
            // Collects the characters of one "+" suffix until the next '+' or the end of input
            // decides whether it is a length, a modifier or a hint.
            var modifierOrPrecision = new StringBuilder();

            ParseState state = ParseState.Start;
            foreach (char c in segData)
            {
                // Digits build the current date number in base 10. They are accepted at the start,
                // after 'b', inside a number or after '.', but not after '+', where the suffix
                // branch below handles them.
                if ((c >= '0') && (c <= '9') && ((state == ParseState.Start) || (state == ParseState.Qualifier) || (state == ParseState.Numeric) || (state == ParseState.Period)))
                {
                    state = ParseState.Numeric;
                    numericValue *= 10;
                    numericValue += c - '0';
                }
                else if ((c == '.' || c == '+') && state == ParseState.Numeric)
                {
                    state = c == '.' ? ParseState.Period : ParseState.Plus;
                    if (!SetNumericValue(numericValue, currentNumber, isBC, date))
                    {
                        throw new FormatException(StringUtility.FormatInvariant("Invalid date: {0}", segData));
                    }
                    currentNumber++;
                    numericValue = 0;
                }
                else if (c == 'b' && state == ParseState.Start)
                {
                    state = ParseState.Qualifier;
                    isBC = true;
                }

                else if (((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z' )) && (state == ParseState.Plus || state == ParseState.PrecisionOrModifier))
                {
                    state = ParseState.PrecisionOrModifier;
                    modifierOrPrecision.Append(c);
                }
                else if (c == '+' && state == ParseState.PrecisionOrModifier)
                {
                    state = ParseState.Plus;
                    if (!SetPrecisionOrModifier(modifierOrPrecision.ToString(), date))
                    {
                        throw new FormatException(StringUtility.FormatInvariant("Unrecognized modifier or hint: {0}. Invalid date: {1}", modifierOrPrecision.ToString(), segData));
                    }
                    modifierOrPrecision.Clear();
                } 
                else
                {
                    //The state machine failed, invalid date
                    state = ParseState.Failure;
                    // When the loop stops in the Failure state, it falls through to the final else
                    // below, which throws FormatException.
                    break;
                }
            }

            // The last number or suffix has no separator after it, so it is committed here. Every
            // other ending state throws: Start for empty input, Qualifier for "b" alone, Period or
            // Plus for a trailing separator, and Failure.
            if (state == ParseState.Numeric)
            {
                if (!SetNumericValue(numericValue, currentNumber, isBC, date))
                {
                    throw new FormatException(StringUtility.FormatInvariant("Invalid date: {0}", segData));
                }
            }
            else if (state == ParseState.PrecisionOrModifier)
            {
                if (!SetPrecisionOrModifier(modifierOrPrecision.ToString(), date))
                {
                    throw new FormatException(StringUtility.FormatInvariant("Unrecognized modifier or hint: {0}. Invalid date: {1}", modifierOrPrecision.ToString(), segData));
                }
            } 
            else
            {
                throw new FormatException(StringUtility.FormatInvariant("Invalid date: {0}", segData));
            }

            return new DateReferencePoint(this, date);
        }

        /// <summary>
        /// This parsing path is not supported and always throws; text is parsed through the ANTLR
        /// grammar in ParseStandardReferenceCore.
        /// </summary>
        protected override DateReferencePoint BuildParsedReference(SortedList<string, object> listFields,
            Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported; date rendering does not use point render values.
        /// </summary>
        protected override object[] GetPointRenderValues(DateReferencePoint point)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads a start point from the bits at nOffset. If the next bit is 1, it reads an end
        /// point and builds a range, then reads one more bit; if the bit is 0, the start point is
        /// the result. I/O and argument exceptions raised while reading truncated or malformed data
        /// are all rethrown as FormatException.
        /// </summary>
        protected override DateReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            DateReference reference;
            using (MemoryStream stream = new MemoryStream(aby, nOffset, aby.Length - nOffset))
            {
                using (BitReader reader = new BitReader(stream))
                {
                    try
                    {
                        DateReferencePoint startPoint = DateReferencePoint.ReadDatePointFromBits(reader, this);

                        if (reader.ReadBit() == 1)
                        {
                            DateReferencePoint endPoint = DateReferencePoint.ReadDatePointFromBits(reader, this);
                            reference = CreateReferenceRange(startPoint, endPoint);

                            reader.ReadBit(); // consume partial bit
                        }
                        else
                        {
                            reference = startPoint;
                        }
                    }
                    catch (IOException e)
                    {
                        throw new FormatException(Messages.InvalidLoadReferenceFormat, e);
                    }
                    catch (ArgumentNullException e)
                    {
                        throw new FormatException(Messages.InvalidLoadReferenceFormat, e);
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        throw new FormatException(Messages.InvalidLoadReferenceFormat, e);
                    }
                    // The MemoryStream starts at nOffset, so its position is the number of bytes
                    // consumed, not an absolute index into the array. It is read before the
                    // BitReader is disposed.
                    nBytesRead = (int)stream.Position;
                }
            }
            return reference;
        }

        /// <summary>
        /// Runs the culture's lexer and parser over the whole text. The context is passed on only
        /// when it is a DateReference; otherwise the parser receives null. A null parse result
        /// gives a score of 0 and a null reference.
        /// </summary>
        protected override DateReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            DateDataTypeCultureInfo dtDateCulture = (DateDataTypeCultureInfo)infoCulture;
            ANTLRStringStream stringStream = new ANTLRStringStream(strText);
            CommonTokenStream tokens = new CommonTokenStream(dtDateCulture.CreateLexer(stringStream));
            DateReferenceParseResult parseResult = dtDateCulture.CreateParser(tokens).ParseDate(context as DateReference);

            nScore = parseResult == null ? 0 : parseResult.Score;
            return GetReferenceFromParseResult(parseResult);
        }

        /// <summary>
        /// A successful parse is reported as one reference covering the whole text, from 0 to its
        /// length, with the parser's score. A failed parse gives the shared empty collection.
        /// </summary>
        protected override ParsedReferenceCollection ParseStandardReferencesCore(string strText, StandardDataTypeCultureInfo infoCulture,
             object context, StandardDataTypeParseSettings settings)
        {
            int score;
            DateReference reference = ParseStandardReferenceCore(strText, infoCulture, context, settings, out score);
            if (reference != null)
                return new ParsedReferenceCollection(
                           (new ParsedReference[] { new ParsedReference(reference, 0, strText.Length) }).
                           CreateReadOnlyCollection(), score);
            else
                return ParsedReferenceCollection.Empty;

        }


        /// <summary>
        /// Detection only looks for a date at the start of the segment. FindLongestInitialReference
        /// returns the longest prefix the grammar accepts, with positions relative to the segment
        /// text.
        /// </summary>
        protected override ParsedReferenceCollection DetectStandardReferencesCore(StringSegment segment,
            StandardDataTypeCultureInfo infoCulture, object context)
        {
            DateDataTypeCultureInfo dtDateCulture = (DateDataTypeCultureInfo)infoCulture;
            string strText = segment.ToString();
            ANTLRStringStream stringStream = new ANTLRStringStream(strText);
            DateReferenceGrammarLexerBase lexer = dtDateCulture.CreateLexer(stringStream);
            CommonTokenStream tokens = new CommonTokenStream(lexer);

            return FindLongestInitialReference(tokens, context as DateReference, dtDateCulture,
                                        lexer);

        }

        protected override DataTypeFormatInfo CreateFormatInfoCore(Culture culture, StandardDataTypeCultureInfo infoCulture)
        {
            return new DateDataTypeFormatInfo(this, culture, infoCulture);
        }

        #endregion Protected

        #region Internal

        /// <summary>
        /// With a null buffer, availableBits is 0 and the method only measures: a bit length is
        /// rounded up to whole bytes, so 17 bits gives (16 / 8) + 1 = 3 bytes and 16 bits gives 2.
        /// Otherwise the written bytes are copied into the buffer at nOffset.
        /// </summary>
        internal GetBytesResult ReferenceToBytes(DateReference reference, byte[] aby, int nOffset)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BitWriter writer = new BitWriter(stream))
                {
                    int availableBits = aby != null ? aby.Length * 8 : 0;
                    WriteBitsResult writeResult;
                    if (reference is DateReferencePoint)
                    {
                        DateReferencePoint point = (DateReferencePoint)reference;
                        writeResult = WriteBitsUtility.WriteBits(writer, ref availableBits, point.GetBinaryKeyHandler(), 0, 1);
                    }
                    else
                    {
                        // Any reference that is not a point is treated as a range, so another
                        // DateReference subtype would fail this cast with InvalidCastException.
                        DateReferenceRange range = (DateReferenceRange)reference;
                        writeResult = WriteBitsUtility.JoinBits(writer, ref availableBits, null, null, 1, 1, 0, 1,
                            new WriteBitsHandler[] { range.StartPoint.GetBinaryKeyHandler(), range.EndPoint.GetBinaryKeyHandler() });
                    }

                    if (aby == null)
                        return new GetBytesResult((writeResult.Length - 1) / 8 + 1, writeResult.Success);

                    // Flushing pushes any bits still held by the writer into the stream before the
                    // stream's length and buffer are read for the copy.
                    writer.Flush();
                    return GetBytesUtility.CopyBytes(StreamUtility.GetBufferOrArray(stream), 0, (int)stream.Length, aby, nOffset);
                }
            }
        }

        #endregion Internal

        #region Private

        /// <summary>
        /// Tries the token window up to the first catch-all token or end of input. When a parse
        /// fails, it shrinks the window by one token and retries from token 0, so the first success
        /// is the longest accepted prefix. For a catch-all at token 3, that means windows of 3, 2,
        /// 1 and 0 tokens, with at most four parses.
        /// </summary>
        private ParsedReferenceCollection FindLongestInitialReference(ITokenStream tokens, DateReference context, DateDataTypeCultureInfo cultureInfo, DateReferenceGrammarLexerBase lexer)
        {
            //first determine how long we want to try to parse...we don't want to parse previous 
            //the start of the string, but we also don't want to parse into the tail
            //so we find the end and backtrack until the lexer doesn't stream off any tokens 
            int maxTokenSearchIndex = IndexOfCatchAllToken(tokens, lexer);
            // IndexOfCatchAllToken leaves the stream positioned at the stop token, so the parser
            // must start again from the first token.
            tokens.Seek(0);

            int score = 0;
            ParsedReference parsedReference = null;
            while (maxTokenSearchIndex >= 0)
            {
                //we want our parser to use at least 1 token from the stream for LL(*), but we don't want
                //to have it go past the end of string, so we'll use a limiting token stream
                var limitedTokenStream = new LimitingTokenStream(tokens, maxTokenSearchIndex);

                var parser = cultureInfo.CreateParser(limitedTokenStream);
                DateReferenceParseResult parseResult = parser.ParseDate(context);

                if (parseResult != null)
                {
                    // FailDetect ends the whole search rather than trying a shorter window.
                    if (parseResult.FailDetect)
                    {
                        break;
                    }
                    else
                    {
                        score = parseResult.Score;
                        //the parser should be at the token index of the end of the reference                        
                        int nextStartIndex = parser.TokenStream.LT(-1).StopIndex + 1;

                        DateReference reference = GetReferenceFromParseResult(parseResult);

                        if (reference == null)
                        {
                            break;
                        }

                        parsedReference = new ParsedReference(reference, 0, nextStartIndex);
                        break; //we found one
                    }
                }
                // The window shrinks and the stream rewinds, because the failed parse consumed
                // tokens. Once the index passes below 0, the loop ends with nothing found.
                --maxTokenSearchIndex;
                tokens.Seek(0);
            }

            if (parsedReference == null)
                return ParsedReferenceCollection.Empty;
            else
                return new ParsedReferenceCollection(
                    (new ParsedReference[] { parsedReference }).
                        CreateReadOnlyCollection(), score);
        }

        /// <summary>
        /// Valid point data takes priority. Otherwise a range is used if both of its ends pass
        /// IsDataValid. A null parse result, or data that fails validation, gives null.
        /// </summary>
        private DateReference GetReferenceFromParseResult(DateReferenceParseResult parseResult)
        {
            if (parseResult == null)
                return null;

            DateReference result = null;
            if ((parseResult.PointData != null) && DateReferencePoint.IsDataValid(parseResult.PointData))
            {
                result = new DateReferencePoint(this, parseResult.PointData);
            }
            else if ((parseResult.RangeData != null)
                && DateReferencePoint.IsDataValid(parseResult.RangeData.Start)
                && DateReferencePoint.IsDataValid(parseResult.RangeData.End))
            {
                DateReferencePoint start = new DateReferencePoint(this, parseResult.RangeData.Start);
                DateReferencePoint end = new DateReferencePoint(this, parseResult.RangeData.End);

                // If the start compares past the end, the range is not rejected: it falls back to
                // the start point alone.
                result = start.ComparePastEndTo(end) <= 0
                             ? CreateReferenceRange(start, end)
                             : start;
            }

            return result;
        }

        /// <summary>
        /// Loop through all tokens, until we've reached the end or encountered a catch-all token
        /// </summary>
        /// Don't use TokenStream.Fill() because it will consume all tokens and does not reset to the position
        /// prior to the call, so it messes up our algorithm.
        /// <param name="tokens">The token stream</param>
        /// <param name="lexer">The lexer for the culture, used to extract the catch all token id</param>
        /// <returns>position of the first catch-all token, or of the end of the stream if there is no such token</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        private static int IndexOfCatchAllToken(ITokenStream tokens, DateReferenceGrammarLexerBase lexer)
        {
            int index;
            while (true)
            {
                // Only looks ahead and consumes. The index returned is the stream position of the
                // stopping token, which equals the count of tokens before it, and the stream stays
                // at that position.
                IToken token = tokens.LT(1);
                if (token.Type == CharStreamConstants.EndOfFile ||
                    token.Type == lexer.CatchAllToken)
                {
                    index = tokens.Index;
                    break;
                }
                else
                    tokens.Consume();
            }
            return index;
        }

        /// <summary>
        /// Splits a presentation template into literal parts and "{name}" token parts. For example,
        /// "{month} {day}, {year}" gives token month, literal " ", token day, literal ", " and
        /// token year. There is no escape for braces, and a '{' with no later '}' makes Substring
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        private DatePeriodPresentation ReadPresentation(Presentation presentationMessage)
        {
            string name = presentationMessage.Name;
            List<DatePeriodPresentationPart> parts = new List<DatePeriodPresentationPart>();
            string value = presentationMessage.Value;

            int previousPosition = 0;
            int currentPosition;
            while ((currentPosition = value.IndexOf('{', previousPosition)) != -1)
            {
                int groupLength = currentPosition - previousPosition;
                if (groupLength > 0)
                {
                    string literal = value.Substring(previousPosition, groupLength);
                    parts.Add(new DatePeriodPresentationPart(null, literal));
                }

                int endPosition = value.IndexOf('}', currentPosition + 1);
                string token = value.Substring(currentPosition + 1, endPosition - currentPosition - 1);
                parts.Add(new DatePeriodPresentationPart(token, null));

                previousPosition = endPosition + 1;
            }

            // Text after the last '}', or the whole value when it has no '{', becomes a final
            // literal part.
            if (previousPosition < value.Length)
            {
                string lastPart = value.Substring(previousPosition);
                parts.Add(new DatePeriodPresentationPart(null, lastPart));
            }

            DatePeriodPresentation presentation = new DatePeriodPresentation(name, parts.AsReadOnly());

            return presentation;
        }

        #endregion

        #region Private static

        /// <summary>
        /// Maps a number's position in the key to a date field: 0 is the year, negated for BC, and
        /// 1 to 5 are month, day, hour, minute and second. Each later field raises the precision
        /// unit to itself, so the last field read sets the precision. A year alone leaves the
        /// precision unit unchanged.
        /// </summary>
        private static bool SetNumericValue(long numericValue, int currentNumber, bool isBC, DateReferencePointData date)
        {
            switch (currentNumber)
            {
                case 0:
                    date.Year = isBC ? -numericValue : numericValue;
                    break;
                case 1:
                    date.Month = (int) numericValue;
                    date.PrecisionUnit = DateReferencePrecisionUnit.Month;
                    break;
                case 2:
                    date.Day = (int)numericValue;
                    date.PrecisionUnit = DateReferencePrecisionUnit.Day;
                    break;
                case 3:
                    date.Hour = (int) numericValue;
                    date.PrecisionUnit = DateReferencePrecisionUnit.Hour;
                    break;
                case 4:
                    date.Minute = (int) numericValue;
                    date.PrecisionUnit = DateReferencePrecisionUnit.Minute;
                    break;
                case 5:
                    date.Second = (int) numericValue;
                    date.PrecisionUnit = DateReferencePrecisionUnit.Second;
                    break;
                default: // more than 6 numbers are not allowed
                    return false;
            }
            return true;
        }

        /// <summary>
        /// An all-digit suffix becomes the precision length. NumberStyles.None allows no sign or
        /// whitespace, and digits too large for a long fail TryParse, then match no letter code, so
        /// the suffix is rejected. Any other text must be one of the exact modifier or hint codes.
        /// </summary>
        private static bool SetPrecisionOrModifier(string value, DateReferencePointData date)
        {
            long precisionLength;
            if (long.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out precisionLength))
            {
                date.PrecisionLength = precisionLength;
            }
            else
            {
                switch (value)
                {
                    case "c":
                        date.Modifier = DateReferenceModifier.Circa;
                        break;
                    case "e":
                        date.Modifier = DateReferenceModifier.Early;
                        break;
                    case "m":
                        date.Modifier = DateReferenceModifier.Middle;
                        break;
                    case "l":
                        date.Modifier = DateReferenceModifier.Late;
                        break;
                    case "s":
                        date.Hint = DateReferenceHint.Season;
                        break;
                    case "ss":
                        date.Hint = DateReferenceHint.SouthernSeason;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }


        /// <summary>
        /// States of the PointFromStringData machine: nothing read yet, after a leading 'b', inside
        /// a date number, after '.', after '+', inside a suffix, and after an unexpected character.
        /// </summary>
        private enum ParseState
        {
            Start,
            Qualifier,
            Numeric,
            Period,
            Plus,
            PrecisionOrModifier,
            Failure
        }
        #endregion
    }
}
