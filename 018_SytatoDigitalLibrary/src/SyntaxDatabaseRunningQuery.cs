/*
 * Lets another thread cancel a running native query. Cancel and QueryFinished clear the handle
 * under one lock, so cancellation reaches the native call at most once and never after the query
 * has finished.
 */
using System;

namespace Sytato.DigitalLibrary
{
    public sealed class SyntaxDatabaseRunningQuery
    {
        public void Cancel()
        {
            lock( m_lock )
            {
                if( m_emdh != null )
                {
                    NativeMethods.EmdrosDatabase_CancelQuery( m_emdh );
                    m_emdh = null;
                }
            }
        }

        internal SyntaxDatabaseRunningQuery( SafeEmdrosDatabaseHandle emdh )
        {
            m_lock = new Object();
            m_emdh = emdh;
        }

        internal void QueryFinished()
        {
            lock( m_lock ) { m_emdh = null; }
        }

        private readonly Object m_lock;
        private SafeEmdrosDatabaseHandle m_emdh;
    }
}
