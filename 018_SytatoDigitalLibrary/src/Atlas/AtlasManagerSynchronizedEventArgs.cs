/*
 * Carries the outcome of an atlas manager synchronization to event handlers: a status value and an
 * exception object. Both are fixed by an internal constructor, so only this assembly can create
 * them, and are exposed read-only.
 */
#region Using directives

using System;
#endregion

namespace Sytato.DigitalLibrary.Atlas
{
    public sealed class AtlasManagerSynchronizedEventArgs : EventArgs
    {
        private readonly AtlasManagerSynchronizationStatus m_synchronizationStatus;
        private readonly AtlasException m_syncException;

        internal AtlasManagerSynchronizedEventArgs(AtlasManagerSynchronizationStatus synchronizationStatus, AtlasException syncException)
        {
            m_synchronizationStatus = synchronizationStatus;
            m_syncException         = syncException;
        }

        public AtlasManagerSynchronizationStatus SynchronizationStatus
        {
            get { return m_synchronizationStatus; }
        }

        /// <summary>
        /// Returns the constructor's exception as passed; nothing here checks it against the
        /// status.
        /// </summary>
        public AtlasException SyncException
        {
            get { return m_syncException; }
        }
    }
}
