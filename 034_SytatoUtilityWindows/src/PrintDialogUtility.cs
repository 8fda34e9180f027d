using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Printing;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows.Printing;

namespace Sytato.Utility.Windows
{
    public static class PrintDialogUtility
    {
        private static readonly Logger Log = LogManager.GetLogger("Printing");

        /// <summary>
        /// Shows the PrintDialog with the specified window as its owner by making it the application's
        /// main window while the dialog is up.
        /// </summary>
        /// <param name="owner">The window that owns the dialog.</param>
        /// <returns>bool?</returns>
        public static bool? ShowDialog(this PrintDialog dialog, Window owner)
        {
            // Needs Application.Current. The previous main window is restored after the dialog
            // closes, whatever it returns.
            Window mainWindow = Application.Current.MainWindow;
            Application.Current.MainWindow = owner;
            bool? result = dialog.ShowDialog();
            Application.Current.MainWindow = mainWindow;
            return result;
        }

        /// <summary>
        /// A null range prints the whole document. Returns false only on PrintSystemException,
        /// which is logged; other exceptions propagate.
        /// </summary>
        public static bool TryPrintDocument(this PrintDialog dialog, DocumentPaginator document, PageRange? range)
        {
            bool result = true;
            try
            {
                dialog.PrintDocument(range.HasValue ? new PageRangeDocumentPaginator(document, range.Value) : document,
                    "LBS4 Printing");
            }
            catch (PrintSystemException exception)
            {
                Log.Error("Printing failed: " + exception.Message);
                result = false;
            }
            return result;
        }
    }
}
