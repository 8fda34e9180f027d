/*
 * Maps string keys to integer row ids in small SQLite lookup tables (workflow template ids,
 * workflow keys, guide sections, input ids and tags), and maps some ids back to their names. Each
 * string-to-id method first runs a select; if nothing matches and creation is requested, it
 * inserts the key and reads the new id with last_insert_rowid(). Instance overloads pass the
 * mapper's own m_connector to static versions that take any DbConnector. A missing key with
 * creation off yields null.
 */
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.v1;
using Sytato.Utility;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Represents a SQLite-based NotesClient repository.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : IFacilitySyncClientRepository3<SyncItemDto>, INotesClientRepository
	{
		private sealed partial class SqliteNotesDataMapper : INotesDataMapper
		{
			public static int? TryGetWorkflowTemplateIdId(string templateId, bool createIfMissing, DbConnector connector)
			{
				// A local transaction is opened only when a row may be inserted and the connector
				// has no transaction yet, so the select and insert run together; inside a caller's
				// transaction this method neither begins nor commits one.
				using (var transaction = createIfMissing && connector.Transaction == null ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>("select WorkflowTemplateIdId from WorkflowTemplateIds where WorkflowTemplateId = @WorkflowTemplateId;",
						("WorkflowTemplateId", templateId));
					// For example, an unknown key with createIfMissing false returns null, and
					// with true it returns the id of the row just inserted.
					if (createIfMissing && id == null)
					{
						id = connector.QueryFirst<long>("insert into WorkflowTemplateIds (WorkflowTemplateId) values (@WorkflowTemplateId); select last_insert_rowid();",
							("WorkflowTemplateId", templateId));
						// The commit runs only if this method opened the transaction; if the
						// insert throws, the using block disposes the transaction without
						// committing.
						if (transaction != null)
						{
							connector.CommitTransaction();
						}
					}

					// The database returns a long, and it is narrowed here to the int id callers
					// receive.
					return (int?) id;
				}
			}

			/// <summary>
			/// Uses the mapper's own connector, so it shares whatever transaction that connector
			/// already holds.
			/// </summary>
			public int? TryGetWorkflowKeyId(string key, bool createIfMissing)
			{
				return TryGetWorkflowKeyId(key, createIfMissing, m_connector);
			}

			public static int? TryGetWorkflowKeyId(string key, bool createIfMissing, DbConnector connector)
			{
				using (var transaction = createIfMissing && connector.Transaction == null ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>("select WorkflowKeyId from WorkflowKeys where WorkflowKey = @WorkflowKey;",
						("WorkflowKey", key));
					if (createIfMissing && id == null)
					{
						id = connector.QueryFirst<long>("insert into WorkflowKeys (WorkflowKey) values (@WorkflowKey); select last_insert_rowid();",
							("WorkflowKey", key));
						if (transaction != null)
						{
							connector.CommitTransaction();
						}
					}

					return (int?) id;
				}
			}

			public int? TryGetGuideSectionId(string key, bool createIfMissing)
			{
				return TryGetGuideSectionId(key, createIfMissing, m_connector);
			}

			public static int? TryGetGuideSectionId(string key, bool createIfMissing, DbConnector connector)
			{
				using (var transaction = createIfMissing && connector.Transaction == null ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>("select GuideSectionId from GuideSections where GuideSection = @GuideSection;",
						("GuideSection", key));
					if (createIfMissing && id == null)
					{
						id = connector.QueryFirst<long>("insert into GuideSections (GuideSection) values (@GuideSection); select last_insert_rowid();",
							("GuideSection", key));
						if (transaction != null)
						{
							connector.CommitTransaction();
						}
					}

					return (int?) id;
				}
			}

			public int? TryGetInputIdId(string key, bool createIfMissing)
			{
				return TryGetInputIdId(key, createIfMissing, m_connector);
			}

			public static int? TryGetInputIdId(string key, bool createIfMissing, DbConnector connector)
			{
				using (var transaction = createIfMissing && connector.Transaction == null ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>("select InputIdId from InputIds where InputId = @InputId;",
						("InputId", key));
					if (createIfMissing && id == null)
					{
						id = connector.QueryFirst<long>("insert into InputIds (InputId) values (@InputId); select last_insert_rowid();",
							("InputId", key));
						if (transaction != null)
						{
							connector.CommitTransaction();
						}
					}

					return (int?) id;
				}
			}

			/// <summary>
			/// Follows the same select-then-insert pattern as the static lookups but is bound to
			/// m_connector, and the match is on the exact Text value, not the folded form.
			/// </summary>
			public int? TryGetTagId(string tagText, bool createIfMissing)
			{
				using (var transaction = createIfMissing && m_connector.Transaction == null ? m_connector.BeginTransaction() : null)
				{
					var id = m_connector.QueryFirstOrDefault<long?>("select TagId from Tags where Text = @Text;",
						("Text", tagText));
					if (createIfMissing && id == null)
					{
						// A new tag also stores a case-folded copy of its text, computed by
						// StringUtility.FoldCase.
						id = m_connector.QueryFirst<long>("insert into Tags (Text, FoldedText) values (@Text, @FoldedText); select last_insert_rowid();",
							("Text", tagText),
							("FoldedText", StringUtility.FoldCase(tagText)));
						if (transaction != null)
						{
							m_connector.CommitTransaction();
						}
					}

					return (int?) id;
				}
			}

			/// <summary>
			/// Reverse lookups from an id to its stored name use QueryFirst, which expects a
			/// matching row rather than returning null.
			/// </summary>
			public string GetDataTypeName(int id) => m_connector.QueryFirst<string>("select Name from DataTypes where DataTypeId = @Id;", ("Id", id));

			public string GetLanguageName(int id) => m_connector.QueryFirst<string>("select Name from Languages where LanguageId = @Id;", ("Id", id));

			public string GetResourceId(int id) => m_connector.QueryFirst<string>("select ResourceId from ResourceIds where ResourceIdId = @Id;", ("Id", id));

			/// <summary>
			/// Returns the given string unchanged; no caching takes place here.
			/// </summary>
			public string GetCachedString(string value) => value;

			public string GetGuideSection(int id) => m_connector.QueryFirst<string>("select GuideSection from GuideSections where GuideSectionId = @Id;", ("Id", id));
		}

		/// <summary>
		/// Pairs a notebook's external id with a note count.
		/// </summary>
		private sealed class NoteCountRecord
		{
			public string NotebookExternalId { get; set; }

			public long NoteCount { get; set; }
		}
	}
}
