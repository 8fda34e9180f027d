/*
 * Gives locked access to the stored sync preferences: each read first reopens them from the
 * preferences manager, and each write applies the change and commits it while holding one lock.
 * Once the manager raises Disposing, the wrapper drops its reference and keeps working on the last
 * instance it held. From then on, reads return those values and writes change them in memory only.
 */
using System;

using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Synchronization
{
	internal sealed class ThreadSafeSyncPreferences : ISyncManagerPreferences
	{
		/// <summary>
		/// Creates a new ThreadSafeSyncPreferences that are accessed via the reference
		/// supplied.  If the preferences manager reference is released, will use a
		/// standalone value.
		/// </summary>
		/// <param name="preferencesManager">The preferences manager that holds the sync preferences.</param>
		public ThreadSafeSyncPreferences( PreferencesManager preferencesManager )
		{
			if( preferencesManager == null )
				throw new ArgumentNullException( "preferencesManager" );

			m_preferencesManager = preferencesManager;
			m_syncObject = new object();

			// If the manager is already disposed, the wrapper starts from default preferences
			// instead of failing.
			try
			{
				lock( m_syncObject )
				{
					m_preferencesManager.Disposing += OnPreferencesManagerDisposing;
					m_preferences = m_preferencesManager.OpenPreferences<SyncPreferences>();
				}
			}
			catch( ObjectDisposedException )
			{
				Log.Warn( "Unable to intialize the sync manager preferences to values from the preferences manager, falling back to default values." );
				m_preferences = new SyncPreferences();
			}
		}

		public DateTime MostRecentSyncDate
		{
			get { return Get( x => x.MostRecentSyncDate ); }
			set { Set( x => x.MostRecentSyncDate = value ); }
		}

		public DateTime MostRecentCollaboratingSyncDate
		{
			get { return Get( x => x.MostRecentCollaboratingSyncDate ); }
			set { Set( x => x.MostRecentCollaboratingSyncDate = value ); }
		}

		public DateTime? OldestUnknownSchemaSyncDate
		{
			get { return Get( x => x.OldestUnknownSchemaSyncDate ); }
			set { Set( x => x.OldestUnknownSchemaSyncDate = value ); }
		}

		public DateTime? OldestUnknownSchemaCollaboratingSyncDate
		{
			get { return Get( x => x.OldestUnknownSchemaCollaboratingSyncDate ); }
			set { Set( x => x.OldestUnknownSchemaCollaboratingSyncDate = value ); }
		}

		public Version LastSyncVersion
		{
			get { return Get( x => x.LastSyncVersion ); }
			set { Set( x => x.LastSyncVersion = value ); }
		}

		public int DownloadPeriodMilliseconds
		{
			get { return Get( x => x.DownloadPeriodMilliseconds ); }
			set { Set( x => x.DownloadPeriodMilliseconds = value ); }
		}

		public int QueueUploadsMilliseconds
		{
			get { return Get( x => x.QueueUploadsMilliseconds ); }
			set { Set( x => x.QueueUploadsMilliseconds = value ); }
		}

		private T Get<T>( Func<SyncPreferences, T> getter )
		{
			if( getter == null )
				throw new ArgumentNullException( "getter" );

			// A failed reopen is not an error here: the getter then reads the instance held
			// before, so the value may be stale but is still returned.
			if( !TryReopen() )
				Log.Info( "Unable to reopen the SyncManagerPreferences. This indicates the app is shutting down and the preferences manager has already been disposed." );

			return getter( m_preferences );
		}

		private void Set( Action<SyncPreferences> setter )
		{
			if( setter == null )
				throw new ArgumentNullException( "setter" );

			// The lock spans both the change and the commit so a concurrent reopen can't replace
			// m_preferences between them and lose the change; TryCommit takes the same lock again,
			// which Monitor allows on the same thread.
			lock( m_syncObject )
			{
				setter( m_preferences );
				if( !TryCommit() )
					Log.Info( "Unable to commit change to the SyncManagerPreferences. This indicates the app is shutting down and the preferences manager has already been disposed." );
			}
		}

		private bool TryCommit()
		{
			bool bSucceeded = false;
			// The flag is checked again under the lock because the Disposing handler can set it
			// between the first check and taking the lock.
			if( !m_bManagerDisposing )
				lock( m_syncObject )
					if( !m_bManagerDisposing )
					{
						m_preferences.Commit();
						bSucceeded = true;
					}

			return bSucceeded;
		}

		private bool TryReopen()
		{
			bool bSucceeded = false;
			if( !m_bManagerDisposing )
				lock( m_syncObject )
					if( !m_bManagerDisposing
						&& m_preferencesManager != null )
					{
						m_preferences = m_preferencesManager.OpenPreferences<SyncPreferences>();
						bSucceeded = true;
					}

			return bSucceeded;
		}

		private void OnPreferencesManagerDisposing( object sender, EventArgs e )
		{
			// Runs under the lock so no commit or reopen is in progress while the manager goes
			// away; afterwards TryCommit and TryReopen always return false.
			lock( m_syncObject )
			{
				m_bManagerDisposing = true;
				m_preferencesManager.Disposing -= OnPreferencesManagerDisposing;
				m_preferencesManager = null;
			}
		}

		private static readonly Logger Log = LogManager.GetLogger( typeof( ThreadSafeSyncPreferences ).Name );
		private SyncPreferences m_preferences;
		private PreferencesManager m_preferencesManager;
		private readonly object m_syncObject;
		/// <summary>
		/// Only ever changes from false to true, in the Disposing handler.
		/// </summary>
		private bool m_bManagerDisposing;
	}
}
