/*
 * Implements the sync client repository on top of the interlinear manager's local database.
 * Building outgoing items and integrating downloaded ones are handed to a SyncItemFactory and a
 * SyncItemIntegrator created in the constructor. The other overrides open their own connection
 * through CreateConnector and run SQL against the Documents table or every table in
 * TableNames.AllWithSyncColumns. Writes are wrapped in a transaction that is committed only after
 * all statements have run.
 */
#pragma warning disable 1591
namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using Sytato.DigitalLibrary.Interlinear;
    using Sytato.Utility;
    using Sytato.Utility.Data;
    using Lorvinix.InterlinearDocumentServices;
    using Lorvinix.InterlinearDocumentServices.Client;
    using Lorvinix.InterlinearDocumentServices.Client.Sync;

    #endregion
    
    public sealed partial class InterlinearManager
    {
        /// <summary>
        /// Creates the repository with a reference back to this manager.
        /// </summary>
        private SyncClientRepository CreateSyncClientRepository()
        {
            return new OurSyncClientRepository(this);
        }

        private sealed partial class OurSyncClientRepository : SyncClientRepository
        {
            private readonly InterlinearManager m_manager;
            private readonly SyncItemFactory m_syncItemFactory;
            private readonly SyncItemIntegrator m_syncItemIntegrator;
            private readonly SyncStateManager m_syncStateManager;

            /// <summary>
            /// The factory and the sync state manager receive the CreateConnector method as a
            /// delegate to open connections with, while the integrator gets the manager itself.
            /// </summary>
            public OurSyncClientRepository(InterlinearManager manager)
            {
                m_manager = manager;
                m_syncItemFactory = new SyncItemFactory(CreateConnector);
                m_syncItemIntegrator = new SyncItemIntegrator(manager);
                m_syncStateManager = new SyncStateManager(CreateConnector);
            }

            /// <summary>
            /// Delegates to the factory, passing includeErrorItems through.
            /// </summary>
            protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems)
            {
                return m_syncItemFactory.CreateSyncItemsAndSetSyncStateToSubmitting(includeErrorItems);
            }

            /// <summary>
            /// Reads the ids of items that failed to download through DownloadErrorItemUtility, on
            /// a fresh connection.
            /// </summary>
            protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemIdsCore()
            {
                using (var conn = CreateConnector())
                {
                    using (conn.OpenConnection())
                    {
                        return DownloadErrorItemUtility.GetDownloadErrorItemIds(conn);
                    }
                }
            }

            /// <summary>
            /// Builds items for specific requested ids through the same factory.
            /// </summary>
            protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds)
            {
                return m_syncItemFactory.CreateSyncItems(syncIds);
            }

            /// <summary>
            /// Marks items whose upload failed, grouped by kind so each group goes to one table.
            /// Segments and fragments are matched by the word number decoded from WordId or
            /// FragmentId against the WordNumber or FirstWordNumber column. Lines and documents
            /// share one helper, and preferences use another. A kind with no case is skipped. All
            /// groups share one transaction, committed after the loop.
            /// </summary>
            protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId)
            {
                using (var conn = CreateConnector())
                {
                    using (conn.OpenConnection())
                    {
                        using (conn.BeginTransaction())
                        {
                            foreach (var group in syncIds.GroupBy(x => x.Kind))
                            {
                                switch (group.Key)
                                {
                                    case SyncItemKind.Segment:
                                        SetSyncStateToSubmitErrorForFragmentsOrWords(conn, "Segments", "WordNumber",
                                                                                     syncId =>
                                                                                     SyncIdUtility.DecodeWordNumber(
                                                                                         syncId.WordId), group,
                                                                                     uploadId);
                                        break;
                                    case SyncItemKind.Fragment:
                                        SetSyncStateToSubmitErrorForFragmentsOrWords(conn, "Fragments",
                                                                                     "FirstWordNumber",
                                                                                     syncId =>
                                                                                     SyncIdUtility.DecodeWordNumber(
                                                                                         syncId.FragmentId), group,
                                                                                     uploadId);
                                        break;
                                    case SyncItemKind.Line:
                                        SetSyncStateToSubmitErrorForDocumentsOrLines(conn, "Lines", group,
                                                                                     uploadId);
                                        break;
                                    case SyncItemKind.Document:
                                        SetSyncStateToSubmitErrorForDocumentsOrLines(conn, "Documents",
                                                                                     group, uploadId);
                                        break;
                                    case SyncItemKind.Preference:
                                        SetSyncStateToSubmitErrorForPreferences(conn, group, uploadId);
                                        break;
                                }
                            }
                            conn.CommitTransaction();
                        }
                    }
                }
            }

            /// <summary>
            /// Puts Submitted and Synced items back to Modified in every table with sync columns.
            /// With an epoch, only rows whose Epoch is greater are reset: for epoch 5, a row at
            /// epoch 6 becomes Modified while one at epoch 5 stays as it is. With null, every such
            /// row is reset. Rows in any other state are never touched.
            /// </summary>
            protected override void SetItemsAsModifiedAfterEpochCore(int? epoch)
            {
                using (var conn = CreateConnector())
                {
                    using (conn.OpenConnection())
                    {
                        using (conn.BeginTransaction())
                        {
                            string command = epoch.HasValue
                                                   ? @"update {0} set SyncState = @Modified where SyncState in (@Submitted, @Synced) and Epoch > @Epoch;"
                                                   : @"update {0} set SyncState = @Modified where SyncState in (@Submitted, @Synced);";
                            var parameters = new List<object>
                            {
                                "Modified",
                                    SyncItemState.Modified,
                                    "Submitted",
                                    SyncItemState.Submitted,
                                    "Synced",
                                    SyncItemState.Synced
                            };
                            // The Epoch pair is added only when the command text refers to @Epoch.
                            if (epoch.HasValue)
                            {
                                parameters.Add("Epoch");
                                parameters.Add(epoch.Value);
                            }
                            foreach (string tableName in TableNames.AllWithSyncColumns)
                            {
                                // The table name is put into the SQL text with FormatInvariant,
                                // since identifiers cannot be bound as parameters; the state
                                // values are bound.
                                conn.ExecuteNonQuery(StringUtility.FormatInvariant(command, tableName), parameters.ToArray());
                            }
                            conn.CommitTransaction();
                        }
                    }
                }
            }

            /// <summary>
            /// Scans the tables in TableNames.AllWithSyncColumns order and returns true at the
            /// first row in the given state, with limit 1 ending each query after one match. It
            /// returns false when no table has such a row.
            /// </summary>
            protected override bool HasItemsWithStateCore(SyncItemState state)
            {
                using (var conn = CreateConnector())
                {
                    using (conn.OpenConnection())
                    {
                        foreach (string tableName in TableNames.AllWithSyncColumns)
                        {
                            using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
							select 1
							from {0}
							where SyncState = @SyncState
							limit 1;
							", tableName), "SyncState", state))
                            {
                                if (reader.Read())
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// A document counts as present only when its heading row exists in Documents and its
            /// state is not Error. A missing row and an errored row both give false, so a failed
            /// document is treated as absent.
            /// </summary>
            protected override bool HasDocumentCore(string docId)
            {
                var headingId = SyncId.CreateHeadingId(docId);
                using (var conn = CreateConnector())
                {
                    using (conn.OpenConnection())
                    {
                        // The heading SyncId is derived from docId and compared in its rendered
                        // string form.
                        using (var headingReader = conn.ExecuteReader("select SyncState from Documents where SyncId = @SyncId limit 1;", "SyncId", headingId.Render()))
                        {
                            if (headingReader.Read())
                            {
                                var headingState = headingReader.GetValue<SyncItemState>(0);
                                return headingState != SyncItemState.Error;
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Hands each downloaded item and the upload id to the integrator built around the
            /// manager.
            /// </summary>
            protected override void IntegrateItemCore(SyncItem item, string uploadId)
            {
                m_syncItemIntegrator.Integrate(item, uploadId);
            }

            /// <summary>
            /// Lists started, undeleted documents that have a resource and reference ranges but no
            /// SyncId yet, which are the ones that still need a create-document request.
            /// </summary>
            protected override ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore()
            {
                using (var conn = CreateConnector())
                {
                    using (conn.OpenConnection())
                    {
                        using (var reader = conn.ExecuteReader(@"
					select Id, ExternalId, ResourceId, ReferenceRanges
					from Documents
					where SyncId is null and not IsDeleted and IsStarted and ResourceId is not null and ReferenceRanges is not null;
					"))
                        {
                            return reader.ReadToEnd(record =>
                            {
                                // The 64-bit row id is narrowed to int for
                                // CreateDocumentRequestItem.
                                int documentId = (int)record.GetInt64(0);
                                string externalId = record.GetString(1);
                                // ExternalId is read as a lowercase GUID string without dashes and
                                // parsed back into a Guid.
                                var docId = GuidUtility.FromLowerNoDashString(externalId);
                                string resourceId = record.GetString(2);
                                string referenceRanges = record.GetString(3);
                                // ReferenceRanges holds the ranges joined by semicolons; for
                                // example, "a;b" yields the two strings a and b.
                                var referenceRangeStrings = referenceRanges.Split(';').ToReadOnlyCollection();
                                return new CreateDocumentRequestItem(documentId, docId, resourceId, referenceRangeStrings);
                            });
                        }
                    }
                }
            }
        }
    }
}
