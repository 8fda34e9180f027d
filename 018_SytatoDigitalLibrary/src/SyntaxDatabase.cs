/*
 * Gives access to a native Emdros syntax database through a pool of database handles built from
 * the settings. A query borrows a handle and publishes a SyntaxDatabaseRunningQuery, so the caller
 * can cancel while the native call runs. On success the handle goes to the returned
 * SyntaxDatabaseQueryResult; on failure it returns to the pool. Term-list lookups borrow and
 * return a handle under a lock, and Dispose disposes the pool.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
    public sealed class SyntaxDatabase : IDisposable
    {
        public SyntaxDatabase( SyntaxDatabaseSettings settings )
        {
            // The settings are held as their own Clone, which the handle factory also uses.
            m_settings = settings.Clone();

            SyntaxDatabaseHandleFactory factory = new SyntaxDatabaseHandleFactory( m_settings );
            // Up to 100 handles may be out at once, a borrower blocks when all are in use, and at
            // most one idle handle is kept.
            var config = new ObjectPoolConfig
                {
                    WhenExhaustedAction = WhenExhaustedAction.Block,
                    MaxActive = 100,
                    MaxIdle = 1
                };

            m_poolDbsHandles = new ObjectPool<SafeEmdrosDatabaseHandle>( factory, config );
            m_objEmdrosTermListLock = new object();
        }

        internal SyntaxDatabaseSettings Settings
        {
            get { return m_settings; }
        }
            
        public SyntaxDatabaseQueryResult ExecuteQuery( string strQuery, Action<SyntaxDatabaseRunningQuery> fnSetRunningQuery, KeepAliveScope keepAlive )
        {
            SafeEmdrosDatabaseHandle emdh = m_poolDbsHandles.BorrowObject();

            var runningQuery = new SyntaxDatabaseRunningQuery( emdh );

            // The callback gets the running query before the blocking native call so that it can
            // be cancelled meanwhile. It is given null once the call returns.
            fnSetRunningQuery( runningQuery );

            SafeEmdrosDatabaseQueryResultHandle emdqr;
            var fResult = NativeMethods.EmdrosDatabase_ExecuteMQL( emdh, strQuery, out emdqr );

            // Marks the query finished before returning, so a later Cancel no longer touches this
            // handle.
            runningQuery.QueryFinished();

            fnSetRunningQuery( null );
            
            if ( fResult )
            {
                // On success the borrowed handle goes into the result object rather than back to
                // the pool.
                return new SyntaxDatabaseQueryResult( this, emdh, emdqr, keepAlive );
            }
            else
            { 
                m_poolDbsHandles.ReturnObject( emdh );

                return null;
            }
        }
            
        public ReadOnlyCollection<string> GetTermList( string strFeature, string strTermType, IWorkState state )
        {
            // Term-list requests are serialized through this lock even though each one borrows its
            // own handle.
            lock ( m_objEmdrosTermListLock )
            {
                // Starts empty, and stays empty when the state is already canceled or the native
                // call fails.
                ReadOnlyCollection<string> collTermList = ListUtility.CreateReadOnlyCollection<string>();

                if ( !state.Canceled )
                {
                    int cTerms = 0;
                    IntPtr ptrTerms;
                    SafeEmdrosDatabaseHandle emdh = m_poolDbsHandles.BorrowObject();
                    if ( NativeMethods.EmdrosDatabase_GetTerms( emdh, strFeature, strTermType, ref cTerms, out ptrTerms ) )
                    {
                        try
                        {
                            collTermList = ListUtility.AsReadOnly( MarshalUtility.ExtractNativeStringArray( cTerms, ref ptrTerms ) );
                        }
                        catch ( Exception exception )
                        {
                            SyntaxDatabase.Log.Error( "Exception encountered while attempting to retrieve term list from syntax database. Stacktrace: {0}\n{1}", exception.Message, exception.StackTrace );
                            // A marshalling error is logged and yields an empty list instead of
                            // propagating.
                            collTermList = ListUtility.CreateReadOnlyCollection<string>();
                        }
                    }
                    // The handle is returned whether or not the native call succeeded.
                    m_poolDbsHandles.ReturnObject( emdh );
                }
                return collTermList;
            }
        }

        // IDisposable
        public void Dispose()
        {
            DisposableUtility.Dispose( ref m_poolDbsHandles );
        }

        /// <summary>
        /// Exposes the same pool to other types in the assembly.
        /// </summary>
        internal ObjectPool<SafeEmdrosDatabaseHandle> HandlePool
        {
            get { return m_poolDbsHandles; }
        }

        private static readonly Logger Log = LogManager.GetLogger( "SyntaxDatabase" );

        private ObjectPool<SafeEmdrosDatabaseHandle> m_poolDbsHandles;
        private readonly SyntaxDatabaseSettings m_settings;
        private readonly object m_objEmdrosTermListLock;
    }
} //end namespace
