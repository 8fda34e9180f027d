/*
 * Provides the shared base for data types whose references are parsed from text, detected inside
 * longer text and rendered back to text, all driven by per-culture data read from protobuf
 * streams. Initialize reads the general data (flags, the list of supported languages, aliases) and
 * must run before any culture lookup, because the supported-language keys come only from it. Each
 * language's detailed data is loaded lazily by GetCultureInfo and cached by swapping in a new
 * dictionary. Parsing runs from ParseStandardReferencesCore through ParseStandardReferenceCore,
 * ParsePoint and TryParsePattern to the scorers and the derived BuildParsedReferenceCore.
 * Detection cuts regex matches into candidates and reparses them strictly, and rendering picks the
 * first matching render format and formats values supplied by the derived class.
 */
namespace Sytato.DataTypes
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Logging;

    /// <summary>
    /// StandardReference is the concrete reference type this data type produces; references given
    /// back to it are accepted only when their DataType is this very instance (see CastReference
    /// and the context checks).
    /// </summary>
    public abstract class StandardDataType<StandardReference> : DataType
        where StandardReference : DataTypeReference
    {
        private static readonly Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("StandardDataType");

        /// <summary>
        /// Keys are the languages listed in the general data; a null value means the language is
        /// supported but its culture data has not been loaded yet. The field is not readonly
        /// because GetCultureInfo replaces the whole dictionary instead of adding to the live one.
        /// </summary>
        private SortedDictionary<Sytato.Utility.LanguageName, StandardDataTypeCultureInfo> m_dictSupportedCultures;
        /// <summary>
        /// Every alias value in the order read from the data, duplicates included, whether or not
        /// the alias lists any culture.
        /// </summary>
        private readonly List<string> m_listAliases;
        /// <summary>
        /// Maps a language to the first alias that listed it; later aliases naming the same
        /// language are ignored.
        /// </summary>
        private readonly SortedDictionary<Sytato.Utility.LanguageName, string> m_dictPrimaryAliases;

        #region Public Methods

        /// <summary>
        /// Goes through the overridable LoadReferenceFromString, whose default requires the text to
        /// start with this type's Name followed by a dot.
        /// </summary>
        public StandardReference LoadReference(string str)
        {
            return LoadReferenceFromString(str);
        }

        /// <summary>
        /// Stricter than the offset overload: the derived reader must consume the whole array, so a
        /// 10-byte array of which only 8 bytes are read throws FormatException rather than silently
        /// ignoring the trailing 2.
        /// </summary>
        public StandardReference LoadReference(byte[] aby)
        {
            int nBytesRead;
            StandardReference reference = LoadReferenceFromBytes(aby, 0, out nBytesRead);
            if (nBytesRead != aby.Length)
                throw new FormatException();

            return reference;
        }

        /// <summary>
        /// Trailing bytes are allowed here; the caller uses nBytesRead to advance through a buffer
        /// that may hold several references.
        /// </summary>
        public StandardReference LoadReference(byte[] aby, int nOffset, out int nBytesRead)
        {
            return LoadReferenceFromBytes(aby, nOffset, out nBytesRead);
        }

        #endregion

        /// <summary>
        /// Only creates empty collections; supported languages, aliases and flags stay empty or
        /// unset until Initialize is called.
        /// </summary>
        protected StandardDataType(string strName)
            : base(strName)
        {
            m_dictSupportedCultures = new SortedDictionary<Sytato.Utility.LanguageName, StandardDataTypeCultureInfo>();
            this.m_listAliases = new List<string>();
            m_dictPrimaryAliases = new SortedDictionary<Sytato.Utility.LanguageName, string>();
        }

        #region Public Methods

        /// <summary>
        /// Hook for derived types that need a specialized format info; the default wraps this data
        /// type together with the resolved culture and its loaded culture data.
        /// </summary>
        protected virtual DataTypeFormatInfo CreateFormatInfoCore(Sytato.Globalization.Culture culture, StandardDataTypeCultureInfo infoCulture)
        {
            return new StandardDataTypeFormatInfo<StandardReference>(this, culture, infoCulture);
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Looks for "&lt;zip name&gt;.pb" through DataTypeManager first and, only when that
        /// returns null, falls back to the embedded resource "&lt;assembly
        /// name&gt;.DataTypeInfo.&lt;resource name&gt;.pb" in the assembly defining the concrete
        /// type. For a data type named "Foo+Bar,1" the names are "Foo\Bar\Foo+Bar-1.pb" and
        /// "Foo.Bar.Foo+Bar-1.pb" (see GetDataTypeZipName).
        /// </summary>
        protected void Initialize()
        {
            using (LogUtility.TimedDebug(Log, "Initializing data type {0}.", Name))
            {
                using (Stream stream = DataTypeManager.Instance.GetDataTypeInfoStream(StringUtility.FormatInvariant("{0}.pb", GetDataTypeZipName(this.Name))))
                {
                    if (stream == null)
                    {
                        Assembly assembly = TypeUtility.GetAssembly(this.GetType());
                        string strAssemblyName = new AssemblyName(assembly.FullName).Name;
                        string strResourceName = StringUtility.FormatInvariant("{0}.DataTypeInfo.{1}.pb", strAssemblyName,
                                                                               GetDataTypeResourceName(Name));

                        using (Stream streamResource = assembly.GetManifestResourceStream(strResourceName))
                        {
                            // The resource stream is disposed by its own using block once
                            // Initialize has read it; the outer stream is disposed by the
                            // enclosing using either way.
                            Initialize(streamResource);
                        }
                    }

                    else
                        Initialize(stream);

                }
            }
        }

        /// <summary>
        /// Deserializes the general data and applies it in a fixed order: flags, then the
        /// ReadSpecializedDataTypeInfo hook, then parse/detect flags and the language list, then
        /// the ReadSpecializedAliasInfo hook, and finally the aliases. Culture-specific data is not
        /// touched here.
        /// </summary>
        protected void Initialize(Stream infoStream)
        {
            Sytato.DataTypes.ProtoBuf.DataTypeInfo dataTypeInfo =
                global::ProtoBuf.Serializer.Deserialize<Sytato.DataTypes.ProtoBuf.DataTypeInfo>(infoStream);

            SetIsGeneric(dataTypeInfo.Generic);
            SetIsHidden(dataTypeInfo.Hidden);
            SetIsVersified(dataTypeInfo.Versified);

            // Runs after the generic, hidden and versified flags are set but before CanParse,
            // CanDetect and the language list exist, so an override cannot rely on those yet.
            ReadSpecializedDataTypeInfo(dataTypeInfo);

            Sytato.DataTypes.ProtoBuf.CultureCollection cultures = dataTypeInfo.Cultures;

            SetCanParse(cultures.Parse);
            SetCanDetect(cultures.Detect);

            // Add the cultures; their information is loaded on demand.
            foreach (string strLanguage in cultures.Cultures)
            {
                LanguageName language = new LanguageName(strLanguage);
                // Indexer assignment means a language listed twice ends up as a single key; the
                // null value is what GetFormatInfoCore and GetCultureInfo read as "load on first
                // use".
                m_dictSupportedCultures[language] = null;
            }

            // The hook sees the raw alias messages before the base class records them in
            // m_listAliases and m_dictPrimaryAliases.
            ReadSpecializedAliasInfo(dataTypeInfo.Aliases);

            //   * extract aliases
            foreach (Sytato.DataTypes.ProtoBuf.Alias alias in dataTypeInfo.Aliases)
            {
                string strAlias = alias.Value;
                m_listAliases.Add(strAlias);

                foreach (string strAliasLanguage in alias.Cultures)
                {
                    LanguageName language = new LanguageName(strAliasLanguage);

                    //The same culture may be listed more than once; the first one listed is used.
                    if (!m_dictPrimaryAliases.ContainsKey(language))
                        m_dictPrimaryAliases.Add(language, strAlias);
                }
            }

            // Nothing in this class adds to the alias list after initialization, so the spare
            // capacity is released.
            m_listAliases.TrimExcess();
        }

        #endregion

        #region DataType Overrides

        /// <summary>
        /// Resolves the culture to serve and its data. If the exact language is a key, infoCulture
        /// receives the stored value, which may still be null. Otherwise culture is replaced by the
        /// best supported language and infoCulture stays null from TryGetValue. Any null then
        /// triggers GetCultureInfo on the possibly substituted culture, so a language missing from
        /// the list is served entirely from the listed language that GetBestSupportedLanguage ranks
        /// highest.
        /// </summary>
        protected override DataTypeFormatInfo GetFormatInfoCore(Sytato.Globalization.Culture culture)
        {
            StandardDataTypeCultureInfo infoCulture;

            //  If we don't support this culture, find the best match to get information from
            if (!m_dictSupportedCultures.TryGetValue(culture.LanguageName, out infoCulture))
            {
                // The CultureInfo is built with useUserOverride false, so the machine user's
                // regional overrides do not leak into the substituted culture.
                culture = Sytato.Globalization.Culture.Create(new System.Globalization.CultureInfo(GetBestSupportedLanguage(culture.LanguageName).ToString(), false));
            }

            //  If we actually don't have this culture loaded yet, load it now and publish it
            if (infoCulture == null)
                infoCulture = GetCultureInfo(culture);
            // The format info carries the substituted culture when a fallback happened, not the
            // culture the caller asked for.
            return CreateFormatInfoCore(culture, infoCulture);
        }

        /// <summary>
        /// Keys come out in the SortedDictionary's key order. The list also grows if GetCultureInfo
        /// is ever asked for a language that was not in the general data.
        /// </summary>
        protected sealed override ReadOnlyCollection<Sytato.Utility.LanguageName> GetSupportedLanguagesCore()
        {
            return m_dictSupportedCultures.Keys.ToReadOnlyCollection();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Sealed bridges from the untyped DataType API to the typed LoadReference overloads, so
        /// derived types customize loading only through LoadReferenceFromString and
        /// LoadReferenceFromBytes.
        /// </summary>
        protected sealed override DataTypeReference LoadReferenceCore(string str)
        {
            return LoadReference(str);
        }
        protected sealed override DataTypeReference LoadReferenceCore(byte[] aby, int nOffset, out int nBytesRead)
        {
            return LoadReference(aby, nOffset, out nBytesRead);
        }

        /// <summary>
        /// Performs no merging: the sequence is materialized as given, with its order and any
        /// duplicates kept.
        /// </summary>
        protected override ReadOnlyCollection<DataTypeReference> MergeReferencesCore(IEnumerable<DataTypeReference> seqReferences)
        {
            return seqReferences.ToList().AsReadOnly();
        }

        /// <summary>
        /// Override to read extra fields from the general data; called during Initialize before
        /// cultures and aliases are processed.
        /// </summary>
        protected virtual void ReadSpecializedDataTypeInfo(Sytato.DataTypes.ProtoBuf.DataTypeInfo dataTypeInfo)
        {
            // No behavior.
        }

        /// <summary>
        /// Override to read extra alias data; called during Initialize before the base class stores
        /// the aliases.
        /// </summary>
        protected virtual void ReadSpecializedAliasInfo(IEnumerable<Sytato.DataTypes.ProtoBuf.Alias> aliases)
        {
            // No behavior.
        }

        /// <summary>
        /// We have a default implementation of this
        /// </summary>
        protected virtual StandardReference LoadReferenceFromString(string str)
        {
            // The comparison is ordinal and case-sensitive on the first Name.Length + 1
            // characters. For Name "Foo", "Foo.12" passes and hands "12" to the derived parser,
            // while "foo.12" or "Foobar.12" throw FormatException.
            string strPrefix = Name + ".";
            if (String.CompareOrdinal(str, 0, strPrefix, 0, strPrefix.Length) != 0)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", str));

            // The segment starts just after the dot, so the derived LoadReferenceFromStringData
            // never sees the type-name prefix.
            return LoadReferenceFromStringData(new StringSegment(str, strPrefix.Length));
        }

        protected virtual String RenderStandardReferenceCore(StandardReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, Object context)
        {
            // Default rendering treats the reference as a single point and passes the default
            // value as its end; range-aware types override this.
            return RenderPoint(reference, default(StandardReference), infoCulture, style, context);
        }

        protected virtual StandardReference ParseStandardReferenceCore(String strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings)
        {
            int nScore;
            // Convenience overload that discards the score.
            return ParseStandardReferenceCore(strText, infoCulture, context, settings, out nScore);
        }

        /// <summary>
        /// Default single-reference parse: text is parsed as one point. Null or empty text, or a
        /// failed parse, yields a null reference with score 0, so a null result never comes with a
        /// nonzero score.
        /// </summary>
        protected virtual StandardReference ParseStandardReferenceCore(String strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            if (String.IsNullOrEmpty(strText))
            {
                nScore = 0;
                return default(StandardReference);
            }

            int nSinglePointScore;
            StandardReference referenceSinglePoint = ParsePoint(strText, infoCulture, context, settings, out nSinglePointScore);
            if (referenceSinglePoint == null)
            {
                nScore = 0;
                return default(StandardReference);
            }

            nScore = nSinglePointScore;
            return referenceSinglePoint;
        }

        protected virtual ParsedReferenceCollection ParseStandardReferencesCore(string strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings)
        {
            // Without split regexes for the culture the whole text is parsed as one reference
            // spanning index 0 to the text's length. Null text is safe here because the single
            // parse returns null before strText.Length is read.
            if (infoCulture.MultiParseSplitRegexes == null || infoCulture.MultiParseSplitRegexes.Length == 0)
            {
                int nScore;
                StandardReference reference = ParseStandardReferenceCore(strText, infoCulture, context, settings, out nScore);
                if (reference != null)
                    return new ParsedReferenceCollection(new[] { new ParsedReference(reference, 0, strText.Length) }, nScore);

                return ParsedReferenceCollection.Empty;
            }

            // Reached only when the culture has split regexes; empty text cannot produce any
            // segment.
            if (String.IsNullOrEmpty(strText))
                return ParsedReferenceCollection.Empty;

            List<ParsedReference> listReferences = new List<ParsedReference>();

            StringSegment inputSegment = new StringSegment(strText);

            int nEntireScore = 0;

            // Split regexes are tried in their stored order, and the first one under which every
            // piece parses wins. A regex that does not match at all yields one piece, so it can
            // still succeed with a single reference.
            foreach (Regex rxSplit in infoCulture.MultiParseSplitRegexes)
            {
                // Offsets stored in the ParsedReference entries come from these trimmed segments,
                // not from the untrimmed split pieces.
                List<StringSegment> listSegments = inputSegment.Split(rxSplit).Select(seg => seg.Trim()).ToList();
                // One empty piece after trimming disqualifies this split regex entirely and moves
                // on to the next one.
                if (listSegments.Any(seg => seg.Length == 0))
                    continue;

                StringSegment segmentFirst = listSegments[0];

                // The first piece is parsed with the caller's context, and its score seeds the
                // running score for the whole text.
                StandardReference referenceLast = ParseStandardReferenceCore(segmentFirst.ToString(), infoCulture, context, settings, out nEntireScore);
                if (referenceLast == null || nEntireScore == 0)
                    continue;

                listReferences.Add(new ParsedReference(referenceLast, segmentFirst.Offset, segmentFirst.Length));

                for (int nIndex = 1, nCount = listSegments.Count; nIndex < nCount; nIndex++)
                {
                    int nScore;

                    StringSegment segment = listSegments[nIndex];
                    // Each later piece is parsed with the previous reference as its context, so
                    // DetermineParseContextType reports "reference" and parse patterns restricted
                    // to that context become eligible.
                    StandardReference reference = ParseStandardReferenceCore(segment.ToString(), infoCulture, referenceLast, settings, out nScore);
                    // A single failing piece discards everything parsed under this split regex and
                    // resets the score, so the results never mix pieces from different regexes.
                    if (reference == null || nScore == 0)
                    {
                        nEntireScore = 0;
                        listReferences.Clear();
                        break;
                    }

                    listReferences.Add(new ParsedReference(reference, segment.Offset, segment.Length));
                    // Don't let the (50+y) / 2 suck the score back down.
                    if (nEntireScore < 50 || nScore < 50)
                        nEntireScore = Math.Min(nEntireScore, nScore);

                    referenceLast = reference;
                }

                // Stop at the first split regex that produced references; otherwise the list is
                // empty and the next regex is tried.
                if (listReferences.Count > 0)
                    break;
            }

            // When no split regex succeeds the list is empty, and with the base
            // ParseStandardReferenceCore the score left over is 0.
            return new ParsedReferenceCollection(listReferences, nEntireScore);
        }

        /// <summary>
        /// Loads the culture's data directly, without the best-language fallback used by
        /// GetFormatInfoCore. The result is null when the culture data held no title tables and
        /// CreateCultureInfo set none.
        /// </summary>
        protected TitleTableDictionary GetTitleTables(Sytato.Globalization.Culture culture)
        {
            return GetCultureInfo(culture).TitleTables;
        }

        /// <summary>
        /// Tries each detect pattern in order inside the segment. For a match it tries candidate
        /// lengths from the longest cutoff down, cleans each candidate and parses it strictly; the
        /// first candidate with a positive score ends the search. The winning references may then
        /// be penalized, and the start of the first one may be moved past an opening parenthesis
        /// group.
        /// </summary>
        protected virtual ParsedReferenceCollection DetectStandardReferencesCore(StringSegment segment, StandardDataTypeCultureInfo infoCulture, Object context)
        {
            Match match = null;
            string strCandidate = null;
            ParsedReferenceCollection references = null;

            foreach (StandardDataTypeDetectPattern patternDetect in infoCulture.DetectPatterns)
            {
                // This Regex.Match overload searches only within the segment, but the Index values
                // of the match and its groups stay relative to the whole owner string, which is
                // why later arithmetic subtracts segment.Offset.
                match = patternDetect.Expression.Match(segment.Owner, segment.Offset, segment.Length);
                if (!match.Success)
                    continue;

                // The first cutoff is segment.Offset plus the match length, then the start
                // positions of the "x" captures from last to first. Every candidate starts at the
                // segment's start, so the first one is as many characters as the match is long.
                foreach (int nCutoff in GetCutoffIndexes(match.Groups["x"]?.Captures, match.Length + segment.Offset))
                {
                    // Trims whitespace and then strips a trailing run of periods, commas,
                    // semicolons, colons and dash punctuation, so a candidate "4:2; " becomes
                    // "4:2".
                    strCandidate = Regex.Replace(segment.Owner.Substring(segment.Offset, nCutoff - segment.Offset).Trim(), @"[\.,;:\p{Pd}]+$", String.Empty, RegexOptions.RightToLeft);
                    // Ignore patterns test the cleaned candidate; a hit skips only this cutoff and
                    // shorter cutoffs are still tried.
                    if (infoCulture.IgnorePatterns.Any(ignorePattern => ignorePattern.Expression.IsMatch(strCandidate)))
                        continue;

                    // Strict settings are passed down to TryParsePattern, which turns them into
                    // strict text scoring for every scorer.
                    references = ParseStandardReferencesCore(strCandidate, infoCulture, context, StandardDataTypeParseSettings.Strict);
                    if (references.Score > 0)
                        break;
                }

                if (references != null && references.Score > 0)
                    break;
            }

            // Detection never returns null: no positive-scoring candidate gives the shared empty
            // collection, as DetectStandardReferences promises.
            if (references == null || references.Score == 0)
            {
                references = ParsedReferenceCollection.Empty;
            }
            else
            {
                // Penalize patterns are tested against the candidate that produced the result, and
                // a hit lowers the score by 20, so a score of 70 becomes 50.
                if (infoCulture.PenalizePatterns.Any(pattern => pattern.Expression.IsMatch(strCandidate)))
                    references = new ParsedReferenceCollection(references, references.Score - 20);

                // match is still the match from the pattern that produced the result, because both
                // loops break as soon as a positive score is found.
                if (match.Groups["lparen"].Success)
                {
                    ParsedReference referenceFirst = references[0];
                    Group groupLeftParen = match.Groups["lparen"];
                    // TextIndex is relative to the candidate, which starts at segment.Offset,
                    // while the group index is absolute. With segment.Offset 10, a one-character
                    // "lparen" group at owner index 10 and a first reference at 0 with length 6,
                    // the new index is 0 + 10 + 1 - 10 = 1 and the new length is 6 - 1 = 5.
                    int nTextIndex = referenceFirst.TextIndex + groupLeftParen.Index + groupLeftParen.Length - segment.Offset;
                    int nTextLength = referenceFirst.TextLength - (nTextIndex - referenceFirst.TextIndex);
                    // The adjustment applies only if some text is left after the parenthesis;
                    // otherwise the first reference keeps its original span.
                    if (nTextLength > 0)
                    {
                        referenceFirst = new ParsedReference(referenceFirst.Reference, nTextIndex, nTextLength);
                        // Rebuilds the collection with the adjusted first reference, the remaining
                        // references in order and the unchanged score.
                        references = new ParsedReferenceCollection(EnumerableUtility.Enumerate(referenceFirst).Concat(references.Skip(1)).ToList(), references.Score);
                    }
                }
            }

            return references;
        }

        /// <summary>
        /// Use to define what type of context is being passed in to the Parse function.
        /// </summary>
        /// <param name="context">Context that is being passed in.</param>
        /// <returns>
        /// none -> null
        /// data-type -> this
        /// reference -> a reference of this data type
        /// </returns>
        /// <remarks>The derived classes may override this to add more types of contexts</remarks>
        protected virtual string DetermineParseContextType(Object context)
        {
            // The returned string is matched against each parse pattern's Context list in
            // ParsePoint. Any other object, including a reference owned by a different data type
            // instance, throws, so callers may pass only null, this instance or one of its
            // references.
            if (context == null)
                return "none";

            if (context == this)
                return "data-type";

            if (context is StandardReference && (context as StandardReference).DataType == this)
                return "reference";

            throw new ArgumentOutOfRangeException("context");
        }

        /// <summary>
        /// Use to define what type of context is being passed in to the Render function.
        /// </summary>
        /// <param name="point">Value that is being rendered.</param>
        /// <param name="pointEnd">Value that is being rendered.</param>
        /// <param name="context">Context that is being passed in.</param>
        /// <returns>
        /// none -> null
        /// data-type -> this
        /// reference -> a reference of this data type
        /// </returns>
        /// <remarks>The derived classes may override this to add more types of contexts</remarks>
        protected virtual String DetermineRenderContextType(StandardReference point, StandardReference pointEnd, Object context)
        {
            // Same classification as for parsing; the returned string is matched against each
            // render format's Context list in FindBestRenderFormat and throws for any unrecognized
            // context.
            if (context == null)
                return "none";

            if (context == this)
                return "data-type";

            if (context is StandardReference && (context as StandardReference).DataType == this)
                return "reference";

            throw new ArgumentOutOfRangeException("context");
        }

        /// <summary>
        /// Define how to determine the case of the title what to use with which title case
        /// </summary>
        protected virtual String DetermineRenderCase(StandardReference point)
        {
            // With the empty string, FindBestRenderFormat accepts only formats with no Case list
            // or a Case list that contains the empty string.
            return "";
        }

        protected IFormatProvider GetTitleTableFormatProvider(DataTypeRenderStyle style, StandardDataTypeCultureInfo infoCulture, IFormatProvider fpFallback)
        {
            // Builds a provider that resolves title-table text for the given style and culture and
            // defers to fpFallback for everything else.
            return new StandardDataTypeTitleTableFormatProvider(style, infoCulture, fpFallback, this);
        }

        /// <summary>
        /// Tries the culture's parse patterns in stored order on the trimmed, normalized text. The
        /// first pattern for which TryParsePattern returns true decides the result, even when a
        /// scorer rejected the text with 0 and the reference is null, so such a rejection stops
        /// later patterns from being tried.
        /// </summary>
        protected StandardReference ParsePoint(String strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            if (String.IsNullOrEmpty(strText))
            {
                nScore = 0;
                return default(StandardReference);
            }

            strText = StringUtility.NormalizeString(strText.Trim());
            // Resolved before any pattern is tried, so an unsupported context throws even if no
            // pattern would match.
            string strContextType = DetermineParseContextType(context);

            if (infoCulture.ParsePatterns != null)
            {
                foreach (StandardDataTypeParsePattern pattern in infoCulture.ParsePatterns)
                {
                    // A pattern without a Context list applies to every context type; otherwise
                    // the current context type must be listed.
                    if (pattern.Context == null || Array.IndexOf(pattern.Context, strContextType) >= 0)
                    {
                        StandardReference referenceParse;
                        int nScoreParse;
                        if (TryParsePattern(strText, infoCulture.Culture, pattern, infoCulture.Scorers, strContextType, context, settings,
                            out referenceParse, out nScoreParse))
                        {
                            nScore = nScoreParse;
                            return referenceParse;
                        }
                    }
                }
            }
            // No applicable pattern matched, or every attempt reported false.
            nScore = 0;
            return default(StandardReference);
        }

        protected String RenderPoint(StandardReference point, StandardReference pointEnd, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, Object context)
        {
            // Rejects invalid styles before any format lookup; FindBestRenderFormat below throws
            // InvalidOperationException when no format fits.
            if (!DataTypeAlgorithms.IsValidRenderStyle(style))
                throw new ArgumentOutOfRangeException("style");

            string strContextType = DetermineRenderContextType(point, pointEnd, context);

            string strRenderCase = DetermineRenderCase(point);

            StandardDataTypeRenderFormat[] arrayFormats = infoCulture.RenderFormats;
            // The first format in stored order that fits the context type, style and render case
            // is used, so more specific formats must be stored before general ones.
            StandardDataTypeRenderFormat format = StandardDataType<StandardReference>.FindBestRenderFormat(style, strContextType, strRenderCase, arrayFormats);

            object[] aobjValues = GetRenderValuesForReference(point);
            IFormatProvider fp = GetFormatProvider(infoCulture, style);

            StringBuilder sbResult = new StringBuilder();
            // Each run's Text is a composite format string applied to the same value array, so a
            // run "{0}:{1}" with values 3 and 16 renders "3:16". The runs' italic or small-caps
            // flags are not carried into the returned plain string.
            foreach (StandardDataTypeFormatRun run in format.Format)
                sbResult.Append(String.Format(fp, run.Text, aobjValues));

            return sbResult.ToString();
        }

        /// <summary>
        /// Create a derived StandardDataTypeCultureInfo object
        /// </summary>
        /// <param name="culture">culture of the culture information</param>
        /// <returns>new culture information object.</returns>
        protected virtual StandardDataTypeCultureInfo CreateCultureInfo(Culture culture)
        {
            // Base culture data carries only its culture; override to return a derived type whose
            // extra fields ReadCustomCultureInfo can fill.
            return new StandardDataTypeCultureInfo { Culture = culture };
        }

        /// <summary>
        /// Reads data-type-specific culture information; the default does nothing.
        /// </summary>
        /// <param name="dataTypeCultureInfo">Data Type Information for the culture</param>
        /// <param name="cultureInfo">Information about the culture to retrieve, should be the object returned from CreateCultureInfo function</param>
        protected virtual void ReadCustomCultureInfo(Sytato.DataTypes.ProtoBuf.DataTypeCultureInfo dataTypeCultureInfo, StandardDataTypeCultureInfo cultureInfo)
        {
        }

        /// <summary>
        /// This is used to actually keep track of the loaded cultures
        /// </summary>
        /// <param name="culture">culture of the object to retrieve</param>
        /// <returns>Culture object that may contain information about title strings.</returns>
        private StandardDataTypeCultureInfo GetCultureInfo(Culture culture)
        {
            // Returns the cached data when already loaded. Otherwise it loads the data, copies the
            // dictionary, stores the result in the copy and only then replaces the field, so
            // anyone still holding the old dictionary never sees it change. If loading throws, the
            // field is untouched and the language stays unloaded.
            StandardDataTypeCultureInfo info;
            m_dictSupportedCultures.TryGetValue(culture.LanguageName, out info);
            if (info != null)
                return info;

            info = LoadCultureInfo(culture);
            SortedDictionary<LanguageName, StandardDataTypeCultureInfo> dictSupportedCultures = new SortedDictionary<LanguageName, StandardDataTypeCultureInfo>(m_dictSupportedCultures);
            // This also adds the language as a key when it was not in the general data, such as
            // when GetTitleTables is called with an unlisted culture.
            dictSupportedCultures[culture.LanguageName] = info;
            // Do the item swap only when the load is complete.
            m_dictSupportedCultures = dictSupportedCultures;
            return info;
        }

        /// <summary>
        /// Actually do the work of reading the title
        /// </summary>
        /// <param name="culture">culture of the object to load</param>
        /// <returns>culture information object that was read, may not be complete.</returns>
        private StandardDataTypeCultureInfo LoadCultureInfo(Culture culture)
        {
            // The stream name appends the lowercased language to the zip name: a language whose
            // string form is "en-US" gives "<zip name>-en-us.pb". The embedded resource fallback
            // follows the same scheme with the resource name.
            using (var stream = DataTypeManager.Instance.GetDataTypeInfoStream(StringUtility.FormatInvariant("{0}-{1}.pb", GetDataTypeZipName(this.Name), culture.LanguageName.ToString().ToLowerInvariant())))
            {
                if (stream == null) //this means the datatypeManager could not find the data in the zip file
                {
                    Assembly assembly = TypeUtility.GetAssembly(this.GetType());
                    string strAssemblyName = new AssemblyName(assembly.FullName).Name;
                    string strResourceName = StringUtility.FormatInvariant("{0}.DataTypeInfo.{1}-{2}.pb", strAssemblyName,
                                                          GetDataTypeResourceName(Name), culture.LanguageName.ToString().ToLowerInvariant());

                    using (Stream streamResource = assembly.GetManifestResourceStream(strResourceName))
                    {
                        return LoadCultureInfo(culture, streamResource);
                    }
                }

                return LoadCultureInfo(culture, stream);
            }
        }

        /// <summary>
        /// Builds the culture data object through CreateCultureInfo and fills it from the
        /// deserialized message. Most text in the message is stored as indices into
        /// stringTable.Values, so the table must be the one the message was written against. A
        /// caller may supply the table; otherwise it is chosen by the culture named inside the
        /// message, not by the culture argument.
        /// </summary>
        protected StandardDataTypeCultureInfo LoadCultureInfo(Culture culture, Stream stream, Sytato.DataTypes.ProtoBuf.StringTable stringTable = null)
        {
            StandardDataTypeCultureInfo info = CreateCultureInfo(culture);
            Sytato.DataTypes.ProtoBuf.DataTypeCultureInfo dataTypeInfo = global::ProtoBuf.Serializer.Deserialize<Sytato.DataTypes.ProtoBuf.DataTypeCultureInfo>(stream);

            if (stringTable == null)
                stringTable = StandardDataTypeStringTables.GetStringTable(dataTypeInfo.Culture);

            if (dataTypeInfo.TitleSpecified)
            {
                info.Title = ParseRichText(dataTypeInfo.Title);
                // The sort title is built from the title's plain text, with small-caps runs
                // uppercased in the culture's format culture by ConvertFormatRunToPlainText.
                info.SortTitle = SortTitleUtility.CreateSortTitle(ConvertFormatRunToPlainText(info.Title, culture), culture.LanguageName);
            }
            if (dataTypeInfo.AbbreviatedTitleSpecified)
            {
                info.AbbreviatedTitle = ParseRichText(dataTypeInfo.AbbreviatedTitle);
            }
            // The hook runs after the titles are set but before render formats, patterns, scorers,
            // detect patterns and title tables are assigned, so it cannot read those from info
            // yet.
            ReadCustomCultureInfo(dataTypeInfo, info);
            // Context and Case become null when empty (NullIfEmpty), which FindBestRenderFormat
            // treats as "matches anything". The stored order is kept because the first matching
            // format wins.
            info.RenderFormats = dataTypeInfo.RenderFormats.Select(format =>
                                                               new StandardDataTypeRenderFormat
                                                                   {
                                                                       Context = format.ContextStrings
                                       .Select(x => stringTable.Values[x]).ToArray().NullIfEmpty(),
                                                                       Style = (DataTypeRenderStyle)format.RenderStyle,
                                                                       Case = format.CaseStrings.Select(x => stringTable.Values[x]).ToArray()
                                       .NullIfEmpty(),
                                                                       Format = ParseRichText(stringTable.Values[format.FormatString])
                                                                   }).ToArray();
            // Both delimiters are overwritten only when the message specifies them; otherwise the
            // values from CreateCultureInfo remain.
            if (dataTypeInfo.RenderRangeDelimiterSpecified) info.RenderRangeDelimiter = dataTypeInfo.RenderRangeDelimiter;

            if (dataTypeInfo.MultiRenderDelimiterSpecified)
                info.MultiRenderDelimiter = dataTypeInfo.MultiRenderDelimiter;

            //patterns
            info.ParsePatterns = dataTypeInfo.ParsePatterns.Select(pattern =>
                                                            new StandardDataTypeParsePattern
                                                                {
                                                                    Context = pattern.ContextStrings.Select(x => stringTable.Values[x]).ToArray().NullIfEmpty(),
                                                                    Expression = StandardDataTypeCache.CreateRegex(stringTable.Values[pattern.RegexString])
                                                                })
                                          .ToArray();

            // One scorer per regex group name, each holding an ordered list of text scorers;
            // ScoreParseScorer uses the first text scorer that returns a score. Unspecified
            // message fields become null so each scorer falls back to its own defaults.
            info.Scorers = dataTypeInfo.Scorers.Select(scorerMessage =>
                                                  new StandardDataTypeParseScorer
                                                      {
                                                          GroupName = scorerMessage.GroupName,
                                                          TextScorers = scorerMessage.TextScorers.Select(ts =>
                                                                              {
                                                                                  var type = ts.ScorerType;
                                                                                  // Any scorer type not handled below throws
                                                                                  // InvalidOperationException, which aborts loading of
                                                                                  // this whole culture.
                                                                                  switch (type)
                                                                                      {
                                                                                      case
                                                                                          Sytato.DataTypes.ProtoBuf.TextScorer
                                                                                          .Type.Text:
                                                                                          return
                                                                                              new TextScorerText(
                                                                                                  ts.ExactSpecified
                                                                                                      ? (int?)ts.Exact
                                                                                                      : null,
                                                                                                  ts.AbbrSpecified
                                                                                                      ? (int?)ts.Abbr
                                                                                                      : null,
                                                                                                  ts.ExtraSpecified
                                                                                                      ? (int?)ts.Extra
                                                                                                      : null,
                                                                                                  ts.PartialSpecified
                                                                                                      ? (int?)ts.Partial
                                                                                                      : null,
                                                                                                  ts.MinAbbrCharsSpecified
                                                                                                      ? (int?)ts.MinAbbrChars
                                                                                                      : null,
                                                                                                  ts.MinPartialCharsSpecified
                                                                                                      ? (int?)ts.MinPartialChars
                                                                                                      : null,
                                                                                                  ts.FieldSpecified
                                                                                                      ? ts.Field
                                                                                                      : null,
                                                                                                  ts.ValueSpecified
                                                                                                      ? ts.Value
                                                                                                      : null,
                                                                                                  ts.TextSpecified
                                                                                                      ? ts.Text
                                                                                                      : null);
                                                                                      case
                                                                                          Sytato.DataTypes.ProtoBuf.TextScorer
                                                                                          .Type.Integer:
                                                                                          return new TextScorerInteger(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultIntegerSpecified ? (int?)ts.DefaultInteger : null);
                                                                                      case
                                                                                          Sytato.DataTypes.ProtoBuf.TextScorer
                                                                                          .Type.Double:
                                                                                          return new TextScorerDouble(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultDoubleSpecified ? (double?)ts.DefaultDouble : null);
                                                                                      // The title scorer receives the culture data object
                                                                                      // still under construction; the title tables are
                                                                                      // assigned to that same object further down in this
                                                                                      // method.
                                                                                      case
                                                                                          Sytato.DataTypes.ProtoBuf.TextScorer
                                                                                          .Type.Title:
                                                                                          return
                                                                                              new StandardDataTypeTextScorerTitle(
                                                                                                  ts.TitleTableSpecified
                                                                                                      ? ts.TitleTable
                                                                                                      : null,
                                                                                                  ts.TitleTypeSpecified
                                                                                                      ? ts.TitleType
                                                                                                      : null,
                                                                                                  ts.FieldSpecified
                                                                                                      ? ts.Field
                                                                                                      : null,
                                                                                                  info);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.RomanNumeral:
                                                                                          return new TextScorerRomanNumeral(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.AlphabeticNumeral:
                                                                                          return new TextScorerAlphabeticNumeral(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultIntegerSpecified ? (int?) ts.DefaultInteger : null);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.GreekNumeral:
                                                                                          return new TextScorerGreekNumeral(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultIntegerSpecified ? (int?)ts.DefaultInteger : null);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.NumberLetterNumeral:
                                                                                          return new TextScorerNumberLetterNumeral(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultIntegerSpecified ? (int?)ts.DefaultInteger : null);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.NumberNumberLetterNumeral:
                                                                                          return new TextScorerNumberNumberLetterNumeral(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultIntegerSpecified ? (int?)ts.DefaultInteger : null);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.ChineseNumeral:
                                                                                          return new TextScorerChineseNumeral(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultIntegerSpecified ? (int?)ts.DefaultInteger : null);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.SinoKoreanNumeral:
                                                                                          return new TextScorerSinoKoreanNumeral(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultIntegerSpecified ? (int?)ts.DefaultInteger : null);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.NativeKoreanNumeral:
                                                                                          return new TextScorerNativeKoreanNumeral(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultIntegerSpecified ? (int?)ts.DefaultInteger : null);
                                      case Sytato.DataTypes.ProtoBuf.TextScorer.Type.String:
                                                                                          return new TextScorerString(ts.FieldSpecified ? ts.Field : null, ts.ScoreSpecified ? (int?)ts.Score : null, ts.DefaultStringSpecified ? ts.DefaultString : null);
                                                                                      default:
                                                                                          throw new InvalidOperationException();
                                                                                  }
                                                                              }).ToArray()
                                                      }).ToArray();

            // Range settings are read only when a range split is given; UsesNaturalRanges then
            // defaults to true unless the message states otherwise.
            if (dataTypeInfo.ParseRangeSplitSpecified)
            {
                info.UsesNaturalRanges = (dataTypeInfo.UsesNaturalRangesSpecified ? dataTypeInfo.UsesNaturalRanges : true);
                info.ParseRangeSplit = StandardDataTypeCache.CreateRegex( dataTypeInfo.ParseRangeSplit );
            }

            // Always an array, possibly empty; an empty array makes ParseStandardReferencesCore
            // parse the whole text as one reference.
            info.MultiParseSplitRegexes = dataTypeInfo.MultiParseSplitRegexStrings.Select(x => StandardDataTypeCache.CreateRegex(stringTable.Values[x])).ToArray();

            //Detect and Penalize
            info.DetectPatterns = ReadDetectPatterns(dataTypeInfo.DetectPatterns, stringTable).ToArray();
            info.PenalizePatterns = ReadDetectPatterns(dataTypeInfo.PenalizePatterns, stringTable).ToArray();
            info.IgnorePatterns = ReadDetectPatterns(dataTypeInfo.IgnorePatterns, stringTable).ToArray();

            // With no tables in the message, TitleTables is left as CreateCultureInfo set it.
            if (dataTypeInfo.TitleTables.Count != 0)
            {
                info.TitleTables = new TitleTableDictionary();
                foreach (Sytato.DataTypes.ProtoBuf.TitleTable tableMessage in dataTypeInfo.TitleTables)
                {
                    string strTableName = tableMessage.Name;

                    List<StandardDataTypeTitles> listTitles = new List<StandardDataTypeTitles>();
                    foreach (Sytato.DataTypes.ProtoBuf.TitleCollection collectionMessage in tableMessage.Titles)
                    {
                        var collection = new StandardDataTypeTitles
                                                         {
                                                             Value = collectionMessage.ValueSpecified ? collectionMessage.Value : null,
                                                             Types = collectionMessage.Types.ToArray().NullIfEmpty()
                                                         };

                        List<StandardDataTypeTitle> listTitlesInner = new List<StandardDataTypeTitle>();
                        foreach (Sytato.DataTypes.ProtoBuf.Title titleMessage in collectionMessage.Titles)
                        {
                            // Unspecified values default to score 100 and to ignoring both case
                            // and punctuation.
                            var title = new StandardDataTypeTitle()
                                            {
                                                Style = (DataTypeRenderStyle)titleMessage.RenderStyle,
                                                Score = titleMessage.ScoreSpecified ? titleMessage.Score : 100,
                                                IgnoreCase = titleMessage.IgnoreCaseSpecified ? titleMessage.IgnoreCase : true,
                                                IgnorePunctuation = titleMessage.IgnorePunctuationSpecified ? titleMessage.IgnorePunctuation : true,
                                                Text = stringTable.Values[titleMessage.TextString]
                                            };
                            // Punctuation is kept in the scoring text only for titles that do not
                            // ignore it, so with the defaults it is dropped.
                            var prepareTextOptions = PrepareTextOptions.None;
                            if (!title.IgnorePunctuation)
                                prepareTextOptions |= PrepareTextOptions.PreservePunctuation;
                            // The scoring form is computed once at load time and cached, so
                            // scoring compares against prepared text instead of preparing Text on
                            // every parse.
                            title.TextForScoring = StandardDataTypeCache.CacheString(TextScorer.PrepareTextForScoring(title.Text, prepareTextOptions));

                            listTitlesInner.Add(title);
                        }

                        collection.Titles = listTitlesInner.ToArray();
                        listTitles.Add(collection);
                    }

                    info.TitleTables.Add(strTableName, listTitles.ToArray());
                }
                // The table dictionary is not added to after loading, so its spare capacity is
                // released.
                info.TitleTables.TrimExcess();
            }

            return info;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a path-like name. Only the first '+' becomes a backslash, and everything except
        /// ASCII letters, backslashes and dots is removed; separately, commas become dashes in the
        /// full name, and each part is cut to 45 characters. For "Foo+Bar,1" this gives "Foo\Bar"
        /// and "Foo+Bar-1", so "Foo\Bar\Foo+Bar-1".
        /// </summary>
        static string GetDataTypeZipName(string strName)
        {
            string strDash = strName.Replace(',', '-');
            string name = s_reNotAlphaDotSlash.Replace(s_rePlus.Replace(strName, @"\", 1), "");
            if (name.Length > 45)
                name = name.Substring(0, 45);
            if (strDash.Length > 45)
                strDash = strDash.Substring(0, 45);
            return name + @"\" + strDash;
        }

        /// <summary>
        /// Same scheme as GetDataTypeZipName but with dots as separators, giving resource names
        /// such as "Foo.Bar.Foo+Bar-1" for "Foo+Bar,1".
        /// </summary>
        static string GetDataTypeResourceName(string strName)
        {
            string strDash = strName.Replace(',', '-');
            string name = s_reNotAlphaDotSlash.Replace(s_rePlus.Replace(strName, ".", 1), "");
            if (name.Length > 45)
                name = name.Substring(0, 45);
            if (strDash.Length > 45)
                strDash = strDash.Substring(0, 45);
            return name + "." + strDash;
        }

        internal StandardReference CastReference(DataTypeReference refIn, string strArgName)
        {
            // A null input passes through as null; any non-null input must be a StandardReference
            // owned by this exact instance, or WrongDataTypeException is thrown naming strArgName.
            if (ReferenceEquals(refIn, null))
                return default(StandardReference);

            StandardReference reference = refIn as StandardReference;
            if (ReferenceEquals(reference, null) || !ReferenceEquals(reference.DataType, this))
                throw new WrongDataTypeException(strArgName);

            return reference;
        }

        internal static string ConvertFormatRunToPlainText(IEnumerable<StandardDataTypeFormatRun> seqTitle, Culture culture)
        {
            StringBuilder sbText = new StringBuilder();
            // A null run sequence yields an empty string. Small-caps runs are uppercased with the
            // culture's format culture so the plain text keeps their visual emphasis; all other
            // runs are appended unchanged.
            foreach (StandardDataTypeFormatRun run in EnumerableUtility.EmptyIfNull(seqTitle))
            {
                sbText.Append((run.Formatting & StandardDataTypeFormatRunFormatting.SmallCaps) == StandardDataTypeFormatRunFormatting.SmallCaps
                    ? run.Text.ToUpper(culture.FormatCultureInfo)
                    : run.Text);
            }
            return sbText.ToString();
        }

        /// <summary>
        /// Attempt to find an alias in the current culture that is valid to switch to as an option for parsing.
        /// </summary>
        /// <param name="culture">culture to attempt to find an alias for.</param>
        /// <returns>fully qualified alias for the given culture, or the result from the primary alias if not alias is found, or null if nothing works</returns>
        internal string GetPrimaryAliasForSupportedCulture(Culture culture)
        {
            // Falls back to the en-US primary alias when the culture has none; if en-US has no
            // entry either, the dictionary indexer throws KeyNotFoundException.
            if (m_dictPrimaryAliases.ContainsKey(culture.LanguageName))
                return m_dictPrimaryAliases[culture.LanguageName];

            return m_dictPrimaryAliases[Culture.EnglishUS.LanguageName];
        }

        /// <summary>
        /// The internal methods below are non-virtual entry points that dispatch straight to the
        /// overridable Core methods.
        /// </summary>
        internal String RenderStandardReference(StandardReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, Object context)
        {
            return RenderStandardReferenceCore(reference, infoCulture, style, context);
        }

        internal StandardReference ParseStandardReference(String strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings)
        {
            return ParseStandardReferenceCore(strText, infoCulture, context, settings);
        }
        internal StandardReference ParseStandardReference(String strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            return ParseStandardReferenceCore(strText, infoCulture, context, settings, out nScore);
        }
        internal ParsedReferenceCollection ParseStandardReferences(string strText, StandardDataTypeCultureInfo infoCulture, Object context, StandardDataTypeParseSettings settings)
        {
            return ParseStandardReferencesCore(strText, infoCulture, context, settings);
        }

        /// <summary>
        /// Given a segment find if it is a reference with this culture
        /// </summary>
        /// <param name="segment">String segment to detect against</param>
        /// <param name="infoCulture">culture detect on</param>
        /// <param name="context">Specifying context for data type that belongs to? i.e. volume for a page reference</param>
        /// <returns>An array of ParsedReferences.
        ///             Must return an empty list to signify that the reference contains NO valid references.
        ///             Must NEVER return a null object.
        ///             If multiple references are found, they should be added in their order of appearance.</returns>
        internal ParsedReferenceCollection DetectStandardReferences(StringSegment segment, StandardDataTypeCultureInfo infoCulture, Object context)
        {
            // Detection behaviour, including the never-null result, comes from
            // DetectStandardReferencesCore.
            return DetectStandardReferencesCore(segment, infoCulture, context);
        }

        #endregion

        /// <summary>
        /// Receives the text after the "Name." prefix checked in LoadReferenceFromString.
        /// </summary>
        protected abstract StandardReference LoadReferenceFromStringData(StringSegment segData);
        /// <summary>
        /// Must report how many bytes were consumed; the one-argument LoadReference rejects the
        /// array unless this equals its length.
        /// </summary>
        protected abstract StandardReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead);

        /// <summary>
        /// Receives the fields that the scorers stored by name and a score starting at the lowest
        /// scorer score, which it may lower. Returning null makes TryParsePattern report failure,
        /// so ParsePoint moves on to the next pattern.
        /// </summary>
        protected abstract StandardReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore);
        /// <summary>
        /// The array is the argument list for every format run in RenderPoint, so its positions
        /// must match the placeholders used in the render formats.
        /// </summary>
        protected abstract Object[] GetRenderValuesForReference(StandardReference reference);
        /// <summary>
        /// The provider passed to String.Format for each render run.
        /// </summary>
        protected abstract IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style);

        /// <summary>
        /// Augments both the requested language and every supported language, then picks the
        /// supported one whose augmented form the match comparer ranks highest, and returns its
        /// original, unaugmented key so it can be looked up in m_dictSupportedCultures.
        /// </summary>
        private Sytato.Utility.LanguageName GetBestSupportedLanguage(Sytato.Utility.LanguageName language)
        {
            Sytato.Utility.LanguageName augmentedLanguage = AugmentLanguageWithScriptTagIfNecessary(language);
            LanguageNameMatchComparer languageNameMatchComparer = new LanguageNameMatchComparer(augmentedLanguage);

            var dictLanguages = m_dictSupportedCultures.Keys.ToDictionary(AugmentLanguageWithScriptTagIfNecessary, x => x);

            var languageMostMatchingAugmentedLanguage = EnumerableUtility.Max(dictLanguages.Keys, (left, right) => languageNameMatchComparer.Compare(left, right));

            return dictLanguages[languageMostMatchingAugmentedLanguage];
        }

        /// <summary>
        /// Adds a script to Chinese names so they compare against entries with explicit scripts:
        /// zh-SG becomes zh-Hans-SG, zh-MO becomes zh-Hant-MO, and zh with any other region or none
        /// becomes zh-Hant. Non-Chinese names such as en-US are returned unchanged.
        /// </summary>
        private static LanguageName AugmentLanguageWithScriptTagIfNecessary(LanguageName language)
        {
            // If this is a Chinese language, be sure to augment base names with scripts because they are compared to explicit scripts if they exist.
            if (language.Language != @"zh")
                return language;

            switch (language.Region)
            {
                case @"CN":
                case @"MY":
                case @"SG":
                    return new LanguageName("zh-Hans-" + language.Region);

                case @"HK":
                case @"MO":
                case @"TW":
                    return new LanguageName("zh-Hant-" + language.Region);

                default:
                    return new LanguageName("zh-Hant");
            }
        }

        private static IEnumerable<StandardDataTypeDetectPattern> ReadDetectPatterns(IEnumerable<Sytato.DataTypes.ProtoBuf.Pattern> patterns, Sytato.DataTypes.ProtoBuf.StringTable stringTable)
        {
            // Built eagerly into a list so every regex is created through the cache while the
            // string table is at hand.
            var l = new List<StandardDataTypeDetectPattern>();
            foreach (Sytato.DataTypes.ProtoBuf.Pattern pattern in patterns)
                l.Add(new StandardDataTypeDetectPattern
                                                {
                                                    Expression = StandardDataTypeCache.CreateRegex(stringTable.Values[pattern.RegexString])
                                                });
            return l;
        }

        // Find "reverse indices" of all groups that have at least one capture, save for the passed in index, which is took as is.
        private static IEnumerable<int> GetCutoffIndexes(CaptureCollection captures, int nFinalCutoff)
        {
            // The full cutoff always comes first, then capture start positions from last to first,
            // skipping any equal to the previous cutoff. With a final cutoff of 20 and captures at
            // 5, 12 and 12, the sequence is 20, 12, 5. Values are produced lazily as
            // DetectStandardReferencesCore asks for them.
            yield return nFinalCutoff;

            if (captures != null)
            {
                int nCurrentCutoff = nFinalCutoff;
                for (int nNextIndex = captures.Count - 1; nNextIndex != -1; nNextIndex--)
                {
                    // Skip all instances that have the same index.
                    int nNextCutoff = captures[nNextIndex].Index;
                    if (nNextCutoff == nCurrentCutoff)
                        continue;

                    nCurrentCutoff = nNextCutoff;
                    yield return nCurrentCutoff;
                }
            }
        }

        /// <summary>
        /// Turns a markup fragment into format runs: plain text becomes an unformatted run,
        /// &lt;i&gt; an italic run and &lt;sc&gt; a small-caps run, and any other element throws
        /// FormatException. For "a&lt;i&gt;b&lt;/i&gt;" the runs are "a" and italic "b". Node types
        /// other than Element and Text still add a run whose Text is left unset.
        /// </summary>
        private static ReadOnlyCollection<StandardDataTypeFormatRun> ParseRichText(String richText)
        {
            List<StandardDataTypeFormatRun> listFormat = new List<StandardDataTypeFormatRun>();

            const string strPrefix = "<root>";
            const string strSuffix = "</root>";

            // Wrapping in a root element lets a fragment that mixes text and several elements be
            // read as a single XML document; characters such as an unescaped ampersand still make
            // XmlReader throw.
            using (StringReader stringReader = new StringReader(StringUtility.FormatInvariant("{0}{1}{2}", strPrefix, richText, strSuffix)))
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    xmlReader.MoveToContent();
                    xmlReader.ForEachChildNode(reader =>
                                                   {
                                                       StandardDataTypeFormatRun formatRun = new StandardDataTypeFormatRun();
                                                       switch (reader.NodeType)
                                                       {
                                                           case XmlNodeType.Element:
                                                               if (reader.Name == "i")
                                                               {
                                                                   formatRun.Formatting = StandardDataTypeFormatRunFormatting.Italic;
                                                               }
                                                               else if (reader.Name == "sc")
                                                               {
                                                                   formatRun.Formatting = StandardDataTypeFormatRunFormatting.SmallCaps;
                                                               }
                                                               else
                                                               {
                                                                   throw new FormatException();
                                                               }
                                                               // Only the element's text content is kept, so each
                                                               // run carries exactly one formatting flag.
                                                               formatRun.Text = StandardDataTypeCache.CacheString(reader.ReadElementContentAsString());
                                                               break;

                                                           case XmlNodeType.Text:
                                                               formatRun.Text = StandardDataTypeCache.CacheString(reader.Value);
                                                               break;
                                                       }
                                                       listFormat.Add(formatRun);
                                                   });
                }
            listFormat.TrimExcess();
            return listFormat.AsReadOnly();
        }

        /// <summary>
        /// Returns false when the regex does not match, when a scorer declines with null or when
        /// BuildParsedReferenceCore returns null, and ParsePoint then tries the next pattern.
        /// Returns true with a null reference and score 0 when a scorer scores 0, which ParsePoint
        /// treats as a final rejection.
        /// </summary>
        private bool TryParsePattern(String strText, Culture culture, StandardDataTypeParsePattern pattern, StandardDataTypeParseScorer[] scorers,
            String strContextType, Object context, StandardDataTypeParseSettings settings, out StandardReference reference, out int nScore)
        {
            Match match = pattern.Expression.Match(strText);
            if (!match.Success)
            {
                reference = default(StandardReference);
                nScore = 0;
                return false;
            }

            ScoreTextSettings scoreTextSettings = ScoreTextSettings.None;
            // Strict parse settings map to strict text scoring for every scorer of this pattern.
            if ((settings & StandardDataTypeParseSettings.Strict) == StandardDataTypeParseSettings.Strict)
                scoreTextSettings |= ScoreTextSettings.Strict;

            SortedList<string, Object> listFields = new SortedList<string, Object>();

            // The combined score starts at 100 and becomes the lowest scorer result; scorers
            // returning 90 and 70 give 70, which is then passed to BuildParsedReferenceCore by
            // reference.
            int nMax = 100;
            foreach (StandardDataTypeParseScorer scorer in scorers)
            {
                Group group = match.Groups[scorer.GroupName];
                // Groups that did not take part in the match are skipped, so optional parts of a
                // pattern do not affect the score.
                if (group.Success)
                {
                    int? nCandidateScore = StandardDataType<StandardReference>.ScoreParseScorer(group, culture, scorer, listFields, scoreTextSettings);
                    if (nCandidateScore == 0)
                    {
                        reference = default(StandardReference);
                        nScore = 0;
                        return true;
                    }

                    if (nCandidateScore == null)
                    {
                        reference = default(StandardReference);
                        nScore = 0;
                        return false;
                    }
                    nMax = Math.Min(nCandidateScore.Value, nMax);
                }
            }

            nScore = nMax;
            reference = BuildParsedReferenceCore(listFields, culture, strContextType, context, settings, ref nScore);
            if (reference == null)
            {
                nScore = 0;
                return false;
            }
            return true;
        }

        private static int? ScoreParseScorer(Group group, Culture culture, StandardDataTypeParseScorer scorer, SortedList<string, Object> listFields, Sytato.DataTypes.ScoreTextSettings settings)
        {
            // Text scorers are tried in stored order, and the first non-null score, 0 included, is
            // the group's result. Scorers may add parsed values to listFields, which
            // TryParsePattern later hands to BuildParsedReferenceCore.
            foreach (TextScorer textScorer in scorer.TextScorers)
            {
                int? nScore = textScorer.ScoreText(group.Value, culture, listFields, settings);
                if (nScore != null)
                    return nScore;
            }
            // Null means every text scorer declined, which makes TryParsePattern report false for
            // this pattern.
            return null;
        }

        private static StandardDataTypeRenderFormat FindBestRenderFormat(DataTypeRenderStyle style, string strContextType, string strRenderCase, StandardDataTypeRenderFormat[] arrayFormats)
        {
            // A format fits when its Context list is null or contains the context type, its Style
            // is None or includes every flag of the requested style, and its Case list is null or
            // contains the render case. A format styled A|B therefore fits a request for A but not
            // for A|C.
            foreach (StandardDataTypeRenderFormat format in arrayFormats)
            {
                if (format.Context == null || Array.IndexOf(format.Context, strContextType) >= 0)
                    if (format.Style == DataTypeRenderStyle.None || (format.Style & style) == style)
                        if (format.Case == null || Array.IndexOf(format.Case, strRenderCase) >= 0)
                            return format;
            }

            // Reached only when no stored format fits; RenderPoint lets this exception propagate
            // to its caller.
            throw new InvalidOperationException(StringUtility.FormatInvariant("Could not find render format (Context: {0}, Case: {1})", strContextType, strRenderCase));
        }
        /// <summary>
        /// Keeps only ASCII letters, backslashes and dots; used by the name builders after the
        /// first plus sign has been replaced.
        /// </summary>
        static readonly Regex s_reNotAlphaDotSlash = new Regex(@"[^a-zA-Z\\.]+", RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches a literal plus sign; the name builders replace only its first occurrence.
        /// </summary>
        static readonly Regex s_rePlus = new Regex(@"\+", RegexOptions.CultureInvariant);
    }
}
