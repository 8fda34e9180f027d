/*
 * Implements a Bible reference data type whose books, Psalms book number, named reference ranges
 * and per-culture verse map titles are read from protocol buffer data type info, and which
 * validates, parses, renders, serializes and converts references against that book list. Points
 * are built from BibleReferencePointData after checking book, chapter and verse against the loaded
 * books, either strictly or by snapping to the closest valid position. Dot-separated load strings
 * and a packed bit format carry the same point fields, and a trailing + or ++ turns a point into a
 * range whose middle point holds an f or ff verse part. Conversion to another Bible type goes book
 * by book through canonical book numbers and verse maps. Rendering uses such conversions to decide
 * whether to prefix a verse map title or append bracketed equivalent verses.
 */
namespace Sytato.DataTypes.Bible
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    using Sytato.DataTypes.ProtoBuf;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;

    using Wintellect.PowerCollections;

    /// <summary>
    /// Ranged data type whose points are BibleReferencePoint values and whose ranges are
    /// BibleReferenceRange values that may also carry a middle point. The middle point records an
    /// extended "f" or "ff" reference so that rendering and RangeToString can show it instead of
    /// the computed end.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BibleDataType : StandardRangedDataType<BibleReference, BibleReferencePoint, BibleReferenceRange>
    {
        /// <summary>
        /// Matches a leading word that starts with the digit 4 or a letter, continues with word
        /// characters or dash punctuation, and is followed by whitespace.
        /// ParseStandardReferenceCore strips it when it equals this type's verse map title,
        /// mirroring the "{title} {reference}" form that RenderStandardReferenceCore produces.
        /// </summary>
        private static readonly Regex s_reVerseMapTitle = new Regex(@"^(?'VerseMapTitle'[4\p{L}][\w\p{Pd}]*)\s+");

        /// <summary>
        /// Matches a bracketed group at the very end of the text, such as the " [equivalents]"
        /// suffix that RenderStandardReferenceCore appends, so a parse can be retried without it.
        /// </summary>
        private static readonly Regex s_reEquivalentVerses = new Regex(@"\[[^\]]+\]\s*$");

        /// <summary>
        /// Each alternative matches one space that sits between one of the listed prefixes and a
        /// following token, for example the space in "Lk Title" or in "Catena X".
        /// RenderedTextForUri turns exactly these spaces into periods before it drops all other
        /// spaces, so these token pairs stay separated in the URI form.
        /// </summary>
        private static readonly Regex s_uriSpaces =
            new Regex(
                @"(?<=151) (?=[1-9])" +
                "|" +
                "(?<=Da) (?=[A-D])" +
                "|" +
                "(?<=Es) (?=[A-G])" +
                "|" +
                "(?<=Enoch) (?=Ins)" +
                "|" +
                "(?<=Bar|Es|Jdt|Jer|La|Sir) (?=[Pp]ro)" +
                "|" +
                "(?<=Bar|Esd|Jdt|Jn|La|Lk|Mac|Mk|Mt|Psalms|Ru|Sir|Tob) (?=Subscript)" +
                "|" +
                "(?<=151[AB]?|Bar|Bel|Esd?|Jn|Lk|Mac|Man|Ru|Sus|Tob) (?=[Tt]itle)" +
                "|" +
                "(?<=Catena) (?=X)");

        /// <summary>
        /// Books in this type's own numbering; each entry also knows its canonical number and verse
        /// map. Starts empty in the constructor and is replaced by LoadBooks.
        /// </summary>
        private BibleBookCollection m_books;

        /// <summary>
        /// Local book number that DeterminePointRenderCase compares against data.Book to pick the
        /// "PsalmsBook" case for whole-book points.
        /// </summary>
        private int m_nPsalmsBook;

        /// <summary>
        /// Named ranges built in LoadReferenceRanges from load strings relative to this type's
        /// name.
        /// </summary>
        private ReadOnlyCollection<NamedBibleReferenceRangeData> m_listReferenceRanges;

        /// <summary>
        /// Verse map title per culture; GetBestVerseMapTitle picks an entry by closest culture
        /// match.
        /// </summary>
        private ReadOnlyDictionary<Culture, string> m_dictVerseMapTitles;

        /// <summary>
        /// Matches text that ends in a parenthesised run of lowercase letters, such as "(a)". When
        /// it matches, DoParseStandardReference keeps the parsed verse part literally instead of
        /// treating "f" or "ff" as an extension to following verses.
        /// </summary>
        private static readonly Regex s_reExplicitVersePartPointReference = new Regex(
            @"^.*?\((?-i:[a-z]+)\)\s*$",
            RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture);

        /// <summary>
        /// Factory for this type. The instance is built before the name check, but only names
        /// beginning with "bible" (ordinal, case-sensitive) get past it and are initialized; any
        /// other name throws ArgumentOutOfRangeException.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new BibleDataType(strName);

            if (!strName.StartsWith("bible", StringComparison.Ordinal))
            {
                throw new ArgumentOutOfRangeException("strName");
            }

            dt.Initialize();

            return dt;
        }

        public override int? MaxSortKeyLength
        {
            get
            {
                // Integer arithmetic gives (225 + 1) / 8 + 1 = 28 + 1 = 29 bytes.
                return (75 * 3 + 2 - 1) / 8 + 1;
            }
        }

        public ReadOnlyCollection<NamedBibleReferenceRangeData> ReferenceRanges
        {
            get { return m_listReferenceRanges; }
        }

        public BibleBookCollection Books
        {
            get { return m_books; }
        }

        /// <summary>
        /// Whole-book point for the first loaded book; it indexes Books[0], so it needs at least
        /// one book to have been loaded.
        /// </summary>
        public BibleReferencePoint FirstBook
        {
            get { return CreateReference(new BibleReferencePointData(this.Books[0].Number)); }
        }

        /// <summary>
        /// Whole-book point for the last loaded book, in the collection's order rather than by
        /// canonical number.
        /// </summary>
        public BibleReferencePoint LastBook
        {
            get { return CreateReference(new BibleReferencePointData(this.Books[this.Books.Count - 1].Number)); }
        }

        /// <summary>
        /// Strict creation: DoCreateReference with Throw raises FormatException when the book,
        /// chapter or verse is not in this type, instead of returning null.
        /// </summary>
        public BibleReferencePoint CreateReference(BibleReferencePointData data)
        {
            return DoCreateReference(ThrowOnError.Throw, data);
        }

        /// <summary>
        /// Builds a range that may include a middle point, which records an extended "f"/"ff"
        /// reference. Uses Throw, so invalid combinations raise rather than give null.
        /// </summary>
        public BibleReferenceRange CreateReferenceRange(
            BibleReferencePoint refStart,
            BibleReferencePoint refEnd,
            BibleReferencePoint refMiddle)
        {
            return CreateReferenceRangeCore(ThrowOnError.Throw, refStart, refEnd, refMiddle);
        }

        protected override DataTypeFormatInfo CreateFormatInfoCore(
            Culture culture,
            StandardDataTypeCultureInfo infoCulture)
        {
            return new BibleDataTypeFormatInfo(this, culture, infoCulture);
        }

        /// <summary>
        /// Copies the references into a typed array so Array.Sort can order them by
        /// BibleReference's own comparison. The typed array is then viewed as DataTypeReference[]
        /// through array covariance for the read-only result.
        /// </summary>
        protected override ReadOnlyCollection<DataTypeReference> SortReferencesCore(
            ICollection<DataTypeReference> listReferences)
        {
            var rgRefs = new BibleReference[listReferences.Count];

            var i = 0;
            // Cast throws InvalidCastException if a reference of another type was passed in.
            foreach (var reference in listReferences.Cast<BibleReference>())
            {
                rgRefs[i++] = reference;
            }

            Array.Sort(rgRefs);

            return ((DataTypeReference[])rgRefs).ToReadOnlyCollection();
        }

        /// <summary>
        /// Any Bible type, including this one, is accepted as a conversion target.
        /// </summary>
        protected override bool CanConvertReferencesToCore(DataType dt)
        {
            return dt is BibleDataType;
        }

        /// <summary>
        /// Converts each reference book by book through canonical book numbers and the two types'
        /// verse maps. The converted pieces are then merged in the target type and coarsened back
        /// to chapter or book granularity when the input was coarse. Returns an empty collection
        /// for non-Bible targets.
        /// </summary>
        protected override ReadOnlyCollection<DataTypeReference> ConvertReferencesToCore(
            DataType dt,
            IEnumerable<DataTypeReference> seqReferences)
        {
            var dtBible = dt as BibleDataType;

            if (dtBible == null)
            {
                return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
            }

            // Sorting and merging first means adjacent or overlapping inputs are converted once as
            // a single span.
            seqReferences = this.MergeReferences(seqReferences.Sort());

            var listConvertedReferences = new List<DataTypeReference>();

            // These two flags are set by any input reference and then apply to every output. If
            // one input is a whole book, all converted results that cover whole chapters or books
            // are collapsed.
            var fOmitVersePartSpecificity = false;

            var fOmitChapterSpecificity = false;

            foreach (BibleReference reference in seqReferences)
            {
                var firstBookForRefFirstBook = reference.FirstBook;
                var lastBookForRefLastBook = reference.LastBook;

                // A reference without a chapter is a whole book, so outputs may be collapsed down
                // to books. A reference with a chapter but no verse is chapter-level, so outputs
                // may be collapsed to chapters only.
                if (!(reference.StartPoint.HasChapter && reference.StartPoint.HasChapter))
                {
                    fOmitChapterSpecificity = true;
                }
                else if (!(reference.StartPoint.HasVerse && reference.StartPoint.HasVerse))
                {
                    fOmitVersePartSpecificity = true;
                }

                // Walks every book that the reference touches; NextBook returns null after the
                // last book, which ends the loop even if LastBook is never reached.
                for (var currentBook = firstBookForRefFirstBook;
                     currentBook != null && currentBook <= lastBookForRefLastBook;
                     currentBook = currentBook.NextBook)
                {
                    BibleReferencePointData dataFirst;
                    BibleReferencePointData dataLast;

                    // Only the first and last books use the reference's own boundary verses; books
                    // strictly between them are covered from their first to their last verse. For
                    // example, a reference from a verse in book A to a verse in book C gives three
                    // spans: A from that verse to its end, all of B, and C from its start to that
                    // verse.
                    if (currentBook == firstBookForRefFirstBook)
                    {
                        dataFirst = reference.FirstVerse.Value;
                    }
                    else
                    {
                        dataFirst = currentBook.FirstVerse.Value;
                    }

                    if (currentBook == lastBookForRefLastBook)
                    {
                        dataLast = reference.LastVerse.Value;
                    }
                    else
                    {
                        dataLast = currentBook.LastVerse.Value;
                    }

                    //// Both points are in the same book?
                    Verify.IsTrue(dataFirst.Book == dataLast.Book);

                    // From here on Book holds a canonical number, because verse maps and the
                    // target type are both keyed by canonical book.
                    dataFirst.Book = this.GetCanonicalBookForBook(dataFirst.Book);
                    dataLast.Book = dataFirst.Book;

                    var map = this.GetVerseMapForCanonicalBook(dataFirst.Book);
                    // The target's verse map for the same canonical book; null when the target
                    // type has no such book.
                    var mapOther = dtBible.GetVerseMapForCanonicalBook(dataFirst.Book);

                    // When the target lacks this canonical book, the first target book that this
                    // map's converter accepts as a fallback supplies the verse map instead.
                    if (mapOther == null)
                    {
                        foreach (var otherBook in dtBible.Books)
                        {
                            if (map.Converter.IsValidFallback(dataFirst.Book, otherBook))
                            {
                                mapOther = otherBook.VerseMap;
                                break;
                            }
                        }
                    }

                    if (map != null && mapOther != null)
                    {
                        // One source span can map to several target spans, each returned as a
                        // start and end pair of point data in canonical numbering.
                        foreach (var pair in map.Converter.ConvertRangeDataTo(mapOther, dataFirst, dataLast))
                        {
                            var startPoint = pair.First;

                            int? nBookStart;

                            // Pairs whose canonical book has no counterpart in the target are
                            // dropped; otherwise both ends are mapped back to the target's local
                            // book numbers.
                            if (dtBible.TryGetBookForCanonicalBook(startPoint.Book, out nBookStart))
                            {
                                startPoint.Book = nBookStart.Value;

                                var endPoint = pair.Second;

                                int? nBookEnd;

                                if (dtBible.TryGetBookForCanonicalBook(endPoint.Book, out nBookEnd))
                                {
                                    endPoint.Book = nBookEnd.Value;

                                    // A pair with equal ends becomes a single point rather than a
                                    // one-verse range.
                                    if (startPoint.Equals(endPoint))
                                    {
                                        listConvertedReferences.Add(dtBible.CreateReference(startPoint));
                                    }
                                    else
                                    {
                                        listConvertedReferences.Add(
                                            dtBible.CreateReferenceRange(
                                                dtBible.CreateReference(startPoint),
                                                dtBible.CreateReference(endPoint)));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Target verse maps can split or join spans, so the converted pieces are sorted and
            // merged in the target type before they are coarsened.
            var listMergedForWeirdBookMappings =
                dtBible.MergeReferences(listConvertedReferences.Order()).Cast<BibleReference>().ToList().AsReadOnly();

            var listAdjustedReferences = new List<DataTypeReference>();

            foreach (var referenceOriginal in listMergedForWeirdBookMappings)
            {
                var referenceAdjusted = referenceOriginal;

                // Non-short-circuit OR of the two flags; both operands are plain bools, so it
                // gives the same result as ||.
                if (fOmitChapterSpecificity | fOmitVersePartSpecificity)
                {
                    if (referenceAdjusted.StartPoint.HasVerse || referenceAdjusted.EndPoint.HasVerse)
                    {
                        var chapter = referenceAdjusted.FirstChapter;
                        var chapterLast = referenceAdjusted.LastChapter;
                        // Collapses a verse-level result only when it starts at the first verse of
                        // its first chapter and ends at the last verse of its last chapter. For
                        // example, a result covering 3:1 through the last verse of chapter 4
                        // becomes the chapter range 3–4, while 3:2 through the end of chapter 4 is
                        // left at verse level.
                        if (referenceOriginal.StartPoint.FirstVerse == chapter.FirstVerse
                            && referenceOriginal.EndPoint.LastVerse == chapterLast.LastVerse)
                        {
                            if (chapter == chapterLast)
                            {
                                referenceAdjusted = chapter;
                            }
                            else
                            {
                                referenceAdjusted = this.CreateReferenceRange(chapter, chapterLast);
                            }
                        }
                    }
                }

                // Only with the chapter flag set, a chapter-level result that spans from the first
                // chapter of its first book to the last chapter of its last book collapses further
                // to a book or book range.
                if (fOmitChapterSpecificity)
                {
                    if (referenceAdjusted.StartPoint.HasChapter || referenceAdjusted.EndPoint.HasChapter)
                    {
                        if (!(referenceAdjusted.StartPoint.HasVerse || referenceAdjusted.EndPoint.HasVerse))
                        {
                            var book = referenceAdjusted.FirstBook;
                            var bookLast = referenceAdjusted.LastBook;
                            if (referenceOriginal.StartPoint.FirstChapter == book.FirstChapter
                                && referenceOriginal.EndPoint.LastChapter == bookLast.LastChapter)
                            {
                                if (book == bookLast)
                                {
                                    referenceAdjusted = book;
                                }
                                else
                                {
                                    referenceAdjusted = this.CreateReferenceRange(book, bookLast);
                                }
                            }
                        }
                    }
                }

                listAdjustedReferences.Add(referenceAdjusted);
            }

            // Collapsing can make neighbouring results adjacent or identical, so they are sorted
            // and merged once more.
            return dtBible.MergeReferences(listAdjustedReferences.Order());
        }

        /// <summary>
        /// Reads the type-specific part of the data type info. The order matters: the reference
        /// ranges are created with LoadReference, whose points are checked against m_books, so the
        /// books must be loaded first.
        /// </summary>
        protected override void ReadSpecializedDataTypeInfo(DataTypeInfo dataTypeInfo)
        {
            // A Psalms book number must be present and non-negative; Verify.IsTrue fails
            // otherwise.
            Verify.IsTrue(dataTypeInfo.PsalmsBookSpecified);

            m_nPsalmsBook = dataTypeInfo.PsalmsBook;

            Verify.IsTrue(m_nPsalmsBook >= 0);

            this.LoadBooks(dataTypeInfo.BibleBooks);

            this.LoadReferenceRanges(dataTypeInfo.ReferenceRanges);

            this.LoadVerseMapTitles(dataTypeInfo.VerseMapTitles);
        }

        /// <summary>
        /// Writes the dot-separated load form that PointDataFromStringData reads back. It holds the
        /// canonical book number, then the chapter as a number, special name, uppercase letters or
        /// number plus uppercase letters, then the verse or special verse name, then a lowercase
        /// verse part. A chapter of type Special with value None adds no chapter field.
        /// </summary>
        protected override string PointToStringData(BibleReferencePoint point)
        {
            var refdata = point.Value;

            var value = new StringBuilder();

            // The canonical rather than the local book number is written, so the string can be
            // resolved in any type that contains that canonical book.
            value.AppendInvariant(this.GetCanonicalBookForBook(refdata.Book));

            switch (refdata.ChapterType)
            {
                case BibleReferenceChapter.Number:

                    value.Append('.').AppendInvariant(refdata.Chapter);

                    break;

                case BibleReferenceChapter.Special:

                    switch ((BibleReferenceSpecialChapter)refdata.Chapter)
                    {
                        case BibleReferenceSpecialChapter.None:

                            break;

                        case BibleReferenceSpecialChapter.Prologue:

                            value.Append(".prologue");

                            break;

                        case BibleReferenceSpecialChapter.PrologueFrom248:

                            value.Append(".prologuefrom248");

                            break;

                        case BibleReferenceSpecialChapter.Prologue1:

                            value.Append(".prologue1");

                            break;

                        case BibleReferenceSpecialChapter.Prologue2:

                            value.Append(".prologue2");

                            break;

                        case BibleReferenceSpecialChapter.Title:

                            value.Append(".title");

                            break;

                        case BibleReferenceSpecialChapter.InsertedChapter:

                            value.Append(".inserted");

                            break;

                        case BibleReferenceSpecialChapter.Subscript:

                            value.Append(".subscript");

                            break;

                        case BibleReferenceSpecialChapter.Subscript1:

                            value.Append(".subscript1");

                            break;

                        case BibleReferenceSpecialChapter.Subscript2:

                            value.Append(".subscript2");

                            break;

                        default:

                            throw new NotSupportedException();
                    }

                    break;

                // Letter chapters are written in uppercase and verse additions and parts in
                // lowercase; the parser relies on this case split to tell a number-letter chapter
                // from a number verse with a letter addition.
                case BibleReferenceChapter.Letter:

                    value.Append('.').Append(AlphabeticNumerals.ToUpperCaseString(refdata.Chapter));

                    break;

                case BibleReferenceChapter.NumberLetter:

                    value.Append('.').AppendInvariant(refdata.Chapter).Append(AlphabeticNumerals.ToUpperCaseString(refdata.ChapterLetter));

                    break;
            }

            // Point doesn't have to target a verse...
            if (refdata.Verse >= 0)
            {
                // Verse 0 marks a special verse: VerseAddition then holds a
                // BibleReferenceSpecialVerseAddition value that is written as a name, not as
                // letters.
                if (refdata.Verse == 0)
                {
                    switch ((BibleReferenceSpecialVerseAddition)refdata.VerseAddition)
                    {
                        case BibleReferenceSpecialVerseAddition.None:

                            break;

                        case BibleReferenceSpecialVerseAddition.Prologue:

                            value.Append(".prologue");

                            break;

                        case BibleReferenceSpecialVerseAddition.Prologue1:

                            value.Append(".prologue1");

                            break;

                        case BibleReferenceSpecialVerseAddition.Prologue2:

                            value.Append(".prologue2");

                            break;

                        case BibleReferenceSpecialVerseAddition.Title:

                            value.Append(".title");

                            break;

                        case BibleReferenceSpecialVerseAddition.TitleA:

                            value.Append(".titleA");

                            break;

                        case BibleReferenceSpecialVerseAddition.TitleB:

                            value.Append(".titleB");

                            break;

                        case BibleReferenceSpecialVerseAddition.TitleC:

                            value.Append(".titleC");

                            break;

                        case BibleReferenceSpecialVerseAddition.Title1:

                            value.Append(".title1");

                            break;

                        case BibleReferenceSpecialVerseAddition.Title2:

                            value.Append(".title2");

                            break;

                        case BibleReferenceSpecialVerseAddition.X:

                            value.Append(".x");

                            break;

                        case BibleReferenceSpecialVerseAddition.Subscript:

                            value.Append(".subscript");

                            break;

                        default:

                            throw new NotSupportedException();
                    }
                }
                else
                {
                    // A numbered verse is written as its number directly followed by the lowercase
                    // letters for a non-zero addition.
                    value.Append('.').AppendInvariant(refdata.Verse);

                    if (refdata.VerseAddition > 0)
                    {
                        value.Append(AlphabeticNumerals.ToLowerCaseString(refdata.VerseAddition));
                    }
                }

                // The verse part becomes its own dot-separated field, so a point with verse,
                // addition and part yields book.chapter.verse plus letters, then .part.
                if (refdata.VersePart > 0)
                {
                    value.Append('.');
                    value.Append(AlphabeticNumerals.ToLowerCaseString(refdata.VersePart));
                }
            }

            return value.ToString();
        }

        /// <summary>
        /// Parses with Nothrow and turns a null result into one FormatException. Syntax errors
        /// therefore come from PointDataFromStringData, while points that are well formed but
        /// unknown to this type come from here.
        /// </summary>
        protected override BibleReferencePoint PointFromStringData(StringSegment segData)
        {
            var referenceData = this.PointDataFromStringData(segData);
            var referencePoint = this.DoCreateReference(ThrowOnError.Nothrow, referenceData);

            if (referencePoint == null)
            {
                throw new FormatException(
                    StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            return referencePoint;
        }

        /// <summary>
        /// Splits the segment on periods into up to four fields, book, chapter, verse and verse
        /// part, each optional after the book. Each field is validated by its first character and
        /// its allowed characters, and every failure throws FormatException naming the whole owner
        /// string.
        /// </summary>
        private BibleReferencePointData PointDataFromStringData(StringSegment segData)
        {
            var result = new BibleReferencePointData();

            // Rejecting empty input, a leading or trailing period and ".." guarantees every field
            // is non-empty, which the later [0] indexing of each field depends on.
            if (segData.Length == 0 || // No empty strings
                segData[0] == '.' || // No strings that start with a '.', i.e. no empty entries at the start
                segData[segData.Length - 1] == '.' || // No strings that end with a '.', i.e. no empty entries at the end
                segData.IndexOf("..", StringComparison.Ordinal) != -1) // No entries with repeated '.'s between them
            {
                throw new FormatException(
                    StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            // Step 1: parse book
            var nFieldIndex = 0;

            int nNextFieldIndex;
            int nCanonicalBook;
            // The out value is the index just after the next period, or -1 when this was the last
            // field.
            var segBook = GetSubstringUntilNextPeriod(segData, nFieldIndex, out nNextFieldIndex);

            // NumberStyles.None allows only digits, so signs, spaces and separators are rejected
            // here.
            if (int.TryParse(segBook, NumberStyles.None, CultureInfo.InvariantCulture, out nCanonicalBook))
            {
                // The string carries a canonical number; it is mapped to this type's local book
                // number through the book collection.
                var nBookIndex = m_books.IndexOfCanonicalBook(nCanonicalBook);

                if (nBookIndex < 0)
                {
                    throw new FormatException(
                        StringUtility.FormatInvariant("The string '{0}' has an invalid book number.", segData.Owner));
                }

                result.Book = m_books[nBookIndex].Number;
            }
            else
            {
                throw new FormatException(
                    StringUtility.FormatInvariant("The string '{0}' has an invalid book.", segData.Owner));
            }

            // Step 2: parse chapter (if specified)
            if (nNextFieldIndex > -1)
            {
                nFieldIndex = nNextFieldIndex;

                var segChapter = GetSubstringUntilNextPeriod(segData, nFieldIndex, out nNextFieldIndex);

                // The first character picks the chapter form: a digit means number or
                // number-letter, an uppercase letter means letter chapter, and a lowercase letter
                // from i to t means a special chapter name; anything else is rejected.
                var chFirst = segChapter[0];

                // A number chapter or a number/letter chapter
                if (chFirst >= '0' && chFirst <= '9')
                {
                    string strNumberPart, strLetterPart;
                    int nNumber;

                    // Passing true requires uppercase letters after the digits. For example "12B"
                    // yields number 12 and letter part "B", and "12" alone yields a plain number
                    // chapter.
                    if (ParseNumberLetterString(segChapter, true, out strNumberPart, out nNumber, out strLetterPart))
                    {
                        if (strLetterPart == null)
                        {
                            result.ChapterType = BibleReferenceChapter.Number;
                            result.Chapter = nNumber;
                        }
                        else
                        {
                            // Leading zeros are tolerated for plain numbers but not for
                            // number-letter chapters, so "05B" is rejected while "05" parses as
                            // chapter 5.
                            if (strNumberPart[0] == '0')
                            {
                                throw new FormatException(
                                    StringUtility.FormatInvariant(
                                        "The string '{0}' has an invalid number/letter chapter.",
                                        segData.Owner));
                            }

                            result.ChapterType = BibleReferenceChapter.NumberLetter;
                            result.Chapter = nNumber;
                            result.ChapterLetter = AlphabeticNumerals.ToInteger(strLetterPart);
                        }
                    }
                    else
                    {
                        throw new FormatException(
                            StringUtility.FormatInvariant(
                                "The string '{0}' has an invalid number or number/letter chapter.",
                                segData.Owner));
                    }
                }

                // A letter chapter
                else if (chFirst >= 'A' && chFirst <= 'Z')
                {
                    // Every character must be uppercase A to Z before the letters are converted to
                    // a chapter number.
                    for (var i = 0; i < segChapter.Length; i++)
                    {
                        if (segChapter[i] < 'A' || segChapter[i] > 'Z')
                        {
                            throw new FormatException(
                                StringUtility.FormatInvariant(
                                    "The string '{0}' has an invalid letter chapter.",
                                    segData.Owner));
                        }
                    }

                    result.ChapterType = BibleReferenceChapter.Letter;
                    result.Chapter = AlphabeticNumerals.ToInteger(segChapter);
                }

                // A special chapter
                else if (chFirst >= 'i' && chFirst <= 't')
                {
                    result.ChapterType = BibleReferenceChapter.Special;

                    // The names here are the same strings PointToStringData writes for each
                    // special chapter value.
                    switch (segChapter)
                    {
                        case "prologue":

                            result.Chapter = (int)BibleReferenceSpecialChapter.Prologue;

                            break;

                        case "prologuefrom248":

                            result.Chapter = (int)BibleReferenceSpecialChapter.PrologueFrom248;

                            break;

                        case "prologue1":

                            result.Chapter = (int)BibleReferenceSpecialChapter.Prologue1;

                            break;

                        case "prologue2":

                            result.Chapter = (int)BibleReferenceSpecialChapter.Prologue2;

                            break;

                        case "title":

                            result.Chapter = (int)BibleReferenceSpecialChapter.Title;

                            break;

                        case "inserted":

                            result.Chapter = (int)BibleReferenceSpecialChapter.InsertedChapter;

                            break;

                        case "subscript":

                            result.Chapter = (int)BibleReferenceSpecialChapter.Subscript;

                            break;

                        case "subscript1":

                            result.Chapter = (int)BibleReferenceSpecialChapter.Subscript1;

                            break;

                        case "subscript2":

                            result.Chapter = (int)BibleReferenceSpecialChapter.Subscript2;

                            break;

                        default:

                            throw new FormatException(
                                StringUtility.FormatInvariant(
                                    "The string '{0}' has an invalid special chapter.",
                                    segData.Owner));
                    }
                }
                else
                {
                    throw new FormatException(
                        StringUtility.FormatInvariant("The string '{0}' has an invalid chapter.", segData.Owner));
                }

                // Step 3: parse verse (if specified)
                if (nNextFieldIndex > -1)
                {
                    nFieldIndex = nNextFieldIndex;

                    var segVerse = GetSubstringUntilNextPeriod(segData, nFieldIndex, out nNextFieldIndex);

                    // A digit starts a numbered verse with an optional lowercase letter addition;
                    // a lowercase letter from p to x starts a special verse name.
                    var chFirstVerse = segVerse[0];

                    //// A number verse or a number/letter verse
                    if (chFirstVerse >= '0' && chFirstVerse <= '9')
                    {
                        string strNumberPart, strLetterPart;
                        int nNumber;

                        // Passing false requires lowercase letters after the digits. For example
                        // "16a" sets Verse 16 and a non-zero VerseAddition, and "16" leaves the
                        // addition untouched.
                        if (ParseNumberLetterString(segVerse, false, out strNumberPart, out nNumber, out strLetterPart))
                        {
                            result.Verse = nNumber;

                            if (strLetterPart != null)
                            {
                                result.VerseAddition = AlphabeticNumerals.ToInteger(strLetterPart);
                            }
                        }
                        else
                        {
                            throw new FormatException(
                                StringUtility.FormatInvariant(
                                    "The string '{0}' has an invalid numeric verse.",
                                    segData.Owner));
                        }
                    }

                    //// A special verse
                    else if (chFirstVerse >= 'p' && chFirstVerse <= 'x')
                    {
                        // Special verses are stored as verse 0 with the special kind in
                        // VerseAddition, matching the verse 0 branch of PointToStringData.
                        result.Verse = 0;

                        switch (segVerse)
                        {
                            case "prologue":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.Prologue;

                                break;

                            case "prologue1":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.Prologue1;

                                break;

                            case "prologue2":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.Prologue2;

                                break;

                            case "title":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.Title;

                                break;

                            case "titleA":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.TitleA;

                                break;

                            case "titleB":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.TitleB;

                                break;

                            case "titleC":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.TitleC;

                                break;

                            case "title1":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.Title1;

                                break;

                            case "title2":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.Title2;

                                break;

                            case "x":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.X;

                                break;

                            case "subscript":

                                result.VerseAddition = (int)BibleReferenceSpecialVerseAddition.Subscript;

                                break;

                            default:

                                throw new FormatException(
                                    StringUtility.FormatInvariant(
                                        "The string '{0}' has an invalid special verse.",
                                        segData.Owner));
                        }
                    }
                    else
                    {
                        throw new FormatException(
                            StringUtility.FormatInvariant("The string '{0}' has an invalid verse.", segData.Owner));
                    }

                    // Step 4: parse verse part (if specified)
                    if (nNextFieldIndex > -1)
                    {
                        nFieldIndex = nNextFieldIndex;

                        var segVersePart = GetSubstringUntilNextPeriod(segData, nFieldIndex, out nNextFieldIndex);

                        // The verse part must be only lowercase a to z.
                        for (var i = 0; i < segVersePart.Length; i++)
                        {
                            if (segVersePart[i] < 'a' || segVersePart[i] > 'z')
                            {
                                throw new FormatException(
                                    StringUtility.FormatInvariant(
                                        "The string '{0}' has an invalid verse part.",
                                        segData.Owner));
                            }
                        }

                        result.VersePart = AlphabeticNumerals.ToInteger(segVersePart);

                        // The too-many-fields check happens only after a verse part, the last
                        // field that can be parsed.
                        if (nNextFieldIndex != -1)
                        {
                            throw new FormatException(
                                StringUtility.FormatInvariant("The string '{0}' has too many fields.", segData.Owner));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the text from currentIndex up to but excluding the next period, or to the end.
        /// nextFieldIndex becomes the position after that period, or -1 when none remains.
        /// </summary>
        private static string GetSubstringUntilNextPeriod(StringSegment segment, int currentIndex, out int nextFieldIndex)
        {
            var nNextIndex = segment.IndexOf('.', currentIndex);

            var seg = nNextIndex == -1 ? segment.Substring(currentIndex) : segment.Substring(currentIndex, nNextIndex - currentIndex);

            nextFieldIndex = nNextIndex < 0 ? -1 : nNextIndex + 1;

            return seg.ToString();
        }

        /// <summary>
        /// Small state machine that accepts digits optionally followed by letters of one case. It
        /// returns the whole digit text, the parsed number and the letter suffix, and returns false
        /// with number 0 on any other shape or on overflow.
        /// </summary>
        private static bool ParseNumberLetterString(
            string value,
            bool isUppercase,
            out string numberPart,
            out int number,
            out string letterPart)
        {
            numberPart = null;
            number = 0;
            letterPart = null;

            // Position of the first letter; stays -1 unless state 3 is reached.
            var nIndex = -1;

            // 0 - Start
            // 1 - Leading '0'
            // 2 - Number
            // 3 - Letter
            // 4 - Invalid
            var state = 0;

            // Only the selected case counts as a letter; the other case moves the machine to the
            // invalid state.
            var chFirstLetter = isUppercase ? 'A' : 'a';

            var chLastLetter = isUppercase ? 'Z' : 'z';

            try
            {
                // The loop stops early on state 4, leaving the rest of the string unread.
                for (var i = 0; i < value.Length && state != 4; i++)
                {
                    var ch = value[i];

                    switch (state)
                    {
                        // States 0 and 1 share one rule: further zeros stay in state 1 without
                        // changing number, and the first non-zero digit moves to state 2. So "007"
                        // ends with number 7 and numberPart "007", while "0" or "00" ends in state
                        // 1 and is rejected below.
                        case 0:

                        case 1:

                            state = ch == '0' ? 1 : ch >= '1' && ch <= '9' ? 2 : 4;

                            if (state == 2)
                            {
                                //// Might overflow

                                number = checked((number * 10) + (ch - '0'));
                            }

                            break;

                        case 2:

                            // In state 2 a digit continues the number and a letter of the chosen
                            // case starts the suffix. For "12B", 'B' sets state 3 and nIndex 2, so
                            // the number part is "12" and the letter part is "B".
                            state = ch >= '0' && ch <= '9' ? 2 : ch >= chFirstLetter && ch <= chLastLetter ? 3 : 4;

                            if (state == 2)
                            {
                                //// Might overflow

                                number = checked((number * 10) + (ch - '0'));
                            }
                            else if (state == 3)
                            {
                                nIndex = i;
                            }

                            break;

                        case 3:

                            // Once letters start, only more letters of the chosen case are
                            // allowed; a later digit, as in "1A2", makes the string invalid.
                            state = ch >= chFirstLetter && ch <= chLastLetter ? 3 : 4;

                            break;

                        default:

                            throw new InvalidOperationException();
                    }
                }
            }
            catch (OverflowException)
            {
                // checked arithmetic throws when the digits do not fit in an int; that is reported
                // as a failed parse rather than an exception.
                number = 0;

                return false;
            }

            // Only ending in state 2 (digits only) or state 3 (digits then letters) is a success;
            // ending in state 0 (empty), 1 (only zeros) or 4 (invalid) fails.
            switch (state)
            {
                case 2:

                    numberPart = value;

                    return true;

                case 3:

                    //// 3 is a number/letter
                    numberPart = value.Substring(0, nIndex);
                    letterPart = value.Substring(nIndex);

                    return true;

                default:

                    number = 0;

                    return false;
            }
        }

        /// <summary>
        /// Range creation without a middle point; returns null when TryInitialize rejects the pair,
        /// so with Nothrow the caller must check for null.
        /// </summary>
        protected override BibleReferenceRange CreateReferenceRangeCore(
            ThrowOnError throws,
            BibleReferencePoint refStart,
            BibleReferencePoint refEnd)
        {
            var result = new BibleReferenceRange();

            if (!result.TryInitialize(throws, refStart, refEnd, null))
            {
                return null;
            }

            return result;
        }


        /// <summary>
        /// Same as the override but passes a middle point to TryInitialize; used for ranges
        /// produced from "f"/"ff" extended references.
        /// </summary>
        private BibleReferenceRange CreateReferenceRangeCore(
            ThrowOnError throws,
            BibleReferencePoint refStart,
            BibleReferencePoint refEnd,
            BibleReferencePoint refMiddle)
        {
            var result = new BibleReferenceRange();

            if (!result.TryInitialize(throws, refStart, refEnd, refMiddle))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Reads one to three packed points from aby starting at nOffset and reports how many bytes
        /// were consumed. Each point has a 16-bit header (5 bits of chapter and verse kinds, 2 bits
        /// of verse part byte count, 1 continuation bit, 8 bits of book) followed by optional
        /// one-byte fields. Before each read the remaining length is checked, and running short
        /// throws FormatException.
        /// </summary>
        protected override BibleReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
        {
            nBytesRead = 0;

            List<BibleReferencePointData> points = new List<BibleReferencePointData>();

            using (var ms = new MemoryStream(aby, nOffset, aby.Length - nOffset))
            {
                using (var br = new BitReader(ms))
                {
                    var fIsLast = false;

                    // Points are read until one has a zero continuation bit, so the number of
                    // points is not stored up front.
                    while (!fIsLast)
                    {
                        BibleReferencePointData data = new BibleReferencePointData();

                        // The header needs two bytes, so at least two must remain beyond what has
                        // already been consumed.
                        if (nOffset + nBytesRead + 2 > aby.Length)
                        {
                            throw new FormatException();
                        }

                        // Five bits combine two counters in base 5, which is why values above 24
                        // are rejected. For example, 13 gives chapter code 13 / 5 = 2 and verse
                        // code 13 % 5 = 3.
                        var vb = br.ReadInt32(5);

                        if (vb < 0 || vb > 24)
                        {
                            throw new FormatException();
                        }

                        var ccNative = vb / 5;
                        var cvNative = vb % 5;

                        // Number of bytes that hold the verse part: 0, 1 or 2; 3 is rejected.
                        var cpp = br.ReadInt32(2);

                        if (cpp < 0 || cpp > 2)
                        {
                            throw new FormatException();
                        }

                        // A zero bit marks the final point of the reference.
                        fIsLast = br.ReadBit() == 0;
                        data.Book = br.ReadInt32(8);
                        nBytesRead += 2;

                        // Chapter code 0 means a whole-book point: none of the chapter, verse or
                        // verse part fields follow. Otherwise the chapter type is the code minus
                        // one.
                        if (ccNative != 0)
                        {
                            if (nOffset + nBytesRead + 1 > aby.Length)
                            {
                                throw new FormatException();
                            }

                            data.ChapterType = (BibleReferenceChapter)(ccNative - 1);
                            data.Chapter = br.ReadInt32(8);
                            nBytesRead += 1;

                            // Chapter code 3 is chapter type 2, the number-letter form, which
                            // carries an extra byte for the chapter letter.
                            if (ccNative - 1 == 2) // NumberLetter
                            {
                                if (nOffset + nBytesRead + 1 > aby.Length)
                                {
                                    throw new FormatException();
                                }

                                data.ChapterLetter = br.ReadInt32(8);
                                nBytesRead += 1;
                            }

                            // Verse code 0 means no verse and therefore no verse part; 1 means a
                            // special verse; 2 to 4 mean a numbered verse followed by 0, 1 or 2
                            // addition bytes. With the earlier example, verse code 3 reads a verse
                            // byte and then one addition byte.
                            if (cvNative != 0)
                            {
                                if (nOffset + nBytesRead + 1 > aby.Length)
                                {
                                    throw new FormatException();
                                }

                                var nVerse = br.ReadInt32(8);
                                nBytesRead += 1;

                                // A special verse is stored with Verse 0 and its kind in
                                // VerseAddition, matching the string form.
                                if (cvNative == 1)
                                {
                                    data.Verse = 0;
                                    data.VerseAddition = nVerse;
                                }
                                else
                                {
                                    data.Verse = nVerse;

                                    var cVerseAddition = cvNative - 2;

                                    if (cVerseAddition > 0)
                                    {
                                        if (nOffset + nBytesRead + cVerseAddition > aby.Length)
                                        {
                                            throw new FormatException();
                                        }

                                        // Multi-byte values are little-endian: the first byte is
                                        // the low 8 bits and a second byte, if present, is shifted
                                        // left by 8.
                                        data.VerseAddition = br.ReadInt32(8);

                                        if (cVerseAddition > 1)
                                        {
                                            data.VerseAddition += br.ReadInt32(8) << 8;
                                        }

                                        nBytesRead += cVerseAddition;
                                    }
                                }

                                // The verse part is read only for points that have a verse, and it
                                // uses the same low-byte-first layout as the addition.
                                if (cpp != 0)
                                {
                                    if (nOffset + nBytesRead + cpp > aby.Length)
                                    {
                                        throw new FormatException();
                                    }

                                    data.VersePart = br.ReadInt32(8);

                                    if (cpp > 1)
                                    {
                                        data.VersePart += br.ReadInt32(8) << 8;
                                    }

                                    nBytesRead += cpp;
                                }
                            }
                        }

                        points.Add(data);
                    }
                }
            }

            // More than three points cannot form a reference; three mean start, middle and end.
            if (points.Count > 3)
            {
                throw new FormatException();
            }

            // Creation uses Throw, so a decoded point that does not exist in this type raises
            // FormatException.
            if (points.Count == 1)
            {
                return this.CreateReference(points[0]);
            }

            if (points.Count == 2)
            {
                return
                    this.CreateReferenceRange(
                        this.CreateReference(points[0]),
                        this.CreateReference(points[1]));
            }

            // In the packed order the middle point comes second and the end third, while
            // CreateReferenceRange takes start, end, then middle.
            return
                this.CreateReferenceRange(
                    this.CreateReference(points[0]),
                    this.CreateReference(points[2]),
                    this.CreateReference(points[1]));
        }

        /// <summary>
        /// Extends the base load string format with a trailing "+" (the next verse only) or "++"
        /// (the rest of the chapter). The suffix is removed before the base parse, then the result
        /// is widened to a range that keeps a middle point with verse part "f" or "ff".
        /// RangeToString writes this same form back.
        /// </summary>
        protected override BibleReference LoadReferenceFromString(string str)
        {
            string strExtendedPointLoadKind = null;
            var cExtendedPointLoadKind = 0;
            // Counts at most the last two characters, so "+++" leaves one "+" in the string passed
            // to the base loader.
            for (var i = str.Length - 1; i >= 0 && i >= str.Length - 2; i--)
            {
                if (str[i] != '+')
                {
                    break;
                }

                cExtendedPointLoadKind++;
            }

            if (cExtendedPointLoadKind > 0)
            {
                strExtendedPointLoadKind = str.Substring(str.Length - cExtendedPointLoadKind);
                str = str.Substring(0, str.Length - cExtendedPointLoadKind);
            }

            var reference = base.LoadReferenceFromString(str);

            if (reference != null && strExtendedPointLoadKind != null)
            {
                // Exactly one "+" selects the next verse only; "++" selects all following verses
                // in the chapter.
                var fIsNextLoad = strExtendedPointLoadKind == "+";

                var point = reference as BibleReferencePoint;

                if (point != null)
                {
                    // An extended point must not already have a verse part, because the middle
                    // point's verse part is where the "f"/"ff" marker is stored.
                    if (point.HasVersePart)
                    {
                        throw new FormatException(
                            StringUtility.FormatInvariant(
                                Messages.InvalidLoadReferenceFormatWithReason,
                                StringUtility.FormatInvariant(
                                    "BibleReferencePoint created from '{0}' should not have a verse part " +
                                    "if we put a + or ++ on the load string",
                                    str)));
                    }

                    // For a point, the new range runs from the point to one or more following
                    // verses, with the point marked f/ff as its middle.
                    var range = this.ExtendedPointToRange(point, fIsNextLoad);

                    if (range != null)
                    {
                        reference =
                            this.CreateReferenceRangeCore(
                                ThrowOnError.Nothrow,
                                range.StartPoint,
                                range.EndPoint,
                                this.PointToExtendedPoint(point, fIsNextLoad));
                    }
                    else
                    {
                        // A null range means the extension could not be built, so the load string
                        // is reported as invalid instead of silently keeping the plain point.
                        throw new FormatException(Messages.InvalidLoadReferenceFormat);
                    }
                }
                else
                {
                    var range = reference as BibleReferenceRange;

                    if (range != null)
                    {
                        if (range.StartPoint.HasVersePart || range.EndPoint.HasVersePart)
                        {
                            throw new FormatException(
                                StringUtility.FormatInvariant(
                                    Messages.InvalidLoadReferenceFormatWithReason,
                                    StringUtility.FormatInvariant(
                                        "Neither start or end of BibleReferenceRange created from " +
                                        "'{0}' should have a verse part if we put a + or ++ on the load string",
                                        str)));
                        }

                        // For a range only the end is extended; the start stays as loaded, and the
                        // old end marked f/ff becomes the middle point.
                        var rangeAdjusted = this.ExtendedPointToRange(range.EndPoint, fIsNextLoad);

                        if (rangeAdjusted != null)
                        {
                            reference =
                                this.CreateReferenceRangeCore(
                                    ThrowOnError.Nothrow,
                                    range.StartPoint,
                                    rangeAdjusted.EndPoint,
                                    this.PointToExtendedPoint(range.EndPoint, fIsNextLoad));
                        }
                        else
                        {
                            throw new FormatException(Messages.InvalidLoadReferenceFormat);
                        }
                    }
                }
            }

            return reference;
        }

        /// <summary>
        /// Tries up to three parses: the text as given, then with a trailing bracketed equivalents
        /// group removed, then with a leading verse map title removed. Each step undoes one piece
        /// of what RenderStandardReferenceCore can add. nScore is whatever the last attempt
        /// reported.
        /// </summary>
        protected override BibleReference ParseStandardReferenceCore(
            string strText,
            StandardDataTypeCultureInfo infoCulture,
            object context,
            StandardDataTypeParseSettings settings,
            out int nScore)
        {
            var reference = this.DoParseStandardReference(strText, infoCulture, context, settings, out nScore);

            if (reference != null)
            {
                return reference;
            }

            if (s_reEquivalentVerses.IsMatch(strText))
            {
                // The bracket group is removed from strText itself, so the title attempt below
                // also works on the text without it.
                strText = s_reEquivalentVerses.Replace(strText, string.Empty);

                reference = this.DoParseStandardReference(strText, infoCulture, context, settings, out nScore);

                if (reference != null)
                {
                    return reference;
                }
            }

            var match = s_reVerseMapTitle.Match(strText);

            // The title is removed only when it matches, after case folding, the best title for
            // the parsing culture, so a leading word that is only a book name is not dropped.
            if (match.Success
                && StringUtility.FoldCase(match.Groups["VerseMapTitle"].Value) == StringUtility.FoldCase(this.GetBestVerseMapTitle(infoCulture.Culture)))
            {
                reference = this.DoParseStandardReference(s_reVerseMapTitle.Replace(strText, string.Empty), infoCulture, context, settings, out nScore);
            }

            return reference;
        }

        /// <summary>
        /// Runs the base parse and then turns an "f" or "ff" verse part into a real range unless
        /// the text explicitly wrote a parenthesised verse part. The f/ff point stays as the
        /// range's middle point so it can be rendered back the same way.
        /// </summary>
        private BibleReference DoParseStandardReference(
            string strText,
            StandardDataTypeCultureInfo infoCulture,
            object context,
            StandardDataTypeParseSettings settings,
            out int nScore)
        {
            var baseReference = base.ParseStandardReferenceCore(strText, infoCulture, context, settings, out nScore);

            if (!s_reExplicitVersePartPointReference.Match(strText).Success)
            {
                var point = baseReference as BibleReferencePoint;

                if (point != null)
                {
                    // Returns null unless the point's verse part is exactly "f" or "ff", in which
                    // case the parse result is kept as it is.
                    var refRange = this.ExtendedPointToRange(point);

                    if (refRange != null)
                    {
                        baseReference = this.CreateReferenceRangeCore(
                            ThrowOnError.Nothrow,
                            refRange.StartPoint,
                            refRange.EndPoint,
                            point);
                    }
                }
                else
                {
                    var range = baseReference as BibleReferenceRange;

                    if (range != null)
                    {
                        // A range is extended only from its end, and only when its start has no
                        // verse part.
                        if (!range.StartPoint.HasVersePart)
                        {
                            var refRange = this.ExtendedPointToRange(range.EndPoint);

                            if (refRange != null)
                            {
                                baseReference = this.CreateReferenceRangeCore(
                                    ThrowOnError.Nothrow,
                                    range.StartPoint,
                                    refRange.EndPoint,
                                    range.EndPoint);
                            }
                        }
                    }
                }
            }

            return baseReference;
        }

        /// <summary>
        /// Builds the format provider used for rendering by wrapping the culture's provider in turn
        /// with Roman, alphabetic, Greek and number-letter numeral providers and finally the title
        /// table provider for the render style.
        /// </summary>
        protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
        {
            var formatProvider = (IFormatProvider)infoCulture.Culture.FormatCultureInfo;

            formatProvider = RomanNumerals.GetFormatProvider(formatProvider);
            formatProvider = AlphabeticNumerals.GetFormatProvider(formatProvider);
            formatProvider = GreekNumerals.GetFormatProvider(formatProvider);
            formatProvider = NumberLetterNumerals.GetFormatProvider(formatProvider);
            formatProvider = this.GetTitleTableFormatProvider(style, infoCulture, formatProvider);

            return formatProvider;
        }

        protected override object[] GetPointRenderValues(BibleReferencePoint point)
        {
            var data = point.Value;

            // Positions 0 to 5 of the render values follow this order: book, chapter, chapter
            // letter, verse, verse addition, verse part.
            return new object[] { data.Book, data.Chapter, data.ChapterLetter, data.Verse, data.VerseAddition, data.VersePart };
        }

        /// <summary>
        /// Refines the base "reference" context into Book, Chapter, Verse or VersePart according to
        /// how specific the context's end point is, so a parse following that reference can tell
        /// which level a bare number continues.
        /// </summary>
        protected override string DetermineParseContextType(object context)
        {
            var contextType = base.DetermineParseContextType(context);

            if (contextType != "reference")
            {
                return contextType;
            }

            // Reached only when the base reported "reference", where context is expected to be a
            // BibleReference; other contexts would give a null dereference here.
            var endPoint = (context as BibleReference).EndPoint;

            if (!endPoint.HasChapter)
            {
                contextType = "Book";
            }
            else if (!endPoint.HasVerse)
            {
                contextType = "Chapter";
            }
            else if (!endPoint.HasVersePart)
            {
                contextType = "Verse";
            }
            else
            {
                contextType = "VersePart";
            }

            return contextType;
        }

        /// <summary>
        /// Without AllowPartialReferences, an invalid combination of fields gives null. With it,
        /// the fields are snapped to the closest existing book, chapter and verse.
        /// </summary>
        protected override BibleReferencePoint BuildParsedReference(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
        {
            if ((settings & StandardDataTypeParseSettings.AllowPartialReferences) != StandardDataTypeParseSettings.AllowPartialReferences)
            {
                return this.DoCreateReference(ThrowOnError.Nothrow, GetDataForParsedReference(listFields, context));
            }

            return this.DoGetClosestReference(GetDataForParsedReference(listFields, context));
        }

        /// <summary>
        /// Turns parsed fields into point data, filling gaps from the end point of the previous
        /// reference in context. For example, with a context ending at chapter 3 verse 16 and text
        /// giving only NumberVerse 17, book and chapter come from the context and the verse is 17.
        /// </summary>
        private static BibleReferencePointData GetDataForParsedReference(
            SortedList<string, object> listFields,
            object context)
        {
            // Only the end point of a BibleReference context is used; any other context object
            // means no inheritance.
            var pointContext = context is BibleReference ? ((BibleReference)context).EndPoint : null;

            var data = new BibleReferencePointData();

            object oBook = null;

            // The book is inherited only when the context point has a chapter, so a whole-book
            // context does not supply the book for a following number.
            if (listFields.TryGetValue("Book", out oBook))
            {
                data.Book = DataTypeAlgorithms.ObjectToInteger(oBook).Value;
            }
            else if (pointContext != null && pointContext.HasChapter)
            {
                data.Book = pointContext.Value.Book;
            }

            object oChapter = null;

            if (listFields.TryGetValue("NumberChapter", out oChapter))
            {
                data.Chapter = DataTypeAlgorithms.ObjectToInteger(oChapter).Value;

                object oChapterLetter = null;

                if (listFields.TryGetValue("ChapterLetter", out oChapterLetter))
                {
                    data.ChapterLetter = DataTypeAlgorithms.ObjectToInteger(oChapterLetter).Value;
                }

                // The chapter letter decides between plain number and number-letter chapter types.
                data.ChapterType =
                    oChapterLetter == null ? BibleReferenceChapter.Number : BibleReferenceChapter.NumberLetter;
            }
            else if (listFields.TryGetValue("LetterChapter", out oChapter))
            {
                data.Chapter = DataTypeAlgorithms.ObjectToInteger(oChapter).Value;
                data.ChapterType = BibleReferenceChapter.Letter;
            }
            else if (listFields.TryGetValue("SpecialChapter", out oChapter))
            {
                data.Chapter = DataTypeAlgorithms.ObjectToInteger(oChapter).Value;
                data.ChapterType = BibleReferenceChapter.Special;
            }
            else if (pointContext != null && pointContext.HasVerse && oBook == null)
            {
                data.Chapter = pointContext.Value.Chapter;
                data.ChapterType = pointContext.Value.ChapterType;

                if (data.ChapterType == BibleReferenceChapter.NumberLetter)
                {
                    data.ChapterLetter = pointContext.Value.ChapterLetter;
                }
            }

            object oVerse = null;

            if (listFields.TryGetValue("NumberVerse", out oVerse))
            {
                data.Verse = DataTypeAlgorithms.ObjectToInteger(oVerse).Value;
            }
            else if (listFields.TryGetValue("SpecialVerse", out oVerse))
            {
                data.Verse = 0;
                data.VerseAddition = DataTypeAlgorithms.ObjectToInteger(oVerse).Value;
            }
            else if (pointContext != null && pointContext.HasVersePart && oChapter == null && oBook == null)
            {
                data.Verse = pointContext.Value.Verse;
                data.VerseAddition = pointContext.Value.VerseAddition;
            }

            object oVerseLetter = null;

            // A parsed verse letter replaces any addition set above, including one copied from the
            // context.
            if (listFields.TryGetValue("VerseLetter", out oVerseLetter))
            {
                data.VerseAddition = DataTypeAlgorithms.ObjectToInteger(oVerseLetter).Value;
            }

            object oVersePart = null;

            if (listFields.TryGetValue("VersePart", out oVersePart))
            {
                data.VersePart = DataTypeAlgorithms.ObjectToInteger(oVersePart).Value;
            }

            return data;
        }

        /// <summary>
        /// Builds a case key by concatenating the point's traits, and the renderer picks a pattern
        /// by that key. For example, a plain numbered verse in a numbered chapter gives
        /// "NumberChapterVerse", a verse with a letter addition gives "NumberChapterVerseLetter",
        /// and a verse part with no letter gives "NumberChapterNoLetterVersePart".
        /// </summary>
        protected override string DeterminePointRenderCase(BibleReferencePoint point)
        {
            var strCase = new StringBuilder();

            var data = point.Value;

            if (!point.HasChapter)
            {
                // A whole-book point for the configured Psalms book gets its own "PsalmsBook"
                // case.
                if (data.Book == m_nPsalmsBook)
                {
                    strCase.Append("PsalmsBook");
                }
                else
                {
                    strCase.Append("Book");
                }
            }
            else
            {
                // Single-verse and single-chapter prefixes come before the chapter type, for
                // example "SingleChapterBookNumberChapterChapter" for a chapter-only point in a
                // one-chapter book.
                if (Books[this.Books.IndexOfBook(data.Book)].IsSingleVerseBook)
                {
                    strCase.Append("SingleVerseBook");
                }

                if (Books[this.Books.IndexOfBook(data.Book)].IsSingleChapterBook)
                {
                    strCase.Append("SingleChapterBook");
                }

                switch (data.ChapterType)
                {
                    case BibleReferenceChapter.Number:

                        strCase.Append("NumberChapter");

                        break;

                    case BibleReferenceChapter.Special:

                        strCase.Append("SpecialChapter");

                        break;

                    case BibleReferenceChapter.Letter:

                        strCase.Append("LetterChapter");

                        break;

                    case BibleReferenceChapter.NumberLetter:

                        strCase.Append("NumberLetterChapter");

                        break;
                }

                if (!point.HasVerse)
                {
                    strCase.Append("Chapter");
                }
                else
                {
                    // A special verse adds "SpecialVerse" and then, by the condition below, also
                    // "Verse" when it has no verse part, giving for example
                    // "NumberChapterSpecialVerseVerse".
                    if (data.Verse == 0)
                    {
                        strCase.Append("SpecialVerse");
                    }

                    // "Verse" is chosen when there is no verse part and either no letter addition
                    // or a special verse, whose addition is its kind rather than a letter.
                    if (!point.HasVersePart && (data.VerseAddition == 0 || (data.Verse == 0 && data.VerseAddition != 0)))
                    {
                        strCase.Append("Verse");
                    }
                    else
                    {
                        if (data.VersePart == 0)
                        {
                            strCase.Append("VerseLetter");
                        }
                        else
                        {
                            if (data.VerseAddition == 0)
                            {
                                strCase.Append("NoLetter");
                            }

                            strCase.Append("VersePart");
                        }
                    }
                }
            }

            return strCase.ToString();
        }

        /// <summary>
        /// When the context is a reference, decides how much of this point is shared with the
        /// context's end point. The renderer can then omit repeated book or chapter parts; the
        /// result is SameBook, SameChapter, SameVerse or "none". Points in another book keep the
        /// base value.
        /// </summary>
        protected override string DeterminePointRenderContextType(
            BibleReferencePoint point,
            BibleReferencePoint pointEnd,
            object context)
        {
            var contextType = base.DeterminePointRenderContextType(point, pointEnd, context);

            if (contextType == "reference")
            {
                var dataEnd = ((BibleReference)context).EndPoint.Value;
                var data = point.Value;

                // Identical point data leads to SameChapter for a verse-level point and SameBook
                // for a chapter-level one.
                if (dataEnd == data)
                {
                    if (point.HasVersePart)
                    {
                        contextType = "SameVerse";
                    }

                    if (point.HasVerse)
                    {
                        contextType = "SameChapter";
                    }
                    else if (point.HasChapter)
                    {
                        contextType = "SameBook";
                    }
                }
                else if (data.Book == dataEnd.Book)
                {
                    // Same book and same chapter: a differing verse or addition gives SameChapter,
                    // and the same verse with a different verse part gives SameVerse.
                    if (data.ChapterType == dataEnd.ChapterType && data.Chapter == dataEnd.Chapter
                        && data.ChapterLetter == dataEnd.ChapterLetter)
                    {
                        if (data.Verse == dataEnd.Verse && data.VerseAddition == dataEnd.VerseAddition)
                        {
                            if (data.VersePart != dataEnd.VersePart)
                            {
                                contextType = "SameVerse";
                            }
                        }
                        else
                        {
                            contextType = "SameChapter";
                        }
                    }
                    else if (((BibleReference)context).EndPoint.HasVerse && !point.HasVerse && point.HasChapter)
                    {
                        contextType = "none";
                    }
                    else
                    {
                        contextType = "SameBook";
                    }
                }
            }

            return contextType;
        }

        /// <summary>
        /// Maps a local book number to its canonical number; throws ArgumentOutOfRangeException for
        /// a book not in this type.
        /// </summary>
        private int GetCanonicalBookForBook(int nBook)
        {
            var nBookIndex = m_books.IndexOfBook(nBook);

            if (nBookIndex < 0)
            {
                throw new ArgumentOutOfRangeException("nBook");
            }

            return m_books[nBookIndex].CanonicalNumber;
        }

        /// <summary>
        /// Reverse mapping from canonical to local book number; returns false with a null number
        /// when this type lacks the canonical book.
        /// </summary>
        private bool TryGetBookForCanonicalBook(int nCanonicalBook, out int? nBook)
        {
            var nBookIndex = m_books.IndexOfCanonicalBook(nCanonicalBook);

            nBook = nBookIndex >= 0 ? (int?)m_books[nBookIndex].Number : null;

            return nBook.HasValue;
        }

        private BibleDataType(string strName)
            : base(strName)
        {
            // An empty book collection keeps lookups usable until LoadBooks replaces it.
            m_books = new BibleBookCollection(new List<BibleBook>());
        }

        internal string GetBestVerseMapTitle(Culture culture)
        {
            // Picks the best-matching culture among the keys; the dictionary indexer throws if the
            // chosen culture is not a key.
            return m_dictVerseMapTitles[culture.FindBestMatch(m_dictVerseMapTitles.Keys)];
        }

        /// <summary>
        /// Renders a range; a range without a middle point uses the base rendering. Otherwise the
        /// middle point, which carries the f/ff verse part, is shown in place of the computed end.
        /// </summary>
        internal string RenderRange(
            BibleReferenceRange range,
            StandardDataTypeCultureInfo infoCulture,
            DataTypeRenderStyle style,
            object context)
        {
            var startPoint = range.StartPoint;
            var middlePoint = range.MiddlePoint;

            if (middlePoint == null)
            {
                return base.RenderRange(range, infoCulture, style, context);
            }
            else
            {
                // When the start covers the whole middle point, only the middle point is rendered,
                // so a single extended point is shown on its own rather than as start–end.
                if (startPoint.CompareToRange(middlePoint).IsSuperset)
                {
                    return this.RenderStandardReferenceCore(middlePoint, infoCulture, style, context);
                }
                else
                {
                    // The start is rendered with the middle as its end so the shared context is
                    // worked out, and the middle is then rendered with the start as context so
                    // repeated book or chapter text can be left out.
                    var strStart = base.RenderPoint(startPoint, middlePoint, infoCulture, style, context);
                    var strEnd = base.RenderPoint(middlePoint, null, infoCulture, style, startPoint);

                    return strStart + infoCulture.RenderRangeDelimiter + strEnd;
                }
            }
        }

        /// <summary>
        /// Produces the load string form: the name, a period and the start. Then either "-" and the
        /// end, or for an extended range the middle point without its verse part followed by "+"
        /// for "f" or "++" for anything else. LoadReferenceFromString reads this back into the same
        /// range.
        /// </summary>
        protected override string RangeToString(BibleReferenceRange range)
        {
            var strRet = Name + "." + this.PointToStringData(range.StartPoint);
            if (range.MiddlePoint == null && range.EndPoint != null)
            {
                strRet = strRet + "-" + this.PointToStringData(range.EndPoint);
            }
            else if (range.MiddlePoint != null)
            {
                var data = range.MiddlePoint.Value;
                // The middle's verse part is the f/ff marker; it is cleared before writing because
                // the marker is expressed by the trailing plus signs instead.
                var fNext = Sytato.Utility.Numerals.AlphabeticNumerals.ToLowerCaseString(data.VersePart) == "f";
                data.VersePart = 0;
                // When the start contains the middle point, the start is dropped and the string is
                // just the extended point, for example the name, then the point, then "+".
                if (range.StartPoint.CompareToRange(range.MiddlePoint).IsSuperset)
                {
                    strRet = Name + "." + this.PointToStringData(this.CreateReference(data)) + (fNext ? "+" : "++");
                }
                else
                {
                    strRet = strRet + "-" + this.PointToStringData(this.CreateReference(data)) + (fNext ? "+" : "++");
                }
            }

            return strRet;
        }

        /// <summary>
        /// Renders a reference and, when a BibleRenderContext is supplied, may prefix the verse map
        /// title and append equivalent verses in brackets. The resulting "{title} {reference}
        /// [{equivalents}]" form is what ParseStandardReferenceCore strips back off.
        /// </summary>
        protected override string RenderStandardReferenceCore(
            BibleReference reference,
            StandardDataTypeCultureInfo infoCulture,
            DataTypeRenderStyle style,
            object context)
        {
            var fRenderVerseMapTitle = false;
            string strEquivalentVerses = null;

            var brc = context as BibleRenderContext;
            if (brc != null)
            {
                ReadOnlyCollection<BibleReference> listEquivalentVerses;

                // Also reports the equivalent references in a preferred type when they should be
                // shown.
                fRenderVerseMapTitle = this.GetRenderVerseMapTitle(reference, brc, out listEquivalentVerses);

                if (listEquivalentVerses != null)
                {
                    // The equivalents are rendered with a context derived from the original
                    // reference, so their book or chapter can be left out when they match it.
                    strEquivalentVerses =
                        DataTypeUtility.Render(
                            listEquivalentVerses,
                            infoCulture.Culture,
                            DataTypeRenderStyle.Standard,
                            this.GetEquivalentVerseRenderContext(listEquivalentVerses[0], reference, brc.Context));
                }

                // The wrapper is replaced by the context it holds before the reference itself is
                // rendered.
                context = brc.Context;
            }

            var strReference = reference is BibleReferenceRange ? this.RenderRange((BibleReferenceRange)reference, infoCulture, style, context) : base.RenderStandardReferenceCore(reference, infoCulture, style, context);

            var strRet =
                fRenderVerseMapTitle
                    ? StringUtility.FormatInvariant(
                        "{0} {1}",
                        ((BibleDataTypeFormatInfo)this.GetFormatInfo(infoCulture.Culture)).VerseMapTitle,
                        strReference)
                    : strReference;

            return
                strEquivalentVerses != null
                    ? StringUtility.FormatInvariant("{0} [{1}]", strRet, strEquivalentVerses)
                    : strRet;
        }

        /// <summary>
        /// Decides whether to prefix the verse map title and whether to offer equivalent verses. It
        /// converts the reference into each preferred Bible type listed before this one and checks
        /// whether it lands in the same books at the same chapter and verse numbers. The first
        /// preferred type that shares any book with the conversion decides the result.
        /// </summary>
        internal bool GetRenderVerseMapTitle(
            BibleReference reference,
            BibleRenderContext context,
            out ReadOnlyCollection<BibleReference> listEquivalentVerses)
        {
            listEquivalentVerses = null;

            // With none of the three context switches set, nothing extra is rendered.
            if (context == null || !(context.ForceRenderVerseMapTitle || context.CanRenderVerseMapTitle
                                     || context.CanRenderEquivalentVerses))
            {
                return false;
            }

            // Forcing the title without equivalent verses needs no conversions at all.
            if (context.ForceRenderVerseMapTitle && !context.CanRenderEquivalentVerses)
            {
                return true;
            }

            IEnumerable<BibleDataType> listPreferredDataTypes = context.PreferredDataTypes;

            // When this type is itself the most preferred one, no conversion is needed and the
            // title appears only if forced.
            if (listPreferredDataTypes.First() == this)
            {
                return context.ForceRenderVerseMapTitle;
            }

            // Each piece lies within one book, so the set holds the canonical numbers of all books
            // the reference touches.
            var listReferencePieces = reference.SplitOnBookBoundaries().ToList();

            var setBooksFromRange =
                listReferencePieces.Select(x => x.FirstBook.Book.CanonicalNumber).ToSet();

            // Only preferred types ranked ahead of this one are considered; reaching this type
            // stops the search.
            foreach (var dtPreferred in listPreferredDataTypes)
            {
                if (dtPreferred == this)
                {
                    break;
                }

                var listConvertedToPreferredReferences = this.ConvertReferencesTo(dtPreferred, reference.Enumerate());

                if (listConvertedToPreferredReferences.Count != 0)
                {
                    var listSetsOfBooksFromConvertedReferences =
                        listConvertedToPreferredReferences.Cast<BibleReference>().SelectMany(
                            x => x.StartPoint.EnumerateBooks(x.EndPoint).Select(y => y.FirstBook.Book.CanonicalNumber))
                            .ToList();

                    // Same set of books after conversion. If every per-book piece also keeps the
                    // same chapter and verse numbers, the reference reads the same in the
                    // preferred type and the title appears only if forced; otherwise equivalent
                    // verses are offered when allowed.
                    if (setBooksFromRange.SetEquals(listSetsOfBooksFromConvertedReferences))
                    {
                        //// Given our preferred Bible data type, we've got a one to one relationship between
                        //// books of the range.  For all of the original pieces (split on book boundaries),
                        //// do they each convert to the same thing as the original?

                        if (listReferencePieces.All(x => ConvertsToSameBookChapterVerse(x, dtPreferred)))
                        {
                            return context.ForceRenderVerseMapTitle;
                        }

                        if (!context.CanRenderEquivalentVerses)
                        {
                            break;
                        }

                        listEquivalentVerses = listConvertedToPreferredReferences.Cast<BibleReference>().ToList().AsReadOnly();

                        break;
                    }

                    // A partial book overlap still offers the converted references as equivalents;
                    // with no overlap at all, the next preferred type is tried.
                    if (listSetsOfBooksFromConvertedReferences.Any(setBooksFromRange.Contains))
                    {
                        if (!context.CanRenderEquivalentVerses)
                        {
                            break;
                        }

                        listEquivalentVerses = listConvertedToPreferredReferences.Cast<BibleReference>().ToList().AsReadOnly();

                        break;
                    }
                }
            }

            // When no preferred type settled the question, the title is shown if allowed, or if
            // forced.
            if (!context.CanRenderVerseMapTitle)
            {
                return context.ForceRenderVerseMapTitle;
            }

            return true;
        }

        /// <summary>
        /// Converts a single reference and compares chapter, verse and addition with the original.
        /// Book numbers are overwritten with the original's because the two types number books
        /// differently, and verse parts are cleared on the original. A failed conversion counts as
        /// different.
        /// </summary>
        private static bool ConvertsToSameBookChapterVerse(BibleReference reference, DataType dtConvertTo)
        {
            var referenceConverted = (BibleReference)DataTypeUtility.ConvertToSingle(reference, dtConvertTo);

            if (referenceConverted == null)
            {
                return false;
            }

            var pointStartConverted = referenceConverted.StartPoint.Value;
            var pointEndConverted = referenceConverted.EndPoint.Value;
            var pointStart = reference.StartPoint.Value;
            var pointEnd = reference.EndPoint.Value;

            pointStartConverted.Book = pointStart.Book;
            pointEndConverted.Book = pointEnd.Book;

            pointStart.VersePart = 0;
            pointEnd.VersePart = 0;

            return pointStartConverted == pointStart && pointEndConverted == pointEnd;
        }

        /// <summary>
        /// Picks the context for rendering equivalent verses relative to the original reference. It
        /// gives the equivalent's first verse when the start verse matches, its first chapter when
        /// the chapter matches and the original renders as SameChapter, its first book otherwise,
        /// and null when the canonical books differ or either start lacks a chapter.
        /// </summary>
        private object GetEquivalentVerseRenderContext(
            BibleReference referenceEquivalent,
            BibleReference referenceOriginal,
            object contextOriginal)
        {
            if (referenceOriginal.StartPoint.Book.CanonicalNumber != referenceEquivalent.StartPoint.Book.CanonicalNumber
                || (!referenceOriginal.StartPoint.HasChapter || !referenceEquivalent.StartPoint.HasChapter))
            {
                return null;
            }

            var dataOrignal = referenceOriginal.StartPoint.Value;
            var dataEquivalent = referenceEquivalent.StartPoint.Value;

            if (dataOrignal.ChapterType == dataEquivalent.ChapterType && dataOrignal.Chapter == dataEquivalent.Chapter
                && dataOrignal.ChapterLetter == dataEquivalent.ChapterLetter)
            {
                if (referenceOriginal.StartPoint.HasVerse && referenceEquivalent.StartPoint.HasVerse)
                {
                    if (dataOrignal.Verse == dataEquivalent.Verse
                        && dataOrignal.VerseAddition == dataEquivalent.VerseAddition)
                    {
                        // If equal, return the verse

                        return referenceEquivalent.StartPoint.FirstVerse;
                    }

                    if (this.DeterminePointRenderContextType(
                        referenceOriginal.StartPoint,
                        referenceOriginal.EndPoint,
                        contextOriginal) == "SameChapter")
                    {
                        return referenceEquivalent.StartPoint.FirstChapter;
                    }
                }

                return referenceEquivalent.StartPoint.FirstBook;
            }

            return referenceEquivalent.StartPoint.FirstBook;
        }

        /// <summary>
        /// Builds a point only if its book exists, its chapter exists when one is given, and its
        /// verse falls in one of that chapter's verse ranges when one is given. A failure throws
        /// FormatException with Throw or returns null with Nothrow.
        /// </summary>
        private BibleReferencePoint DoCreateReference(ThrowOnError throws, BibleReferencePointData data)
        {
            BibleReferencePoint result = null;

            var nBookIndex = m_books.IndexOfBook(data.Book);

            if (nBookIndex < 0)
            {
                if (throws == ThrowOnError.Throw)
                {
                    throw new FormatException(
                        StringUtility.FormatInvariant(
                            Messages.InvalidLoadReferenceFormatWithReason,
                            StringUtility.FormatInvariant("nBookIndex '{0}' < 0", nBookIndex)));
                }

                return null;
            }

            // Chapter type and chapter both 0 means a whole-book point, so no chapter or verse
            // check is done.
            if (data.ChapterType != 0 || data.Chapter != 0)
            {
                var book = m_books[nBookIndex];

                var nChapterIndex = book.FindChapterIndex(data.ChapterType, data.Chapter, data.ChapterLetter);

                if (nChapterIndex < 0)
                {
                    if (throws == ThrowOnError.Throw)
                    {
                        throw new FormatException(
                            StringUtility.FormatInvariant(
                                Messages.InvalidLoadReferenceFormatWithReason,
                                StringUtility.FormatInvariant("nChapterIndex '{0}' < 0", nChapterIndex)));
                    }

                    return null;
                }

                // Verse and addition both 0 means a chapter-only point.
                if (data.Verse != 0 || data.VerseAddition != 0)
                {
                    var listVerseRanges = book.GetChapter(nChapterIndex).VerseRanges;

                    // Verse and addition must both lie within the same range's bounds. For
                    // example, with a single range of verses 1 to 10 and additions 0 to 0, verse 5
                    // passes but verse 5 with addition 1 fails.
                    if (listVerseRanges.FindIndex(
                        range => data.Verse >= range.StartVerse && data.Verse <= range.EndVerse &&
                                 data.VerseAddition >= range.StartAddition &&
                                 data.VerseAddition <= range.EndAddition) < 0)
                    {
                        if (throws == ThrowOnError.Throw)
                        {
                            throw new FormatException(
                                StringUtility.FormatInvariant(
                                    Messages.InvalidLoadReferenceFormatWithReason,
                                    StringUtility.FormatInvariant("nVerseIndex '{0}' < 0", nChapterIndex)));
                        }

                        return null;
                    }
                }
            }

            // Errors from the point constructor are wrapped in FormatException with Throw and
            // yield null with Nothrow.
            try
            {
                result = new BibleReferencePoint(this, data);
            }
            catch (Exception ex)
            {
                if (throws == ThrowOnError.Throw)
                {
                    throw new FormatException(Messages.InvalidLoadReferenceFormat, ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Like DoCreateReference but snaps invalid positions to the nearest existing one instead
        /// of failing; only an unknown book, or a chapter with no close match, gives null.
        /// </summary>
        private BibleReferencePoint DoGetClosestReference(BibleReferencePointData data)
        {
            var nBookIndex = m_books.IndexOfBook(data.Book);

            if (nBookIndex < 0)
            {
                return null;
            }

            if (data.ChapterType != 0 || data.Chapter != 0)
            {
                var book = m_books[nBookIndex];

                var wasChapterChanged = false;

                var nChapterIndex = book.FindChapterIndex(data.ChapterType, data.Chapter, data.ChapterLetter);

                if (nChapterIndex < 0)
                {
                    // When the chapter does not exist, the closest chapter is used and the verse
                    // fields are cleared below, so the result is that whole chapter rather than a
                    // guessed verse in it.
                    nChapterIndex = book.FindClosestChapterIndex(data.ChapterType, data.Chapter, data.ChapterLetter);

                    wasChapterChanged = true;
                }

                if (nChapterIndex < 0)
                {
                    return null;
                }

                var chapter = book.GetChapter(nChapterIndex);

                if (wasChapterChanged)
                {
                    data.ChapterType = chapter.Type;
                    data.Chapter = chapter.Value;
                    data.ChapterLetter = chapter.Letter;
                    data.Verse = 0;
                    data.VerseAddition = 0;
                    data.VersePart = 0;
                }

                if (data.Verse != 0 || data.VerseAddition != 0)
                {
                    var nVerseInsertIndex = 0;

                    // Scans the chapter's verse ranges in order. The verse is kept when it lies
                    // inside a range, moved to the previous range's end when it falls in a gap,
                    // moved to the first range's start when it precedes all ranges, and moved to
                    // the last range's end when it follows all ranges. For example, with ranges
                    // 1–10 and 12–20, verse 11 becomes 10 and verse 25 becomes 20.
                    for (; nVerseInsertIndex < chapter.VerseRanges.Count; nVerseInsertIndex++)
                    {
                        var verseRange = chapter.VerseRanges[nVerseInsertIndex];

                        if (data.Verse >= verseRange.StartVerse && data.Verse <= verseRange.EndVerse)
                        {
                            if (data.VerseAddition >= verseRange.StartAddition
                                && data.VerseAddition <= verseRange.EndAddition)
                            {
                                break;
                            }

                            // The verse number is inside this range but the addition is not, and
                            // the verse is not the range's last: the addition and verse part are
                            // dropped, keeping the plain verse.
                            if (data.Verse != verseRange.EndVerse)
                            {
                                //// Not in this range, but moving into the next range.
                                data.VerseAddition = 0;
                                data.VersePart = 0;
                                break;
                            }

                            // On the range's last verse with lettered additions, an addition below
                            // the range's first is raised to it. An addition that falls before the
                            // next range's first addition for the same verse is lowered to this
                            // range's last addition.
                            if (verseRange.EndAddition != 0)
                            {
                                if (data.VerseAddition < verseRange.StartAddition)
                                {
                                    //// "Promote" data to be in this verse range
                                    data.VerseAddition = verseRange.StartAddition;
                                    data.VersePart = 0;
                                    break;
                                }

                                if (nVerseInsertIndex != chapter.VerseRanges.Count - 1)
                                {
                                    var rangeNext = chapter.VerseRanges[nVerseInsertIndex + 1];

                                    if (data.Verse == rangeNext.StartVerse && data.VerseAddition < rangeNext.StartAddition)
                                    {
                                        data.VerseAddition = verseRange.EndAddition;
                                        data.VersePart = 0;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (data.Verse < verseRange.StartVerse)
                        {
                            //// Is before this range...
                            if (nVerseInsertIndex == 0) // No previous range, must just add data
                            {
                                data.Verse = verseRange.StartVerse;
                                data.VerseAddition = verseRange.StartAddition;
                                data.VersePart = 0;

                                break;
                            }
                            else
                            {
                                var rangePrevious = chapter.VerseRanges[nVerseInsertIndex - 1];

                                data.Verse = rangePrevious.EndVerse;
                                data.VerseAddition = rangePrevious.EndAddition;
                                data.VersePart = 0;

                                break;
                            }
                        }

                        // Reaching the last range without a break means the verse lies past every
                        // range, so the chapter's final verse is used.
                        if (nVerseInsertIndex == chapter.VerseRanges.Count - 1)
                        {
                            //// take the last verse
                            data.Verse = verseRange.EndVerse;
                            data.VerseAddition = verseRange.EndAddition;
                            data.VersePart = 0;

                            break;
                        }
                    }
                }
            }

            // Built without the Throw/Nothrow handling of DoCreateReference, so a constructor
            // error propagates.
            return new BibleReferencePoint(this, data);
        }

        /// <summary>
        /// Verse map of the book with the given canonical number, or null when this type lacks that
        /// book.
        /// </summary>
        private BibleVerseMap GetVerseMapForCanonicalBook(int nCanonicalBook)
        {
            var nBookIndex = m_books.IndexOfCanonicalBook(nCanonicalBook);

            if (nBookIndex < 0)
            {
                return null;
            }

            var book = m_books[nBookIndex];

            var map = book.VerseMap;
            return map;
        }

        /// <summary>
        /// Builds each book from its verse map's book of the same canonical number, adding the
        /// local number from the data. A canonical number missing from its verse map fails
        /// Verify.IsTrue.
        /// </summary>
        private void LoadBooks(IEnumerable<Sytato.DataTypes.ProtoBuf.BibleBook> books)
        {
            var listBooks = new List<Sytato.DataTypes.Bible.BibleBook>();

            foreach (var bookData in books)
            {
                var verseMap = BibleVerseMapUtility.GetVerseMap(bookData.VerseMap);
                var nCanonicalBook = bookData.CanonicalNumber;
                var nBookNumber = bookData.Number;

                var nCanonicalBookIndex = verseMap.Books.IndexOfCanonicalBook(nCanonicalBook);

                Verify.IsTrue(nCanonicalBookIndex >= 0);

                var book = verseMap.Books[nCanonicalBookIndex];

                var bookAugmented = new Sytato.DataTypes.Bible.BibleBook(verseMap, nBookNumber, book);

                listBooks.Add(bookAugmented);
            }

            // The list is final once built, so spare capacity is released before it is wrapped.
            listBooks.TrimExcess();

            m_books = new BibleBookCollection(listBooks);
        }

        private void LoadReferenceRanges(IEnumerable<ReferenceRange> referenceRanges)
        {
            var listReferenceRanges = new List<NamedBibleReferenceRangeData>();

            foreach (var rangespec in referenceRanges)
            {
                // The proto name is converted to its string and parsed into the
                // NamedBibleReferenceRange enum, so both enums must share member names.
                var name = EnumUtility.Parse<NamedBibleReferenceRange>(rangespec.Name.ToString());
                var fHidden = rangespec.Hidden;
                var listLoadStrings = new List<DataTypeReference>();

                foreach (var loadstring in rangespec.References)
                {
                    // Stored references are relative load strings; prefixing the type name and a
                    // period makes them full load strings, and a "+" or "++" suffix among them is
                    // handled by LoadReferenceFromString.
                    listLoadStrings.Add(this.LoadReference(this.Name + "." + loadstring));
                }

                listReferenceRanges.Add(new NamedBibleReferenceRangeData(name, listLoadStrings.AsReadOnly(), fHidden));
            }

            m_listReferenceRanges = listReferenceRanges.AsReadOnly();
        }

        private void LoadVerseMapTitles(IEnumerable<VerseMapTitle> verseMapTitles)
        {
            var dictVerseMapTitles = new Dictionary<Culture, string>();

            foreach (var verseMapTitle in verseMapTitles)
            {
                // Dictionary.Add throws if two titles produce equal Culture keys.
                var culture = Culture.Create(new LanguageName(verseMapTitle.Culture));
                var strTitle = verseMapTitle.Title;

                dictVerseMapTitles.Add(culture, strTitle);
            }

            m_dictVerseMapTitles = dictVerseMapTitles.AsReadOnly();
        }

        /// <summary>
        /// Two points are consecutive when merging them leaves no gap. Plain numbered verses n and
        /// n + 1 in the same numbered chapter with no additions match directly; other points in one
        /// book compare ptOne's next verse with ptTwo's first verse. Across books, only whole-book
        /// points that follow each other qualify.
        /// </summary>
        protected override bool AreConsecutive(BibleReferencePoint ptOne, BibleReferencePoint ptTwo)
        {
            var refdataOne = ptOne.Value;
            var refdataTwo = ptTwo.Value;

            if (refdataOne.Book == refdataTwo.Book)
            {
                if (refdataOne.ChapterType == BibleReferenceChapter.Number
                    && refdataTwo.ChapterType == BibleReferenceChapter.Number
                    && refdataOne.Chapter == refdataTwo.Chapter && refdataOne.Verse > 0
                    && refdataOne.Verse + 1 == refdataTwo.Verse && refdataOne.VerseAddition == 0
                    && refdataTwo.VerseAddition == 0)
                {
                    return true;
                }

                // This general rule also covers additions, special verses and chapter-level points
                // within one book.
                return ptOne.NextVerse == ptTwo.FirstVerse;
            }

            return !ptOne.HasChapter && !ptTwo.HasChapter && ptOne.NextBook == ptTwo;
        }

        /// <summary>
        /// Brings both points to the same level before building the range: a verse-level point is
        /// paired with the other point's last or first verse, and then the same is done for
        /// chapters. For example, verse 2:5 merged with chapter 3 gives 2:5 to the last verse of
        /// chapter 3.
        /// </summary>
        protected override BibleReferenceRange CreateMergedReferenceRange(
            BibleReferencePoint ptOne,
            BibleReferencePoint ptTwo)
        {
            if (ptOne.HasVerse && !ptTwo.HasVerse)
            {
                ptTwo = ptTwo.LastVerse;
            }
            else if (!ptOne.HasVerse && ptTwo.HasVerse)
            {
                ptOne = ptOne.FirstVerse;
            }

            if (ptOne.HasChapter && !ptTwo.HasChapter)
            {
                ptTwo = ptTwo.LastChapter;
            }
            else if (!ptOne.HasChapter && ptTwo.HasChapter)
            {
                ptOne = ptOne.FirstChapter;
            }

            return this.CreateReferenceRange(ptOne, ptTwo);
        }

        /// <summary>
        /// URI form: the base rendering with the spaces matched by s_uriSpaces turned into periods,
        /// every other space removed and every ':' turned into '.'. For example, "Jn 3:16" becomes
        /// "Jn3.16".
        /// </summary>
        protected override string RenderReferenceForUriCore(DataTypeReference reference)
        {
            return RenderedTextForUri(base.RenderReferenceForUriCore(reference));
        }

        private static string RenderedTextForUri(string str)
        {
            return s_uriSpaces.Replace(str, ".").Replace(" ", "").Replace(':', '.');
        }

        /// <summary>
        /// Marks a point as extended by storing verse part "f" (the next verse only) or "ff" (the
        /// following verses); this becomes the middle point of the range built by
        /// ExtendedPointToRange.
        /// </summary>
        private BibleReferencePoint PointToExtendedPoint(BibleReferencePoint ptReference, bool bNextOnly)
        {
            var data = ptReference.Value;
            if (bNextOnly)
            {
                data.VersePart = AlphabeticNumerals.ToInteger('f');
            }
            else
            {
                data.VersePart = AlphabeticNumerals.ToInteger("ff");
            }

            return new BibleReferencePoint(ptReference.DataType, data);
        }

        /// <summary>
        /// Returns null unless the point's verse part is exactly "f" or "ff"; otherwise builds the
        /// range of the following verses, one for "f" and the rest of the chapter for "ff".
        /// </summary>
        private BibleReferenceRange ExtendedPointToRange(BibleReferencePoint ptReference)
        {
            if (ptReference == null || !ptReference.HasVersePart)
            {
                return null;
            }

            var strPart = AlphabeticNumerals.ToLowerCaseString(ptReference.Value.VersePart);

            var fNext = strPart == "f";
            var fFollowing = strPart == "ff";

            if (!fNext && !fFollowing)
            {
                return null;
            }

            return this.ExtendedPointToRange(ptReference, fNext);
        }

        /// <summary>
        /// Builds a range from the point with its verse part cleared to later verses in the same
        /// chapter. With bNextOnly the end moves at most one verse, so verse 5 gives 5 to 6;
        /// otherwise it moves until the next verse is missing or has a different chapter value.
        /// </summary>
        private BibleReferenceRange ExtendedPointToRange(BibleReferencePoint ptReference, bool bNextOnly)
        {
            var data = ptReference.Value;
            data.VersePart = 0;

            var pt = new BibleReferencePoint(ptReference.DataType, data);

            var nVersesLeft = bNextOnly ? 1 : int.MaxValue;

            var ptEnd = pt;

            var ptNext = ptEnd.NextVerse;

            // The counter is decremented only after the other two tests pass, so with a limit of 1
            // the first step uses it up and the next test stops the loop.
            while (ptNext != null && ptNext.Value.Chapter == data.Chapter && nVersesLeft-- > 0)
            {
                ptEnd = ptNext;
                ptNext = ptEnd.NextVerse;
            }

            // Nothrow means an impossible range yields null; both callers treat null as failure.
            return this.CreateReferenceRangeCore(ThrowOnError.Nothrow, pt, ptEnd);
        }
    }
}
