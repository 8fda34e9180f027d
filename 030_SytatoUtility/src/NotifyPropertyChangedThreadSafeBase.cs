/*
 * Implements the base class's property-change lock hooks with Monitor on one private object, so
 * the changed and changing hooks share a single lock; sealing stops subclasses from altering it.
 */
using System.Threading;

namespace Sytato.Utility
{
    public abstract class NotifyPropertyChangedThreadSafeBase : NotifyPropertyChangedBase
    {
        private object m_objPropertyLock;

        protected NotifyPropertyChangedThreadSafeBase()
        {
            m_objPropertyLock = new object ();
        }

        protected sealed override void LockPropertyChanged()
        {
            Monitor.Enter (m_objPropertyLock);
        }

        protected sealed override void UnlockPropertyChanged()
        {
            Monitor.Exit(m_objPropertyLock);
        }

        /// <summary>
        /// Monitor is reentrant, so a thread already holding this lock may enter again; each Enter
        /// needs a matching Exit.
        /// </summary>
        protected sealed override void LockPropertyChanging()
        {
            Monitor.Enter(m_objPropertyLock);
        }

        protected sealed override void UnlockPropertyChanging()
        {
            Monitor.Exit(m_objPropertyLock);
        }
    }
}
