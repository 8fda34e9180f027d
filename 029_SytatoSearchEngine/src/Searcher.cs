using System;

namespace Sytato.SearchEngine
{
    /// <summary>Provides access to the data in an index.</summary>
    public sealed partial class Searcher : IDisposable
    {
        /// <summary>
        /// While no handler is subscribed, this field-like event stays null.
        /// </summary>
        public event EventHandler<CorruptIndexEventArgs> CorruptIndexDetected;
    }
}
