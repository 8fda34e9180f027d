using System;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
    /// <summary>
    /// <see cref="PasteTarget"/> instances define their ability to consume rich text,
    /// and they have specific copy options to export rich text data to them.
    /// </summary>
    public sealed class HtmlEditorTarget : PasteTarget
    {
        /// <summary>
        /// Gets a value indicating whether the paste target can paste the data in the clipboard.
        /// </summary>
        public override bool CanPaste
        {
            // The text is only copied in the chosen formats for this target; it is never pasted
            // directly, so Paste must not be called.
            get { return false; }
        }

        /// <summary>
        /// Gets the settings used to copy text for this object.
        /// </summary>
        public override CopyRichTextSettings CopySettings
        {
            // Html, plain text and XAML formats are placed on the clipboard, with embedded data
            // turned into URIs by the standard converter so an HTML editor can take the images
            // inline.
            get { return new CopyRichTextSettings { Html = true, PlainText = true, Xaml = true, HtmlSettings = new RichTextToHtmlSettings { DataToUriConverter = RichTextConversionUtility.StandardDataToUriConverter } }; }
        }

        /// <summary>
        /// Gets the name of this object.
        /// </summary>
        public override string Name
        {
            // This name is the key FindPasteTarget matches on, so changing it breaks lookups of
            // stored names.
            get { return "HtmlEditorTarget"; }
        }

        /// <summary>
        /// Gets the title of this object.
        /// </summary>
        public override String Title
        {
            get { return OurResources.HtmlEditorTarget; }
        }

        /// <summary>
        /// Attempts to paste using the standard system clipboard.
        /// </summary>
        /// <param name="state"> </param>
        /// <exception cref="PasteFailureException">
        /// A problem prevented the paste operation from succeeding.
        /// </exception>
        public override void Paste(IWorkState state)
        {
            // Callers are expected to check CanPaste first, which is always false here.
            throw new NotSupportedException();
        }
    }
}
