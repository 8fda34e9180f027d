/*
 * Connects stored user inputs, which are rows of a UserInputs table keyed by document id and input
 * id, to the connector-based sync item source. An upload takes one row in Requested state, marks
 * it Pending in the same transaction, and turns its value into a sync item whose id joins the two
 * keys with a colon. Per-item changes go through a nested entity that opens a connector and
 * transaction when built, looks up the row, applies creates, updates and state or date changes,
 * and commits on dispose. Deletes and conflict renaming are refused.
 */
namespace Sytato.DigitalLibrary.UserInputData
{
    using System;
    using System.Data;
    using System.Text.RegularExpressions;

    using Sytato.DigitalLibrary.Synchronization;
    using Sytato.Utility;
    using Sytato.Utility.Data;

    /// <summary>
    /// Class that provides the ISyncItemSource implementation for UserInputs.
    /// </summary>
    public sealed class UserInputSyncItemSource : ConnectorProviderSyncItemSource<UserInputManager, UserInputContent>
    {
        /// <summary>
        /// Selects at most one row waiting for upload; which row comes first is left to the
        /// database.
        /// </summary>
        private const string c_strSqlGetItemToUpload = "select DocId, InputId, SyncDate, InputValue from UserInputs where SyncState = @SyncState limit 1;";
        private const string c_strSqlGetItemById = "select DocId, InputId, SyncState from UserInputs where DocId = @DocId AND InputId = @InputId;";
        private const string c_strSqlCreate = "insert into UserInputs (DocId, InputId, InputValue, SyncState, SyncDate) values (@DocId, @InputId, @InputValue, @SyncState, @SyncDate);";
        private const string c_strSqlUpdate = "update UserInputs set SyncState = @SyncState, SyncDate = @SyncDate, InputValue = @InputValue where DocId = @DocId AND InputId = @InputId;";
        private const string c_strSqlUpdateSyncState = "update UserInputs set SyncState = @SyncState where DocId = @DocId AND InputId = @InputId;";
        private const string c_strSqlUpdateSyncDate = "update UserInputs set SyncDate = @SyncDate where DocId = @DocId AND InputId = @InputId;";

        public UserInputSyncItemSource(UserInputManager userInputManager, IConnectorProvider database)
            :base(userInputManager, database)
        {
        }

        protected override SyncItemMetadata GetMetadata()
        {
            return new UserInputMetadata();
        }

        protected internal override SyncEntityBase<UserInputContent> GetSynchronizableEntity(string strSyncId)
        {
            return new UserInputDatabseSyncEntity(Database, strSyncId);
        }

        /// <summary>
        /// The row is read and moved from Requested to Pending in one transaction, so a later call
        /// will not pick the same row again; when no row is waiting, nothing is committed and null
        /// is returned.
        /// </summary>
        protected override ISyncItem OnGetItemToUpload()
        {
            ISyncItem syncItem = null;
            using (IConnector connector = Database.CreateConnector())
            {
                using (Scope transaction = connector.BeginTransaction())
                {
                    int nDocId;
                    string strInputId;
                    string strSyncDateIso8601;
                    string strValue;

                    using (IDataReader reader = connector.ExecuteReader(c_strSqlGetItemToUpload, "SyncState", SyncState.Requested))
                    {
                        if (reader.Read())
                        {
                            DataReaderUtility.GetValues(reader, out nDocId, out strInputId, out strSyncDateIso8601, out strValue);
                            // Verify.IsTrue checks that exactly one row changed for the DocId and
                            // InputId pair just read.
                            Verify.IsTrue(connector.ExecuteNonQuery(c_strSqlUpdateSyncState, "DocId", nDocId, "InputId", strInputId, "SyncState", SyncState.Pending) == 1);
                            connector.CommitTransaction();

                            UserInputContent content = new UserInputContent { Data = strValue };
                            // A null stored SyncDate becomes the default date from
                            // SyncUtility.GetSyncDate.
                            syncItem = ToSyncItem(content, nDocId, strInputId, SyncUtility.GetSyncDate(strSyncDateIso8601));
                        }
                    }
                }
            }

            return syncItem;
        }

        /// <summary>
        /// Joins the keys with a colon, so document 12 and input "q1" give "12:q1"; ParseSyncId
        /// reverses it.
        /// </summary>
        internal static string CreateSyncId(int nDocId, string strInputId)
        {
            return string.Format("{0}:{1}", nDocId, strInputId);
        }

        internal static TupleStruct<int,string> ParseSyncId(string strSyncId)
        {
            if(strSyncId == null)
            {
                throw new ArgumentNullException("strSyncId");
            }

            if(strSyncId.Length == 0)
            {
                throw new ArgumentException("Argument strSyncId cannot be empty.");
            }

            // The document id must be digits and everything after the first colon is the input id,
            // so "12:a:b" gives 12 and "a:b", while "12:" also matches and yields an empty input
            // id. A digit run too large for Int32 makes Int32.Parse throw OverflowException.
            Match match = Regex.Match(strSyncId, "^(?<docId>[0-9]+):(?<inputId>.+)?$");
            if(!match.Success)
            {
                // Ids that don't match are rejected.
                throw new ArgumentException("Argument strSyncId is not a valid user input sync id.", "strSyncId");
            }

            return TupleStruct.Create(
                Int32.Parse(match.Groups["docId"].Value),
                match.Groups["inputId"].Value);
        }

        /// <summary>
        /// The content is saved at the metadata's schema version, and the item gets the composite
        /// id, the metadata item type, the given date and an empty title.
        /// </summary>
        private ISyncItem ToSyncItem(UserInputContent content, int nDocId, string strInputId, DateTime dtSyncDate)
        {
            // Create the sync item from the content
            ISyncItem syncItem = SyncItem.CreateRequest(content.Save(Metadata.SchemaVersion));
            syncItem.Id = CreateSyncId(nDocId, strInputId);
            syncItem.ItemType = Metadata.ItemType;
            syncItem.SyncDate = dtSyncDate;
            syncItem.Title = String.Empty;

            return syncItem;
        }

