/*
 * Pairs a universal text range with its resource markup, both set once in the constructor and
 * exposed through properties with private setters.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public sealed class UniversalMarkupTextRange
    {
        /// <summary>
        /// Create a combined markup text range.
        /// </summary>
        public UniversalMarkupTextRange(UniversalTextRange tr, ResourceMarkup rm)
        {
            TextRange = tr;
            Markup = rm;
        }

        public UniversalTextRange TextRange { get; private set; }
        public ResourceMarkup Markup { get; private set; }
    }
}
