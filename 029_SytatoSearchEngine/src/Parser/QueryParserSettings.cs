using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
    /// <summary>
    /// Settings used for parsing queries (see QueryParser).
    /// </summary>
    public sealed class QueryParserSettings
    {
        /// <summary>
        /// Makes a copy of the settings.
        /// </summary>
        /// <returns>A copy of the settings.</returns>
        public QueryParserSettings Clone()
        {
            // This is a shallow copy: the collections and resolver objects are shared with the
            // original settings.
            return new QueryParserSettings()
            {
                ParseableDataTypes = ParseableDataTypes,
                CustomDataTypeFormatInfos = CustomDataTypeFormatInfos,
                AssumedMorphology = AssumedMorphology,
                CaseSensitivity = CaseSensitivity,
                TextMatch = TextMatch,
                MatchEquivalentReferences = MatchEquivalentReferences,
                Culture = Culture,
                FieldNameResolver = FieldNameResolver,
                DoNotWordBreakTags = DoNotWordBreakTags,
                MediaTagTermConverter = MediaTagTermConverter,
                ParseKind = ParseKind,
                ShouldUseCjkUnigramAndOverlappingBigramTerms = ShouldUseCjkUnigramAndOverlappingBigramTerms,
            };
        }

        /// <summary>
        /// Gets or sets the parseable data types.
        /// </summary>
        /// <remarks>If not specified, then it is ignored during morphing.</remarks>
        public ReadOnlyCollection<DataType> ParseableDataTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the custom data type format infos.
        /// </summary>
        public ReadOnlyCollection<ISearchDataTypeFormatInfo> CustomDataTypeFormatInfos
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the morphology to assume if no morphology is specified.
        /// </summary>
        public AssumedMorphology AssumedMorphology
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the single morphology to assume (the <see cref="AssumedMorphology" /> made of it), or null for none.
        /// </summary>
        public MorphDataType Morphology
        {
            get { return AssumedMorphology?.GetSingleMorphologyOrDefault(); }
            set { AssumedMorphology = value == null ? null : AssumedMorphology.Create(value); }
        }

        /// <summary>
        /// Gets or sets the case sensitivity of the search when generating text matches.
        /// </summary>
        public CaseSensitivity CaseSensitivity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the matching semantics of generated plain text matches.
        /// </summary>
        public TextMatch TextMatch
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether or not adjacent data type references should be treated as the same in a morph or a data type search query.
        /// </summary>
        public bool MatchEquivalentReferences
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the culture used when doing search parsing.  This has several implications.  First,
        /// localization objects, such as key phrase names, server names/aliases, data type references and such
        /// will all utilize the corresponding culture.  Also, culture can change the actual behavior of the searching.
        /// This directly impacts wildcard support and query operators.
        /// If not specified, the current culture is used.
        /// </summary>
        public Culture Culture
        {
            get;
            set;
        }

        /// <summary>
        /// Default parse settings.
        /// </summary>
        public static QueryParserSettings Default
        {
            get
            {
                // A new instance is returned on every call, so changing it does not affect later
                // callers. The culture is left null, so parsing falls back to the current culture.
                return new QueryParserSettings()
                {
                    CaseSensitivity = CaseSensitivity.Insensitive,
                    TextMatch = TextMatch.Simple
                };
            }
        }

        /// <summary>
        /// Gets or sets the field name resolver to use when identifying field terms or when generating field terms
        /// with indeterminate names.
        /// </summary>
        public IFieldNameResolver FieldNameResolver
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether or not to avoid word-breaking tags.  If true, then the terms generated from tags will
        /// be kept together and not word-broken by the termer.  This can be important when categorizing tags.
        /// </summary>
        public bool DoNotWordBreakTags
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the media term converter.
        /// </summary>
        public IMediaTagTermConverter MediaTagTermConverter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style of parse to execute.
        /// </summary>
        public ParseKind ParseKind
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether or not terms should generate CJK unigram and overlapping bigram terms.
        /// </summary>
        public bool ShouldUseCjkUnigramAndOverlappingBigramTerms
        {
            get;
            set;
        }
    }
}
