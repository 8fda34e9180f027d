/*
 * A mutable holder tying together a style path, palette name, style name, id and key; no property
 * is validated.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.VisualMarkup
{
    [ObjectiveCVisible]
    public sealed class VisualMarkupStyleShortcut
    {
        public string StylePath { get; set; }

        public string PaletteName { get; set; }

        public string StyleName { get; set; }

        public string StyleId { get; set; }

        public string Key { get; set; }
    }
}
