/*
 * Event data whose only content is a settable CanNonCopyExport flag.
 */
using System;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    internal sealed class NonCopyExportRequestEventArgs : EventArgs
    {
        public bool CanNonCopyExport { get; set; }
    }
}
