/*
 * Base for sync entities whose sync metadata lives in a database table reached through an
 * IConnector. The constructor opens a connector and starts a transaction at once. Each update
 * method formats its SQL with TableName and SyncIdColumnName, runs it on that connector, and
 * requires exactly one affected row. Rows are matched by the id in SyncInfo, which subclasses
 * supply and which is null when no row exists. Changes are committed by Dispose or an explicit
 * CommitTransaction call, which then releases the transaction and connector.
 */
using System;

namespace Sytato.DigitalLibrary.Synchronization {
////     <summary>
    ///     Wraps a Synchronizable Key type with a SyncEntity type.
    /// </summary>
    /// <typeparam name="TKey">The key type of the synchronizable database.</typeparam>
    /// <typeparam name="TContent">The class type the sync adapter wraps.</typeparam>
    public abstract class ConnectorSyncEntity<TKey, TContent> : SyncEntityBase<TContent> where TContent : class, new() {
        #region |  Constants  |

        ////     <summary>
        ////     The default name of the SyncId Column
        ////     </summary>
        private const string c_strDefaultSyncIdColumnName = "SyncId";

        ////     <summary>
        ////     A format string for the update sync state sql command.
        ////     </summary>
        private const string c_strSqlUpdateSyncStateFormat =
            "update {0} set SyncState = @SyncState where {1} = @SyncId;";

        ////     <summary>
        ////     A format string for the update sync date sql command.
        ////     </summary>
        private const string c_strSqlUpdateSyncDateFormat = 
            "update {0} set SyncDate = @SyncDate where {1} = @SyncId;";

        ////     <summary>
        ////     A format string for the resolved conflict sql command.
        ////     </summary>
        private const string c_strSqlUpdateFromConflictFormat =
            "update {0} set SyncDate = @SyncDate, SyncState = @SyncState, {1} = @NewSyncId where {1} = @OldSyncId;"; 
        #endregion

        #region |  Fields  |
        private Sytato.Utility.Data.IConnector m_connector;
        private Sytato.Utility.Scope m_transaction;

        #endregion

        #region Constructors and Destructors

        ////     <summary>
        ////     Builds a ConnectorSyncAdapter from the ConnectorProvider.
        ////     </summary>
        protected ConnectorSyncEntity(Sytato.Utility.Data.IConnectorProvider connectorProvider) {
            // Starting the transaction here puts every statement the entity runs into one
            // transaction that lasts until CommitTransaction.
            m_connector = connectorProvider.CreateConnector();
            m_transaction = m_connector.BeginTransaction();
        }
        #endregion

        #region | Generic Implementations |

        public override SyncState SyncState {
            // A null SyncInfo means the entity has no row, reported as SyncState.None.
            get { return (SyncInfo == null) ? SyncState.None : SyncInfo.SyncState; }
        }

        public override Boolean Exists {
            get { return SyncInfo != null; }
        }

        public override Boolean IsMarkedForDelete {
            get { return (SyncInfo != null) && SyncInfo.IsDeleted; }
        }
        #endregion

        #region |  Methods  |
        public override void UpdateSyncState(SyncState syncState) {
            Sytato.Utility.Data.IConnector connection = Connector;

            // With TableName "Notes" and the default column this gives "update Notes set SyncState
            // = @SyncState where SyncId = @SyncId;".
            String sql = Sytato.Utility.StringUtility.FormatInvariant(c_strSqlUpdateSyncStateFormat, TableName,
                SyncIdColumnName);

            // The id is bound as "SyncId" to match @SyncId, whatever column SyncIdColumnName
            // names. SyncInfo must be non-null, so callers check Exists first. Verify fails unless
            // exactly one row changed.
            Sytato.Utility.Verify.IsTrue(connection.ExecuteNonQuery(sql, c_strDefaultSyncIdColumnName, SyncInfo.SyncId, "SyncState", syncState) == 1);
        }

        public override void UpdateSyncDate(DateTime dtSyncDate) {
            Sytato.Utility.Data.IConnector connection = Connector;

            String sql = Sytato.Utility.StringUtility.FormatInvariant(c_strSqlUpdateSyncDateFormat, TableName,
                SyncIdColumnName);

            // The date is stored as ISO 8601 text, not as a DateTime parameter.
            Sytato.Utility.Verify.IsTrue(connection.ExecuteNonQuery(sql, c_strDefaultSyncIdColumnName, SyncInfo.SyncId, "SyncDate", Sytato.Utility.DateTimeUtility.ToIso8601(dtSyncDate)) == 1);
        }

        public override void UpdateFromConflict(String strNewSyncId, string strTitle, DateTime dtSyncDate) {
            Sytato.Utility.Data.IConnector connection = Connector;

            String sql = Sytato.Utility.StringUtility.FormatInvariant(c_strSqlUpdateFromConflictFormat, TableName,
                SyncIdColumnName);

            // One statement finds the row by its old id and sets the new id, the sync date and the
            // Synchronized state together; the new id is strNewSyncId parsed by
            // SyncUtility.ParseUuidUri.
            Sytato.Utility.Verify.IsTrue(connection.ExecuteNonQuery(sql,
                "OldSyncId", SyncInfo.SyncId, 
                "NewSyncId", SyncUtility.ParseUuidUri(strNewSyncId), 
                "SyncDate", Sytato.Utility.DateTimeUtility.ToIso8601(dtSyncDate), 
                "SyncState", Sytato.DigitalLibrary.Synchronization.SyncState.Synchronized) == 1);
        }
        #endregion

        #region |  Private  |

        ////     <summary>
        ////     The connector.
        ////     </summary>
        protected Sytato.Utility.Data.IConnector Connector {
            get { return m_connector; }
        }

        /// <summary>
        /// Override when the table's id column has another name; the SQL parameter names stay the
        /// same.
        /// </summary>
        protected virtual string SyncIdColumnName {
            get { return c_strDefaultSyncIdColumnName; }
        }

        ////     <summary>
        ////     Commit the transaction.
        ////     </summary>
        protected override void Dispose(Boolean disposing) {
            // The commit runs only on explicit disposal, and finally ensures base disposal still
            // happens if the commit throws.
            try {
                if (disposing) {
                    CommitTransaction();
                }
            } finally {
                base.Dispose(disposing);
            }
        }

        protected void CommitTransaction() {
            if (m_connector != null) {
                m_connector.CommitTransaction();
            }

            Sytato.Utility.DisposableUtility.Dispose(ref m_transaction);
            Sytato.Utility.DisposableUtility.Dispose(ref m_connector);
        }
        #endregion

        protected class EntitySyncInfo {
            public TKey SyncId { get; set; }
            public bool IsDeleted { get; set; }
            public SyncState SyncState { get; set; }
        }

        /// <summary>
        /// Subclasses return the current row's id, deleted flag and state, or null when no row
        /// exists; Exists, IsMarkedForDelete and SyncState all derive from it.
        /// </summary>
        protected abstract EntitySyncInfo SyncInfo { get; }
        public abstract string TableName { get; }
    }
}
