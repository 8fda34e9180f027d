/*
 * Event data holding one read-only elapsed-milliseconds count, set once through the constructor.
 */
using System;

namespace Sytato.Utility.Data
{
    public sealed class ConnectionOpenedEventArgs : EventArgs
    {
        public ConnectionOpenedEventArgs(long elapsedMilliseconds)
        {
            ElapsedMilliseconds = elapsedMilliseconds;
        }
        public long ElapsedMilliseconds { get; }
    }
}
