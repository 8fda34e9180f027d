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

        ConfigurationOnly = 0x0001
    }
}
