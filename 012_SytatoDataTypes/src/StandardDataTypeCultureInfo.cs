#region Using directives
using System.Collections.Generic;
using System.Text.RegularExpressions;
#endregion

namespace Sytato.DataTypes
{
    /// <summary>
    /// Plain per-culture settings shared by the standard data types; DateDataTypeCultureInfo
    /// derives from it and adds presentations. All members are public fields set after
    /// construction. Nothing here validates or defaults them, so any of them may be null until
    /// filled in.
    /// </summary>
    public class StandardDataTypeCultureInfo
    {
        #region Instance variables

        /// <summary>
        /// Gets or sets the culture to which this culture info applies.
        /// </summary>
        public Globalization.Culture Culture;
        /// <summary>
        /// Gets or sets the currently localized title and title areas.
        /// </summary>
        public IEnumerable<StandardDataTypeFormatRun> Title;
        /// <summary>
        /// Gets or sets the currently localized sort title.
        /// </summary>
        public string SortTitle;
        /// <summary>
        /// Gets or sets the currently localized abbreviated title and title areas.
        /// </summary>
        public IEnumerable<StandardDataTypeFormatRun> AbbreviatedTitle;
        /// <summary>
        /// Gets or sets the supported reference render formats.
        /// </summary>
        public StandardDataTypeRenderFormat[] RenderFormats;

        /// <summary>
        /// Gets or sets the default render range delimiter. If render formats do
        /// not specify their own delimiter, this one is used.
        /// </summary>
        public string RenderRangeDelimiter;
        /// <summary>
        /// Gets or sets the default multi-render delimiter. This delimiter is used
        /// when a reference with multiple ranges is formatted.
        /// </summary>
        public string MultiRenderDelimiter;
        /// <summary>
        /// Gets or sets an enumerable collection of detect regex/Score
        /// pairs. This collection is case-insensitive.
        /// </summary>
        public StandardDataTypeDetectPattern[] DetectPatterns;
        /// <summary>
        /// Gets or sets an enumerable collection of regex/Score pairs
        /// of words to lower Score in. This collection is case-insensitive.
        /// </summary>
        public StandardDataTypeDetectPattern[] PenalizePatterns;
        /// <summary>
        /// Gets or sets an enumerable collection of regexes specifying patterns
        /// that should not be detected/parsed. Evaluated before Detect/Penalize.
        /// This collection is case-insensitive.
        /// </summary>
        public StandardDataTypeDetectPattern[] IgnorePatterns;
        /// <summary>
        /// Gets or sets an enumerable collection of the valid parse regexes.
        /// This collection is case-insensitive.
        /// </summary>
        public StandardDataTypeParsePattern[] ParsePatterns;
        /// <summary>
        /// An array of pairs of negative scorers and corresponding substitutions to be parsed.
        /// Useful when the string in question does not have good positive indicators.
        /// </summary>
        public StandardDataTypeParseScorer[] Scorers;

        ///<summary>
        /// If true, then usual expansions should be made on references to create ranges. I.e.,
        /// a song ref references the entirety of the song, and a chapter ref references the
        /// entirety of the chapter.
        ///</summary>
        public bool UsesNaturalRanges;

        /// <summary>
        /// Gets or sets the range splitting regex for this culture.
        /// </summary>
        public Regex ParseRangeSplit;
        /// <summary>
        /// Gets or sets the multi parse split regex array for this
        /// data type.
        /// </summary>
        public Regex[] MultiParseSplitRegexes;
        /// <summary>
        /// Title tables for this datatype
        /// </summary>
        public TitleTableDictionary TitleTables;

        #endregion
    }
}
