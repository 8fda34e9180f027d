using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Member names only; the shown code assigns no explicit values, so order sets them.
    /// </summary>
    public enum ObsoleteSyncState
    {
        None,
        Requested,
        Pending,
        Synchronized,
        /// <summary>
        /// The name the notes upgrade reads for <see cref="Synchronized"/>.
        /// </summary>
        Synced = Synchronized,
        Disabled,
        New,
        Modified
    }
}
