/*
 * Keeps document content in a per-item-type database table in step with a sync service.
 * OnGetItemToUpload claims one row in ReadyToUpload state, pairs it with the document's info from
 * the manager and turns it into an outgoing sync item. For incoming changes,
 * GetSynchronizableEntity returns an entity that opens a connector and a transaction when built
 * and reads the row for the document. The entity then applies create, update, delete, state, date
 * or conflict changes to that row. On Dispose it commits and then runs at most one deferred action
 * on the document manager, so callers must dispose each entity for its writes to be committed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.Xml;
using System.Xml.Serialization;

using Sytato.DataTypes;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents
{
    /// <summary>
    /// Subclasses supply the manager and the database; Metadata.ItemType both names the table in
    /// every query and feeds the mapping between sync ids and document ids.
    /// </summary>
    public abstract class SimpleDocumentContentSyncItemSourceBase : Synchronization.ConnectorProviderSyncItemSource<SimpleDocumentContentManagerBase, Synchronization.SimpleDocumentContent>
    {
        protected SimpleDocumentContentSyncItemSourceBase(SimpleDocumentContentManagerBase dsItemSourceManager, Utility.Data.IConnectorProvider database)
            : base(dsItemSourceManager, database)
        {
        }

        #region Sql

        /// <summary>
        /// FormatInvariant fills the table name in each format from Metadata.ItemType, while values
        /// travel as named parameters; the limit 1 means one call hands out at most one row.
        /// </summary>
        private const string c_strSqlGetItemToUploadFormat = "select Id, DocumentId, Content, SyncDate, IsDeleted from {0} where SyncState = @SyncState limit 1;";
        private const string c_strSqlGetItemByDocumentIdFormat = "select Id, SyncState, IsDeleted from {0} where DocumentId = @DocumentId;";
        /// <summary>
        /// New rows always start with IsDeleted 0; deletion through the entity removes the row
        /// instead of setting this flag.
        /// </summary>
        private const string c_strSqlCreateFormat = "insert into {0} (DocumentId, Content, SyncState, SyncDate, IsDeleted) values (@DocumentId, @Content, @SyncState, @SyncDate, 0);";
        private const string c_strSqlUpdateSyncStateFormat = "update {0} set SyncState = @SyncState where Id = @Id;";
        private const string c_strSqlDeleteFormat = "delete from {0} where Id = @Id;";
        private const string c_strSqlUpdateSyncDateFormat = "update {0} set SyncDate = @SyncDate where Id = @Id;";
        private const string c_strSqlUpdateFormat = "update {0} set SyncState = @SyncState, SyncDate = @SyncDate, Content = @Content where Id = @Id;";
        /// <summary>
        /// Moves a row to a new DocumentId after a conflict, leaving Content untouched.
        /// </summary>
        private const string c_strSqlUpdateFromConflictFormat = "update {0} set DocumentId = @DocumentId, SyncDate = @SyncDate, SyncState = @SyncState where Id = @Id;";

        #endregion Sql



        /// <summary>
        /// Returns null when no row is ReadyToUpload, or when the row found has no DocumentInfo and
        /// is not deleted.
        /// </summary>
        protected override Synchronization.ISyncItem OnGetItemToUpload()
        {
            Synchronization.ISyncItem result = null;

            // Select our item.
            using (Utility.Data.IConnector connector = Database.CreateConnector())
            {
                // Reading the row and changing its state share this transaction, which is
                // committed only once a row was read; when nothing matches, nothing was written.
                using (Scope transaction = connector.BeginTransaction())
                {
                    using (IDataReader dataReader = connector.ExecuteReader(StringUtility.FormatInvariant(c_strSqlGetItemToUploadFormat, Metadata.ItemType), "SyncState", SyncState.ReadyToUpload))
                    {
                        if (dataReader.Read())
                        {
                            // Read our values out.
                            long lId;
                            string strDocumentId;
                            string strXml;
                            string strSyncDate;
                            int iIsDeleted;
                            // The out parameters must follow the select list order: Id,
                            // DocumentId, Content, SyncDate, IsDeleted.
                            dataReader.GetValues(out lId, out strDocumentId, out strXml, out strSyncDate, out iIsDeleted);

                            // Get our document info.
                            DocumentInfo info = ItemSourceManager.GetDocumentInfo(strDocumentId);

                            // Is this an item that cant be uploaded?
                            if (info == null && iIsDeleted == 0)
                            {
                                // Such a row is set to WillNotBeUploaded so the ReadyToUpload
                                // query no longer returns it, and the method returns null.
                                Log.Error("Attempting to sync document content for a document that does not exist in the DocumentInfo database - {0}", strDocumentId);

                                // We need to skip this.
                                Verify.IsTrue(connector.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlUpdateSyncStateFormat, Metadata.ItemType), "Id", lId, "SyncState", SyncState.WillNotBeUploaded) == 1);
                            }
                            else
                            {
                                // New state.
                                Verify.IsTrue(connector.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlUpdateSyncStateFormat, Metadata.ItemType), "Id", lId, "SyncState", SyncState.ReadyToUploadInProgress) == 1);

                                // Get a reference set.
                                string[] strReferences = null;
                                // Marking the row ReadyToUploadInProgress above keeps the next
                                // call from handing out the same row again.
                                string strTitle = null;
                                string strOwnerId = null;
                                // Info can be null here only for a deleted row; title, owner and
                                // references then stay null, and ToSyncItem drops the title and
                                // payload of deletions anyway.
                                if (info != null)
                                {
                                    strTitle = info.Title;
                                    strOwnerId = info.OwnerId;
                                    // References travel as their SaveToString form; GetReferences
                                    // turns such strings back into references with LoadReference
                                    // for incoming content.
                                    if (info.References != null)
                                        strReferences = info.References.Select(x => x.SaveToString()).ToArray();
                                }

                                // Create our content info.
                                Synchronization.SimpleDocumentContent content = new Synchronization.SimpleDocumentContent()
                                                {
                                                    Xml = strXml,
                                                    References = strReferences
                                                };

                                // Build our SyncItem and return it.
                                result = ToSyncItem(content, strDocumentId, strTitle, SyncUtility.GetSyncDate(strSyncDate), iIsDeleted == 1, strOwnerId);
                            }

                            // Our transaction is still valid.
                            connector.CommitTransaction();
                        }
                    }
                }
            }

            return result;
        }

        #region SyncEntity Definition

        /// <summary>
        /// Each call builds a new entity that opens its own connector and transaction; the caller
        /// owns it and must dispose it.
        /// </summary>
        protected override Synchronization.SyncEntityBase<Synchronization.SimpleDocumentContent> GetSynchronizableEntity(string strSyncId)
        {
            Guid guidSyncId = SyncUtility.ParseUuidUri(strSyncId);
            return new SimpleDocumentContentSyncEntity(guidSyncId, this);
        }

        /// <summary>
        /// Snapshot of the row as read when the entity was built; later writes through the entity
        /// do not refresh it.
        /// </summary>
        private sealed class SyncInfo
        {
            public long Id { get; set; }
            public Guid SyncId { get; set; }
            public bool IsDeleted { get; set; }
            public Synchronization.SyncState SyncState { get; set; }
        }

        private sealed class SimpleDocumentContentSyncEntity : Synchronization.SyncEntityBase<Synchronization.SimpleDocumentContent>
        {
            /// <summary>
            /// Null when no row exists for the document, which Exists, SyncState and
            /// IsMarkedForDelete report as absent; Delete, OnUpdate, UpdateSyncState,
            /// UpdateSyncDate and UpdateFromConflict read its Id or SyncId and so need an existing
            /// row.
            /// </summary>
            readonly SyncInfo m_syncInfo;
            Utility.Data.IConnector m_connector;
            Scope m_transaction;
            readonly SimpleDocumentContentSyncItemSourceBase m_itemSource;

            /// <summary>
            /// Work on the document manager that has to wait until the row changes are committed;
            /// it holds one action, so a later Delete or UpdateFromConflict replaces an earlier
            /// one.
            /// </summary>
            Action<SimpleDocumentContentManagerBase> m_fnPostCommit;

            #region SyncEntityBase Overrides

            public SimpleDocumentContentSyncEntity(Guid guidSyncId, SimpleDocumentContentSyncItemSourceBase itemSource)
            {
                // An empty guid is rejected before any connector or transaction is opened.
                if (guidSyncId == Guid.Empty)
                    throw new ArgumentException("Argument guidSyncId cannot be empty.");

                this.m_itemSource = itemSource;
                this.m_connector = itemSource.Database.CreateConnector();
                // The transaction stays open for the entity's whole lifetime and is committed only
                // in Dispose.
                this.m_transaction = m_connector.BeginTransaction();

                // The sync id maps to the document id that keys the row, used for the lookup
                // below.
                string strDocumentId = DocumentManager.GetDocumentId(itemSource.Metadata.ItemType, guidSyncId);

                using (IDataReader reader = m_connector.ExecuteReader(StringUtility.FormatInvariant(c_strSqlGetItemByDocumentIdFormat, itemSource.Metadata.ItemType), "DocumentId", strDocumentId))
                {
                    if (reader.Read())
                    {
                        long lId;
                        int iSyncState, iIsDeleted;
                        reader.GetValues(out lId, out iSyncState, out iIsDeleted);

                        m_syncInfo = new SyncInfo()
                        {
                            Id = lId,
                            SyncId = guidSyncId,
                            SyncState = (SyncState)iSyncState,
                            IsDeleted = iIsDeleted == 1
                        };
                    }
                }
            }

            public override SyncState SyncState
            {
                get
                {
                    // With no row the state is Undefined rather than an exception.
                    if (m_syncInfo == null)
                        return SyncState.Undefined;

                    return m_syncInfo.SyncState;
                }
            }

            public override bool Exists
            {
                get
                {
                    return m_syncInfo != null;
                }
            }

            public override bool IsMarkedForDelete
            {
                get
                {
                    if (m_syncInfo == null)
                        return false;

                    return m_syncInfo.IsDeleted;
                }
            }

            public override void Delete(Synchronization.SyncAction syncActionResponsible)
            {
                // Exactly one row must be removed; the document itself is deleted only after
                // commit, through m_fnPostCommit.
                Verify.IsTrue(m_connector.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlDeleteFormat, m_itemSource.Metadata.ItemType), "Id", m_syncInfo.Id) == 1);

                // Grab the document id.
                string strDocumentId = DocumentManager.GetDocumentId(m_itemSource.Metadata.ItemType, m_syncInfo.SyncId);
                // The document id is computed now and captured, so the deferred call does not
                // depend on the entity's state at Dispose.
                m_fnPostCommit = (SimpleDocumentContentManagerBase manager) =>
                {
                    manager.DeleteDocument(strDocumentId);
                };
            }

            /// <summary>
            /// Works without a local row: the document id comes from the incoming item's id, not
            /// from m_syncInfo, which is null when no row exists.
            /// </summary>
            public override void OnCreate(Synchronization.ISyncItem syncItem, Synchronization.SimpleDocumentContent content)
            {
                try
                {
                    // Parse out our SyncId.
                    Guid guidSyncId = SyncUtility.ParseUuidUri(syncItem.Id);
                    // The document is written through the manager before the row is inserted, and
                    // an SQLiteException from either step surfaces as SyncUpdateException; the row
                    // starts as WillNotBeUploaded, so OnGetItemToUpload does not send the received
                    // content back.
                    string strDocumentId = DocumentManager.GetDocumentId(m_itemSource.Metadata.ItemType, guidSyncId);

                    // Store our document.
                    m_itemSource.ItemSourceManager.CreateOrUpdateDocument(strDocumentId, syncItem.Title, SimpleDocumentContentSyncItemSourceBase.GetReferences(content), syncItem.OwnerId);

                    // Store our sync information.
                    m_connector.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlCreateFormat, m_itemSource.Metadata.ItemType),
                                                    "DocumentId", strDocumentId,
                                                    "Content", content.Xml,
                                                    "SyncId", guidSyncId,
                                                    "SyncState", SyncState.WillNotBeUploaded,
                                                    "SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate));
                }
                catch (System.Data.SQLite.SQLiteException e)
                {
                    throw new Synchronization.SyncUpdateException("SQLite error occured creating document from repository content.", e);
                }
             }

            /// <summary>
            /// Keys off m_syncInfo.SyncId rather than syncItem.Id, so it needs an existing row; the
            /// stored Content is replaced and the state set to WillNotBeUploaded, as in OnCreate.
            /// </summary>
            public override void OnUpdate(Synchronization.ISyncItem syncItem, Synchronization.SimpleDocumentContent content)
            {
                // Document id.
                string strDocumentId = DocumentManager.GetDocumentId(m_itemSource.Metadata.ItemType, m_syncInfo.SyncId);
                try
                {
                    // Store our document.
                    m_itemSource.ItemSourceManager.CreateOrUpdateDocument(strDocumentId, syncItem.Title, SimpleDocumentContentSyncItemSourceBase.GetReferences(content), syncItem.OwnerId);

                    // Store our sync information.
                    Verify.IsTrue(m_connector.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlUpdateFormat, m_itemSource.Metadata.ItemType),
                                                    "Id", m_syncInfo.Id,
                                                    "SyncState", SyncState.WillNotBeUploaded,
                                                    "SyncDate", DateTimeUtility.ToIso8601(syncItem.SyncDate),
                                                    "Content", content.Xml) == 1);
                }
                catch (System.Data.SQLite.SQLiteException e)
                {
                    throw new Synchronization.SyncUpdateException("SQLite error occured updating document from repository content.", e);
                }
            }

            /// <summary>
            /// Each of these single-column updates expects exactly one affected row.
            /// </summary>
            public override void UpdateSyncState(Synchronization.SyncState syncState)
            {
                Verify.IsTrue(m_connector.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlUpdateSyncStateFormat, m_itemSource.Metadata.ItemType), "Id", m_syncInfo.Id, "SyncState", syncState) == 1);
            }

            public override void UpdateSyncDate(DateTime dtSyncDate)
            {
                // Dates are stored as ISO 8601 strings, the form OnGetItemToUpload passes to
                // SyncUtility.GetSyncDate when reading them back.
                Verify.IsTrue(m_connector.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlUpdateSyncDateFormat, m_itemSource.Metadata.ItemType), "Id", m_syncInfo.Id, "SyncDate", DateTimeUtility.ToIso8601(dtSyncDate)) == 1);
            }

            /// <summary>
            /// Renames the local copy: the row takes the document id of strNewSyncId and the state
            /// WillNotBeUploaded, and after commit the manager moves the old document to the new id
            /// under strNewTitle.
            /// </summary>
            public override void UpdateFromConflict(string strNewSyncId, string strNewTitle, DateTime dtSyncDate)
            {
                // The old document id comes from the sync id the entity was built with.
                string strDocumentIdToCopy = DocumentManager.GetDocumentId(m_itemSource.Metadata.ItemType, m_syncInfo.SyncId);

                // Update our tables.
                string strNewDocumentId = DocumentManager.GetDocumentId(m_itemSource.Metadata.ItemType, SyncUtility.ParseUuidUri(strNewSyncId));
                Verify.IsTrue(m_connector.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlUpdateFromConflictFormat, m_itemSource.Metadata.ItemType),
                                                    "Id", m_syncInfo.Id,
                                                    "DocumentId", strNewDocumentId,
                                                    "SyncDate", DateTimeUtility.ToIso8601(dtSyncDate),
                                                    "SyncState", SyncState.WillNotBeUploaded) == 1);

                // Schedule an update to our document id.
                m_fnPostCommit = (SimpleDocumentContentManagerBase manager) =>
                {
                    manager.MoveDocument(strDocumentIdToCopy, strNewDocumentId, strNewTitle);
                };
            }

            /// <summary>
            /// Order matters: the transaction is committed and the connector released before
            /// m_fnPostCommit runs, so manager changes follow committed rows. If the commit throws,
            /// the deferred action is skipped and only base.Dispose runs. With disposing false
            /// nothing is committed.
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

                        if (m_fnPostCommit != null)
                        {
                            // Kick off the later stuff.
                            m_fnPostCommit(m_itemSource.ItemSourceManager);
                            // Cleared so a repeated Dispose does not run the action twice.
                            m_fnPostCommit = null;
                        }
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            #endregion SyncEntityBase Overrides
        }

        #endregion SyncEntity Definition

        #region Support Functions

        /// <summary>
        /// Turns the reference strings of incoming content back into references. Null References
        /// gives an empty sequence, and a string that throws FormatException is logged and dropped,
        /// so three strings with a bad middle one yield two references.
        /// </summary>
        private static IEnumerable<DataTypeReference> GetReferences(Synchronization.SimpleDocumentContent content)
        {
            if (content == null)
                throw new ArgumentNullException("content");

            if (content.References == null)
                return Enumerable.Empty<DataTypeReference>();

            List<DataTypeReference> references = new List<DataTypeReference>();
            foreach (string strReference in content.References)
            {
                try
                {
                    references.Add(DataTypeManager.Instance.LoadReference(strReference));
                }
                catch (FormatException e)
                {
                    Log.Warn("Failed to load reference '{0}' from sync: {1}", strReference, e.Message);
                }
            }

            // Wrapped read-only so callers cannot change the list.
            return references.AsReadOnly();
        }

        /// <summary>
        /// Deleted items carry no payload and no title; otherwise the content is saved with the
        /// metadata's schema version. The sync id is built from the id that ParseSyncId takes out
        /// of the stored document id.
        /// </summary>
        private ISyncItem ToSyncItem(Synchronization.SimpleDocumentContent content, string strDocumentId, string strTitle, DateTime dtSyncDate, bool bIsDeleted, string strOwnerId)
        {
            ISyncItem syncItem = Synchronization.SyncItem.CreateRequest(bIsDeleted ? null : content.Save(Metadata.SchemaVersion));

            syncItem.Id = SyncUtility.CreateUuidSyncId(SimpleDocumentContentManagerBase.ParseSyncId(strDocumentId));
            syncItem.OwnerId = strOwnerId;
            syncItem.ItemType = Metadata.ItemType;
            syncItem.SyncDate = dtSyncDate;
            syncItem.Deleted = bIsDeleted;
            syncItem.Title = bIsDeleted ? null : strTitle;

            return syncItem;
        }


        #endregion Support Functions

    }
}
