using System;

namespace Sytato.DigitalLibrary.Utility.TextComparison
{
    /// <summary>
    /// Indicates the compare run type
    /// </summary>
    /// <remarks>
    /// A compare pair's Runs collection is a set of alternating runs, with each 
    /// run having, for example, a tag of Same, Base or Variant
    /// </remarks>

    public enum CompareRunType
    {
        /// <summary>
        /// Runs with similar text contents so as to require no highlighting. 
        /// </summary>

        Same,


        /// <summary>
        /// Runs whose text does not match the variant source text
        /// </summary>

        Base,


        /// <summary>
        /// Runs whose text does not match the base source text
        /// </summary>

        Variant,
    }


    /// <summary>
    /// Indicates the behavior settings to use when matching text in a comparison.
    /// Set as bit flags, they can be combined with the | operator.
    /// </summary>

    [Flags]
    public enum ComparisonSettings
    {
        /// <summary>
        /// With no bits set, text matches only when case, marks and punctuation all agree.
        /// </summary>
        None = 0,
        IgnoreCase = 1,         // ignore case when comparing
        /// <summary>
        /// Each value is a distinct power of two, so any mix can be joined with | and tested with
        /// HasFlag; for example IgnoreCase | IgnorePunctuation is 5.
        /// </summary>
        IgnoreMarks = 2,
        /// <summary>
        /// A new setting needs the next free bit, 8, so it never overlaps an existing flag.
        /// </summary>
        IgnorePunctuation = 4,
    }
}
