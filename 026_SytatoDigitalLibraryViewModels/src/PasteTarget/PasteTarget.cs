using System;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
    /// <summary>
    /// <see cref="PasteTarget"/> instances define their ability to consume rich text,
    /// and they have specific copy options to export rich text data to them.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class PasteTarget
    {
        /// <summary>
        /// Gets a value indicating whether the paste target can paste the data in the clipboard.
        /// </summary>
        public abstract bool CanPaste { get; }

        /// <summary>
        /// Gets the settings used to copy text for this object.
        /// </summary>
        public abstract CopyRichTextSettings CopySettings { get; }

        /// <summary>
        /// Gets the title of this object.
        /// </summary>
        public abstract String Title { get; }

        /// <summary>
        /// Gets the name of this object.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Attempts to paste using the standard system clipboard.
        /// </summary>
        /// <param name="state"> </param>
        /// <exception cref="PasteFailureException">
        /// A problem prevented the paste operation from succeeding.
        /// </exception>
        public abstract void Paste(IWorkState state);

        /// <summary>
        /// The paste is started on the thread this action switches to, so a subclass that needs a
        /// particular thread overrides this; by default the paste runs on a thread-pool thread.
        /// </summary>
        public virtual AsyncAction SwitchToPasteThread
        {
            // A fresh action is returned on every read, so overrides may build a new one on each
            // call too.
            get { return AsyncActions.SwitchToThreadPool; }
        }
    }
}
