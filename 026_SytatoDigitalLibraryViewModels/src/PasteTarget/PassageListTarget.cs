using System;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
    /// <summary>
    /// <see cref="PasteTarget"/> instances define their ability to consume rich text,
    /// and they have specific copy options to export rich text data to them.
    /// </summary>
    public sealed class PassageListTarget : PasteTarget
    {
        /// <summary>
        /// Gets a value indicating whether the paste target can paste the data in the clipboard.
        /// </summary>
        public override bool CanPaste
        {
            // Reports that it can paste even though Paste does nothing.
            get { return true; }
        }

        /// <summary>
        /// Gets the settings used to copy text for this object.
        /// </summary>
        public override CopyRichTextSettings CopySettings
        {
            // Null settings: callers that copy through CopySettings must handle null for this
            // target.
            get { return null; }
        }

        /// <summary>
        /// Gets the name of this object.
        /// </summary>
        public override string Name
        {
            // Lookup key for FindPasteTarget; it is not in the Targets list, so FindPasteTarget
            // never returns it.
            get { return "PassageListTarget"; }
        }

        /// <summary>
        /// Gets the title of this object.
        /// </summary>
        public override String Title
        {
            get { return OurResources.PassageListTarget; }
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
        }
    }
}
