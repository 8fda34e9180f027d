/*
 * Implements the date data type on the generic ranged data type: a reference is either a single
 * DateReferencePoint or a DateReferenceRange of two points. Typed text is parsed and detected with
 * culture-specific ANTLR lexers and parsers taken from DateDataTypeCultureInfo. Rendering turns a
 * reference into a DatePeriod and lets the culture info format it. References are also stored in
 * two compact forms: a dotted string such as b44.3.15+c, written by PointToStringData and read by
 * PointFromStringData, and a bit-packed binary form, written by ReferenceToBytes and read by
 * LoadReferenceFromBytes. Culture XML adds named period presentations, each split into literal and
 * specifier parts.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Antlr.Runtime;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.RichText;
#endregion

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Point and range types are DateReferencePoint and DateReferenceRange; instances come only
    /// from Create because the constructor is private.
    /// </summary>
    public sealed class DateDataType : StandardRangedDataType<DateReference, DateReferencePoint, DateReferenceRange>
    {
        #region Constants

        /// <summary>
        /// Letter codes for the compact string form, shared by PointToStringData and
        /// PointFromStringData; s and ss are told apart because the reader's switch matches whole
        /// tokens exactly.
        /// </summary>
        private const string c_bcQualifier = "b";
        private const string c_circaStringValue = "c";
        private const string c_earlyStringValue = "e";
        private const string c_middleStringValue = "m";
        private const string c_lateStringValue = "l";
        private const string c_seasonStringValue = "s";
        private const string c_southernSeasonStringValue = "ss";

        /// <summary>
        /// Widths in bits of the reference-type tag and the range-type tag that ReferenceToBytes
        /// writes ahead of the point keys; each tag fits in one bit.
        /// </summary>
        private const int c_pointTypeSize = 1;
        private const int c_rangeTypeSize = 1;

        #endregion

        #region Class methods (public)

        /// <summary>
        /// Factory that runs Initialize on the new instance before handing it out, since callers
        /// cannot reach the private constructor.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dataType = new DateDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        #endregion

        #region Constructor

        private DateDataType(string strName)
            : base(strName)
        {
        }

        #endregion

        #region Properties (public)

        public override int? MaxSortKeyLength
        {
            get { return 26; }
        }

        #endregion

        #region Instance methods

        protected override StandardDataTypeCultureInfo CreateCultureInfo(Culture culture)
        {
            return DateDataTypeCultureInfo.Create(culture);
        }

        /// <summary>
        /// Reads the date-specific part of a culture's XML: it moves to the presentations element
        /// and turns each child into a DatePeriodPresentation keyed by its name attribute. A later
        /// presentation with the same name replaces an earlier one, and the finished dictionary is
        /// stored read-only on the culture info.
        /// </summary>
        protected override void ReadCustomCultureInfo(XmlReader reader,
                                                      StandardDataTypeCultureInfo cultureInfo)
        {
            // The cast relies on the culture info having come from CreateCultureInfo, which
            // returns a DateDataTypeCultureInfo.
            var info = (DateDataTypeCultureInfo) cultureInfo;
            reader.ReadToDescendant("presentations");
            var presentations = new Dictionary<string, DatePeriodPresentation>();
            reader.ForEachChildNode(presentationReader =>
                {
                    var presentation = ReadPresentation(presentationReader);
                    presentations[presentation.Name] = presentation;
                });
            info.Presentations = presentations.AsReadOnly();
        }

        /// <summary>
        /// Renders through the period the reference spans; the culture info formats it, and the
        /// two-argument RenderPeriod derives the year-qualifier and ordinal styles from the render
        /// style.
        /// </summary>
        protected override string RenderStandardReferenceCore(DateReference reference,
                                                              StandardDataTypeCultureInfo infoCulture,
                                                              DataTypeRenderStyle style,
                                                              object context)
        {
            var info = (DateDataTypeCultureInfo) infoCulture;

            DatePeriod period = reference.GetPeriod();
            // A reference with no period cannot be rendered, so this throws with the saved string
            // form in the message rather than passing null on.
            if (period == null)
            {
                throw new InvalidOperationException(
                    StringUtility.FormatInvariant("Unable to get period for {0}", reference.SaveToString()));
            }
            return info.RenderPeriod(period, style);
        }

        /// <summary>
        /// Rich-text rendering adds no formatting of its own: the plain rendering is wrapped in a
        /// single run inside a read-only collection.
        /// </summary>
        protected override IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(
            DateReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style,
            object context)
        {
            return ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextElement[] { new RichTextRun { Text = RenderStandardReferenceCore(reference, infoCulture, style, context) } });
        }

        protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Overrides (protected)

        /// <summary>
        /// Merging two points gives the range from the first point to the second, built by
        /// CreateReferenceRange.
        /// </summary>
        protected override DateReferenceRange CreateMergedReferenceRange(DateReferencePoint ptOne,
                                                                         DateReferencePoint ptTwo)
        {
            return CreateReferenceRange(ptOne, ptTwo);
        }

        /// <summary>
        /// Two points are consecutive when the first lies directly before the second, as
        /// IsAdjacentBefore decides, so swapping the arguments can change the answer.
        /// </summary>
        protected override bool AreConsecutive(DateReferencePoint ptOne, DateReferencePoint ptTwo)
        {
            return ptOne.IsAdjacentBefore(ptTwo);
        }

        protected override DateReferenceRange CreateReferenceRangeCore(ThrowOnError throws, DateReferencePoint refStart,
                                                                       DateReferencePoint refEnd)
        {
            var refRange = new DateReferenceRange();

            // If the initialization fails, return null
            //
            if (!refRange.TryInitialize(throws, refStart, refEnd))
            {
                return null;
            }

            return refRange;
        }

        /// <summary>
        /// Writes the compact invariant string form of a point: an optional b for a negative year,
        /// the year's absolute value, one dotted number per unit down to the precision unit, then
        /// plus-prefixed tokens for precision length, modifier and hint, in that order. For example
        /// year -44, month 3, day 15 at Day precision, length 1 and modifier Circa gives
        /// b44.3.15+c.
        /// </summary>
        protected override string PointToStringData(DateReferencePoint point)
        {
            var builder = new StringBuilder();
            if (point.Year < 0)
            {
                builder.Append(c_bcQualifier);
            }

            // The sign is carried only by the b prefix, so the year's digits are written unsigned,
            // which is the only form the reader's regex accepts.
            long year = Math.Abs(point.Year);
            builder.AppendInvariant(year);

            // Add the parts of the date after the year
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Month)
            {
                builder.AppendFormatInvariant(".{0}", point.Month);
            }
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Day)
            {
                builder.AppendFormatInvariant(".{0}", point.Day);
            }
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Hour)
            {
                builder.AppendFormatInvariant(".{0}", point.Hour);
            }
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Minute)
            {
                builder.AppendFormatInvariant(".{0}", point.Minute);
            }
            if (point.PrecisionUnit >= DateReferencePrecisionUnit.Second)
            {
                builder.AppendFormatInvariant(".{0}", point.Second);
            }

            // Add any precision or modifier
            if (point.PrecisionLength > 1)
            {
                builder.AppendFormatInvariant("+{0}", point.PrecisionLength);
            }
            // A modifier with no code in this switch is left out of the string.
            string modifierStringValue = null;
            switch (point.Modifier)
            {
                case DateReferenceModifier.Circa:
                    modifierStringValue = c_circaStringValue;
                    break;
                case DateReferenceModifier.Early:
                    modifierStringValue = c_earlyStringValue;
                    break;
                case DateReferenceModifier.Middle:
                    modifierStringValue = c_middleStringValue;
                    break;
                case DateReferenceModifier.Late:
                    modifierStringValue = c_lateStringValue;
                    break;
            }
            if (modifierStringValue != null)
            {
                builder.AppendFormatInvariant("+{0}", modifierStringValue);
            }

            // Add any hints
            string hintStringValue = null;
            // Only the two seasonal hints have codes; any other hint writes nothing.
            switch (point.Hint)
            {
                case DateReferenceHint.Season:
                    hintStringValue = c_seasonStringValue;
                    break;
                case DateReferenceHint.SouthernSeason:
                    hintStringValue = c_southernSeasonStringValue;
                    break;
            }
            if (hintStringValue != null)
            {
                builder.AppendFormatInvariant("+{0}", hintStringValue);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Parses the form written by PointToStringData back into DateReferencePointData and builds
        /// a point from it. Text the regex rejects, a number too large for its field and any
        /// unknown plus token all raise FormatException.
        /// </summary>
        protected override DateReferencePoint PointFromStringData(StringSegment segData)
        {
            var dataCore = new DateReferencePointData();
            // The regex is anchored at both ends, so any extra leading or trailing text fails the
            // whole match.
            Match match = segData.Match(s_pointRegex);
            if (!match.Success)
            {
                throw new FormatException(StringUtility.FormatInvariant("Invalid date: {0}",
                                                                        segData));
            }

            // Get year
            bool isBC = (match.Groups["qualifier"].Captures[0].Value == c_bcQualifier);
            // The qualifier group takes part in every successful match, possibly as an empty
            // capture, so Captures[0] exists; the year is parsed unsigned and negated afterwards,
            // so b44 becomes -44.
            dataCore.Year = ParseLong(match.Groups["year"].Captures[0].Value, segData);
            if (isBC)
            {
                dataCore.Year = -dataCore.Year;
            }
            // Get parts of date after the year
            CaptureCollection parts = match.Groups["part"].Captures;
            // Dotted parts fill Month, Day, Hour, Minute and Second in that order, and each one
            // present raises PrecisionUnit, so b44.3.15 ends at Day precision; the regex allows at
            // most five parts.
            if (parts.Count > 0)
            {
                dataCore.Month = ParseInt(parts[0].Value, segData);
                dataCore.PrecisionUnit = DateReferencePrecisionUnit.Month;
            }
            if (parts.Count > 1)
            {
                dataCore.Day = ParseInt(parts[1].Value, segData);
                dataCore.PrecisionUnit = DateReferencePrecisionUnit.Day;
            }
            if (parts.Count > 2)
            {
                dataCore.Hour = ParseInt(parts[2].Value, segData);
                dataCore.PrecisionUnit = DateReferencePrecisionUnit.Hour;
            }
            if (parts.Count > 3)
            {
                dataCore.Minute = ParseInt(parts[3].Value, segData);
                dataCore.PrecisionUnit = DateReferencePrecisionUnit.Minute;
            }
            if (parts.Count > 4)
            {
                dataCore.Second = ParseInt(parts[4].Value, segData);
                dataCore.PrecisionUnit = DateReferencePrecisionUnit.Second;
            }

            // Get any trailing modifiers and hints
            foreach (Capture precisionOrModifierCapture in match.Groups["precisionOrModifier"].Captures)
            {
                // Check to see if the qualifier is an integer
                string precisionOrModifier = precisionOrModifierCapture.Value;
                long precisionLength;
                // A token made only of digits is the precision length, and a later one overwrites
                // an earlier one; +1 is accepted even though the writer leaves a length of 1 out.
                // A digit run too large for a long fails TryParse, falls through to the switch and
                // is rejected there as unrecognized.
                if (Int64.TryParse(precisionOrModifier, NumberStyles.None, CultureInfo.InvariantCulture,
                                   out precisionLength))
                {
                    dataCore.PrecisionLength = precisionLength;
                    continue;
                }

                // Letter tokens must equal a code exactly; a mixed token such as c1 passes the
                // regex but reaches the default case and throws.
                switch (precisionOrModifier)
                {
                    case c_circaStringValue:
                        dataCore.Modifier = DateReferenceModifier.Circa;
                        break;
                    case c_earlyStringValue:
                        dataCore.Modifier = DateReferenceModifier.Early;
                        break;
                    case c_middleStringValue:
                        dataCore.Modifier = DateReferenceModifier.Middle;
                        break;
                    case c_lateStringValue:
                        dataCore.Modifier = DateReferenceModifier.Late;
                        break;
                    case c_seasonStringValue:
                        dataCore.Hint = DateReferenceHint.Season;
                        break;
                    case c_southernSeasonStringValue:
                        dataCore.Hint = DateReferenceHint.SouthernSeason;
                        break;
                    default:
                        throw new FormatException(StringUtility.FormatInvariant(
                            "Unrecognized modifier or hint: {0}. Invalid date: {1}", precisionOrModifier, segData));
                }
            }

            return new DateReferencePoint(this, dataCore);
        }

        protected override DateReferencePoint BuildParsedReference(
            SortedList<string, object> listFields, Culture culture, string strContextType, object context,
            StandardDataTypeParseSettings settings, ref int nScore)
        {
            throw new NotSupportedException();
        }

        protected override object[] GetPointRenderValues(DateReferencePoint point)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the binary form: a start point, then one bit that says whether an end point
        /// follows; for a range one further bit is read after the end point. Stream, null-argument
        /// and out-of-range errors from reading are reported as FormatException.
        /// </summary>
        protected override DateReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            DateReference result;

            // The stream's origin is nOffset, so its Position after reading counts the bytes
            // consumed from nOffset onward, and that count is reported as nBytesRead.
            using (var memoryStream = new MemoryStream(aby, nOffset, aby.Length - nOffset))
            using (var bitsReader = new BitReader(memoryStream))
            {
                try
                {
                    var startPoint = DateReferencePoint.ReadDatePointFromBits(bitsReader, this);

                    //Check range flag
                    bool rangeFlag = bitsReader.ReadBit() == 1;

                    if (rangeFlag)
                    {
                        var endPoint = DateReferencePoint.ReadDatePointFromBits(bitsReader, this);
                        result = CreateReferenceRange(startPoint, endPoint);
                        // read EOF bit
                        bitsReader.ReadBit();
                    }
                    else
                    {
                        result = startPoint;
                    }
                }
                catch (IOException exc)
                {
                    throw new FormatException(Messages.InvalidLoadReferenceFormat, exc);
                }
                catch (ArgumentNullException exc)
                {
                    throw new FormatException(Messages.InvalidLoadReferenceFormat, exc);
                }
                catch (ArgumentOutOfRangeException exc)
                {
                    throw new FormatException(Messages.InvalidLoadReferenceFormat, exc);
                }

                nBytesRead = (int) memoryStream.Position;
            }

            return result;
        }

        /// <summary>
        /// Parses the whole text with the culture's lexer and parser. The context reaches the
        /// parser only when it is a DateReference, otherwise null. A null parse result gives score
        /// 0 and a null reference.
        /// </summary>
        protected override DateReference ParseStandardReferenceCore(
            string strText, StandardDataTypeCultureInfo infoCulture, object context,
            StandardDataTypeParseSettings settings, out int nScore)
        {
            var info = (DateDataTypeCultureInfo) infoCulture;

            var lexer = info.CreateLexer(new ANTLRStringStream(strText));
            var tokens = new CommonTokenStream(lexer);
            DateReferenceGrammarParserBase parser = info.CreateParser(tokens);
            var parseResult = parser.ParseDate(context as DateReference);

            nScore = parseResult == null ? 0 : parseResult.Score;

            return GetReferenceFromParseResult(parseResult);
        }

        /// <summary>
        /// One successful parse is reported as a single reference spanning the whole text, from 0
        /// to its length, with the parse score; no result gives the empty collection.
        /// </summary>
        protected override ParsedReferenceCollection ParseStandardReferencesCore(
            string strText, StandardDataTypeCultureInfo infoCulture, object context,
            StandardDataTypeParseSettings settings)
        {
            int nScore;
            var result =
                ParseStandardReferenceCore(strText, infoCulture, context, settings, out nScore);

            if (result != null)
            {
                return new ParsedReferenceCollection(
                    ListUtility.CreateReadOnlyCollection<ParsedReference>(new ParsedReference[] { new ParsedReference(result, 0, strText.Length) }),
                    nScore);
            }
            else
            {
                return ParsedReferenceCollection.Empty;
            }
        }

        /// <summary>
        /// Detection lexes only the text from nStartIndex on, so token positions count from there;
        /// FindLongestInitialReference records nStartIndex as the start of the found reference.
        /// </summary>
        protected override ParsedReferenceCollection DetectStandardReferencesCore(
            string strText, int nStartIndex, StandardDataTypeCultureInfo infoCulture, object context)
        {
            var info = (DateDataTypeCultureInfo) infoCulture;

            string text = strText.Substring(nStartIndex);
            DateReferenceGrammarLexerBase lexer = info.CreateLexer(new ANTLRStringStream(text));
            var tokens = new CommonTokenStream(lexer);

            return FindLongestInitialReference(tokens, nStartIndex, context as DateReference, info, lexer);
        }

        /// <summary>
        /// Determines the longest detectable sequence of letters that forms a valid date reference
        /// and that is an initial sequence of the starting text.
        /// </summary>
        /// <param name="tokens">The tokens to search</param>
        /// <param name="startIndex">The start index in the UI string of the start of the search</param>
        /// <param name="context">The context reference</param>
        /// <param name="cultureInfo">The culture info</param>
        /// <param name="lexer">The lexer associated with the tokens</param>
        /// <returns>The reference at the start of the content, or an empty collection if none is found</returns>
        private ParsedReferenceCollection FindLongestInitialReference(ITokenStream tokens,
                                                                      int startIndex,
                                                                      DateReference context,
                                                                      DateDataTypeCultureInfo cultureInfo,
                                                                      DateReferenceGrammarLexerBase lexer)
        {
            //NOTE: We start with the entire sequence up to the catch-all
            //token and work backwards until we "succeed" in parsing the
            //sequence. The first success is the longest initial valid sequence.
            //
            int catchAllTokenIndex = IndexOfCatchAllToken(tokens, lexer);
            // IndexOfCatchAllToken leaves the stream at the catch-all token, so it is rewound
            // before the first parse attempt.
            tokens.Seek(0);
            int score = 0;
            ParsedReference parsedReference = null;
            // Each pass parses only the tokens up to catchAllTokenIndex and drops one more token
            // after a failure, so the first success is the longest initial run. For example, with
            // the catch-all at index 4 the limits tried are 4, 3, 2 and so on down to 0, stopping
            // at the first success.
            while (catchAllTokenIndex >= 0)
            {
                var limitTokens = new LimitingTokenStream(tokens, catchAllTokenIndex);
                DateReferenceGrammarParserBase parser = cultureInfo.CreateParser(limitTokens);
                var parseResult = parser.ParseDate(context);
                if (parseResult != null)
                {
                    // A result flagged FailDetect ends the search with nothing found, without
                    // trying shorter runs.
                    if (parseResult.FailDetect)
                    {
                        break;
                    }
                    score = parseResult.Score;
                    // LT(-1) is the last token the parser consumed, so the detected length ends at
                    // that token's last character.
                    IToken lastToken = parser.TokenStream.LT(-1);
                    // The lexer read the text from startIndex on, so the token's StopIndex counts from there.
                    int length = lastToken.StopIndex + 1;
                    DateReference reference = GetReferenceFromParseResult(parseResult);
                    // A parse whose data fails validation also ends the search rather than trying
                    // a shorter run.
                    if (reference == null)
                    {
                        break;
                    }
                    parsedReference = new ParsedReference(reference, startIndex, length);

                    break;
                }
                catchAllTokenIndex--;
                // The failed parse moved the shared stream, so it is rewound before the next,
                // shorter attempt.
                tokens.Seek(0);
            }

            return parsedReference == null
                ? ParsedReferenceCollection.Empty
                : new ParsedReferenceCollection(ListUtility.CreateReadOnlyCollection<ParsedReference>(new ParsedReference[] { parsedReference }),
                                                score);
        }

        /// <summary>
        /// Turns parser output into a reference. Valid point data gives a point. Otherwise valid
        /// data at both range ends gives a range, except that when the start compares past the end
        /// only the start point is kept. Anything else, including a null result, gives null.
        /// </summary>
        private DateReference GetReferenceFromParseResult(DateReferenceParseResult parseResult)
        {
            if (parseResult == null) return null;
            DateReference reference = null;
            if ((parseResult.PointData != null) && DateReferencePoint.IsDataValid(parseResult.PointData))
            {
                reference = new DateReferencePoint(this, parseResult.PointData);
            }
            else if ((parseResult.RangeData != null) && DateReferencePoint.IsDataValid(parseResult.RangeData.Start) &&
                     DateReferencePoint.IsDataValid(parseResult.RangeData.End))
            {
                var start = new DateReferencePoint(this, parseResult.RangeData.Start);
                var end = new DateReferencePoint(this, parseResult.RangeData.End);

                reference = start.ComparePastEndTo(end) > 0
                                ? start
                                : CreateReferenceRange(start, end);
            }
            return reference;
        }

        /// <summary>
        /// Gets the index of the catch all token in the token stream,
        /// or of the end of the stream if there is no such token
        /// </summary>
        /// <param name="tokens">The token stream to check</param>
        /// <param name="lexer">The lexer associated with the tokens</param>
        private static int IndexOfCatchAllToken(ITokenStream tokens, DateReferenceGrammarLexerBase lexer)
        {
            int result;
            // Consumes tokens one at a time until the lookahead is end of file or the lexer's
            // catch-all type. The loop ends because the stream yields end of file at its end, and
            // the stream is left positioned at the token found.
            while (true)
            {
                IToken token = tokens.LT(1);
                if ((token.Type == CharStreamConstants.EndOfFile) ||
                    (token.Type == lexer.CatchAllToken))
                {
                    // Index is a token position in the stream, not a character offset.
                    result = tokens.Index;
                    break;
                }
                tokens.Consume();
            }
            return result;
        }

        /// <summary>
        /// Splits a presentation's text into parts in source order: text inside braces becomes a
        /// specifier part and text outside them a literal part. For example {month} of {year} gives
        /// specifier month, literal " of ", specifier year; empty text gives no parts.
        /// </summary>
        private DatePeriodPresentation ReadPresentation(XmlReader reader)
        {
            // The name is read first because ReadElementContentAsString moves the reader past the
            // element and its attributes.
            string nameValue = reader.GetAttribute("name");
            var parts = new List<DatePeriodPresentationPart>();
            string presentation = reader.ReadElementContentAsString();
            int contentIndex = 0;
            int specifierIndex;
            while ((specifierIndex = presentation.IndexOf('{', contentIndex)) != -1)
            {
                if (specifierIndex > contentIndex)
                {
                    string content = presentation.Substring(contentIndex, specifierIndex - contentIndex);
                    parts.Add(new DatePeriodPresentationPart(null, content));
                }
                // Every opening brace needs a later closing brace; without one IndexOf returns -1
                // and the Substring below throws.
                int specifierEndIndex = presentation.IndexOf('}', specifierIndex + 1);
                string specifier = presentation.Substring(specifierIndex + 1, specifierEndIndex - specifierIndex - 1);
                parts.Add(new DatePeriodPresentationPart(specifier, null));
                contentIndex = specifierEndIndex + 1;
            }
            // Any text after the last closing brace is kept as a final literal part.
            if (contentIndex < presentation.Length)
            {
                string content = presentation.Substring(contentIndex);
                parts.Add(new DatePeriodPresentationPart(null, content));
            }

            return new DatePeriodPresentation(nameValue, parts.AsReadOnly());
        }

        /// <summary>
        /// The format info is given this type so DateDataTypeFormatInfo can call the internal
        /// rendering overload that takes a year-qualifier style.
        /// </summary>
        protected override DataTypeFormatInfo CreateFormatInfoCore(Culture culture,
                                                                   StandardDataTypeCultureInfo infoCulture)
        {
            return new DateDataTypeFormatInfo(this, culture, infoCulture);
        }

        #endregion

        #region Instance methods

        /// <summary>
        /// Same rendering as the override above, but the caller chooses the year-qualifier style;
        /// the culture info still derives the ordinal style from the render style.
        /// </summary>
        internal string RenderStandardReferenceCore(DateReference reference,
                                                    DateDataTypeCultureInfo cultureInfo,
                                                    DataTypeRenderStyle style,
                                                    DateYearQualifierRenderStyle yearQualifierStyle,
                                                    object context)
        {
            DatePeriod period = reference.GetPeriod();
            if (period == null)
            {
                throw new InvalidOperationException(
                    StringUtility.FormatInvariant("Unable to get period for {0}", reference.SaveToString()));
            }
            return cultureInfo.RenderPeriod(period, style, yearQualifierStyle);
        }

        /// <summary>
        /// Writes the binary form of the date reference to a byte[], or computes the
        /// number of bytes needed when no byte[] is given.
        /// </summary>
        /// <param name="reference">The date reference</param>
        /// <param name="aby">The byte[] to write to</param>
        /// <param name="nOffset">The offset of the byte[]</param>
        internal GetBytesResult ReferenceToBytes(DateReference reference, byte[] aby, int nOffset)
        {
            using (var memoryStream = new MemoryStream())
            using (var writer = new BitWriter(memoryStream))
            {
                // previousWriteBits is passed by reference to the bit-writing helpers; it starts
                // at 0 when only the size is wanted and at the target array's size in bits
                // otherwise.
                int previousWriteBits = aby != null ? aby.Length * 8 : 0;

                WriteBitsResult writeBitsResult;
                // A point is written as the Point tag followed by its binary key. Any reference
                // that is not a point is cast to a range and written as the Range tag, the
                // FullRange tag, then the start and end keys.
                if (reference is DateReferencePoint)
                {
                    var point = (DateReferencePoint) reference;
                    writeBitsResult =
                        WriteBitsUtility.WriteBits(writer, ref previousWriteBits,
                                                   point.GetBinaryKeyHandler(),
                                                   (int) DateReferenceType.Point, c_pointTypeSize);
                }
                else
                {
                    var range = (DateReferenceRange) reference;
                    writeBitsResult =
                        WriteBitsUtility.JoinBits(writer, ref previousWriteBits, null, null,
                                                  (int) DateReferenceType.Range, c_pointTypeSize,
                                                  (int) DateReferenceRangeType.FullRange, c_rangeTypeSize,
                                                  range.StartPoint.GetBinaryKeyHandler(),
                                                  range.EndPoint.GetBinaryKeyHandler());
                }

                GetBytesResult getBytesResult;
                if (aby == null)
                {
                    // Rounds the bit length up to whole bytes: 13 bits gives 12 / 8 + 1 = 2 bytes,
                    // and 16 bits gives 15 / 8 + 1 = 2.
                    int bytesNeeded = (writeBitsResult.Length - 1) / 8 + 1;
                    getBytesResult = new GetBytesResult(bytesNeeded, writeBitsResult.Success);
                }
                else
                {
                    // Flush pushes any partly filled byte into the stream before copying. Only the
                    // first Length bytes of GetBuffer are copied because the buffer can be larger
                    // than the data written.
                    writer.Flush();
                    getBytesResult = GetBytesUtility.CopyBytes(memoryStream.GetBuffer(),
                                                               0, (int) memoryStream.Length,
                                                               aby, nOffset);
                }
                return getBytesResult;
            }
        }

        #endregion

        #region Class methods (private)

        /// <summary>
        /// Parses digits only, in the invariant culture. The point regex already ensures digits, so
        /// overflow is the failure expected here, and it becomes a FormatException naming the whole
        /// date text.
        /// </summary>
        private static int ParseInt(string value, StringSegment date)
        {
            try
            {
                return Int32.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
            }
            catch (OverflowException exc)
            {
                throw new FormatException(StringUtility.FormatInvariant(
                    "Number overflow for value: {0}. Invalid date: {1}", value, date), exc);
            }
        }

        /// <summary>
        /// Same as ParseInt for the year, which can exceed the int range.
        /// </summary>
        private static long ParseLong(string value, StringSegment date)
        {
            try
            {
                return Int64.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
            }
            catch (OverflowException exc)
            {
                throw new FormatException(StringUtility.FormatInvariant(
                    "Number overflow for value: {0}. Invalid date: {1}", value, date), exc);
            }
        }

        #endregion

        #region Class variables

        /// <summary>
        /// Anchored pattern for the string form: optional b, year digits, up to five dotted
        /// numbers, then any number of plus-prefixed tokens of lowercase letters and digits.
        /// ExplicitCapture keeps only the named groups, and a repeated group keeps one capture per
        /// repetition, which PointFromStringData indexes.
        /// </summary>
        private static readonly Regex s_pointRegex = new Regex(
            @"^(?'qualifier'b?)(?'year'\d+)(\.(?'part'\d+)){0,5}(\+(?'precisionOrModifier'[a-z0-9]+))*$",
            RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        #endregion
    }
}
