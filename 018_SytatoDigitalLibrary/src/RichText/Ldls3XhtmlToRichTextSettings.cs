/*
 * Holds options for the Ldls3 XHTML to rich text conversion. A new instance starts with a default
 * font size of 12 and top level RichText, and the three flags are false until set.
 */
using Sytato.RichText.Conversions;

namespace Sytato.DigitalLibrary.RichText;

public sealed class Ldls3XhtmlToRichTextSettings
{
    /// <summary>
    /// A shared instance with the constructor's defaults, visible only within this assembly.
    /// </summary>
    internal static readonly Ldls3XhtmlToRichTextSettings Default = new Ldls3XhtmlToRichTextSettings();

    public Ldls3XhtmlToRichTextSettings()
    {
        this.DefaultFontSize = 12;
        this.TopLevel = RichTextTopLevel.RichText;
    }

    public double DefaultFontSize { get; set; }

    public RichTextTopLevel TopLevel { get; set; }

    public bool AutoKeepWithNextHeadings { get; set; }

    public bool DefaultZeroMargins { get; set; }

    public bool SupportLinkReferences { get; set; }
}
