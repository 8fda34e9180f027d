/*
 * Adds a database connection provider to the sync item source base and implements two of its
 * database tasks: moving Pending and Requested rows back to Requested, and finding the oldest
 * stored sync date. Both queries get their table from DatabaseTableName, which defaults to the
 * metadata item type.
 */
using Sytato.Utility;
using Sytato.Utility.Data;
using System;

namespace Sytato.DigitalLibrary.Synchronization
{
	public abstract class ConnectorProviderSyncItemSource<TManager, TContent> : SyncItemSourceBase<TManager, TContent>
		where TManager : DisposableService
		where TContent : SyncItemContentBase<TContent>, new()
	{
		protected ConnectorProviderSyncItemSource( TManager dsItemSourceManager, IConnectorProvider database )
			: base( dsItemSourceManager )
		{
			if( database == null ) throw new ArgumentNullException( "database" );

			m_database = database;
		}


		protected IConnectorProvider Database
		{
			get { return m_database; }
		}


		protected override int OnResetPendingRequests()
		{
			int nCount;
			using( IConnector connector = m_database.CreateConnector() )
			{
				using( connector.BeginTransaction() )
				{
					// A single statement in its own transaction resets both states, and the
					// affected row count is returned for logging.
					nCount = connector.ExecuteNonQuery( StringUtility.FormatInvariant( c_strSqlResetSyncStateFormat, DatabaseTableName ),
						"Pending", SyncState.Pending, "Requested", SyncState.Requested );

					connector.CommitTransaction();
				}
			}

			return nCount;
		}

		protected override DateTime? OnGetOldestSyncDate()
		{
			string dbSyncDate;
			using( IConnector connector = m_database.CreateConnector() )
			{
				using( connector.OpenConnection() )
				{
					// SyncDate is ordered as stored text, so the first row is the oldest only when
					// dates are written in a sortable form such as the ISO 8601 strings the
					// bookmark source writes.
					dbSyncDate = connector.ExecuteScalar<string>( StringUtility.FormatInvariant( c_strSqlGetOldestSyncDate, DatabaseTableName ) );
				}
			}

			// An empty table, or one whose sync dates are all null, yields null.
			if( dbSyncDate == null ) return null;
			return SyncUtility.GetSyncDate( dbSyncDate );
		}


		protected virtual string DatabaseTableName
		{
			get { return this.Metadata.ItemType; }
		}


		private const string c_strSqlGetOldestSyncDate = "select SyncDate from {0} where SyncDate is not null order by SyncDate asc limit 1";
		private const string c_strSqlResetSyncStateFormat =
@"update {0} set SyncState = @Requested 
			where SyncState = @Pending OR SyncState = @Requested;";

		private readonly IConnectorProvider m_database;
	}
}
