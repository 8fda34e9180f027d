using Sytato.Utility;

namespace Sytato.RichText
{
    /// <summary>
    /// Specifies the density of a typeface, in terms of the lightness or heaviness of the strokes.
    /// </summary>
    /// <remarks>
    /// The .NET generic and compact frameworks define this.
    /// This is used to support full theoretical range from a list of styles, even if not implemented in the .NET frameworks yet.
    /// </remarks>
    [ObjectiveCVisible]
    public enum RichTextFontWeight
    {
        /// <summary>
        /// Values follow the usual 100 to 950 weight scale, and the numbers matter rather than the
        /// declaration order; for example Normal is 400 and Bold is 700.
        /// </summary>
        Black = 900,
        Bold = 700,
        ExtraBlack = 950,
        ExtraBold = 800,
        ExtraLight = 200,
        Light = 300,
        Medium = 500,
        Normal = 400,
        SemiBold = 600,
        Thin = 100,
    }
}