        /// <summary>
        /// Holds one connector and one open transaction for its whole lifetime, so every change
        /// made through it is committed together when it is disposed.
        /// </summary>
        private sealed class UserInputDatabseSyncEntity : SyncEntityBase<UserInputContent>
        {
            /// <summary>
            /// Null when no row matched the sync id; Exists and SyncState are both derived from it.
            /// </summary>
            private readonly SyncInfo m_syncInfo;
            private IConnector m_connector;
            private Scope m_transaction;

            public UserInputDatabseSyncEntity(IConnectorProvider connectorProvider, string strSyncId)
            {
                if (connectorProvider == null)
                {
                    throw new ArgumentNullException("connectorProvider");
                }

                if (strSyncId == null)
                {
                    throw new ArgumentNullException("strSyncId");
                }

                // The id is parsed first, so a malformed id throws before any connector or
                // transaction is opened.
                TupleStruct<int, string> parsedId = ParseSyncId(strSyncId);
                m_connector = connectorProvider.CreateConnector();
                m_transaction = m_connector.BeginTransaction();
                using (IDataReader reader = m_connector.ExecuteReader(c_strSqlGetItemById, "DocId", parsedId.First, "InputId", parsedId.Second))
                {
                    if (reader.Read())
                    {
                        int nDocId;
                        string strInputId;
                        int nSyncState;
                        DataReaderUtility.GetValues(reader, out nDocId, out strInputId, out nSyncState);
                        // If no row is found, m_syncInfo stays null; the reader is closed, but the
                        // connector and transaction stay open for later calls.
                        m_syncInfo = new SyncInfo { DocId = nDocId, InputId = strInputId, SyncState = (SyncState)nSyncState };
                    }
                }
            }

            public override SyncState SyncState
            {
                get { return m_syncInfo == null ? SyncState.None : m_syncInfo.SyncState; }
            }

            public override bool Exists
            {
                get { return m_syncInfo != null; }
            }

            public override bool IsMarkedForDelete
            {
                get { return false; }
            }

            public override void Delete(SyncAction syncActionResponsible)
            {
                throw new NotSupportedException("User inputs should not be deleted.");
            }

            /// <summary>
            /// Takes the keys from the incoming item's id rather than from m_syncInfo, since no row
            /// exists yet; the new row is stored as Synchronized with the item's date in ISO 8601
            /// form.
            /// </summary>
            public override void OnCreate(ISyncItem syncItem, UserInputContent content)
            {
                TupleStruct<int, string> parsedId = ParseSyncId(syncItem.Id);
                try
                {
                    m_connector.ExecuteNonQuery(c_strSqlCreate, "DocId", parsedId.First, "InputId", parsedId.Second, "InputValue", content.Data, "SyncState", SyncState.Synchronized, "SyncDate", syncItem.SyncDate.ToIso8601());
                }
				catch (System.Data.SQLite.SQLiteException ex)
                {
                    // SQLite errors are rethrown as SyncUpdateException with the original as the
                    // inner exception.
                    throw new SyncUpdateException("SQLite error occured creating user input from repository content.", ex);
                }
            }

            /// <summary>
            /// Needs Exists to be true because it reads m_syncInfo; the row becomes Synchronized
            /// with the new value and date.
            /// </summary>
            public override void OnUpdate(ISyncItem syncItem, UserInputContent content)
            {
                try
                {
                    Verify.IsTrue(m_connector.ExecuteNonQuery(c_strSqlUpdate, "DocId", m_syncInfo.DocId, "InputId", m_syncInfo.InputId, "SyncState", SyncState.Synchronized, "SyncDate", syncItem.SyncDate.ToIso8601(), "InputValue", content.Data) == 1);
                }
				catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new SyncUpdateException("SQLite error occured updating user input from repository content.", ex);
                }
            }

            /// <summary>
            /// Like the other update methods, this needs an existing row and checks that exactly
            /// one row changed.
            /// </summary>
            public override void UpdateSyncState(SyncState syncState)
            {
                Verify.IsTrue(m_connector.ExecuteNonQuery(c_strSqlUpdateSyncState, "DocId", m_syncInfo.DocId, "InputId", m_syncInfo.InputId, "SyncState", syncState) == 1);
            }

            public override void UpdateSyncDate(DateTime dtSyncDate)
            {
                Verify.IsTrue(m_connector.ExecuteNonQuery(c_strSqlUpdateSyncDate, "DocId", m_syncInfo.DocId, "InputId", m_syncInfo.InputId, "SyncDate", dtSyncDate.ToIso8601()) == 1);
            }

            public override void UpdateFromConflict(string strNewSyncId, string strNewTitle, DateTime dtSyncDate)
            {
                throw new NotSupportedException("User inputs use the overwrite conflict resolution strategy.");
            }

            /// <summary>
            /// Commits before disposing the transaction and connector, so work done through this
            /// entity is kept; base.Dispose runs in the finally block even if the commit throws.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                try
                {
                    if (disposing)
                    {
                        if (m_connector != null)
                        {
                            m_connector.CommitTransaction();
                        }

                        DisposableUtility.Dispose(ref m_transaction);
                        DisposableUtility.Dispose(ref m_connector);
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// Holds the key columns and sync state read when the entity was built; later updates
        /// through the entity do not refresh it.
        /// </summary>
        private sealed class SyncInfo
        {
            public int DocId { get; set; }

            public string InputId { get; set; }

            public SyncState SyncState { get; set; }
        }
    }
}
