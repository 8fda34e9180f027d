using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    /// <summary>
    /// With None (0), punctuation is removed before scoring.
    /// </summary>
    [Flags]
    public enum PrepareTextOptions
    {
        None = 0x0000,

        /// <summary>
        /// If this is used, it will not remove punctuation from the text before attempting to score it.
        /// Examples are:  ",", ")", "(" (typically undesirable)
        /// </summary>
        KeepPunctuation = 0x0001,

        // The name the title scorers give KeepPunctuation.
        PreservePunctuation = KeepPunctuation,
    }
}
