using System.Threading;
using System.Windows;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels.PasteTarget
{
    /// <summary>
    /// <see cref="PasteTarget"/> instances define their ability to consume rich text,
    /// and they have specific copy options to export rich text data to them.
    /// </summary>
    public sealed class ProclaimTarget : PasteTarget
    {
        /// <summary>
        /// Gets a value indicating whether the paste target can paste the data in the clipboard.
        /// </summary>
        public override bool CanPaste
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the settings used to copy text for this object.
        /// </summary>
        public override CopyRichTextSettings CopySettings
        {
            // Only the Proclaim rich text format is copied, which is the format Paste looks for.
            get { return new CopyRichTextSettings { ProclaimRichText = true }; }
        }

        /// <summary>
        /// Gets the name of this object.
        /// </summary>
        public override string Name
        {
            get { return "ProclaimTarget"; }
        }

        /// <summary>
        /// Gets the title of this object.
        /// </summary>
        public override string Title
        {
            get { return OurResources.ProclaimTarget; }
        }

        public override AsyncAction SwitchToPasteThread
        {
            // Proclaim is pasted on a new thread set to single-threaded apartment before it
            // starts, because clipboard and OLE data-object access in WPF requires an STA thread;
            // a thread-pool thread is MTA.
            get { return AsyncActions.SwitchToNewThreadWithInitialization( x => x.SetApartmentState( ApartmentState.STA ) ); }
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
            // If the clipboard lacks the Proclaim rich text format, nothing is sent and no error
            // is raised.
            if (ClipboardUtility.ContainsData( "Lorvinix.Proclaim.RichText" ))
            {
                IDataObject data;
                // The result of TryGetDataObject is not checked, so data can be null if the
                // clipboard changed after the ContainsData check.
                ClipboardUtility.TryGetDataObject(out data);
                SendToProclaimUtility.SendDataToProclaim( data, state );
            }
        }
    }
}
