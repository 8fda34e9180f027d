using System;

namespace Sytato.DigitalLibrary.Guides
{
    /// <summary>
    /// Flags enum; values must stay powers of two so they combine.
    /// </summary>
    [Flags]
    public enum GuideSectionXmlOptions
    {
        None = 0,

        ConfigurationOnly = 0x0001,

        /// <summary>
        /// The names sections give the full save (settings and saved results, as a guide is saved):
        /// the same value as <see cref="None"/>.
        /// </summary>
        Full = None,
        All = None,
        Content = None,
        Everything = None,
        Standard = None
    }
}
