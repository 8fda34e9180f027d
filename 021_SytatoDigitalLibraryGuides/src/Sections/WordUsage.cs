using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// A word's role in a Guide.
    /// </summary>
    [ObjectiveCVisible]
    public enum WordUsage
    {
        /// <summary>
        /// Exposed to Objective-C; keep member order stable.
        /// </summary>
        NormalWord,
        RootWord,
        StudiedWord,
        /// <summary>
        /// A word of the studied word's root family that is not itself studied (shown as a normal word).
        /// </summary>
        RelatedWord = NormalWord
    }
}
